/*
 * Saves and restores a WPF window's position, size and show state as one comma-separated string by
 * calling user32's GetWindowPlacement and SetWindowPlacement on the window's handle.
 * SaveWindowPlacement produces "showCmd,left,top,right,bottom" and SetWindowPlacement reads the
 * same order back. Both go through WindowInteropHelper.Handle, which stays zero until the window's
 * native handle has been created.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace 名札クリエーター
{
    /// <summary>
    /// Keeps a window's position, size and state as text through user32's Get/SetWindowPlacement.
    /// </summary>
    public static class Win32API
    {
        [StructLayout(LayoutKind.Sequential)]
        struct POINT
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Mirrors the native WINDOWPLACEMENT field for field with sequential layout, so the
        /// marshaller passes it to user32 unchanged.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct WINDOWPLACEMENT
        {
            public int length;
            public int flags;
            public int showCmd;
            public POINT minPosition;
            public POINT maxPosition;
            public RECT normalPosition;
        }

        const int SW_SHOWNORMAL = 1;
        const int SW_SHOWMINIMIZED = 2;

        [DllImport("user32.dll")]
        static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

        //================================================
        /// <summary>
        /// placeStr is what SaveWindowPlacement gave: "showCmd,left,top,right,bottom". A window
        /// saved minimized comes back normal.
        /// </summary>
        public static void SetWindowPlacement(Window window, string placeStr)
        {
            // A string with fewer than five fields, such as an empty setting, returns early and
            // leaves the window where it is.
            string[] AA = placeStr.Split(',');
            if (AA.Length < 5) { return; }
            var wp = new WINDOWPLACEMENT();
            wp.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            // A field that does not parse leaves its member at 0, because TryParse sets its out
            // value to 0 on failure.
            int.TryParse(AA[0], out wp.showCmd);
            int.TryParse(AA[1], out wp.normalPosition.Left);
            int.TryParse(AA[2], out wp.normalPosition.Top);
            int.TryParse(AA[3], out wp.normalPosition.Right);
            int.TryParse(AA[4], out wp.normalPosition.Bottom);
            // For example, "2,100,50,900,650" restores a normal window spanning left 100, top 50,
            // right 900 and bottom 650.
            if (wp.showCmd == SW_SHOWMINIMIZED) { wp.showCmd = SW_SHOWNORMAL; }
            SetWindowPlacement(new WindowInteropHelper(window).Handle, ref wp);
        }

        public static string SaveWindowPlacement(Window window)
        {
            WINDOWPLACEMENT wp;
            GetWindowPlacement(new WindowInteropHelper(window).Handle, out wp);
            // normalPosition is the restored rectangle even when the window is maximized, so a
            // maximized window keeps its restore size.
            return String.Format("{0},{1},{2},{3},{4}", wp.showCmd, wp.normalPosition.Left, wp.normalPosition.Top,
                wp.normalPosition.Right, wp.normalPosition.Bottom);
        }
    }
}
