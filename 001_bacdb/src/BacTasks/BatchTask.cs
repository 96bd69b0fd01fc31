/*
 * Named container task that adds and removes subtasks through the base BacTask; its name is used
 * only in ToString. Start marks a batch with no subtasks as finished at once.
 */
using System;
using System.Web;
using bacdb.Helper;
using BACnetModel;
using Evvebex.BACnet.BamCli;

namespace bacdb.BacTasks
{
    public class BatchTask : BacTask
    {
        private static log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(BatchTask));
        private string m_strBatchOp;

        public BatchTask(String name, StatusUpdateDelegate stdel)
            : base(stdel)
        {
            _log_auto.Info("public BatchTask(String name, StatusUpdateDelegate stdel) : base(stdel)");
            m_strBatchOp = name;
        }

        public string BatchName
        {
            get { return m_strBatchOp; }
            set { m_strBatchOp = value; }
        }

        /// <summary>
        /// Public wrapper around the base AddTask, declared with new so that it hides the base
        /// member.
        /// </summary>
        public new void AddTask(BacTask task)
        {
            _log_auto.Info("public new void AddTask(BacTask task)");
            base.AddTask(task);
        }

        /// <summary>
        /// Returns whatever the base RemoveTask reports.
        /// </summary>
        public bool RemoveTask(BacTask task)
        {
            _log_auto.Info("public new bool RemoveTask(BacTask task)");
            return base.RemoveTask(task);
        }

        public override void Start()
        {
            _log_auto.Info("public override void Start()");
            base.Start();
            // This check runs after base.Start. A batch with no subtasks, such as an
            // AddToDatabaseTask that queued no uploads or scans, is marked FINISHED straight away.
            if (this.CountTasks() == 0) State = E_STATES.FINISHED;
        }

        public override string ToString()
        {
            _log_auto.Info("public override string ToString()");
            // Formats as type name, quoted batch name and current state, e.g. BatchTask 'x':
            // RUNNING.
            return String.Format("{0} '{1}': {2}", this.GetType().Name, m_strBatchOp, m_curState.ToString ());
        }
    }
}
