using System;

namespace Obnolia.Wpf.Mvvm.Async
{
    /// <summary>
    /// Wrap our internal implementation 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class AsyncOperationHandler<T> : IAsyncOperationHandler<T>
    {

        /// <summary>
        /// The producer keeps this handler and the consumer gets Operation, splitting posting
        /// results from observing them.
        /// </summary>
        readonly AsyncOperation<T> _operationToHandle;
        public AsyncOperationHandler(AsyncOperation<T> asyncOperationToHandle)
        {
            _operationToHandle = asyncOperationToHandle;
        }

        /// <summary>
        /// Exposes the wrapped operation through its interface
        /// </summary>
        public IAsyncOperation<T> Operation
        {
            get { return _operationToHandle; }
        }

        /// <summary>
        /// Implementation for IOperationHandler
        /// </summary>
        public void OperationCompleted(T result)
        {
            _operationToHandle.PostComplete(result);
        }

        /// <summary>
        /// Implementation for IOperationHandler
        /// </summary>
        public void OperationFailed(Exception exception)
        {
            _operationToHandle.PostFailure(exception);
        }

        /// <summary>
        /// Implementation for IOperationState
        /// </summary>
        public object State { get; set; }
    }
}
