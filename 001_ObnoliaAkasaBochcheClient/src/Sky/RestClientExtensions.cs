using System;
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
                        request.AddParameter("access_token", accessToken);
                        client.ExecuteAsync(request, r => handler.OperationCompleted(r.RawBytes));
                    }).AsyncCall();
            return handler.Operation;

        }

        public static IAsyncOperation<T> ExecuteRestRequest<T>(this RestClient client, string accessToken, string meSkydriveFiles) where T : new()
        {
            Checks.IsNotNull(accessToken, "Access Token");


            IAsyncOperationHandler<T> handler = AsyncOperationsFactory.Create<T>();
            new Action(() =>
                 {
                     var request = new RestRequest(meSkydriveFiles, Method.GET);
                     request.AddParameter("access_token", accessToken);
                     handler.State = client.ExecuteAsync<T>(request, r => handler.OperationCompleted(r.Data));
                 }).AsyncCall();
            return handler.Operation;
        }

        public static void AsyncCall(this Action target)
        {
            target.BeginInvoke(null, null);
        }
    }
}
