/*
 * Contract for talking to a remote drive service: login state, user details, profile image, and
 * folder and file listings, each returned as an asynchronous operation.
 */
#region Referenced assemblies
using Obnolia.AkasaBochche.Client.Core.Data;
using Obnolia.Wpf.Mvvm.Async;
using System.Windows.Media;
#endregion

namespace Obnolia.AkasaBochche.Client.Core {
    public interface IServiceCommunicator {
        bool IsLoggedIn { get; }
        IAsyncOperation<User> LoggedInUserDetails();
        IAsyncOperation<ImageSource> ProfilePicture();
        IAsyncOperation<Folders> GetSkyDrive();
        IAsyncOperation<Folders> GetFolderContents(FolderData fd);
        /// <summary>
        /// File contents arrive as a raw byte array for the given FolderData entry.
        /// </summary>
        IAsyncOperation<byte[]> GetFileContents(FolderData fd);
        IAsyncOperation<Folders> GetSharedDriveContents();
        IAsyncOperation<string> Login();
        void Refresh();
        IAsyncOperation<FolderData> GetFolderDetails(string folderId);
    }
}
