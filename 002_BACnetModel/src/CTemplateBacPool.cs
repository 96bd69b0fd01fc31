/*
 * Plain pool whose type is POOL_TEMPLATE; all behaviour is inherited.
 */
namespace BACnetModel
{
    public class CTemplateBacPool : CBacPool
    {
        public CTemplateBacPool()
            : base(E_POOL.POOL_TEMPLATE)
        {
        }
    }
}
