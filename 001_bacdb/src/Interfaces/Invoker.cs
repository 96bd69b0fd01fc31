/*
 * Holds an ordered list of ICommand objects and runs them in insertion order. CanExecute is true
 * only when every command reports it can run, which also makes it true for an empty list.
 * ExeCommands runs every command unconditionally. ExeCommandsIf stops at the first command that
 * cannot run, and commands before it have already executed.
 */
namespace bacdb.Interfaces {
    using log4net;
    using System.Collections;
    using System.Collections.Generic;

    public class Invoker : IEnumerable<ICommand>, IEnumerable {
        /// <summary>
        /// Duplicates are allowed, and RemoveCommand removes only the first matching entry.
        /// </summary>
        private readonly List<ICommand> _commands = new List<ICommand>();
        private static readonly ILog _log_auto = LogManager.GetLogger(typeof(Invoker));
  
        public void AddCommand(ICommand command) {
            _log_auto.Info("public void AddCommand(ICommand command)");
            this._commands.Add(command);
        }

        public bool CanExecute {
            get {
                foreach (ICommand command in this._commands) {
                    if (!command.CanExecute) {
                        return false;
                    }
                }
                return true;   
            }
        }

        public IEnumerator<ICommand> GetEnumerator() {
            _log_auto.Info("public IEnumerator<ICommand> GetEnumerator()");
            return this._commands.GetEnumerator();
        }
        
        IEnumerator IEnumerable.GetEnumerator() {
            _log_auto.Info("System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()");
            return this.GetEnumerator();
        }

        public void RemoveCommand(ICommand command) {
            _log_auto.Info("public void RemoveCommand(ICommand command)");
            this._commands.Remove(command);
        }

        /// <summary>
        /// No CanExecute check here, and an exception from Execute stops the remaining commands.
        /// </summary>
        public void ExeCommands() {
            _log_auto.Info("public void ExeCommands()");
            // Adding or removing commands during this loop makes the List enumerator throw
            // InvalidOperationException.
            foreach (ICommand command in this._commands) {
                command.Execute();
            }
        }

        /// <summary>
        /// Example: with A runnable and B not, A executes, then false is returned before B. A is
        /// not undone.
        /// </summary>
        public bool ExeCommandsIf() {
            _log_auto.Info("public bool ExeCommandsIf()");
            foreach (ICommand command in this._commands) {
                if (!command.CanExecute) {
                    return false;
                }
                command.Execute();
            }
            return true;
        }
        
    }
}
