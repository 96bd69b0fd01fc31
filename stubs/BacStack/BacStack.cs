// Stands in for the native BACnet stack (BACSTAC, its memory helpers TSPS and the bacdef definitions library).
namespace BacStack
{
}
