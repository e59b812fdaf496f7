using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace BribeFen.Command {
	/// <summary>
	/// A basic implementation of <see cref="ICommand"/> interface.
	/// </summary>
	public class TCommand: ICommand {
		bool canExecute = false;
		bool canExecuteChanged = false;
		Action<object> action;
		EventHandler canExecuteTrigger;
		/// <summary>
		/// The required time interval before commanding is allowed.
		/// </summary>
		long minInterval = 1000;
		/// <summary>
		/// The timestamp of previous commanding.
		/// </summary>
		DateTime lastTime = DateTime.MinValue;

		/// <summary>
		/// Gets or sets the command action.
		/// </summary>
		public Action<object> Action {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return action; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				action = value;
				this.canExecute = action != null;
				canExecuteTrigger?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the command is executable.
		/// </summary>
		public bool Executable {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return canExecute; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				canExecute = value;
				canExecuteChanged = true;
				canExecuteTrigger?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="TCommand"/> class.
		/// </summary>
		/// <param name="action">The delegate to be invoked when command is commanded.</param>
		/// <param name="minInterval">The required time interval before commanding is allowed.</param>
		/// <param name="canExecute">Indicate whether the command is executable after initialized.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TCommand(Action<object> action = null, long minInterval = 500, bool? canExecute = null) {
			this.Action = action;
			this.minInterval = minInterval;
			// Applied after Action so an explicit value overrides the state that assignment
			// derived from whether the action is null.
			this.canExecute = canExecute ?? this.canExecute;
		}

		public event EventHandler CanExecuteChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { canExecuteTrigger += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { canExecuteTrigger -= value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CanExecute(object parameter)  => canExecute;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Execute(object parameter) {
			if(action != null && canExecute) {
				// Zero or a negative minInterval turns throttling off.
				if(minInterval > 0) {
					// lastTime moves on every attempt, including rejected ones, so clicks that
					// keep arriving closer than minInterval keep being dropped. With 500 ms,
					// clicks at 0, 300 and 700 ms run only the first.
					var now = DateTime.Now;
					var interval = now - lastTime;
					lastTime = now;
					if(interval.TotalMilliseconds < minInterval)
						return;
				}
				// The command is disabled while the action runs. The finally block re-enables it
				// unless the action set Executable itself.
				canExecute = false;
				canExecuteTrigger?.Invoke(this, EventArgs.Empty);
				//if canExecute is not changed in action(), it will be changed to true in finally
				canExecuteChanged = false;
				try {
					action(parameter);
				}
				finally {
					if(!canExecuteChanged) {
						canExecute = true;
						canExecuteTrigger?.Invoke(this, EventArgs.Empty);
					}
				}
			}
		}
	}
}
