using System;
using System.Collections.Generic;
using System.Linq;

using BACnetModel;
using Evvebex.BACnet.BamCli;

using BacTasks = bacdb.BacTasks;

namespace bacdb.BacTasks
{
    /// <summary>
    /// This class represents a load task.
    /// </summary>
    public partial class BacLoadTask : BacInvokeTask
    {
        #region private definitions

        /// <summary>
        /// Subtasks are unique by reference; AddTask skips ones already present.
        /// </summary>
        private List<BacTask> m_taskList = new List<BacTask>();
        private CConfigBacDev m_device = null;
        private CAddressBacVal m_address = null;
        private uint m_instNr;
        private ushort m_references;
        private readonly log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(bacdb.BacTasks.BacLoadTask));
        #endregion

        #region public enums

        /// <summary>
        /// Device load states.
        /// </summary>
        public enum E_LOADSTATE
        {
            IDLE,
            FAILED,
            LOADING,
            LOADED,
            POOLING
        }
        #endregion

        #region constructors

        /// <summary>
        /// Constructor with target device
        /// </summary>
        /// <param name="dev">Device to load</param>
        /// <param name="stupdate">execution status update event handler</param>
        public BacLoadTask(CConfigBacDev dev, BacTask.StatusUpdateDelegate stupdate)
            : this(dev, stupdate, 0)
        {
            _log_auto.Info("");
        }

        public BacLoadTask(CConfigBacDev dev, BacTask.StatusUpdateDelegate stupdate,
            ushort references)
            : base(stupdate)
        {
            _log_auto.Info("");
            m_device = dev;
            m_references = references;
            // The target address is taken from the device itself, so dev must have DeviceInfo set.
            m_address = m_device.DeviceInfo.Address;
        }

        /// <summary>
        /// Constructor with target address
        /// </summary>
        /// <param name="address">Address property</param>
        /// <param name="stupdate">execution status update event handler</param>
        public BacLoadTask(CConfigBacDev dev, CAddressBacVal address, uint instNr,
            BacTask.StatusUpdateDelegate stupdate)
            : base(stupdate)
        {
            _log_auto.Info("");
            m_address = address;
            m_instNr = instNr;
            m_device = dev;
            // The address constructor always uses no binding flags.
            m_references = (ushort)GuiInfo.BindingFlags.NONE;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Adds a subtask.
        /// </summary>
        /// <param name="task">task to add</param>
        public void AddTask(BacTask task)
        {
            _log_auto.Info("");
            if (!m_taskList.Contains(task))
            {
                // Tasks added while executing are hooked to the update handler here; ones added
                // earlier must be hooked elsewhere when execution starts.
                if (State == E_STATES.EXECUTING)
                {
                    task.UpdateHandler += new BacTask.StatusUpdateDelegate(OnTaskUpdateHandler);
                }
                m_taskList.Add(task);
            }
        }

        #endregion
    }
}
