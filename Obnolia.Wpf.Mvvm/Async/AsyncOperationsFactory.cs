namespace Obnolia.Wpf.Mvvm.Async
{
    public class AsyncOperationsFactory { 

        /// <summary>
        /// Give Operation to the consumer and call OperationCompleted or OperationFailed when the
        /// work ends.
        /// </summary>
        public static IAsyncOperationHandler<T> Create<T>()
        {
            //It wraps an asynchronous operation in an asynchronous operation handler
            return new AsyncOperationHandler<T>(new AsyncOperation<T>());

        }
    }
}
