// A stand-in for Prism's parameterless DelegateCommand (Prism is not served for net48): a command
// that runs the given action; it can always execute.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _executeMethod;

        public DelegateCommand(Action executeMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        // Never raised: the command can always execute.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public void Execute()
        {
            _executeMethod();
        }

        void ICommand.Execute(object parameter)
        {
            Execute();
        }

        bool ICommand.CanExecute(object parameter)
        {
            return true;
        }
    }
}
