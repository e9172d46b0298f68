// Stand-in for Microsoft.Xaml.Behaviors (not served here): Behavior<T>, TriggerAction<T>, EventTrigger and the
// Interaction.Behaviors / Interaction.Triggers attached collections, written from CyneLor's calls only.
//
// Bindings: every behaviour, trigger and action is a Freezable held in a FreezableCollection that is the value of
// an attached property on the host element. WPF gives a Freezable set as a property value (and the items of a
// FreezableCollection) the host as inheritance context, so a {Binding} on their DependencyProperties resolves
// against the host element's DataContext, and ElementName works in the host's name scope.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/xaml/behaviors", "i")]

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>Something that can be attached to one element at a time.</summary>
    public abstract class Attachable : Freezable
    {
        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject host)
        {
            if (AssociatedObject == host) return;
            AssociatedObject = host;
            OnAttached();
        }

        internal void Detach()
        {
            if (AssociatedObject == null) return;
            // The element is still set while OnDetaching runs, so handlers can be removed from it.
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>A collection that attaches its items to the element it is attached to, and detaches removed ones.</summary>
    public class AttachableCollection<T> : FreezableCollection<T> where T : Attachable
    {
        private readonly List<T> _attached = new List<T>();
        private DependencyObject _host;

        public AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (_, __) => Sync();
        }

        internal void Attach(DependencyObject host)
        {
            if (_host == host) return;
            Detach();
            _host = host;
            Sync();
        }

        internal void Detach()
        {
            foreach (var item in _attached) item.Detach();
            _attached.Clear();
            _host = null;
        }

        private void Sync()
        {
            if (_host == null) return;
            foreach (var item in _attached.Where(x => !Contains(x)).ToList())
            {
                item.Detach();
                _attached.Remove(item);
            }
            foreach (var item in this.Where(x => !_attached.Contains(x)).ToList())
            {
                _attached.Add(item);
                item.Attach(_host);
            }
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior : Attachable { }

    /// <summary>A behaviour for elements of type T.</summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public abstract class TriggerAction : Attachable
    {
        internal void CallInvoke(object parameter) => Invoke(parameter);

        protected abstract void Invoke(object parameter);
    }

    /// <summary>An action that a trigger runs on elements of type T.</summary>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public class BehaviorCollection : AttachableCollection<Behavior> { }

    public class TriggerActionCollection : AttachableCollection<TriggerAction> { }

    public class TriggerCollection : AttachableCollection<TriggerBase> { }

    /// <summary>Runs its actions, on the element the trigger is attached to, with a parameter.</summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Attachable
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            "Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new PropertyMetadata(null));

        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        protected TriggerBase()
        {
            // A Freezable property value: the trigger becomes the actions' inheritance context.
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);

        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions.ToList()) action.CallInvoke(parameter);
        }

        protected override void OnAttached() => Actions.Attach(AssociatedObject);

        protected override void OnDetaching() => Actions.Detach();
    }

    /// <summary>Runs its actions with the event args each time the element raises the event named EventName.</summary>
    public class EventTrigger : TriggerBase
    {
        private Delegate _handler;
        private EventInfo _event;

        public EventTrigger() { }

        public EventTrigger(string eventName) { EventName = eventName; }

        public string EventName { get; set; } = "Loaded";

        protected override void OnAttached()
        {
            base.OnAttached();
            _event = AssociatedObject.GetType().GetEvent(EventName)
                ?? throw new ArgumentException("No event " + EventName + " on " + AssociatedObject.GetType().Name);
            // (object, EventArgs) fits every handler type whose args derive from EventArgs.
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this,
                typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetaching()
        {
            _event?.RemoveEventHandler(AssociatedObject, _handler);
            _event = null;
            _handler = null;
            base.OnDetaching();
        }

        private void OnEvent(object sender, EventArgs e) => InvokeActions(e);
    }

    /// <summary>The attached collections: XAML fills what GetBehaviors/GetTriggers hand back.</summary>
    public static class Interaction
    {
        // Registered under other names than "Behaviors"/"Triggers" so that XAML goes through the getters below,
        // which create the collection on first use.
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "BehaviorCollection", typeof(BehaviorCollection), typeof(Interaction),
            new PropertyMetadata(null, (d, e) => OnCollectionChanged<Behavior>(d, e)));

        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "TriggerCollection", typeof(TriggerCollection), typeof(Interaction),
            new PropertyMetadata(null, (d, e) => OnCollectionChanged<TriggerBase>(d, e)));

        public static BehaviorCollection GetBehaviors(DependencyObject obj) => Get(obj, BehaviorsProperty, () => new BehaviorCollection());

        public static TriggerCollection GetTriggers(DependencyObject obj) => Get(obj, TriggersProperty, () => new TriggerCollection());

        private static C Get<C>(DependencyObject obj, DependencyProperty dp, Func<C> create) where C : class
        {
            var collection = (C)obj.GetValue(dp);
            if (collection == null)
            {
                collection = create();
                obj.SetValue(dp, collection);
            }
            return collection;
        }

        private static void OnCollectionChanged<T>(DependencyObject d, DependencyPropertyChangedEventArgs e) where T : Attachable
        {
            // A change inside an item (e.g. a bound value) is reported with the same old and new collection.
            if (e.OldValue == e.NewValue) return;
            (e.OldValue as AttachableCollection<T>)?.Detach();
            (e.NewValue as AttachableCollection<T>)?.Attach(d);
        }
    }
}
