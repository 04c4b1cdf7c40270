/*
 * Receives the data of each raise for its registered event.
 */
namespace Obnolia.Wpf.Mvvm.Communication
{
    public interface IEventListener
    {
        void Invoke(object eventData);
    }
}
