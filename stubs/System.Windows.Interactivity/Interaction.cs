// Stand-in for System.Windows.Interactivity (not served by NuGet): only the members that this project calls.
// Triggers, actions and behaviours are Freezables held in FreezableCollections that an attached property
// keeps on the element, so that bindings on them resolve against the element's DataContext.
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        // Registered under other names than Triggers and Behaviors, so that XAML goes through the getters,
        // which create the collection on first use.
        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            return GetCollection<TriggerCollection>(obj, TriggersProperty);
        }

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            return GetCollection<BehaviorCollection>(obj, BehaviorsProperty);
        }

        private static T GetCollection<T>(DependencyObject obj, DependencyProperty property) where T : class, IAttachedCollection, new()
        {
            var collection = (T)obj.GetValue(property);
            if (collection == null)
            {
                collection = new T();
                obj.SetValue(property, collection);
                collection.Attach(obj);
            }

            return collection;
        }
    }

    public interface IAttachedCollection
    {
        void Attach(DependencyObject obj);
    }

    /// <summary>
    /// A collection whose items are attached to the element that the collection is attached to, also those
    /// added later.
    /// </summary>
    public class AttachedCollection<T> : FreezableCollection<T>, IAttachedCollection where T : AttachedObject
    {
        private DependencyObject _associatedObject;

        public void Attach(DependencyObject obj)
        {
            _associatedObject = obj;
            foreach (var item in this)
            {
                item.Attach(obj);
            }

            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    item.Detach();
                }
            }

            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    item.Attach(_associatedObject);
                }
            }
        }
    }

    public class TriggerCollection : AttachedCollection<EventTrigger>
    {
    }

    public class BehaviorCollection : AttachedCollection<Behavior>
    {
    }

    public class TriggerActionCollection : AttachedCollection<TriggerAction>
    {
    }

    /// <summary>
    /// Something that is attached to one element at a time
    /// </summary>
    public abstract class AttachedObject : Freezable
    {
        internal DependencyObject Associated { get; private set; }

        internal void Attach(DependencyObject obj)
        {
            Associated = obj;
            OnAttached();
        }

        internal void Detach()
        {
            OnDetaching();
            Associated = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// Invokes its actions whenever the element raises the event named EventName
    /// </summary>
    [ContentProperty("Actions")]
    public class EventTrigger : AttachedObject
    {
        // A dependency property, so that the actions get the trigger as their inheritance context.
        private static readonly DependencyProperty ActionsProperty =
            DependencyProperty.Register("Actions", typeof(TriggerActionCollection), typeof(EventTrigger));

        private Delegate _handler;

        public EventTrigger()
        {
            SetValue(ActionsProperty, new TriggerActionCollection());
        }

        public string EventName { get; set; }

        public TriggerActionCollection Actions
        {
            get { return (TriggerActionCollection)GetValue(ActionsProperty); }
        }

        protected override void OnAttached()
        {
            Actions.Attach(Associated);
            var method = typeof(EventTrigger).GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            var eventInfo = Associated.GetType().GetEvent(EventName);
            _handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, method);
            eventInfo.AddEventHandler(Associated, _handler);
        }

        protected override void OnDetaching()
        {
            Associated.GetType().GetEvent(EventName).RemoveEventHandler(Associated, _handler);
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (var action in Actions)
            {
                action.Invoke(e);
            }
        }
    }

    public abstract class TriggerAction : AttachedObject
    {
        protected internal abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected T AssociatedObject
        {
            get { return (T)Associated; }
        }
    }

    public abstract class Behavior : AttachedObject
    {
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject
        {
            get { return (T)Associated; }
        }
    }
}
