// A stand-in for Prism's DelegateCommand<T> (Prism is not served for net48): a command that runs
// the given action with its parameter; it can always execute.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        // Never raised: the command can always execute.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public void Execute(T parameter)
        {
            _executeMethod(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            Execute((T)parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return true;
        }
    }
}
