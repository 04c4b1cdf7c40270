using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;


namespace Obnolia.Wpf.Mvvm {
	/// <summary>
	/// 
	/// Base class for static and dynamic data objects, this adhere to the .Net belief that
	/// everything is notifiable.
	/// </summary>
    public abstract class PropertyChangedBase : INotifyPropertyChanged {

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propName)
        {
            if (!string.IsNullOrEmpty(propName) && PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            // The hook runs even when the name is null or empty or nobody is subscribed, so
            // subclasses see every call.
            WhenPropertyChanged(propName);
        }

        /// <summary>
        /// Override to react after a change; the base does nothing and runs after listeners are
        /// notified.
        /// </summary>
        protected virtual void WhenPropertyChanged(string propertyName) { }
        
	}


}
