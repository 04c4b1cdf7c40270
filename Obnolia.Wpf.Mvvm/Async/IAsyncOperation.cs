using System;

namespace Obnolia.Wpf.Mvvm.Async
{
    /// <summary>
    /// We are creating a ViewModel friendly setting or model to run predefined number of Actions to set our pre Asynchronous State
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IAsyncOperation<T>
    {
        /// <summary>
        /// The default is Started until a result or failure is posted.
        /// </summary>
        OperationStatus Status { get; }
    }

	/// <summary>
	/// OnCompleted and OnError in our Extensions is dependant upon the Completing of mandated events from the above class
	/// </summary>
	/// <typeparam name="T"></typeparam>
	interface IAsyncOperationsSetup<T>
	{
		/// <summary>
		/// These run at once if the outcome is already known, otherwise when it is posted.
		/// </summary>
		void OnCompleted(Action<T, object> completedAction);
		void OnError(Action<Exception, object> exceptionAction);
		void SetUserState(object context);
	}

	/// <summary>
	/// State diagram for Asynchronous operations.  Crafted to satisfy the creation of a scenario where the AsyncOperation is Fired but at no time
	/// does the Started Operation == Completed.  Strategy pattern the Status of the operation
	/// </summary>
	public enum OperationStatus
	{
		Started,
		Completed,
		Failed,		
		/// <summary>
		/// No code here ever sets Cancelled.
		/// </summary>
		Cancelled
	} 

}
