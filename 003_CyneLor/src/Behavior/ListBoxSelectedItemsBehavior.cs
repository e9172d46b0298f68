/*
 * Keeps a bound IList in step with a ListBox's multi-selection in both directions. Replacing the
 * bound list, or attaching while one is bound, rebuilds the ListBox selection from it, and each
 * SelectionChanged copies the removed and added items into the list. After either direction it
 * sets each item's public writable IsSelected property, where the item has one, to match the
 * ListBox selection, found by reflection per item.
 */
using Microsoft.Xaml.Behaviors;
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace CyneLor.Behavior
{
    public class ListBoxSelectedItemsBehavior : Behavior<ListBox>
    {
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(ListBoxSelectedItemsBehavior),
                new PropertyMetadata(null, OnSelectedItemsChanged));

        public IList SelectedItems
        {
            get => (IList)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += OnSelectionChanged;

            // Initiale Synchronisation
            if (SelectedItems != null)
            {
                ApplySelectedItemsToListBox();
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= OnSelectionChanged;
        }

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ListBoxSelectedItemsBehavior behavior)
            {
                // When the list is bound before the behavior is attached, AssociatedObject is
                // still null and this returns early; OnAttached then performs the initial sync.
                behavior.ApplySelectedItemsToListBox();
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Synchronisiere die Änderungen vom ListBox.SelectedItems zum ViewModel
            if (SelectedItems != null)
            {
                // The Contains checks keep the bound list free of duplicates and make removing an
                // absent item a no-op. An exception from the list is swallowed and that item is
                // skipped, so the loop goes on.
                foreach (var removed in e.RemovedItems)
                {
                    try
                    {
                        if (SelectedItems.Contains(removed))
                            SelectedItems.Remove(removed);
                    }
                    catch { }
                }

                foreach (var added in e.AddedItems)
                {
                    try
                    {
                        if (!SelectedItems.Contains(added))
                            SelectedItems.Add(added);
                    }
                    catch { }
                }
            }

            UpdateIsSelectedPropertyForAllItems();
        }

        private void ApplySelectedItemsToListBox()
        {
            if (AssociatedObject == null || SelectedItems == null)
                return;

            // Clear then add (robust gegen null); Clear raises SelectionChanged, which removes the
            // cleared items from the view-model list, so the items to select are copied first.
            var items = new ArrayList(SelectedItems);
            AssociatedObject.SelectedItems.Clear();
            foreach (var item in items)
            {
                if (AssociatedObject.Items.Contains(item))
                {
                    // Each Add raises SelectionChanged, which puts the item back into the bound
                    // list after Clear took it out.
                    AssociatedObject.SelectedItems.Add(item);
                }
            }

            // Update IsSelected property for all ListModel items
            UpdateIsSelectedPropertyForAllItems();
        }

        private void UpdateIsSelectedPropertyForAllItems()
        {
            // Always update all items to ensure correct state
            foreach (var item in AssociatedObject.Items)
            {
                try
                {
                    // Every item is rechecked on every call, so the cost grows with item count
                    // times selection size. Items without a writable public IsSelected are left
                    // alone, and a setter that throws is skipped.
                    var isSelectedProp = item.GetType().GetProperty("IsSelected", BindingFlags.Public | BindingFlags.Instance);
                    if (isSelectedProp != null && isSelectedProp.CanWrite)
                    {
                        var shouldBeSelected = AssociatedObject.SelectedItems.Contains(item);
                        isSelectedProp.SetValue(item, shouldBeSelected);
                    }
                }
                catch { }
            }
        }
    }
}
