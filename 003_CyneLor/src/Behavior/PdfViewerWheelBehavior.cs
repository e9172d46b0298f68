/*
 * Replaces mouse-wheel handling on a PdfViewer with page stepping or zooming once the
 * EnableWheelBehavior attached property is true. The preview handler reads the MainWindowViewModel
 * from the viewer's DataContext. With Ctrl held it zooms around the mouse pointer; otherwise it
 * moves the view model's page number by one, staying within its minimum and maximum. The view
 * model's page properties are reached by name through reflection, so renaming them silently
 * disables both paths.
 */
using CyneLor.ViewModels;
using Patagames.Pdf.Net.Controls.Wpf;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CyneLor.Behavior
{
    public class PdfViewerWheelBehavior
    {
        public static readonly DependencyProperty EnableWheelBehaviorProperty =
            DependencyProperty.RegisterAttached(
                "EnableWheelBehavior",
                typeof(bool),
                typeof(PdfViewerWheelBehavior),
                new PropertyMetadata(false, OnEnableWheelBehaviorChanged));

        public static bool GetEnableWheelBehavior(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableWheelBehaviorProperty);
        }

        public static void SetEnableWheelBehavior(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableWheelBehaviorProperty, value);
        }

        private static void OnEnableWheelBehaviorChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is PdfViewer viewer)
            {
                // The callback runs only when the value actually changes, so true and false
                // alternate and the handler is added at most once.
                if ((bool)e.NewValue)
                {
                    viewer.PreviewMouseWheel += Viewer_PreviewMouseWheel;
                }
                else
                {
                    viewer.PreviewMouseWheel -= Viewer_PreviewMouseWheel;
                }
            }
        }

        private static void Viewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!(sender is PdfViewer viewer))
                return;

            // A null DataContext passes the cast and is caught by the check below.
            MainWindowViewModel vm =(MainWindowViewModel)viewer.DataContext;

            if (vm == null)
                return;

            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                HandleZoom(viewer,vm, e);
            }
            else
            {
                HandlePageScroll(viewer,vm, e);
            }

            // The event is marked handled even when no page or zoom change happened. As a result,
            // the viewer's own wheel scrolling never runs while the behavior is on.
            e.Handled = true;
        }

        private static void HandlePageScroll(PdfViewer viewer,MainWindowViewModel vm, MouseWheelEventArgs e)
        {
           
            // Properties are looked up by name on every wheel event. A missing name gives null,
            // and the handler then ends without a change.
            var p_CanvasCurrentPage = vm.GetType().GetProperty("CanvasCurrentPage");
            var p_MaxPageCount = vm.GetType().GetProperty("MaxPageCount");
            var p_MinPageCount = vm.GetType().GetProperty("MinPageCount");

            if (p_CanvasCurrentPage == null ||
                p_MaxPageCount == null ||
                p_MinPageCount == null)
            {
                return;
            }

            var currentObj = p_CanvasCurrentPage.GetValue(vm);
            var maxObj = p_MaxPageCount.GetValue(vm);
            var minObj = p_MinPageCount.GetValue(vm);

            if (currentObj == null || maxObj == null || minObj == null)
            {
                return;
            }

            // The page number is held as text while the limits are ints. A value of any other type
            // becomes null here and also ends the handler.
            string current = currentObj as string;
            int? max = maxObj as int?;
            int? min = minObj as int?;

            if (string.IsNullOrEmpty(current) ||
                !max.HasValue ||
                !min.HasValue)
            {
                return;
            }

            // 最大 <= 最小 の場合は何もしない
            if (max.Value <= min.Value)
            {
                return;
            }
            if (!int.TryParse(current, out int iCurrent))
            {
                return;
            }

            // A positive Delta (wheel up) goes back a page. With current "5", min 1 and max 10, a
            // Delta of 120 gives "4". At "1" the value stays "1" but is still written back.
            if (e.Delta > 0 && iCurrent > min.Value)
            {
                iCurrent--;
            }
            else if (e.Delta < 0 && iCurrent < max.Value)
            {
                iCurrent++;
            }

            p_CanvasCurrentPage.SetValue(vm, iCurrent.ToString());
        }
        private static void HandleZoom(PdfViewer viewer,MainWindowViewModel vm, MouseWheelEventArgs e)
        {
            var prop = vm.GetType().GetProperty("CanvasCurrentPage");
            if (prop == null)
                return;

            string current = prop.GetValue(vm) as string;

            if (string.IsNullOrEmpty(current))
                return;

            if (!int.TryParse(current, out int pageIndex))
                return;

            // The page text is taken as one-based and reduced by one to get the page index that
            // ClientToPage and ScrollToPoint use.
            pageIndex--;

            // ① マウス位置を取得
            Point mousePos = e.GetPosition(viewer);

            // ② ズーム前の「スクロール位置ゼロに対応するページ座標」を保存
            Point scroll_0_Before = viewer.ClientToPage(pageIndex, new Point(0, 0));

            // ③ ズーム前のマウスのページ座標を保存
            Point mousePageBefore = viewer.ClientToPage(pageIndex, mousePos);

            // ④ ズーム実行
            if (e.Delta < 0 && viewer.Zoom > 0.4)
            {
                // Zooming out stops once Zoom is 0.4 or less: from 0.5, one step gives about 0.385
                // and later steps do nothing. Zooming in has no upper limit, so 1.0 becomes 1.3,
                // then 1.69.
                viewer.Zoom /= 1.3f;
            }
            else if (e.Delta > 0)
            {
                viewer.Zoom *= 1.3f;
            }

            // Set after every wheel step, even when the zoom value did not change.
            viewer.SizeMode = Patagames.Pdf.Net.Controls.Wpf.SizeModes.Zoom;

            // ⑤ ズーム後のマウスのページ座標を取得
            Point mousePageAfter = viewer.ClientToPage(pageIndex, mousePos);

            // ⑥ ズーム前後の差分
            Vector vDirect = mousePageAfter - mousePageBefore;

            // ⑦ 移動先 = ゼロ位置の（ページ座標） − 差分
            Point newPos = scroll_0_Before - vDirect;

            // Shifting the page point shown at the client origin by the opposite of the drift
            // keeps the same page point under the mouse. If the mouse's page point moves from
            // (100,200) to (80,160), the drift is (-20,-40), and an origin of (0,0) becomes
            // (20,40).
            viewer.ScrollToPoint(pageIndex, newPos);
        }

    }
}
