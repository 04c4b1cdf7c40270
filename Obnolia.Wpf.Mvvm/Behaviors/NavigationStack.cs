#region using

using System.Collections.Generic;

#endregion

namespace Obnolia.Wpf.Mvvm.Behaviors
{
    /// <summary>
    /// Store the step(s) within the lifecycle of a process. 
    /// </summary>
    public class NavigationStack<T> : PropertyChangedBase
    {
        #region Fields

        private readonly Stack<T> _dataStack = new Stack<T>();
        private bool _canNavigate;

        #endregion Fields

        /// <summary>
        /// Determines if the next step exists
        /// </summary>
        public bool CanNavigate
        {
            get { return _canNavigate; }
            set
            {
                // Skipping equal values keeps listeners from hearing a change that did not happen.
                if (CanNavigate == value) return;
                _canNavigate = value;
                RaisePropertyChanged("CanNavigate");
            }
        }

        /// <summary>
        /// Push the current step onto the stack
        /// </summary>
        /// <param name="data"></param>
        public void Push(T data)
        {
            _dataStack.Push(data);
            // After every push the stack is non-empty, so this always sets true.
            CanNavigate = CanGoBack();
        }

        /// <summary>
        /// Determines if a previous step exists to take our current step back
        /// </summary>
        /// <returns></returns>
        public bool CanGoBack()
        {
            // True while at least one step is stored; zero steps means nothing to go back to.
            return _dataStack.Count > 0;
        }

        /// <summary>
        /// Obtain the currenct step on our stack
        /// </summary>
        /// <returns></returns>
        public T Pop()
        {
            // Throws InvalidOperationException on an empty stack; check CanGoBack first.
            var result = _dataStack.Pop();
            CanNavigate = CanGoBack();
            return result;
        }

        /// <summary>
        /// Wipe our current step backlog
        /// </summary>
        public void Clear()
        {
            _dataStack.Clear();
            // Always leaves CanNavigate false, raising a change only if it was true.
            CanNavigate = CanGoBack();
        }
    }
}
