/*
 * Focuses a ListBox when its attached IsFocused value turns true, putting focus on the selected
 * item's container rather than on the list itself. Focusing waits for the list's Loaded event when
 * the list is not loaded yet. Any other Control with the property set to true simply receives
 * focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CyneLor.Behavior;

public class ListBoxFocusBehavior
{
    public static bool GetIsFocused(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsFocusedProperty);
    }

    public static void SetIsFocused(DependencyObject obj, bool value)
    {
        obj.SetValue(IsFocusedProperty, value);
    }

    public static readonly DependencyProperty IsFocusedProperty =
       DependencyProperty.RegisterAttached(
           "IsFocused",
           typeof(bool),
           typeof(ListBoxFocusBehavior),
           new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

    private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Only a change to true acts, so the value must return to false before it can refocus.
        if (d is ListBox listBox && e.NewValue is bool focus && focus)
        {
            Action focusAction = () =>
            {
                var selectedItem = listBox.SelectedItem;
                if (selectedItem != null)
                {
                    // Versuche das zugehörige ListBoxItem zu bekommen
                    if (listBox.ItemContainerGenerator.ContainerFromItem(selectedItem) is ListBoxItem container)
                    {
                        container.Focus();
                    }
                    else
                    {
                        // Falls das Container noch nicht existiert, scrolle hin und fokussiere dann
                        listBox.ScrollIntoView(selectedItem);
                        // A container can be missing while the item is scrolled out of a
                        // virtualized list. ScrollIntoView only requests its creation, so the
                        // second lookup is queued at Background priority to run after layout, and
                        // it gives up quietly if the container still does not exist.
                        listBox.Dispatcher.BeginInvoke(() =>
                        {
                            if (listBox.ItemContainerGenerator.ContainerFromItem(selectedItem) is ListBoxItem container2)
                            {
                                container2.Focus();
                            }
                        }, System.Windows.Threading.DispatcherPriority.Background);
                    }
                }
                else
                {
                    listBox.Focus();
                }
            };

            if (listBox.IsLoaded)
            {
                focusAction();
            }
            else
            {
                // The handler removes itself, so only the next Loaded focuses the list.
                RoutedEventHandler onLoaded = null;
                onLoaded = (s, args) =>
                {
                    listBox.Loaded -= onLoaded;
                    focusAction();
                };
                listBox.Loaded += onLoaded;
            }
        }
        else if (d is Control control && e.NewValue is bool focus2 && focus2)
        {
            control.Focus();
        }
    }
}
