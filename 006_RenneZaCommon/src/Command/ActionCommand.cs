/*
 * An ICommand that runs an Action<object>, keeps its own executable flag, ignores calls that come
 * too soon after the previous one, and disables itself while the action runs so bound controls
 * grey out. The flag is raised again afterwards unless the action itself set Executable, in which
 * case that choice is kept.
 */
using System;
using System.Windows.Input;

namespace RenneZa.Common.Command
{
    public class ActionCommand : ICommand
    {
        private bool canExecute;
        /// <summary>
        /// Cleared before each run and set by the Executable setter, telling the finally block
        /// whether the action chose its own state.
        /// </summary>
        private bool canExecuteChanged;
        private Action<object> action;

        public Action<object> Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
                canExecute = action != null;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool Executable
        {
            get
            {
                return canExecute;
            }
            set
            {
                canExecute = value;
                canExecuteChanged = true;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// The 1000 initializer is always overwritten by the constructor, whose default is 500.
        /// </summary>
        private long minInterval = 1000;
        private DateTime lastTime = DateTime.MinValue;

        public ActionCommand(Action<object> action = null, long minInterval = 500, bool? canExecute = null)
        {
            this.Action = action;
            this.minInterval = minInterval;
            // A null argument keeps the state the Action setter derived, which is enabled only
            // when an action was given.
            this.canExecute = canExecute ?? this.canExecute;
        }

        /// <summary>
        /// Set by code (not bound by the view).
        /// </summary>
        public bool AssignedManually { get; set; }

        /// <summary>
        /// A new command with the same action, interval and executable state.
        /// </summary>
        public ActionCommand Copy()
        {
            return new ActionCommand(action, minInterval, canExecute) { AssignedManually = AssignedManually };
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return this.canExecute;
        }

        public void Execute(object parameter)
        {
            if (action != null && canExecute)
            {
                if (minInterval > 0)
                {
                    var now = DateTime.Now;
                    var interval = now - lastTime;
                    // lastTime moves on even for rejected calls, so steady rapid calls stay
                    // blocked: with 500 ms, calls at 0, 300 and 700 ms run only the first, because
                    // 700 is just 400 ms after 300.
                    lastTime = now;
                    if (interval.TotalMilliseconds < minInterval)
                    {
                        return;
                    }
                }

                canExecute = false;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                canExecuteChanged = false;
                try
                {
                    action.Invoke(parameter);
                }
                finally
                {
                    if (!canExecuteChanged)
                    {
                        canExecute = true;
                        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }
    }
}
