using System;
using System.Collections;
using System.Collections.Generic;
using bacdb.Interfaces;
using BACnetModel;
using log4net;

namespace bacdb.BacTasks
{
    /// <summary>
    /// Container for common device-related BacTasks
    /// </summary>
    public abstract class BacTask : IInvokable, ICommand, IProcess, IEnumerable<BacTask>
    {
        /// <summary>
        /// The Task state
        /// </summary>
        public enum E_STATES
        {
            WAITING,
            RUNNING,
            FINISHED,
            SKIPPED,
            ABORTING,
            ABORTED,
            ERROR,
        }

        /// <summary>
        /// Signature for state-update notification.
        /// </summary>
        /// <param name="source">The BacTask associated with the state notification.</param>
        public delegate void StatusUpdateDelegate(BacTask source);

        /// <summary>
        /// Sub-tasks run one at a time in insertion order; the first WAITING entry is always the
        /// next to start.
        /// </summary>
        private readonly List<BacTask> m_bacTasks = new List<BacTask>();

        private BacTask m_curBacTask;
        protected E_STATES m_curState=E_STATES.WAITING;
        protected string m_msg = string.Empty;

        /// <summary>
        /// This delegate type is used to invoke methods on the sub-class level.
        /// </summary>
        protected delegate void TaskDelegate();


        private static ILog _log_auto = LogManager.GetLogger(typeof(BacTask));

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="stdel">Callback- Delegate</param>
        public BacTask(BacTask.StatusUpdateDelegate stdel)
        {
            _log_auto.Info("public BacTask(StatusUpdateDelegate stdel)");

            if (stdel != null)
                this.StatusUpdated += stdel;
        }

        private StatusUpdateDelegate m_strUpdDel;

        /// <summary>
        /// State-change notification event-handler
        /// </summary>
        public event StatusUpdateDelegate StatusUpdated
        {
            add
            {
                lock (this)
                {
                    // Locking on this guards combining and removing handlers, but FireStatusEvent
                    // reads the field without the lock.
                    m_strUpdDel = (StatusUpdateDelegate)Delegate.Combine(m_strUpdDel, value);
                }
            }
            remove
            {
                lock (this)
                {
                    m_strUpdDel = (StatusUpdateDelegate)Delegate.Remove(m_strUpdDel, value);
                }
            }
        }

        /// <summary>
        /// Sets and gets the task's state
        /// </summary>
        public E_STATES State
        {
            get
            {
                return m_curState;
            }
            set
            {
                // A transition into FINISHED logs "Task Finished." only once, since setting the
                // same state again does not pass this check.
                if (value != m_curState)
                {
                    m_curState = value;
                    if (m_curState == E_STATES.FINISHED)
                        MsgTaskFinished();
                }

                // Parents depend on this firing even when the state is unchanged, because
                // TaskStatusUpdated re-checks IsDone on every call.
                FireStatusEvent(); // Fire even if the state doesn't really change...
            }
        }
        /// <summary>
        /// Returns true if the task is waiting to run
        /// </summary>
        public bool IsWaiting { get { return (State == E_STATES.WAITING); } }
        /// <summary>
        /// Returns true if the task is running
        /// </summary>
        public bool IsRunning { get { return (State == E_STATES.RUNNING); } }
        /// <summary>
        /// Returns true if the task is finished
        /// </summary>
        public bool IsFinished { get { return (State == E_STATES.FINISHED); } }
        /// <summary>
        /// Returns true if the task is skipped
        /// </summary>
        public bool IsSkipped { get { return (State == E_STATES.SKIPPED); } }
        /// <summary>
        /// Returns true if the task is being aborted
        /// </summary>
        public bool IsAborting { get { return (State == E_STATES.ABORTING); } }
        /// <summary>
        /// Returns true if the task is aborted
        /// </summary>
		public bool IsAborted { get { return (State == E_STATES.ABORTED); } }
        /// <summary>
        /// Returns true if an error occured
        /// </summary>
        public bool IsError { get { return (State == E_STATES.ERROR); } }

        /// <summary>
        /// Returns the number of sub-tasks (not counting sub-tasks of sub-task...)
        /// </summary>
        public int Count 
        { 
            get
            {
                return m_bacTasks.Count;
            }
        }

