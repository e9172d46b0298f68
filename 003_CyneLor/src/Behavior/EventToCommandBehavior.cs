/*
 * Forwards a named event of the attached element to a command, passing the event's arguments as
 * the command parameter. OnAttached looks the event up by name through reflection, wraps
 * OnEventRaised in a delegate of that event's own handler type and subscribes it. OnDetaching
 * looks the event up again and removes the same stored delegate, so EventName must be set before
 * attaching and left unchanged afterwards.
 */
using Microsoft.Xaml.Behaviors;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CyneLor.Behavior;

public class EventToCommandBehavior : Behavior<FrameworkElement>
{
    public static readonly DependencyProperty CommandProperty =
       DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));


    public ICommand Command
    {
        get { return (ICommand)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }

    public string? EventName { get; set; }

    private Delegate? _handler;

    protected override void OnAttached()
    {
        base.OnAttached();
        // Nothing is hooked when EventName is empty or names no public event on the element's
        // runtime type, so a misspelt name fails silently.
        if (AssociatedObject != null && !string.IsNullOrEmpty(EventName))
        {
            EventInfo? ev = AssociatedObject.GetType().GetEvent(EventName);
            if (ev != null)
            {
                MethodInfo? method = GetType().GetMethod("OnEventRaised", BindingFlags.NonPublic | BindingFlags.Instance);
                if (ev.EventHandlerType != null && method != null)
                {
                    _handler = Delegate.CreateDelegate(ev.EventHandlerType, this, method);
                    ev.AddEventHandler(AssociatedObject, _handler);
                }
            }
        }
    }

    private void OnEventRaised(object? sender, EventArgs? e)
    {
        if (Command?.CanExecute(e) ?? false)
        {
            Command.Execute(e);
        }
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        if (AssociatedObject != null && _handler != null && !string.IsNullOrEmpty(EventName))
        {
            EventInfo? ev = AssociatedObject.GetType().GetEvent(EventName);
            if (ev != null)
            {
                ev.RemoveEventHandler(AssociatedObject, _handler);
            }
        }
    }
}
