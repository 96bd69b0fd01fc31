/*
 * Change arguments for PoolChanged that list the devices added and the devices removed. Either
 * list may be null, and both lists are stored as given, without copying.
 */
using System.Collections.Generic;

namespace BACnetModel
{
    public class PoolChgEventArgs : ChgEventArgs
    {
        public List<CBacDev> DevicesAdded;
        public List<CBacDev> DevicesRemoved;

        public PoolChgEventArgs(List<CBacDev> devadded, List<CBacDev> devremoved)
        {
            DevicesAdded = devadded;
            DevicesRemoved = devremoved;
        }

        public PoolChgEventArgs()
        {
            DevicesAdded = null;
            DevicesRemoved = null;
        }

        /// <summary>
        /// Used by FireEvent; both lists stay null here, so handlers must check for null before
        /// reading them.
        /// </summary>
        public PoolChgEventArgs(CEventUpdater.E_ACTION action)
            :base(action)
        {
            DevicesAdded = null;
            DevicesRemoved = null;
        }
    }
}
