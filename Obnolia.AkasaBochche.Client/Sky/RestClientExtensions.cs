/*
 * Wraps RestSharp GET calls to the Live API in the app's IAsyncOperation pattern. Each call
 * creates a handler and returns its operation at once. The request is built and sent on a
 * background delegate started by AsyncCall, so the caller never waits on the network. The
 * RestSharp callback then passes the response to Complete, which either completes or fails that
 * same handler.
 */
using System;
using System.Net;
using Obnolia.Wpf.Mvvm;
using Obnolia.Wpf.Mvvm.Async;
using RestSharp;

namespace Obnolia.AkasaBochche.Client.Sky
{
    public static class RestClientExtensions
    {
        public static IAsyncOperation<byte[]> ExecuteRawRequest(this RestClient client, string accessToken, string resource)
        {
            Checks.IsNotNull(accessToken, "Access Token");

            IAsyncOperationHandler<byte[]> handler = AsyncOperationsFactory.Create<byte[]>();
            new Action(() =>
                    {
                        var request = new RestRequest(resource, Method.GET);
                        // The token is sent as an access_token parameter on every request; for a
                        // GET, RestSharp puts it in the query string.
                        request.AddParameter("access_token", accessToken);
                        client.ExecuteAsync(request, r => Complete(handler, r, r.RawBytes));
                    }).AsyncCall();
            return handler.Operation;

        }

        public static IAsyncOperation<T> ExecuteRestRequest<T>(this RestClient client, string accessToken, string resource) where T : new()
        {
            Checks.IsNotNull(accessToken, "Access Token");


            IAsyncOperationHandler<T> handler = AsyncOperationsFactory.Create<T>();
            new Action(() =>
                 {
                     var request = new RestRequest(resource, Method.GET);
                     request.AddParameter("access_token", accessToken);
                     // Unlike the raw variant, this keeps the RestSharp async handle in
                     // handler.State, and the result is the deserialized r.Data rather than the
                     // raw bytes.
                     handler.State = client.ExecuteAsync<T>(request, r => Complete(handler, r, r.Data));
                 }).AsyncCall();
            return handler.Operation;
        }

        /// <summary>
        /// Completes the operation with the result of a successful response, and fails it with the
        /// response's error, or its status, otherwise
        /// </summary>
        private static void Complete<T>(IAsyncOperationHandler<T> handler, IRestResponse response, T result)
        {
            if (response.IsSuccessful)
            {
                handler.OperationCompleted(result);
            }
            else
            {
                // With no exception on the response, the status becomes the message; for example,
                // status 404 with description "Not Found" gives "404 Not Found".
                handler.OperationFailed(response.ErrorException ??
                                        new WebException(string.Format("{0} {1}", (int)response.StatusCode, response.StatusDescription)));
            }
        }

        public static void AsyncCall(this Action target)
        {
            // BeginInvoke runs the delegate on a thread-pool thread; no callback or state object
            // is passed.
            target.BeginInvoke(null, null);
        }
    }
}
