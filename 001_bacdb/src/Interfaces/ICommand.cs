/*
 * Declares a command with a parameterless Execute action and a read-only CanExecute flag.
 */
namespace bacdb.Interfaces
{
    public interface ICommand
    {
        void Execute();
        bool CanExecute { get;}
    }
}
