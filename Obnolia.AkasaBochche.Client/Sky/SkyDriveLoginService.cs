namespace Obnolia.AkasaBochche.Client.Sky
{
    using System;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    using Obnolia.AkasaBochche.Client.Core;
    using Obnolia.Wpf.Mvvm.Async;

    using MahApps.Metro.Controls;

    using System.Web;

    /// <summary>
    /// Provides a login service to SkyDrive using a popup window, where the
    /// user can choose an access type and login service
    /// </summary>
    public class SkyDriveLoginService : ILoginService
    {
        public IAsyncOperation<string> Login()
        {
            var handler = AsyncOperationsFactory.Create<string>();
            var window = new MetroWindow() { Width = 600, Height = 400 };
            var browser = new WebBrowser();
            window.Content = browser;
            browser.Source = SkyProfile.GetLoginUrl();
            // The URI is checked both before and after each navigation, so a token in a redirect
            // is seen as well as one in the page finally shown.
            browser.Navigated += (s, e) => this.ProcessNavigationForAccessToken(browser.Source, handler);
            browser.Navigating += (s, e) => this.ProcessNavigationForAccessToken(e.Uri, handler);

            // Queued on the dispatcher so Login returns the operation before the modal window
            // starts blocking.
            window.Dispatcher.BeginInvoke((Action)(() => window.ShowDialog()));
            handler.Operation.OnCompleted((sc, p) => window.Close());
            // Closing the window before the token arrives ends the login as failed
            window.Closed += (s, e) =>
                {
                    // Only a login still in progress is failed. Once a token arrives, completion
                    // closes the window and this check skips it.
                    if (handler.Operation.Status == OperationStatus.Started)
                    {
                        handler.OperationFailed(new OperationCanceledException("The login window was closed"));
                    }
                };
            return handler.Operation;
        }

        public string AccessToken { get; set; }

        /// <summary>
        /// Processes the window's navigation URI to see we can kill the browser,
        /// so that the user can move on with the work
        /// </summary>
        private void ProcessNavigationForAccessToken(Uri source, IAsyncOperationHandler<string> callback)
        {
            try
            {
                // The login page itself carries no token, so it is skipped.
                if (source.AbsoluteUri != SkyProfile.GetLoginUrl().AbsoluteUri)
                {   
                    var fragment = source.Fragment;
                    if (string.IsNullOrEmpty(fragment) || !fragment.Contains("access_token"))
                    {
                        return;
                    }
            
                    // ParseQueryString only strips a leading '?', so the fragment's '#' stays on
                    // the first key: "#access_token=x&token_type=bearer" gives the key
                    // "#access_token".
                    NameValueCollection qscoll = HttpUtility.ParseQueryString(fragment);
                    var token = qscoll.GetValues("#access_token");
                    if (token != null)
                    {
                        callback.OperationCompleted(this.AccessToken = token[0]);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
