/*
 * Holds a busy flag and a message: Activate sets both and Deactivate clears them. A change is
 * raised only when a value really changes. MainViewModel's commands check IsActive and stay
 * disabled while it is true.
 */
namespace Obnolia.AkasaBochche.Client.ViewModels
{
    using Obnolia.Wpf.Mvvm;

    public class StatusViewModel : PropertyChangedBase, IStatusTracker
    {
        private bool _isActive;

        public bool IsActive
        {
            get
            {
                return this._isActive;
            }
            // Private, so only Activate and Deactivate change the flag.
            private set
            {
                if (this._isActive.Equals(value))
                {
                    return;
                }

                this._isActive = value;
                this.RaisePropertyChanged("IsActive");
            }
        }

        private string _message;

        public string Message
        {
            get
            {
                return this._message;
            }
            private set
            {
                if (this._message == value)
                {
                    return;
                }

                this._message = value;
                this.RaisePropertyChanged("Message");
            }
        }

        public void Activate(string message)
        {
            this.IsActive = true;
            this.Message = message;
        }

        public void Deactivate()
        {
            this.IsActive = false;
            // Cleared to an empty string rather than null.
            this.Message = string.Empty;
        }
    }
}
