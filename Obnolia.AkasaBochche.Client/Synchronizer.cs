/*
 * Mirrors remote folders into local directories. For each stored sync metadata it fetches the
 * remote folder, makes sure the local directory exists, lists the folder's contents and downloads
 * each file into that directory. Every step runs in the completion callback of the previous
 * asynchronous call. Each file download appears as a SynchronizationTask in SynchronizationItems,
 * and sub folders are followed only when the repository holds metadata of their own.
 */
namespace Obnolia.AkasaBochche.Client
{
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows;

    using Obnolia.AkasaBochche.Client.Core;
    using Obnolia.AkasaBochche.Client.Core.Data;
    using Obnolia.AkasaBochche.Sync;
    using Obnolia.Wpf.Mvvm;
    using Obnolia.Wpf.Mvvm.Async;

    public class Synchronizer : PropertyChangedBase
    {
        private readonly SyncRepository _repository;
        private readonly IServiceCommunicator _communicator;
        
        public Synchronizer(SyncRepository repository, IServiceCommunicator communicator)
        {
            this._repository = repository;
            this._communicator = communicator;
        }

        private ObservableCollection<SynchronizationTask> _synchronizationItems;

        public ObservableCollection<SynchronizationTask> SynchronizationItems
        {
            get
            {
                return this._synchronizationItems;
            }

            private set
            {
                if (ReferenceEquals(this._synchronizationItems, value))
                {
                    return;
                }

                this._synchronizationItems = value;
                this.RaisePropertyChanged("SynchronizationItems");
            }
        }

        /// <summary>
        /// Starts the synchronizer job
        /// </summary>
        public void Start()
        {
            // Each run gets a fresh collection. Callbacks still pending from an earlier run add
            // their tasks to this new one, because they read the property when they fire.
            this.SynchronizationItems = new ObservableCollection<SynchronizationTask>();

            var metadatas = this._repository.GetSyncMetadata();
            foreach (var metadata in metadatas)
            {
                this.Synchronize(metadata);
            }
        }

        private void Synchronize(SyncMetadata metadata)
        {
            this._communicator.GetFolderDetails(metadata.RemoteFolderId).OnCompleted(
                (fd, s) =>
                this.WhenFolderInformationIsAvailable(metadata, fd));
        }

        private void WhenFolderInformationIsAvailable(SyncMetadata metadata, FolderData fd)
        {
            var dir = new DirectoryInfo(metadata.LocalFolderPath);
            if (!dir.Exists)
            {
                dir.Create();
            }

            // The directory travels as user state, so the contents callback knows where to write.
            this._communicator.GetFolderContents(fd).SetUserState(dir)
                .OnCompleted(this.WhenFolderContentsAvailable);
        }

        private void WhenFolderContentsAvailable(Folders folders, object state)
        {
            var localDirectoryPath = (DirectoryInfo)state;
            foreach (var f in folders.Data)
            {
                if (f.IsFolder())
                {
                    // A sub folder syncs to the local path in its own metadata, not nested under
                    // the parent's directory. Without metadata it is skipped.
                    var newSync = this._repository.GetMetadataForRemote(f.Id);
                    if (newSync != null)
                    {
                        this.WhenFolderInformationIsAvailable(newSync, f);
                    }
                }
                else
                {
                    var op = AsyncOperationsFactory.Create<string>();

                    // The task is created before the download starts. It wraps an operation that
                    // completes with the local file path once the file is written.
                    var task = new SynchronizationTask(op.Operation);
                    task.LocalPath = f.Id + " from " + folders.CurrentFolderInformation.Name;
                    this._communicator.GetFileContents(f).OnCompleted(
                        (bytes, st) =>
                        {
                            // DirectoryInfo.ToString gives the path it was built from, so
                            // "C:\Sync" and "a.txt" give "C:\Sync/a.txt".
                            var localFilePath = localDirectoryPath + @"/" + f.Name;
                            File.WriteAllBytes(localFilePath, bytes);
                            op.OperationCompleted(localFilePath);
                        });

                    // Adding through the dispatcher keeps changes to the bound collection on the
                    // UI thread.
                    Application.Current.Dispatcher.Invoke(() => this.SynchronizationItems.Add(task));
                }
            }
        }
    }
}
