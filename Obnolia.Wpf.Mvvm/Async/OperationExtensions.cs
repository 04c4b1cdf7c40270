using System;

namespace Obnolia.Wpf.Mvvm.Async
{
	///<summary>
	/// Extensions to replace the need for Handlers
	///</summary>
	public static class OperationExtensions
	{
		/// <summary>
		/// Extension to set up OnCompleted action.
		/// This provides implementation for IAsyncOperation Extensions OnCompleted where 
		/// it checks the current Internal op setup before executing the ACtion.
		/// </summary>
		/// <param name="op"></param>
		/// <param name="completedAction"></param>
		public static IAsyncOperation<T> OnCompleted<T>(
			this IAsyncOperation<T> op, Action<T, object> completedAction)
		{
			//If we have an internal setup (and we're allowed to set one up as internal OperationSetup), setup your internal operation
			var opSetup = op as IAsyncOperationsSetup<T>;
			
			// Only operations that also implement the setup interface can take callbacks; others
			// throw.
			if (opSetup != null)
				opSetup.OnCompleted(completedAction);
			else
				//Throw an exception in the case where it isn't IOperationalSetup
				throw new InvalidOperationException("Cannot perform this operation with no setup.");

			//The method always returns an operation (on which we perform the extensions - Actions).
			return op;
		}

		/// <summary>
		/// Implementation for IAsyncOperation Extensions OnError where it checks 
		/// the current Internal op setup before executing the ACtion.
		/// </summary>
		public static IAsyncOperation<T> OnError<T>(
			this IAsyncOperation<T> op, Action<Exception, object> errorAction)
		{
			//If we have an internal setup (and we're allowed to set one up as internal OperationSetup), setup your internal operation
			var opSetup = op as IAsyncOperationsSetup<T>;

			// Same rule as OnCompleted: a failed operation runs the new action immediately.
			if (opSetup != null)
				opSetup.OnError(errorAction);
			else
				//Throw an exception in the case where it isn't IOperationalSetup
				throw new InvalidOperationException("Cannot perform this operation with no setup.");

			//The method always returns an operation (on which we perform the extensions - Actions).
			return op;

		}

		/// <summary>
		/// Implementation for SetUserState where it checks 
		/// the current Internal op setup before executing the ACtion.
		/// </summary>
		public static IAsyncOperation<T> SetUserState<T>(
			this IAsyncOperation<T> op, object state)
		{
			//If we have an internal setup (and we're allowed to set one up as internal OperationSetup), setup your internal operation
			var opSetup = op as IAsyncOperationsSetup<T>;

			// Set the state before attaching callbacks if they should receive it, since a finished
			// operation fires them at once.
			if (opSetup != null)
				opSetup.SetUserState(state);
			else
				//Throw an exception in the case where it isn't IOperationalSetup
				throw new InvalidOperationException("Cannot perform this operation with no setup.");

			//The method always returns an operation (on which we perform the extensions - Actions).
			return op;
		}
	}
}
