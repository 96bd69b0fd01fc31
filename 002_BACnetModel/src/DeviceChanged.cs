/*
 * Declares the delegate signature for handlers of device change notifications.
 */
namespace BACnetModel
{
    public delegate void DeviceChangedHandler(object sender, DeviceChgEventArgs e);
}
