/*
 * Drives browsing of the cloud drive, with RootData holding the listing on screen. Opening a
 * folder through GetDetailsCommand fetches its contents, then pushes the old listing onto
 * BackStack. GoBack and GoForward move listings between the two stacks like browser history, and
 * setting RootData to null empties both. Opening a file downloads it into the current directory
 * under its name and starts it, reusing a file that already exists there. The status tracker is
 * activated for each open and deactivated on success or error.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using Obnolia.AkasaBochche.Client.Core;
using Obnolia.AkasaBochche.Client.Core.Data;
using Obnolia.Wpf.Mvvm;
using Obnolia.Wpf.Mvvm.Async;
using Obnolia.Wpf.Mvvm.Behaviors;
using Obnolia.Wpf.Mvvm.Commands;
using ICommand = System.Windows.Input.ICommand;

namespace Obnolia.AkasaBochche.Client.ViewModels
{
    public class CloudDriveViewModel : PropertyChangedBase
    {
        private readonly IServiceCommunicator _communicator;
        private readonly IStatusTracker _statusTracker;
        /// <summary>
        /// The listing currently shown; it is null until one is assigned.
        /// </summary>
        private Folders rootData;
        private ICommand getDetailsCommand;
        private RelayCommand goBackCommand;
        private RelayCommand goForwardCommand;
        /// <summary>
        /// Listings left by going back, which GoForward restores.
        /// </summary>
        private NavigationStack<Folders> forwardStack;
        private NavigationStack<Folders> backStack;

        public CloudDriveViewModel(IServiceCommunicator communicator, IStatusTracker statusTracker)
        {
            BackStack = new NavigationStack<Folders>();
            ForwardStack = new NavigationStack<Folders>();
            _communicator = communicator;
            _statusTracker = statusTracker;
            GetDetailsCommand = new RelayCommand(GetDetailsImplementation);
            GoBackCommand = new RelayCommand(ExecuteGoBack);
            GoForwardCommand = new RelayCommand(ExecuteGoForward);
        }

        /// <summary>
        /// When RootData becomes null, both history stacks are emptied so no stale back or forward
        /// entries remain.
        /// </summary>
        protected override void WhenPropertyChanged(string propertyName)
        {
            base.WhenPropertyChanged(propertyName);

            if (propertyName == "RootData")
            {
                if (RootData == null)
                {
                    BackStack.Clear();
                    ForwardStack.Clear();
                }
            }
        }

        public Folders RootData
        {
            get { return rootData; }
            set
            {
                // Assigning the same reference is a no-op and raises no notification; the other
                // setters follow the same rule.
                if (ReferenceEquals(rootData, value))
                {
                    return;
                }
                rootData = value;
                RaisePropertyChanged("RootData");
            }
        }

        public ICommand GetDetailsCommand
        {
            get { return getDetailsCommand; }
            set
            {
                if (ReferenceEquals(getDetailsCommand, value))
                {
                    return;
                }
                getDetailsCommand = value;
                RaisePropertyChanged("GetDetailsCommand");
            }
        }

        public RelayCommand GoBackCommand
        {
            get { return goBackCommand; }
            set
            {
                if (ReferenceEquals(goBackCommand, value))
                {
                    return;
                }
                goBackCommand = value;
                RaisePropertyChanged("GoBackCommand");
            }
        }

        public RelayCommand GoForwardCommand
        {
            get { return goForwardCommand; }
            set
            {
                if (ReferenceEquals(goForwardCommand, value))
                {
                    return;
                }
                goForwardCommand = value;
                RaisePropertyChanged("GoForwardCommand");
            }
        }

        public NavigationStack<Folders> ForwardStack
        {
            get { return forwardStack; }
            private set
            {
                if (ReferenceEquals(forwardStack, value))
                {
                    return;
                }
                forwardStack = value;
                RaisePropertyChanged("ForwardStack");
            }
        }

        public NavigationStack<Folders> BackStack
        {
            get { return backStack; }
            private set
            {
                if (ReferenceEquals(backStack, value))
                {
                    return;
                }
                backStack = value;
                RaisePropertyChanged("BackStack");
            }
        }

        private void ExecuteGoBack(object obj)
        {
            if (BackStack.CanGoBack())
            {
                // The current listing moves to ForwardStack and the top of BackStack becomes
                // current. For example, viewing B after opening it from A gives BackStack [A];
                // going back leaves ForwardStack [B] with A shown.
                ForwardStack.Push(RootData);
                RootData = BackStack.Pop();
            }
        }

        private void ExecuteGoForward(object obj)
        {
            // Mirror of ExecuteGoBack: the current listing goes onto BackStack and the top of
            // ForwardStack becomes current.
            if (ForwardStack.CanGoBack())
            {
                BackStack.Push(RootData);
                RootData = ForwardStack.Pop();
            }
        }

        private void GetDetailsImplementation(object obj)
        {
            // Any other command parameter is ignored, and the status tracker is not activated for
            // it.
            var fd = obj as FolderData;

            if (fd != null)
            {
                _statusTracker.Activate("Getting Folder Contents");
                if (fd.IsFolder())
                {
                    // History is pushed only when the contents arrive, so a failed request leaves
                    // RootData and BackStack unchanged.
                    _communicator.GetFolderContents(fd).OnCompleted((fds, s) =>
                                                                        {
                                                                            BackStack.Push(RootData);
                                                                            RootData = fds;
                                                                            _statusTracker.Deactivate();
                                                                        }).OnError((e, s) => _statusTracker.Deactivate());
                }
                else
                {
                    // GetFileName drops any directory part of the name; the bare name then
                    // resolves against the process's current directory.
                    string localName = Path.GetFileName(fd.Name);
                    // A file of that name that already exists is opened as it is, without
                    // downloading.
                    if (!File.Exists(localName))
                    {
                        _communicator.GetFileContents(fd).OnCompleted((raw, s) =>
                                                                          {
                                                                              File.WriteAllBytes(localName, raw);
                                                                              // Process.Start on a file name opens it with the
                                                                              // program associated with its type.
                                                                              Process.Start(localName);
                                                                              _statusTracker.Deactivate();
                                                                          }).OnError((e, s) => _statusTracker.Deactivate());
                    }
                    else
                    {
                        Process.Start(localName);
                        _statusTracker.Deactivate();
                    }
                }
            }
        }
    }
}
