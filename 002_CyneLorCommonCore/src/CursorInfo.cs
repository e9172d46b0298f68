/*
 * Reads the mouse position in screen coordinates with Win32 GetCursorPos, then converts it with
 * ScreenToClient into the client area of the window that hosts the given visual.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace CyneLor.Common.Core
{
    public static class CursorInfo
    {
        // ネイティブ関数の宣言
        [DllImport("user32.dll")]
        static extern void GetCursorPos(out POINT pt);
        [DllImport("user32.dll")]
        static extern int ScreenToClient(nint hwnd, ref POINT pt);

        // 座標を格納する構造体
        private struct POINT
        {
            public int X;
            public int Y;
        }

        // 現在のマウスポインタの座標を取得するメソッド
        public static Point GetNowPosition(Visual v)
        {
            POINT point;

            // 座標の取得
            GetCursorPos(out point);                     // スクリーン座標で取得
            HwndSource hWndSource = PresentationSource.FromVisual(v) as HwndSource;
            if (hWndSource == null)
            {
                // v は、PresentationSource.FromVisual で HwndSource を返さない (WPF で表示されていない／Dispatcher 外 など)。
                throw new ArgumentNullException("v", "Visual から HwndSource を取得できませんでした。");
            }
            // The result is relative to the hosting window's client area, not to the visual
            // itself, and is in device pixels, which differ from WPF units when display scaling is
            // not 100%.
            ScreenToClient(hWndSource.Handle, ref point);// 要素の原点を基準としたクライアント座標に変換

            return new Point(point.X, point.Y);
        }
    }
}
