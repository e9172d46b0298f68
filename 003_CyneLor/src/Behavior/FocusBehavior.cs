/*
 * Moves keyboard focus to a control when its attached IsFocused value changes to true, waiting for
 * the control's next Loaded event if it is not loaded yet.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyneLor.Behavior;

public static class FocusBehavior
{
    public static bool GetIsFocused(DependencyObject obj) =>
    (bool)obj.GetValue(IsFocusedProperty);

    public static void SetIsFocused(DependencyObject obj, bool value) =>
    obj.SetValue(IsFocusedProperty, value);

    public static readonly DependencyProperty IsFocusedProperty =
        DependencyProperty.RegisterAttached(
            "IsFocused",
            typeof(bool),
            typeof(FocusBehavior),
            new PropertyMetadata(false, OnIsFocusedChanged));

    private static void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Only a change to true acts. The callback runs on changes alone, so the value must go
        // back to false before another true can refocus the control.
        if (d is Control control && e.NewValue is bool value && value)
        {
            // Ensure UI is loaded before focusing
            if (control.IsLoaded)
            {
                control.Focus();
            }
            else
            {
                RoutedEventHandler? handler = null;
                handler = (s, args) =>
                {
                    control.Loaded -= handler;
                    control.Focus();
                };
                control.Loaded += handler;
            }
        }
    }
}
