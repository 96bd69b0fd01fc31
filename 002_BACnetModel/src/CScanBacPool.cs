/*
 * Pool of the scan type that accepts only objects whose runtime type is exactly CBacDev, so
 * configuration devices are refused, and links each accepted device into a CDevSpace as Scan.
 */
using System.Collections.Generic;

namespace BACnetModel
{
    public class CScanBacPool : CBacPool
    {
        public CScanBacPool()
            : base( CBacPool.E_POOL.POOL_SCAN)
        {
        }

        internal override bool Add(CBacDev bacdev, E_ADDOPTS addopts)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CScanBacPool::Add(CBacDev ,E_ADDOPTS addopts");
            if (bacdev.GetType() != typeof(CBacDev))
                return false;

            bool bRes = base.Add(bacdev, addopts);
            if (bRes)
            {
                // Joins by instance number with the database pool of the parent. When a match
                // exists, the scan device takes over that device's space, so both share one
                // CDevSpace.
                CBacDev join = this.Parent[E_POOL.POOL_DATABASE][bacdev.InstNr];
                if (join != null)
                    bacdev.DevSpace = join.DevSpace;
                bacdev.DevSpace.Scan = bacdev;
            }
            return bRes;
        }

        internal override bool Remove(CBacDev bacdev)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CScanBacPool::Remove(CBacDev ");
            CDevSpace devSpace = bacdev.DevSpace;
            bool bRes = base.Remove(bacdev);
            if (bRes && (devSpace != null))
            {
                devSpace.Scan = null;
            }

            return bRes;
        }
    }
}