        /// <summary>
        /// Returns the total number of all sub-tasks including sub-tasks of sub-tasks...
        /// </summary>
        public int CountTotal
        {
            get
            {
                // Counts direct children plus, recursively, all their descendants. For example, 2
                // children with 3 sub-tasks each gives 2 + 3 + 3 = 8.
                int total = Count;
                foreach (BacTask task in m_bacTasks)
                {
                    //NOTE: recursive function call!
                    total += task.CountTotal;
                }
                return total;
            }
        }

        /// <summary>
        /// Returns the task name
        /// </summary>
        public string Name
        {
            get
            {
                return this.GetType().Name;
            }
        }

        /// <summary>
        /// Return short description
        /// </summary>
        public virtual string ShortDesc
        {
            get
            {
                return this.Name;
            }
        }

        /// <summary>
        /// Returns the current status message
        /// </summary>
        public string Message
        {
            get
            {
                return m_msg;
            }
            protected set
            {
                m_msg = value;
                FireStatusEvent();
            }
        }

        /// <summary>
        /// Executes a BacTask that has been finished
        /// </summary>
        public virtual void Execute()
        {
            _log_auto.Info("public virtual void Execute()");

            // Only a FINISHED task may execute; SKIPPED, ERROR or ABORTED tasks throw.
            if (false == IsFinished)
            {
                throw new OblerioAppException("Cannot execute: Task is not finished!");
            }
        }

        /// <summary>
        /// Checks if this BacTask can be executed.
        /// </summary>
        public virtual bool CanExecute
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns an iterator (for use with "foreach")
        /// </summary>
        public IEnumerator<BacTask> GetEnumerator()
        {
            _log_auto.Info("public IEnumerator<BacTask> GetEnumerator()");

            return m_bacTasks.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            _log_auto.Info("IEnumerator IEnumerable.GetEnumerator()");

            return this.GetEnumerator();
        }

        /// <summary>
        /// Dispatching threaded invokable events
        /// </summary>
        /// <remarks>Default implementation is empty!</remarks>
        /// <param name="list">Parameter list</param>
        public virtual void InvokerCallback(object[] list)
        {
            _log_auto.Info("public virtual void InvokerCallback(object[] list)");
        }

        /// <summary>
        /// Log that the BacTask has completed.
        /// </summary>
        public void MsgTaskFinished()
        {
            _log_auto.Info("public void MsgTaskFinished()");

            CComm.Msg(this, string.Format("Task Finished."));
        }

        /// <summary>
        /// Checks if the task is finished, skipped, aborted or has resulted in an error
        /// </summary>
        /// <returns>true if done, false otherwise</returns>
        public bool IsDone()
        {
            _log_auto.Info("public bool IsDone()");

            return IsFinished || IsSkipped || IsError || IsAborted;
        }

        /// <summary>
        /// Checks if the task has sub-tasks
        /// </summary>
        /// <returns>true if there are sub-tasks, false otherwise</returns>
        public bool HasSubTasks()
        {
            _log_auto.Info("public bool HasSubTasks()");

            return m_bacTasks.Count > 0;
        }

        /// <summary>
        /// Starts processing this BacTask
        /// </summary>
        public virtual void Start()
        {
            _log_auto.Info("public virtual void Start()");

            if (State != E_STATES.WAITING)
            {
                return;
            }
            CComm.Msg(this, "Starting Task.");
            
            // Sub-tasks are started while the state is still WAITING, because StartNextTask only
            // proceeds when waiting or running. A task with no sub-tasks stays RUNNING here, since
            // the FINISHED check needs IsRunning.
            StartNextTask();
            
            // Assigned to the field, bypassing the setter, so no status event fires. Only a task
            // still WAITING is changed, so a state set during StartNextTask, such as FINISHED, is kept.
            if (m_curState == E_STATES.WAITING)
                m_curState = E_STATES.RUNNING;
        }

