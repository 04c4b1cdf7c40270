/*
 * Turns an asynchronous string operation into a bindable item whose status and local path update
 * once the operation completes.
 */
#region Referenced assemblies
using Obnolia.Wpf.Mvvm.Async;
using Obnolia.Wpf.Mvvm;
#endregion

namespace Obnolia.AkasaBochche.Client {
    public class SynchronizationTask : PropertyChangedBase {
        private string localPath;
        public string LocalPath {
            get { return localPath; }
            set {
                // Equal values raise no change notification, and string.Equals treats two nulls as
                // equal.
                if (string.Equals(localPath, value)) return;

                localPath = value;
                RaisePropertyChanged("LocalPath");
            }
        }

        private OperationStatus opStatus;
        public OperationStatus OperationalStatus {
            get { return opStatus; }
            // Only the constructor and its completion callback change the status.
            private set {
                if (opStatus == value) return;

                opStatus = value;
                RaisePropertyChanged("OperationalStatus");
            }
        }

        public SynchronizationTask(IAsyncOperation<string> op) {
            // Status is read now so bindings show the operation's state before it finishes.
            OperationalStatus = op.Status;
            op.OnCompleted((s, st) => {
                OperationalStatus = op.Status;
                LocalPath = s;
            });
        }
    }
}
