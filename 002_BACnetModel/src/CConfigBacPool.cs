/*
 * Pool of the configuration type that accepts only objects whose runtime type is exactly
 * CConfigBacDev and ties each one to its CDevSpace. A successful Add stores the device as the
 * space's Config, and a successful Remove clears that slot. Property monitoring is switched off
 * for this pool.
 */
using System.Collections.Generic;

namespace BACnetModel
{
    public class CConfigBacPool : CBacPool
    {
        public CConfigBacPool()
            : base(E_POOL.POOL_CONFIG)
        {
        }

        internal override bool Add(CBacDev bacdev, E_ADDOPTS addopts)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CConfigBacPool::Add(CBacDev ,E_ADDOPTS addopts");
            if (bacdev.GetType() != typeof(CConfigBacDev))
                return false;

            CConfigBacDev configdev = (CConfigBacDev)bacdev;

            bool bRes = base.Add(bacdev, addopts);
            if (bRes)
                bacdev.DevSpace.Config = (CConfigBacDev)bacdev;
            return bRes;
        }

        internal override bool Remove(CBacDev bacdev)
        {
            CEventUpdater.log.Warn("[CBacPool.cpp] CConfigBacPool::Remove(CBacDev ");
            // Read before the base Remove runs, and cleared only when that removal succeeds, so a
            // device still being configured keeps its Config link.
            CDevSpace devSpace = bacdev.DevSpace;
            bool bRes = base.Remove(bacdev);
            if (bRes && (devSpace != null))
            {
                devSpace.Config = null;
            }

            return bRes;
        }

        public override bool IsMonitorPropertiesAllowed
        {
            get
            {
                return false;
            }
        }
    }

}
