/*
 * Declares the delegate signature for handlers of clamp change notifications.
 */
namespace BACnetModel
{
    public delegate void ClampChangedHandler(object sender, ObjectChgEventArgs e);
}
