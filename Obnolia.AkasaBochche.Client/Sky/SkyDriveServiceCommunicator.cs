/*
 * Implements IServiceCommunicator on the Live REST API through the RestClientExtensions methods,
 * passing the login service's AccessToken as it stands when each request is issued. Folder
 * listings are kept in a MemoryCache for five minutes, under fixed keys for the two root listings
 * and under the folder id otherwise. A cached listing is returned as an operation completed from
 * the cache, so no request is made. Root listings take two requests: the file list, then the
 * folder's own details, which are attached as CurrentFolderInformation.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Caching;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Obnolia.AkasaBochche.Client.Core;
using Obnolia.AkasaBochche.Client.Core.Data;
using Obnolia.AkasaBochche.Client.Properties;
using Obnolia.Wpf.Mvvm;
using Obnolia.Wpf.Mvvm.Async;
using RestSharp;

namespace Obnolia.AkasaBochche.Client.Sky
{
    public class SkyDriveServiceCommunicator : IServiceCommunicator
    {
        private readonly ILoginService _loginService;
        private readonly RestClient _wlApi = new RestClient(Settings.Default.ApiUrl);
        /// <summary>
        /// Shared by all listing methods; Refresh empties it.
        /// </summary>
        private readonly MemoryCache _cache = new MemoryCache("Skydrive Cache");

        public SkyDriveServiceCommunicator(ILoginService loginService)
        {
            _loginService = loginService;
        }

        IAsyncOperation<string> IServiceCommunicator.Login()
        {
            // IsLoggedIn becomes true only when this login operation completes; the public Login
            // method below starts a login but does not set it.
            return _loginService.Login().OnCompleted((s, st) => { IsLoggedIn = true; });
        }


        public bool IsLoggedIn { get; private set; }

        public void Refresh()
        {
            // Trim takes a percentage, so 100 removes every entry and the next listing call goes
            // back to the server.
            _cache.Trim(100);
        }

        IAsyncOperation<User> IServiceCommunicator.LoggedInUserDetails()
        {
            return _wlApi.ExecuteRestRequest<User>(_loginService.AccessToken, "me");
        }

        IAsyncOperation<ImageSource> IServiceCommunicator.ProfilePicture()
        {
            IAsyncOperationHandler<ImageSource> handler = AsyncOperationsFactory.Create<ImageSource>();
            // The picture bytes are decoded into a BitmapImage; Freeze lets the image be used on
            // threads other than the one that created it.
            _wlApi.ExecuteRawRequest(_loginService.AccessToken, "me/picture").OnCompleted((r, s) =>
                                                                                              {
                                                                                                  var img = new BitmapImage();
                                                                                                  img.BeginInit();
                                                                                                  img.StreamSource =
                                                                                                      new MemoryStream(r);
                                                                                                  img.EndInit();
                                                                                                  img.Freeze();
                                                                                                  handler.OperationCompleted
                                                                                                      (img);
                                                                                              });
            return handler.Operation;
        }

        #region IServiceCommunicator Members

        public IAsyncOperation<Folders> GetSkyDrive()
        {
            // The ?? chain depends on GetFromCache returning null on a miss; the fetched listing
            // is cached only once its request completes.
            return GetFromCache<Folders>("skydrive_root") ??
                   GetDriveContent("me/skydrive").OnCompleted(
                       (s, st) => _cache.Add("skydrive_root", s, DateTimeOffset.Now.Add(TimeSpan.FromMinutes(5))));
        }

        /// <summary>
        /// Returns an operation already completed with the cached value, or null when the key is
        /// absent.
        /// </summary>
        private IAsyncOperation<F> GetFromCache<F>(string cacheKey)
        {
            if (_cache.Contains(cacheKey))
            {
                IAsyncOperationHandler<F> handler = AsyncOperationsFactory.Create<F>();
                handler.OperationCompleted((F) _cache[cacheKey]);
                return handler.Operation;
            }
            return null;
        }

        public IAsyncOperation<Folders> GetSharedDriveContents()
        {
            // Same as GetSkyDrive, but for the shared root, under its own cache key.
            return GetFromCache<Folders>("skydrive_shared_root") ??
                   GetDriveContent("me/skydrive/shared").OnCompleted(
                       (s, st) =>
                       _cache.Add("skydrive_shared_root", s, DateTimeOffset.Now.Add(TimeSpan.FromMinutes(5))));
        }

        public void Login()
        {
            _loginService.Login();
        }

        public IAsyncOperation<Folders> GetFolderContents(FolderData fd)
        {
            // Cached by folder id. The FolderData passed in is attached as
            // CurrentFolderInformation before caching, so cache hits carry it too.
            return GetFromCache<Folders>(fd.Id) ??
                   _wlApi.ExecuteRestRequest<Folders>(_loginService.AccessToken, string.Format("/{0}/files", fd.Id)).
                       OnCompleted((r, s) =>
                                       {
                                           r.CurrentFolderInformation = fd;
                                           _cache.Add(fd.Id, r, DateTimeOffset.Now.Add(TimeSpan.FromMinutes(5)));
                                       });
        }

        public IAsyncOperation<byte[]> GetFileContents(FolderData fd)
        {
            return _wlApi.ExecuteRawRequest(_loginService.AccessToken, string.Format("/{0}/content", fd.Id));
        }

        public IAsyncOperation<FolderData> GetFolderDetails(string folderId)
        {
            // The id is placed between slashes, for example "abc" requests "/abc/".
            return _wlApi.ExecuteRestRequest<FolderData>(_loginService.AccessToken, string.Format("/{0}/", folderId))
                .OnCompleted((r, s) => Trace.WriteLine(r));
        }

        #endregion

        private IAsyncOperation<Folders> GetDriveContent(string drivePath)
        {
            // For example, "me/skydrive" first requests "me/skydrive/files"; when that completes,
            // it requests "me/skydrive" and stores the result in the listing's
            // CurrentFolderInformation.
            return _wlApi.ExecuteRestRequest<Folders>(_loginService.AccessToken, drivePath + "/files").
                OnCompleted((fs, st) =>
                            _wlApi.ExecuteRestRequest<FolderData>(_loginService.AccessToken, drivePath).OnCompleted(
                                (r, s) => fs.CurrentFolderInformation = r));
        }
    }
}
