/*
 * Maps an event name to the registry holding that event's listeners.
 */
namespace Obnolia.Wpf.Mvvm.Communication
{
    public interface IEventConsumers
    {
        IEventRegistry ForEvent(string eventName);
    }



}
