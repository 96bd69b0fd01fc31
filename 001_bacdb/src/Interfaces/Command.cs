/*
 * Abstract command base: derived classes supply Execute and CanExecute. ExecuteIf runs Execute
 * only when CanExecute is true and returns whether it ran.
 */
namespace bacdb.Interfaces
{
    /// <summary>
    /// Base class for commandos
    /// </summary>
    public abstract class Command : ICommand
    {
        public abstract void Execute();
        public abstract bool CanExecute
        {
            get;
        }
        public virtual bool ExecuteIf()
        {
            _log_auto.Info("public virtual bool ExecuteIf()");
            // CanExecute is read once here; when it is false, nothing runs and false is returned.
            if (this.CanExecute)
            {
                Execute();
                return true;
            }
            else
                return false;
        }
        private static log4net.ILog _log_auto = log4net.LogManager.GetLogger(typeof(Command));
    }
}
