/*
 * Scrolls a ListBox just far enough to bring an item fully into view whenever the attached
 * ItemToScroll value changes to a non-null item. The work is queued on the dispatcher and forces a
 * layout pass. It finds the list's ScrollViewer by a depth-first search of the visual tree, then
 * shifts the vertical offset by how far the item's container lies outside the list's bounds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CyneLor.Behavior;

public static class ListBoxAutoScrollBehavior
{
    public static readonly DependencyProperty ItemToScrollProperty =
       DependencyProperty.RegisterAttached("ItemToScroll", typeof(object), typeof(ListBoxAutoScrollBehavior), new PropertyMetadata(null, OnItemToScrollChanged));

    public static void SetItemToScroll(DependencyObject obj, object value)
    {
        obj.SetValue(ItemToScrollProperty, value);
    }

    public static object? GetItemToScroll(DependencyObject obj)
    {
        return obj.GetValue(ItemToScrollProperty);
    }

    private static void OnItemToScrollChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ListBox listBox && e.NewValue != null)
        {
            // Deferred to the dispatcher so the scroll runs after the change that set the property
            // has been processed; if no container exists for the item even after UpdateLayout,
            // nothing scrolls.
            listBox.Dispatcher.BeginInvoke(new Action(() =>
            {
                var item = e.NewValue;
                listBox.UpdateLayout();
                var container = listBox.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
                if (container == null)
                    return;

                var scrollViewer = FindScrollViewer(listBox);
                if (scrollViewer == null)
                    return;

                // Berechne die Position des Items im ListBox-Koordinatensystem
                var itemTop = container.TransformToAncestor(listBox).Transform(new Point(0, 0)).Y;
                var itemBottom = itemTop + container.ActualHeight;

                // Scrolle so weit, dass das Item im sichtbaren Bereich ist
                if (itemTop < 0)
                {
                    // Example: an item 20 above the top edge with the offset at 100 gives itemTop
                    // -20, so the offset becomes 80.
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + itemTop);
                }
                else if (itemBottom > listBox.ActualHeight)
                {
                    // Example: a 40-high item at itemTop 290 in a 300-high list gives itemBottom
                    // 330, so the offset grows by 30.
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + (itemBottom - listBox.ActualHeight));
                }
            }));
        }
    }

    private static ScrollViewer? FindScrollViewer(DependencyObject d)
    {
        if (d is ScrollViewer sv)
            return sv;
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(d); i++)
        {
            var child = FindScrollViewer(VisualTreeHelper.GetChild(d, i));
            if (child != null)
                return child;
        }
        return null;
    }
}
