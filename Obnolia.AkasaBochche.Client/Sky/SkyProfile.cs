namespace Obnolia.AkasaBochche.Client.Sky
{
    using System;
    using System.Text;

    using Obnolia.AkasaBochche.Client.Properties;

    /// <summary>
    /// Holds the profile used to build the login url for the service
    /// </summary>
    public static class SkyProfile
    {
        private const string Scopes = "wl.signin wl.photos wl.contacts_skydrive wl.basic";
        public const string ClientId = "YOUR_CLIENT_ID";

        /// <summary>
        /// Gets the login url
        /// </summary>
        public static Uri GetLoginUrl()
        {
            var loginUri = new StringBuilder(Settings.Default.LoginUrl);
            loginUri.AppendFormat("?client_id={0}&", ClientId);
            loginUri.AppendFormat("scope={0}&", Scopes);
            // The token response type makes the service return the token in the URL fragment,
            // where the login service reads it. The URL must come out the same on each call, since
            // it is compared by value.
            loginUri.AppendFormat("response_type={0}", "token");
            return new Uri(loginUri.ToString());
        }
    }
}
