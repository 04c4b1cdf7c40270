/*
 * Lets the user map a remote folder to a local directory. The constructor loads any existing
 * SyncMetadata for the folder's id from the repository. SetLocalFolderCommand asks for a directory
 * and stores new RemoteToLocal metadata for it. If the user agrees to apply it to children, each
 * subfolder is fetched and mapped to a directory of the same name under the chosen path, level by
 * level.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using Obnolia.AkasaBochche.Client.Core;
using Obnolia.AkasaBochche.Client.Core.Data;
using Obnolia.AkasaBochche.Sync;
using Obnolia.Wpf.Mvvm;
using Obnolia.Wpf.Mvvm.Async;
using Obnolia.Wpf.Mvvm.Commands;

namespace Obnolia.AkasaBochche.Client.ViewModels
{
    public class SynchronizeFolderCommandViewModel : PropertyChangedBase
    {
        private readonly SyncRepository _repo;
        private readonly IServiceCommunicator _communicator;
        private readonly IStatusTracker _statusTracker;
        private SyncMetadata currentSyncMetadata;
        private Folders currentFolder;
        private ICommand setLocalFolderCommand;
        private string statusMessage;

        public SynchronizeFolderCommandViewModel(Folders currentFolder, SyncRepository repository,
                                                 IServiceCommunicator communicator, IStatusTracker statusTracker)
        {
            // CurrentFolder has to be set before the metadata lookup below, because RemoteFolder
            // reads its CurrentFolderInformation.
            CurrentFolder = currentFolder;
            SetLocalFolderCommand = new RelayCommand(ExecuteSetLocalFolderCommand);
            _repo = repository;
            _communicator = communicator;
            _statusTracker = statusTracker;
            CurrentSyncMetadata = _repo.GetMetadataForRemote(RemoteFolder.Id);
        }

        public SyncMetadata CurrentSyncMetadata
        {
            get { return currentSyncMetadata; }
            set
            {
                if (ReferenceEquals(currentSyncMetadata, value))
                {
                    return;
                }
                currentSyncMetadata = value;
                RaisePropertyChanged("CurrentSyncMetadata");
            }
        }

        public Folders CurrentFolder
        {
            get { return currentFolder; }
            set
            {
                if (ReferenceEquals(currentFolder, value))
                {
                    return;
                }
                currentFolder = value;
                // RemoteFolder is computed from CurrentFolder, so a change is raised under both
                // names.
                RaisePropertyChanged("RemoteFolder");
                RaisePropertyChanged("CurrentFolder");
            }
        }

        public FolderData RemoteFolder
        {
            // Throws a NullReferenceException if CurrentFolder is null.
            get { return CurrentFolder.CurrentFolderInformation; }
        }

        public ICommand SetLocalFolderCommand
        {
            get { return setLocalFolderCommand; }
            set
            {
                if (ReferenceEquals(setLocalFolderCommand, value))
                {
                    return;
                }
                setLocalFolderCommand = value;
                RaisePropertyChanged("SetLocalFolderCommand");
            }
        }

        private void ExecuteSetLocalFolderCommand(object obj)
        {
            var dialog = new FolderBrowserDialog();
            // Cancelling the dialog stores nothing and asks no further question.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string local = dialog.SelectedPath;
                bool subFolders = MessageBox.Show("Readjust and overwrite sub folders?", "Apply to children?",
                                                  MessageBoxButtons.YesNo) == DialogResult.Yes;
                // Only the top folder's metadata becomes current; metadata for children is added
                // to the repository later, as their listings arrive.
                CurrentSyncMetadata = ApplyLocalFolderPath(local, CurrentFolder, subFolders);
            }
        }

        private SyncMetadata ApplyLocalFolderPath(string localFolderPath, Folders remoteFolder, bool applyToChildren)
        {
            Trace.WriteLine("applying local folder path for " + remoteFolder.CurrentFolderInformation.Name);
            var metaData = new SyncMetadata
                               {
                                   RemoteFolderId = remoteFolder.CurrentFolderInformation.Id,
                                   LocalFolderPath = localFolderPath,
                                   Options = SyncOption.RemoteToLocal
                               };
            // The parent's entry is stored before any child is visited, so it exists even if a
            // child fetch fails.
            _repo.AddMetadata(metaData);
            if (applyToChildren)
            {
                // Only entries for which IsFolder holds (folders and albums) recurse; files are
                // skipped.
                foreach (FolderData data in remoteFolder.Data.Where(s => s.IsFolder()))
                {
                    // The parent path is attached as user state and read back in the completion
                    // callback.
                    _communicator.GetFolderContents(data).SetUserState(localFolderPath).OnCompleted(
                        (fds, st) =>
                            {
                                var path = (string) st;
                                // A forward slash is used as the separator; for example, "C:\Sync"
                                // and child "Photos" give "C:\Sync/Photos".
                                string localPath = path + "/" + Path.GetFileName(fds.CurrentFolderInformation.Name);
                                // applyToChildren stays true, so the walk continues through every
                                // level, with one listing call per folder, which may be served
                                // from the cache.
                                ApplyLocalFolderPath(localPath, fds, applyToChildren);
                            });
                }
            }
            return metaData;
        }

        public string StatusMessage
        {
            get { return statusMessage; }
            set
            {
                // string.Equals compares values and accepts null on either side.
                if (string.Equals(statusMessage, value))
                {
                    return;
                }
                statusMessage = value;
                RaisePropertyChanged("StatusMessage");
            }
        }
    }
}
