/*
 * Holds one event's listeners, forwards each raise to them, and remembers delivered data.
 */
namespace Obnolia.Wpf.Mvvm.Communication
{
    public interface IEventRegistry
    {
        object LastData { get; }
        void Register(IEventListener eventListener);
        void Raise(object eventData);
        void UnRegister(IEventListener eventListener);
    }
}
