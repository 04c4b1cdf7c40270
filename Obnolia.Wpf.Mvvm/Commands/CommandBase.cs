using System;
using System.Windows.Input;

namespace Obnolia.Wpf.Mvvm.Commands
{
	/// <summary>
	/// Our Base implmentation for all commands
	/// </summary>
    public abstract class CommandBase<T> : ICommand
    {
		/// <summary>
		/// Generic command base
		/// For any command the execute methods including types 
		/// must be implemented.  See RelayCommand for a sample implementation.
		/// </summary>
		/// <param name="parameter"></param>
		protected abstract void ExecuteCommand(T parameter);

		/// <summary>
		/// Common comand interface to execute only if your condition is met
		/// generic CanExecute implementation
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		protected abstract bool CanExecuteCommand(T parameter);

		/// <summary>
		///	Invokes the user code by casting the predefined type to match our Generic T
		/// </summary>
		/// <param name="parameter"></param>
		public void Execute(object parameter)
		{
			// The cast throws InvalidCastException for the wrong type, and also for null when T is
			// a value type.
			ExecuteCommand((T)parameter);
		}

		/// <summary>
		/// Context checking for command, if a command is in a state to be executed

		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public bool CanExecute(object parameter)
		{
			// WPF calls this often, also with a null parameter before bindings settle, so the same
			// cast rules apply here.
			return CanExecuteCommand((T)parameter);
		}

		/// <summary>
		/// The event in which to handle the underlying command execution or "notification"
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			// Subscribers join the global requery event rather than one per command, so CanExecute
			// is checked whenever WPF suggests a requery.
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

	}
}
