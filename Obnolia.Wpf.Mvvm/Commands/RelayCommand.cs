using System;
using System.Windows.Input;

namespace Obnolia.Wpf.Mvvm.Commands
{
	/// <summary>
	/// Classic definition and implematation of the Command pattern for use with the
	/// Model.ViewModel.View world.
	/// </summary>
	public class RelayCommand<T> : CommandBase<T>
	{		
		readonly Action<T> _action;
		readonly Func<T, bool> _canExecute;

		/// <summary>
		///  Command implementation by which callback function is called with the defined Generic T.
		///  The value of Generic T can be reinforced if it's passed in via Checks.IsNotNull 
		/// </summary>
		/// <param name="action"></param>
		/// <param name="canExecute"></param>
		public RelayCommand(Action<T> action, Func<T, bool> canExecute)
		{
			// Null arguments fail here rather than at first execution.
			Checks.IsNotNull(action, "action");
			Checks.IsNotNull(canExecute, "canExecute");

			this._action = action;
			this._canExecute = canExecute;
		}

		public RelayCommand(Action<T> action)
			: this(action, (T) => true)
		{
		}

		/// <summary>
		/// Signal for avalability 
		/// </summary>
		public static void Refresh()
		{
			// Makes WPF ask every command's CanExecute again, not just this one's.
			CommandManager.InvalidateRequerySuggested();
		}

		/// <summary>
		/// Internal callback to decouple other logic from library
		/// </summary>
		/// <param name="parameter"></param>
		protected override void ExecuteCommand(T parameter)
		{
			_action(parameter);
		}

		/// <summary>
		/// Same implementation as ExecuteCommand but for context framing.
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		protected override bool CanExecuteCommand(T parameter)
		{
			return _canExecute(parameter);
		}
	}


	/// <summary>
	/// Relaycommand for default type Object.  This will allow a command to return any object type for parameter purposes.
	/// </summary>
	public class RelayCommand : RelayCommand<object>
	{
		/// <summary>
		/// Command implementation by which callback function is called with the defined Generic T.
		/// The value of Generic T can be reinforced if it's passed in via Checks.IsNotNull 
		/// </summary>
		/// <param name="action"></param>
		/// <param name="canExecute"></param>
		public RelayCommand(Action<object> action, Func<object, bool> canExecute)
			: base(action, canExecute)
		{
		}

		public RelayCommand(Action<object> action)
			: base(action)
		{
		}
	}
}
