using CyneLor.Model;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CyneLor.Behavior;

/// <summary>
/// Attached behavior that lets a ListBox reorder its own ListModel entries by dragging and accept
/// files dropped from outside; both cases are handed to DropCommand as one DropParameter.
/// </summary>
public static class DragDropBehavior
{
    public static readonly DependencyProperty DropCommandProperty = DependencyProperty.RegisterAttached(
        "DropCommand",
        typeof(ICommand),
        typeof(DragDropBehavior),
        new PropertyMetadata(null, OnDropCommandChanged));

    // one drag state per ListBox that uses this behavior
    private static readonly ConditionalWeakTable<ListBox, DragState> _states = new();

    /// <summary>
    /// Per-control pointer state; kept in a ConditionalWeakTable so it lives only as long as its
    /// ListBox.
    /// </summary>
    private class DragState
    {
        public Point StartPoint;
        public bool IsMouseDownOnItem;
        public ListModel? DraggedItem;
    }

    /// <summary>
    /// Files is set for a file drop and Source for an internal reorder, never both; Target is never
    /// filled here.
    /// </summary>
    public class DropParameter
    {
        public string[]? Files { get; set; }
        public int InsertIndex { get; set; }
        public ListModel? Source { get; set; }
        public ListModel? Target { get; set; }
    }

    public static void SetDropCommand(DependencyObject obj, ICommand? value)
        => obj.SetValue(DropCommandProperty, value);

    public static ICommand? GetDropCommand(DependencyObject obj)
        => (ICommand?)obj.GetValue(DropCommandProperty);

    private static void OnDropCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Only ListBox hosts are wired; on any other element the property is stored but has no
        // effect.
        if (d is not ListBox listBox) return;

        // remove old handlers if any (defensive)
        listBox.PreviewMouseLeftButtonDown -= ListBox_PreviewMouseLeftButtonDown;
        // Detaching first means setting the command twice never adds a second handler, so a drop
        // never runs the command twice.
        listBox.PreviewMouseLeftButtonUp -= ListBox_PreviewMouseLeftButtonUp;
        listBox.PreviewMouseMove -= ListBox_PreviewMouseMove;
        listBox.Drop -= ListBox_Drop;

