/*
 * Pool of the import type that forbids property monitoring and editing but still allows device
 * monitoring through the inherited property.
 */
namespace BACnetModel
{
    public class CImportBacPool : CBacPool
    {
        public CImportBacPool()
            : base(CBacPool.E_POOL.POOL_IMPORT)
        {
        }

        public override bool IsMonitorPropertiesAllowed
        {
            get
            {
                return false;
            }
        }
        public override bool IsEditAllowed
        {
            get
            {
                return false;
            }
        }
    }
}
