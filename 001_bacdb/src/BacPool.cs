using System.Collections.Generic;
using BACnetModel;

namespace bacdb
{
    /// <summary>
    /// Static access to the device pools of the network held by BacDB.
    /// </summary>
    public static class BacPool
    {
        private static readonly log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(BacPool));

        /// <summary>
        /// The pool of the given type of BacDB's network.
        /// </summary>
        public static CBacPool GetPool(CBacPool.E_POOL type)
        {
            _log_auto.Info("public static CBacPool GetPool(CBacPool.E_POOL type)");
            return BacDB.BacNet[type];
        }

        /// <summary>
        /// Removes every device from the pool (devices being configured stay).
        /// </summary>
        public static void Clear(CBacPool pool)
        {
            _log_auto.Info("public static void Clear(CBacPool pool)");
            if (pool == null)
                throw new OblerioMissingValueException("pool cannot be null");
            pool.Clear();
        }

        /// <summary>
        /// Adds a device to the pool of the given type; a device with the same instance number is replaced.
        /// </summary>
        public static bool AddDevice(CBacPool.E_POOL type, CBacDev dev, bool bRemovePrefix)
        {
            _log_auto.Info("public static bool AddDevice(CBacPool.E_POOL type, CBacDev dev, bool bRemovePrefix)");
            if (dev == null)
                throw new OblerioMissingValueException("dev cannot be null");
            BacDB.BacNet.RemovePrefix = bRemovePrefix;
            return GetPool(type).Add(dev, CBacPool.E_ADDOPTS.REPLACE);
        }

        /// <summary>
        /// Adds devices to a pool; devices with the instance number of one of them are replaced.
        /// </summary>
        /// <returns>the number of devices added</returns>
        public static int AddDevices(CBacPool pool, List<CBacDev> devs, bool bRemovePrefix)
        {
            _log_auto.Info("public static int AddDevices(CBacPool pool, List<CBacDev> devs, bool bRemovePrefix)");
            if (pool == null || devs == null)
                throw new OblerioMissingValueException("pool and devs cannot be null");
            BacDB.BacNet.RemovePrefix = bRemovePrefix;
            return pool.Add(devs, CBacPool.E_ADDOPTS.REPLACE);
        }

        /// <summary>
        /// True if the database pool holds a device with the instance number of dev.
        /// </summary>
        public static bool IsInDatabase(CBacDev dev)
        {
            _log_auto.Info("public static bool IsInDatabase(CBacDev dev)");
            if (dev == null)
                return false;
            return GetPool(CBacPool.E_POOL.POOL_DATABASE)[dev.InstNr] != null;
        }
    }
}
