/*
 * Runs a local HTTP server on a free loopback port and checks the REST client extension methods
 * against it: a JSON listing is deserialized into Folders, a content request returns raw bytes,
 * and both fail with a WebException when the token is refused. Server and client meet only through
 * the recorded request URLs and the canned bodies. Wait turns each asynchronous operation's
 * callbacks into a blocking result or a rethrown exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Obnolia.AkasaBochche.Client.Core.Data;
using Obnolia.AkasaBochche.Client.Sky;
using Obnolia.Wpf.Mvvm.Async;
using RestSharp;
using Xunit;

namespace Obnolia.AkasaBochche.Tests
{
    public class RestClientExtensionsTest
    {
        private const string Listing = "{\"data\":[{\"id\":\"folder.a1\",\"name\":\"Docs\",\"type\":\"folder\",\"size\":1234,"
            + "\"created_time\":\"2012-05-02T10:17:42+0000\",\"updated_time\":\"2012-06-02T11:17:42+0000\",\"shared_with\":{\"access\":\"Just me\"}}]}";

        private static readonly byte[] Content = { 1, 2, 3, 250 };

        [Fact]
        public void RequestsCarryTheTokenAndGiveTheListingAndTheRawBytesOrFail()
        {
            // Binding to port 0 lets the system pick a free port, which is read back and released
            // so HttpListener can claim it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            using (var server = new HttpListener())
            {
                server.Prefixes.Add("http://localhost:" + port + "/");
                server.Start();
                var requests = new List<Uri>();
                Task.Run(() =>
                {
                    // The server answers exactly four requests, one for each client call below,
                    // then its task ends.
                    for (var i = 0; i < 4; i++)
                    {
                        var context = server.GetContext();
                        requests.Add(context.Request.Url);
                        // an expired token gets the service's error status, with a body of its own
                        if (context.Request.QueryString["access_token"] != "token")
                        {
                            context.Response.StatusCode = 401;
                        }

                        // Paths ending in /content get the raw bytes and all others the listing
                        // JSON; a 401 response still carries a body, and the failing calls are
                        // expected to report 401 regardless.
                        var body = context.Request.Url.AbsolutePath.EndsWith("/content") ? Content : Encoding.UTF8.GetBytes(Listing);
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });

                // The base URL keeps /v5.0/ and the request paths start with a slash; the path
                // assertion below expects /v5.0/folder.a1/files, so the leading slash does not
                // drop the base path.
                var client = new RestClient("http://localhost:" + port + "/v5.0/");
                var folders = Wait(client.ExecuteRestRequest<Folders>("token", "/folder.a1/files"));
                var raw = Wait(client.ExecuteRawRequest("token", "/file.b2/content"));
                // Assert.Throws sees the exception because Wait rethrows the error handed to
                // OnError on the test thread.
                var listingError = Assert.Throws<WebException>(() => Wait(client.ExecuteRestRequest<Folders>("expired", "/folder.a1/files")));
                var contentError = Assert.Throws<WebException>(() => Wait(client.ExecuteRawRequest("expired", "/file.b2/content")));

                var folder = folders.Data.Single();
                Assert.Equal(new[] { "folder.a1", "Docs", "folder", "Just me" }, new[] { folder.Id, folder.Name, folder.Type, folder.Shared_with.Access });
                Assert.Equal(1234, folder.Size);
                // The JSON times carry a +0000 offset, and converting with ToUniversalTime keeps
                // the comparison independent of the machine's time zone.
                Assert.Equal(new DateTime(2012, 5, 2, 10, 17, 42, DateTimeKind.Utc), folder.Created_time.ToUniversalTime());
                Assert.Equal(new DateTime(2012, 6, 2, 11, 17, 42, DateTimeKind.Utc), folder.Updated_time.ToUniversalTime());
                Assert.Equal(Content, raw);
                // Only the first two requests used the valid token; each must hit its path under
                // /v5.0 with access_token=token as the whole query.
                Assert.Equal(new[] { "/v5.0/folder.a1/files", "/v5.0/file.b2/content" }, requests.Take(2).Select(u => u.AbsolutePath));
                Assert.All(requests.Take(2), u => Assert.Equal("?access_token=token", u.Query));
                Assert.All(new[] { listingError, contentError }, e => Assert.Contains("401", e.Message));
            }
        }

        /// <summary>
        /// Blocks up to ten seconds on an event set by either callback; a timeout fails the
        /// assertion, an error is rethrown, otherwise the result is returned.
        /// </summary>
        private static T Wait<T>(IAsyncOperation<T> operation)
        {
            var done = new ManualResetEvent(false);
            var result = default(T);
            Exception error = null;
            operation.OnCompleted((r, s) =>
            {
                result = r;
                done.Set();
            }).OnError((e, s) =>
            {
                error = e;
                done.Set();
            });
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(10)));
            if (error != null)
            {
                throw error;
            }

            return result;
        }
    }
}
