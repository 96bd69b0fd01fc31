/*
 * Frees the monitor's native monitor set and switches every hub in a table to the same activity.
 */
using System;
using System.Collections;
using BACnetModel;

namespace Evvebex.BACnet.BamCli
{
    public partial class CMonitor
    {
        /// <summary>
        /// Removes all monitors and frees the native monitor set.
        /// </summary>
        protected virtual unsafe void Dispose(bool b) {
            // Returns at once if the set is already freed, so repeated Dispose is harmless.
            if (rawMonSet == null) { return; }
            // Monitors are cleared only on explicit disposal, not when called from a finalizer.
            if (b) { Clear(); }
            rawMonSet->Destruct();
            BamNative.delete(rawMonSet);
            rawMonSet = null;
        }

        private void SetActivity(Hashtable hubTbl, bool isActive) {
            foreach (CMonHub hub in hubTbl.Values) {
                hub.SetActivity(isActive);
            }
        }
    }
}
