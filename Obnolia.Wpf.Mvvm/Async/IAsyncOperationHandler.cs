using System;

namespace Obnolia.Wpf.Mvvm.Async
{
    /// <summary>
    /// These methods are aptly named based on the methods we'll be providing from internal to user.
    /// Operation refers to the Operation we want to expose as a user.
    /// OperationCompleted is a Signal Method to let us know the operation has been completed by providing an output from the operation
    /// OperationFailed is as the signal indicates, the Operation has failed or raised an exception.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IAsyncOperationHandler<T>
    {   
        /// <summary>
        /// The view for consumers; attach callbacks through the extension methods.
        /// </summary>
        IAsyncOperation<T> Operation { get; }
  
        /// <summary>
        /// Runs the pending completion actions synchronously on the calling thread.
        /// </summary>
        void OperationCompleted(T result);
        
        /// <summary>
        /// Passing a null exception marks the operation failed but runs no error handlers.
        /// </summary>
        void OperationFailed(Exception exception);
        
        /// <summary>
        /// Not the context passed to callbacks; that one comes from SetUserState.
        /// </summary>
        object State { get; set; }
    }
}
