/*
 * Contract for an asynchronous login yielding a string, plus a settable access token.
 */
#region Referenced assemblies
using Obnolia.Wpf.Mvvm.Async;
#endregion

namespace Obnolia.AkasaBochche.Client.Core {
    public interface ILoginService {
        IAsyncOperation<string> Login();

        string AccessToken { get; set; }
    }
}
