namespace Obnolia.AkasaBochche.Client.ViewModels
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Input;
    using System.Windows.Media;

    using Obnolia.AkasaBochche.Client.Commands;
    using Obnolia.AkasaBochche.Client.Core;
    using Obnolia.AkasaBochche.Client.Core.Data;
    using Obnolia.Wpf.Mvvm;
    using Obnolia.Wpf.Mvvm.Async;
    using Obnolia.Wpf.Mvvm.Commands;
    using Obnolia.Wpf.Mvvm.Communication;

    /// <summary>
    /// Registered as a single instance. Holds the login state, the own and shared drive views, the
    /// Sync menu and the status tracker.
    /// </summary>
    public class MainViewModel : PropertyChangedBase
    {
        private readonly IServiceCommunicator _communicator;
        private readonly Synchronizer _synchronizer;

        public MainViewModel(IServiceCommunicator serviceCommunicator, IStatusTracker statusTracker, Synchronizer synchronizer)
        {
            this.LoginText = "login";
            this._communicator = serviceCommunicator;
            this._synchronizer = synchronizer;
            this.StatusTracker = statusTracker;
            // Both commands are disabled while the status tracker is active, so a login or refresh
            // cannot start while another operation runs.
            this.RefreshCommand = new RelayCommand(this.ExecuteRefresh, o => !this.StatusTracker.IsActive);
            this.LoginOrLogoutCommand = new RelayCommand(this.ExecuteLoginOrLogout, o => !this.StatusTracker.IsActive);
        }

        public Synchronizer Synchronizer
        {
            get
            {
                return this._synchronizer;
            }
        }

        protected override void WhenPropertyChanged(string propertyName)
        {
            base.WhenPropertyChanged(propertyName);
            // Only real changes reach here, because the setter skips equal text, so the filter
            // event is not raised twice for the same text.
            if (propertyName == "FilterText")
            {
                EventAggregator.RaiseEvent("filter", this.FilterText);
            }
        }

        private IEnumerable<object> _menus;

        /// <summary>
        /// Gets or sets the items of the Sync menu, each with a Header and a Command
        /// </summary>
        public IEnumerable<object> Menus
        {
            get
            {
                return this._menus;
            }

            set
            {
                if (ReferenceEquals(this._menus, value))
                {
                    return;
                }

                this._menus = value;
                this.RaisePropertyChanged("Menus");
            }
        }

        /// <summary>
        /// Fills the Sync menu: synchronizing the folder that the drive shows, and starting the synchronizer
        /// </summary>
        public void BindToMenu()
        {
            // ShownDriveFolder is read when the item is used, not now. The item therefore follows
            // later refreshes and stays disabled until a drive folder is loaded.
            var synchronize = new RelayCommand(
                o => SidebarCommands.SynchronizeCommand.Execute(this.ShownDriveFolder),
                o => SidebarCommands.SynchronizeCommand.CanExecute(this.ShownDriveFolder));
            // The menu binds to the Header and Command property names of these items.
            this.Menus = new object[]
                {
                    new { Header = "Synchronize", Command = synchronize },
                    new { Header = "Start Synchronizer", Command = SidebarCommands.StartSynchronizerCommand }
                };
        }

        /// <summary>
        /// Gets the folder that the drive shows, none before login
        /// </summary>
        private Folders ShownDriveFolder
        {
            get
            {
                return this.DriveViewModel == null ? null : this.DriveViewModel.RootData;
            }
        }

        #region Command Properties

        private ICommand _refreshCommand;

        /// <summary>
        /// Gets or sets the refresh command which is used to
        /// refresh the contents of the drive. This command
        /// is enabled only when no operation is active
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return this._refreshCommand;
            }

            set
            {
                if (ReferenceEquals(this._refreshCommand, value))
                {
                    return;
                }

                this._refreshCommand = value;
                this.RaisePropertyChanged("RefreshCommand");
            }
        }

        #endregion

        #region Operational Properties - which are used to perform UI operations

        private string _loginText;

        /// <summary>
        /// Gets or sets the text of the login button
        /// </summary>
        public string LoginText
        {
            get
            {
                return this._loginText;
            }

            set
            {
                if (string.Equals(this._loginText, value))
                {
                    return;
                }

                this._loginText = value;
                this.RaisePropertyChanged("LoginText");
            }
        }

        private CloudDriveViewModel _driveViewModel;

        /// <summary>
        /// Gets or sets the view model of the central drive's root location
        /// </summary>
        public CloudDriveViewModel DriveViewModel
        {
            get
            {
                return this._driveViewModel;
            }

            set
            {
                if (ReferenceEquals(this._driveViewModel, value))
                {
                    return;
                }

                this._driveViewModel = value;
                this.RaisePropertyChanged("DriveViewModel");
            }
        }

        private CloudDriveViewModel _sharedDriveViewModel;

        /// <summary>
        /// Gets or sets the view model of the shared drive's root location
        /// </summary>
        public CloudDriveViewModel SharedDriveViewModel
        {
            get
            {
                return this._sharedDriveViewModel;
            }

            set
            {
                if (ReferenceEquals(this._sharedDriveViewModel, value))
                {
                    return;
                }

                this._sharedDriveViewModel = value;
                this.RaisePropertyChanged("SharedDriveViewModel");
            }
        }

        private ImageSource _profileImage;

        public ImageSource ProfilePicture
        {
            get
            {
                return this._profileImage;
            }

            set
            {
                if (ReferenceEquals(this._profileImage, value))
                {
                    return;
                }

                this._profileImage = value;
                this.RaisePropertyChanged("ProfilePicture");
            }
        }

        private ICommand _loginOrLogoutCommand;

        public ICommand LoginOrLogoutCommand
        {
            get
            {
                return this._loginOrLogoutCommand;
            }

            set
            {
                if (ReferenceEquals(this._loginOrLogoutCommand, value))
                {
                    return;
                }

                this._loginOrLogoutCommand = value;
                this.RaisePropertyChanged("LoginOrLogoutCommand");
            }
        }

        private bool _isLoggedIn;

        public bool IsLoggedIn
        {
            get
            {
                return this._isLoggedIn;
            }

            set
            {
                if (this._isLoggedIn.Equals(value))
                {
                    return;
                }

                this._isLoggedIn = value;
                this.RaisePropertyChanged("IsLoggedIn");
            }
        }

        private string _filterText;

        public string FilterText
        {
            get
            {
                return this._filterText;
            }

            set
            {
                if (string.Equals(this._filterText, value))
                {
                    return;
                }

                this._filterText = value;
                this.RaisePropertyChanged("FilterText");
            }
        }

        #endregion

        private IStatusTracker _statusTracker;

        private int _pendingDriveLoads;

        /// <summary>
        /// Gets or sets the status tracker for various operations here
        /// </summary>
        public IStatusTracker StatusTracker
        {
            get
            {
                return this._statusTracker;
            }

            private set
            {
                if (ReferenceEquals(this._statusTracker, value))
                {
                    return;
                }

                this._statusTracker = value;
                this.RaisePropertyChanged("StatusTracker");
            }
        }

        #region Refresh Command Methods

        /// <summary>
        /// Executes the refresh command
        /// </summary>
        private void ExecuteRefresh(object obj)
        {
            // Needs DriveViewModel and SharedDriveViewModel, which are created only once the user
            // details have arrived after login.
            this.StatusTracker.Activate("Fetching Drive Contents");
            // Clearing the folder first disables the Synchronize item until the new contents
            // arrive.
            this.DriveViewModel.RootData = null;
            // Set before either load starts, so a load that ends at once cannot bring the count to
            // zero early. Each load ends once, by success or error, and the second to end
            // deactivates the status.
            this._pendingDriveLoads = 2;
            this._communicator.Refresh();
            this._communicator.GetSkyDrive().OnCompleted(this.WhenDriveContentsAvailable)
                .OnError((e, s) => this.WhenDriveLoadEnded());
            this._communicator.GetSharedDriveContents().OnCompleted(this.WhenSharedDriveContentsAvailable)
                .OnError((e, s) => this.WhenDriveLoadEnded());
        }

        /// <summary>
        /// Invoked when we have drive contents - this is called on the UI thread
        /// as the async operation is set to invoke the contents over the foreground
        /// </summary>
        /// <param name="state">state which is ignored by us</param>
        private void WhenDriveContentsAvailable(Folders folderData, object state)
        {
            this.DriveViewModel.RootData = folderData;
            this.WhenDriveLoadEnded();
        }

        /// <summary>
        /// Invoked when we have shared drive content
        /// </summary>
        private void WhenSharedDriveContentsAvailable(Folders sharedFolderData, object state)
        {
            this.SharedDriveViewModel.RootData = sharedFolderData;
            this.WhenDriveLoadEnded();
        }

        /// <summary>
        /// Ends the busy status once both loads of a refresh have ended
        /// </summary>
        private void WhenDriveLoadEnded()
        {
            // Interlocked in case the two loads end on different threads: the count goes 2 to 1 on
            // the first and 1 to 0 on the second.
            if (Interlocked.Decrement(ref this._pendingDriveLoads) == 0)
            {
                this.StatusTracker.Deactivate();
            }
        }

        #endregion

        #region Login Logout Command methods

        /// <summary>
        /// Executes the command which login or logouts the user
        /// </summary>
        private void ExecuteLoginOrLogout(object obj)
        {
            if (this._communicator.IsLoggedIn)
            {
                return;
            }

            this.StatusTracker.Activate("Attempting to Login");
            // A failed login only clears the busy status, and the login text stays as it was.
            this._communicator.Login()
                .OnCompleted(this.WhenLoginCompleted)
                .OnError((e, s) => this.StatusTracker.Deactivate());
        }

        /// <summary>
        /// Invoked when the login has been complete
        /// </summary>
        /// <param name="state">state which is ignored by us</param>
        private void WhenLoginCompleted(string token, object state)
        {
            // The status stays active until the user details arrive. The profile picture has no
            // error handler, so a failure there leaves the status and login untouched.
            this.LoginText = "logout";
            this._communicator.LoggedInUserDetails().OnCompleted(this.WhenLoggedInUserDetailsComplete)
                .OnError((e, s) => this.StatusTracker.Deactivate());
            this._communicator.ProfilePicture().OnCompleted((r, st) => { this.ProfilePicture = r; });
        }

        /// <summary>
        /// Invoked when the logged in user's details are available - on the UI thread here
        /// </summary>
        private void WhenLoggedInUserDetailsComplete(User user, object state)
        {
            // Order matters. The drive view models must exist before the refresh writes into them,
            // and the status is deactivated first because the refresh activates it again with its
            // own message.
            this.LoginText = user.Name;
            this.IsLoggedIn = true;
            this.StatusTracker.Deactivate();
            this.DriveViewModel = new CloudDriveViewModel(this._communicator, this.StatusTracker);
            this.SharedDriveViewModel = new CloudDriveViewModel(this._communicator, this.StatusTracker);
            this.RefreshCommand.Execute(null);
        }

        #endregion
    }
}