        /// <summary>
        /// Stops the task immediately
        /// </summary>
        public virtual void Stop()
        {
            _log_auto.Info("public virtual void Stop()");

            // A running task goes through ABORTING and becomes ABORTED only once its sub-tasks
            // report done; an idle one becomes ABORTED at once.
            if (State == E_STATES.RUNNING)
                State = E_STATES.ABORTING;
            else
                State = E_STATES.ABORTED;
            
            AbortTasks();        
        }

        /// <summary>
        /// Dumps the task state to string
        /// </summary>
        /// <returns>The task stat as string</returns>
        public override string ToString()
        {
            _log_auto.Info("public override String ToString()");

            return this.GetType().Name + ": " + m_curState;
        }

        /// <summary>
        /// Fires a global task state event
        /// </summary>
        protected void FireStatusEvent()
        {
            _log_auto.Info("protected void FireStatusEvent()");

            if (m_strUpdDel != null)
                m_strUpdDel(this);
        }
        /// <summary>
        /// Checks wheter any of the sub-tasks has resulted in an error
        /// </summary>
        /// <returns>true if any of the sub-task has an error</returns>
        public bool HasSubTaskErrors()
        {
            _log_auto.Info("public bool HasSubTaskErrors()");

            foreach (BacTask task in m_bacTasks)
            {
                if (task.IsError || task.HasSubTaskErrors())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether the task or any of the sub-tasks
        /// has resulted in an error.
        /// </summary>
        /// <returns>true if task or any of the sub-tasks has an error, false otherwise</returns>
        public bool HasErrors()
        {
            _log_auto.Info("public bool HasErrors()");

            return (IsError || HasSubTaskErrors());
        }

        /// <summary>
        /// Adds a BacTask
        /// </summary>
        /// <param name="task">The BacTask to be added</param>
        public void AddTask(BacTask task)
        {
            _log_auto.Info("public void AddTask(BacTask task)");

            if (task == null)
            {
                throw new OblerioMissingValueException("BacTask::AddTask: Error: Task cannot be null.");
            }

            // The parent subscribes to every child, so each child state change advances or aborts
            // the sequence.
            task.StatusUpdated += new StatusUpdateDelegate(TaskStatusUpdated);
            m_bacTasks.Add(task);
        }

        /// <summary>
        /// Removed a sub-task from the task list
        /// </summary>
        /// <param name="task">The sub-task to be removed</param>
        /// <returns>boolean value indicating success / failure</returns>
        protected bool RemoveTask(BacTask task)
        {
            _log_auto.Info("protected bool RemoveTask(BacTask task)");

            if (task == null)
            {
                throw new OblerioMissingValueException("BacTask::RemoveTask: Error: Task cannot be null.");
            }

            // A fresh delegate for the same method and target compares equal, so this removes the
            // handler added in AddTask.
            task.StatusUpdated -= new StatusUpdateDelegate(TaskStatusUpdated);
            return m_bacTasks.Remove(task);
            
        }

        /// <summary>
        /// Called when a sut-task has been updated
        /// </summary>
        /// <param name="task">The updated sub-task</param>
        protected virtual void TaskStatusUpdated(BacTask task)
        {
            _log_auto.Info("protected virtual void TaskStatusUpdated(BacTask task)");

            // Any completion triggers the next step. While running, the next sub-task starts;
            // while aborting, the remaining ones are stopped.
            if (task.IsDone())
            {
                if (State == E_STATES.RUNNING)
                {
                    StartNextTask();
                }
                else if (State == E_STATES.ABORTING)
                {
                    AbortTasks();
                }
            }
            FireStatusEvent();
        }

        private void AbortTasks()
        {
            _log_auto.Info("private void AbortTasks()");

            // trying to abort sub-tasks
            int abortingcount = 0;
            if (HasSubTasks())
            {
                foreach (BacTask subtask in m_bacTasks)
                {
                    if (!subtask.IsDone())
                    {
                        // Sub-tasks already in ABORTING are only counted, which avoids a second
                        // Stop call.
                        if (subtask.State != E_STATES.ABORTING)
                            subtask.Stop();
                        else
                            abortingcount++;
                    }
                }
            }
            // Becomes ABORTED only once no sub-task remains in ABORTING; otherwise their later
            // completion calls AbortTasks again.
            if ((!HasSubTasks()) || abortingcount == 0)
                State = E_STATES.ABORTED;
        }

        /// <summary>
        /// Starts the next available task
        /// </summary>
        /// <returns>Indicator wheter a task has been started or not</returns>
        protected virtual bool StartNextTask()
        {
            _log_auto.Info("protected virtual bool StartNextTask()");

            // make sure no task is currently running
            if (m_curBacTask != null)
            {
                // An aborted current sub-task blocks all further starts, even though IsDone counts
                // ABORTED as done.
                if (!m_curBacTask.IsDone() || (m_curBacTask.State == E_STATES.ABORTED))
                {
                    return false;
                }
            }

            // return if not active at the moment
            if (!(IsWaiting || IsRunning))
            {
                return false;
            }

            // try to find a task in waiting state
            BacTask next = GetNextWaitingTask();

            if (next != null && next.State == E_STATES.WAITING)
            {
                // start this task
                if (next.GetType() == typeof(BacScanTask))
                    BacMon.DeActivatePropertiesMonitor(true);
                if (next.GetType() != typeof(BacScanTask))
                    BacMon.DeActivatePropertiesMonitor(false);

                // Set before next.Start(), because a child that completes synchronously calls back
                // into TaskStatusUpdated, and that only continues while RUNNING.
                State = E_STATES.RUNNING; // set task-state to running
                m_curBacTask = next; // remember current task
                next.Start(); // start subtask

                // task will be called asynchronously and will
                // inform the parent about its status
                return true;
            }
            else
            {
                if (IsRunning)
                {
                    // check if all tasks are done
                    bool allDone = true;
                    foreach (BacTask task in m_bacTasks)
                    {
                        if (!task.IsDone())
                            allDone = false;
                    }
                    // Also finishes when there are no sub-tasks at all, provided this task is
                    // already running.
                    if (allDone)
                        State = E_STATES.FINISHED;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the next task waiting
        /// </summary>
        /// <returns>The BacTask waiting</returns>
        protected BacTask GetNextWaitingTask()
        {
            _log_auto.Info("protected BacTask GetNextWaitingTask()");

            // try to find a task in waiting state
            foreach (BacTask task in m_bacTasks)
            {
                if (task.IsWaiting)
                {
                    return task;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts the sub-tasks
        /// </summary>
        /// <returns>The number of sub-tasks</returns>
        protected int CountTasks()
        {
            _log_auto.Info("protected int CountTasks()");

            return m_bacTasks.Count;
        }

        #region PROCESS

        protected int m_progress; //progress percentage

        public int Progress
        {
            get
            {
                return m_progress;
            }
            protected set
            {
                m_progress = value;
                FireProcessUpdate();
            }
        }

        protected bool m_isValidProcess;

        public bool IsValidProgress
        {
            get
            {
                return m_isValidProcess;
            }
            protected set
            {
                m_isValidProcess = value;
                FireProcessUpdate();
            }
        }

        public string StatusMsg
        {
            get
            {
                return this.ToString();
            }
        }

        protected bool m_isAbortable = false;
        public bool IsAbortable
        {
            get
            {
                return m_isAbortable;
            }
            set
            {
                // Any change raises ProcessUpdated so observers can enable or disable abort.
                m_isAbortable = value;
                FireProcessUpdate();
            }
        }

        public virtual void Abort()
        {
            _log_auto.Info("public virtual void Abort()");

            if (!IsAbortable)
            {
                // Subclasses call this first so that a non-abortable task throws before anything
                // is cancelled.
                throw new OblerioAppException("Cannot Abort.");
            }
        }

        public event EventHandler<ProcessEventArgs> ProcessUpdated;

        protected void FireProcessUpdate()
        {
            _log_auto.Info("protected void FireProcessUpdate()");

            FireProcessUpdate(new ProcessEventArgs());
        }

        protected void FireProcessUpdate(ProcessEventArgs args)
        {
            _log_auto.Info("protected void FireProcessUpdate(ProcessEventArgs args)");

            if (ProcessUpdated != null)
            {
                ProcessUpdated(this, args);
            }
        }


        #endregion
    }
}
