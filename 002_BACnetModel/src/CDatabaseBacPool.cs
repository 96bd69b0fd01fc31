/*
 * Pool of the database type that accepts any device the base pool accepts. It links the device as
 * the Database slot of its CDevSpace after a successful Add and clears that slot after a
 * successful Remove.
 */
using System.Collections.Generic;

namespace BACnetModel
{
    public class CDatabaseBacPool : CBacPool
    {
        public CDatabaseBacPool()
            : base(CBacPool.E_POOL.POOL_DATABASE)
        {
        }

        internal override bool Add(CBacDev bacdev, E_ADDOPTS addopts)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CDatabaseBacPool::Add(CBacDev ,E_ADDOPTS addopts");
            bool bRes = base.Add(bacdev, addopts);
            if (bRes)
                bacdev.DevSpace.Database = bacdev;
            return bRes;
        }

        internal override bool Remove(CBacDev bacdev)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CDatabaseBacPool::Remove(CBacDev ");
            // Captured before the base Remove runs; the slot is left alone when removal fails.
            CDevSpace devSpace = bacdev.DevSpace;
            bool bRes = base.Remove(bacdev);
            if (bRes && (devSpace != null))
            {
                devSpace.Database = null;
            }

            return bRes;
        }
    }
}
