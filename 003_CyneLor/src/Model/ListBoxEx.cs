/*
 * Changes the ListBox item container so that pressing on an already selected item does not act at
 * once. The item's normal press handling is deferred until the button is released and is dropped
 * if the pointer leaves the item first. The selection therefore stays as it was when a press on a
 * selected item moves off it before release.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace CyneLor.Model
{

    /// <summary>
    /// ListBoxを継承するが、１回目のクリックイベントで選択状態にして、２回目のクリックで選択解除イベントが、
    /// ListBoxは引数なしで選択中要素をクリックすると、選択解除してしまう
    /// </summary>
    public class ListBoxEx : System.Windows.Controls.ListBox
    {
        protected override DependencyObject GetContainerForItemOverride() =>
            new ListBoxItemEx();

        private class ListBoxItemEx : ListBoxItem
        {
            private bool _deferSelection;

            protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
            {
                // Double clicks and presses on unselected items go straight to the base handling.
                if (e.ClickCount == 1 && IsSelected)
                {
                    _deferSelection = true;
                    return;
                }
                base.OnMouseLeftButtonDown(e);
            }
            protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
            {
                if (_deferSelection)
                {
                    try
                    {
                        // The deferred press is replayed with the release's event args, and
                        // finally clears the flag even if the base handler throws.
                        base.OnMouseLeftButtonDown(e);
                    }
                    finally
                    {
                        _deferSelection = false;
                    }
                }
                base.OnMouseLeftButtonUp(e);
            }
            protected override void OnMouseLeave(MouseEventArgs e)
            {
                _deferSelection = false;
                base.OnMouseLeave(e);
            }

        }
    }
}
