using CyneLor.Model;


using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;

namespace CyneLor.Behavior;

/// <summary>
/// Runs the bound command when Escape is pressed anywhere in the window that holds the UserControl.
/// </summary>
public class EscCloseBehavior
{
    public static readonly DependencyProperty CloseOnEscCommandProperty =
    DependencyProperty.RegisterAttached(
        "CloseOnEscCommand",
        typeof(ICommand),
        typeof(EscCloseBehavior),
        new PropertyMetadata(null, OnChanged));

    public static void SetCloseOnEscCommand(UserControl element, ICommand? value)
        => element.SetValue(CloseOnEscCommandProperty, value);

    public static ICommand? GetCloseOnEscCommand(UserControl element)
        => (ICommand?)element.GetValue(CloseOnEscCommandProperty);

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // The hooks are added once, for the first command; the command is read at key time, so
        // later rebinding takes effect.
        if (d is UserControl uc && e.OldValue == null)
        {
            Window? window = null;
            KeyEventHandler onKey = (ws, we) =>
            {
                if (we.Key == Key.Escape)
                {
                    var cmd = GetCloseOnEscCommand(uc);
                    if (cmd != null && cmd.CanExecute(null))
                        cmd.Execute(null);
                }
            };
            // The window is not known until the control is loaded, so the key hook is added then,
            // and removed again when the control is unloaded.
            uc.Loaded += (s, ev) =>
            {
                window = Window.GetWindow(uc);
                if (window != null)
                {
                    // The handler is on the window, so Escape reaches it even when focus is
                    // outside this control.
                    window.PreviewKeyDown += onKey;
                }
            };
            uc.Unloaded += (s, ev) =>
            {
                if (window != null)
                {
                    window.PreviewKeyDown -= onKey;
                    window = null;
                }
            };
        }
    }
}