        // Setting the command to null turns dropping off but leaves no handlers attached after the
        // removal above.
        if (e.NewValue is ICommand)
        {
            listBox.AllowDrop = true;
            listBox.PreviewMouseLeftButtonDown += ListBox_PreviewMouseLeftButtonDown;
            listBox.PreviewMouseLeftButtonUp += ListBox_PreviewMouseLeftButtonUp;
            listBox.PreviewMouseMove += ListBox_PreviewMouseMove;
            listBox.Drop += ListBox_Drop;

            // ensure state exists for this control
            _states.GetValue(listBox, _ => new DragState());
        }
        else
        {
            listBox.AllowDrop = false;
        }


    }

    /// <summary>
    /// Marks a possible drag start only; the drag itself begins in PreviewMouseMove once the
    /// pointer passes the system threshold.
    /// </summary>
    private static void ListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is not ListBox lb) return;
        var state = _states.GetValue(lb, _ => new DragState());


        // record start point relative to the window
        state.StartPoint = e.GetPosition(null);

        // Reset
        state.IsMouseDownOnItem = false;
        state.DraggedItem = null;

        // determine if the mouse is down over an item (don't mark as dragged yet)
        DependencyObject? depObj = e.OriginalSource as DependencyObject;
        // Walks up from the clicked element until an item container or a scroll part is found,
        // whichever comes first.
        while (depObj != null)
        {
            if (depObj is ListBoxItem lbItem)
            {
                // store the item -- we'll treat as possible drag start
                var item = lb.ItemContainerGenerator.ItemFromContainer(lbItem) as ListModel;
                // Containers whose data is not a ListModel never start a drag.
                if (item != null)
                {
                    // don't capture mouse; just mark that mouse-down hit an item
                    state.IsMouseDownOnItem = true;
                    state.DraggedItem = item;
                }
                break;
            }

            // If you click on scrollbar or other UI - ignore as item drag start
            if (depObj is System.Windows.Controls.Primitives.ScrollBar
                || depObj is System.Windows.Controls.Primitives.Thumb
                || depObj is System.Windows.Controls.Primitives.RepeatButton)
            {
                // Pressing on the scroll bar must not start a drag, or scrolling would drag the
                // item beneath it.
                state.IsMouseDownOnItem = false;
                state.DraggedItem = null;
                break;
            }

            depObj = VisualTreeHelper.GetParent(depObj);
        }
    }

    private static void ListBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        if (sender is not ListBox lb) return;
        // Releasing the button without moving far enough cancels the pending drag.
        var state = _states.GetValue(lb, _ => new DragState());
        state.IsMouseDownOnItem = false;
        state.DraggedItem = null;
    }

    private static void ListBox_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (sender is not ListBox lb) return;
        var state = _states.GetValue(lb, _ => new DragState());

        // Only consider dragging when left mouse is pressed and mouse-down was over an item
        if (e.LeftButton != MouseButtonState.Pressed) return;
        if (!state.IsMouseDownOnItem) return;

        Point pos = e.GetPosition(null);
        // Both points are window-relative, so the distance stays correct even if the list scrolls
        // between press and move.
        Vector diff = state.StartPoint - pos;

        // Either axis past its threshold starts the drag; for example a 5 pixel sideways move with
        // a 4 pixel limit starts it even with no vertical movement.
        if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance
            || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
        {
            // now start drag for the item that was pressed
            if (state.DraggedItem != null)
            {
                var data = new DataObject(typeof(ListModel), state.DraggedItem);
                // DoDragDrop blocks until the drop finishes, so the reset below runs after the
                // drag is over.
                DragDrop.DoDragDrop(lb, data, DragDropEffects.Move);

                // after a drag, reset so subsequent moves don't re-drag
                state.IsMouseDownOnItem = false;
                state.DraggedItem = null;
            }
        }
    }

    private static void ListBox_Drop(object sender, DragEventArgs ev)
    {
        if (sender is not ListBox lb) return;
        var cmd = GetDropCommand(lb);

        // compute proposed insert index from mouse coordinates
        var pos = ev.GetPosition(lb);
        // The index is computed before the payload type is checked because file drops and reorders
        // share it.
        int insertIndex = GetInsertIndexForReorder(lb, pos);

        DropParameter? param = null;

        // Files take priority when the data carries both a file list and a ListModel.
        if (ev.Data.GetDataPresent(DataFormats.FileDrop))
        {
            var files = (string[])ev.Data.GetData(DataFormats.FileDrop);
            param = new DropParameter { Files = files, InsertIndex = insertIndex };
        }
        else if (ev.Data.GetDataPresent(typeof(ListModel)))
        {
            var src = ev.Data.GetData(typeof(ListModel)) as ListModel;
            param = new DropParameter { Source = src, InsertIndex = insertIndex };
        }

        // Payloads of any other type, or a missing command, are ignored without feedback.
        if (param != null && cmd != null && cmd.CanExecute(param))
        {
            cmd.Execute(param);
        }
    }

    /// <summary>
    /// Compute insertion index for reorder semantics.
    /// This returns the index where an item should be inserted (0..Count).
    /// </summary>
    private static int GetInsertIndexForReorder(ListBox listBox, Point point)
    {
        // try to find container under point
        var hit = listBox.InputHitTest(point) as DependencyObject;
        // Climbs from the hit element to its ListBoxItem; hit becomes null when the point is over
        // no item.
        while (hit != null && !(hit is ListBoxItem))
        {
            hit = VisualTreeHelper.GetParent(hit);
        }

        if (hit is ListBoxItem item)
        {
            var dataItem = listBox.ItemContainerGenerator.ItemFromContainer(item);
            // idx is the item's position in Items, not among the generated containers.
            int idx = listBox.Items.IndexOf(dataItem);

            // Determine if pointer is in upper or lower half of the item
            var bounds = VisualTreeHelper.GetDescendantBounds(item);
            var itemPos = item.TranslatePoint(new Point(0, 0), listBox);
         
            // For an item at Y 40 that is 20 high the midpoint is 50; a drop at Y 55 gives idx +
            // 1, one at Y 45 keeps idx.
            double itemCenterY = itemPos.Y + bounds.Height / 2.0;

            if (point.Y > itemCenterY)
            {
                // insert after this item
                idx = idx + 1; // target insert index
            }
            // else insert before this item -> idx stays

            return idx; // 0..Count
        }

        // otherwise find nearest container by probing positions (useful when hovering between items)
        for (int i = 0; i < listBox.Items.Count; i++)
        {
            // Items that are virtualized and have no container are skipped, so they can never be
            // the returned index.
            var cont = listBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
            if (cont != null)
            {
                var bounds = VisualTreeHelper.GetDescendantBounds(cont);
                var contPos = cont.TranslatePoint(new Point(0, 0), listBox);
                var rect = new Rect(contPos, bounds.Size);
                // The first realized item that starts below the pointer receives the insert, which
                // covers gaps between items.
                if (point.Y < rect.Top)
                {
                    return i; // insert before this item
                }
            }
        }

        // otherwise append to end
        return listBox.Items.Count;
    }
}
