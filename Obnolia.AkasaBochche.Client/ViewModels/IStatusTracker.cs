/*
 * Contract for a busy indicator switched on with a message and off again.
 */
namespace Obnolia.AkasaBochche.Client.ViewModels {
    public interface IStatusTracker {
        void Activate(string message);
        void Deactivate();
        bool IsActive { get; }
        string Message { get; }
    }
}
