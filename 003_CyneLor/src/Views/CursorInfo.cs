/*
 * Returns the mouse position relative to the client area of the window that hosts a WPF visual,
 * using the Win32 GetCursorPos and ScreenToClient. The values are device pixels measured from the
 * window, not from the visual, and are not scaled to WPF units.
 */
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Media;

namespace CyneLor.Views
{
    public static class CursorInfo
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X, Y;
        }

        [DllImport("user32.dll")]
        static extern private void GetCursorPos(out POINT pt);

        [DllImport("user32.dll")]
        static extern private int ScreenToClient(System.IntPtr hwnd, ref POINT pt);

        public static Point GetNowPosition(Visual v)
        {
            POINT p1;

            GetCursorPos(out p1);
            // When v is not shown in a window, FromVisual gives no HwndSource and reading Handle
            // throws.
            ScreenToClient(
                (PresentationSource.FromVisual(v) as HwndSource).Handle,
                ref p1);
            return new Point(p1.X, p1.Y);
        }
    }
}
