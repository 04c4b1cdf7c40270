using System;

namespace Obnolia.Wpf.Mvvm.Async
{
	/// <summary>
	/// Used to pass to the user, provides internal setup and sets the state 
	/// of the operation.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	internal class AsyncOperation<T> : IAsyncOperation<T>, IAsyncOperationsSetup<T>
	{
		Action<T, object> _completedActions;
		object _context;
		Action<Exception, object> _failureActions;
		T _result;
		Exception _resultAsException;

		public OperationStatus Status { get; private set; }

		/// <summary>
		/// Implementation for IOperation or IOperationBuilder
		/// </summary>
		public void OnCompleted(Action<T, object> completedAction)
		{
			// Actions added after completion still run, since the check follows right away.
			_completedActions += completedAction;
			// Each action fires once: the list is cleared after invoking, so a later registration
			// triggers only the new one.
			HandleCompletion();
		}

		/// <summary>
		/// Implementation for IOperation or IOperationBuilder
		/// </summary>
		public void OnError(Action<Exception, object> exceptionAction)
		{
			_failureActions += exceptionAction;
			HandleFailure();
		}

		/// <summary>
		/// Implementation for IOperation or IOperationBuilder
		/// </summary>
		public void SetUserState(object context)
		{
			this._context = context;
		}

		internal void PostFailure(Exception exception)
		{
			// Status is set before the handlers run, so they see Failed.
			Status = OperationStatus.Failed;
			_resultAsException = exception;
			HandleFailure();
		}

		void HandleFailure()
		{
			// A null exception never reaches the error handlers.
			if (Status == OperationStatus.Failed &&
				_resultAsException != null &&
				_failureActions != null)
			{
				_failureActions(_resultAsException, _context);
				_failureActions = null;
			}
		}

		internal void PostComplete(T result)
		{
			// No guard against posting twice; each post runs whatever actions are pending then.
			Status = OperationStatus.Completed;
			_result = result;
			HandleCompletion();
		}

		void HandleCompletion()
		{
			if (Status == OperationStatus.Completed &&
				_completedActions != null)
			{
				_completedActions(_result, _context);
				// Cleared after the call, so an action that throws leaves itself and the others
				// queued.
				_completedActions = null;
			}
		}
	}
}
