/*
 * Plain pool whose type is POOL_STRUCTURED; all behaviour is inherited.
 */
namespace BACnetModel
{
    public class CStructuredBacPool : CBacPool
    {
        public CStructuredBacPool()
            : base(E_POOL.POOL_STRUCTURED)
        {
        }
    }
}
