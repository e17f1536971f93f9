using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Serialization;

namespace BloodTest
{
    /// <summary>
    /// Win32: window styles, window placement and beeps.
    /// </summary>
    public static class Win32Class
    {
        public const int GWL_STYLE = -16;
        public const uint WS_MAXIMIZEBOX = 0x00010000;
        public const uint WS_MINIMIZEBOX = 0x00020000;
        public const uint WS_SYSMENU = 0x00080000;

        const int SW_SHOWNORMAL = 1;
        const int SW_SHOWMINIMIZED = 2;
        const uint MB_ICONHAND = 0x00000010;

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

        [DllImport("user32.dll")]
        static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        static extern bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        static extern bool MessageBeep(uint uType);

        /// <summary>
        /// The window's placement as text, for the profile.
        /// </summary>
        public static string SaveWindowPlacement1(Window win)
        {
            WINDOWPLACEMENT wp = new WINDOWPLACEMENT();
            wp.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            GetWindowPlacement(new WindowInteropHelper(win).Handle, ref wp);

            StringWriter sw = new StringWriter();
            new XmlSerializer(typeof(WINDOWPLACEMENT)).Serialize(sw, wp);
            return sw.ToString();
        }

        /// <summary>
        /// Puts back a placement from SaveWindowPlacement1. Empty text, or text that does not read
        /// as a placement, leaves the window where it is.
        /// </summary>
        public static void SetWindowPlacement1(Window win, string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            WINDOWPLACEMENT wp;
            try {
                wp = (WINDOWPLACEMENT)new XmlSerializer(typeof(WINDOWPLACEMENT)).Deserialize(new StringReader(text));
            }
            catch (InvalidOperationException) {
                return;
            }
            wp.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            wp.flags = 0;
            // A window closed while minimised comes back in its normal size.
            if (wp.showCmd == SW_SHOWMINIMIZED) wp.showCmd = SW_SHOWNORMAL;
            SetWindowPlacement(new WindowInteropHelper(win).Handle, ref wp);
        }

        /// <summary>
        /// 入力拒否音
        /// </summary>
        public static void ErrBeep()
        {
            MessageBeep(MB_ICONHAND);
        }

        /// <summary>
        /// スイッチ音: higher when set, lower when cleared.
        /// </summary>
        public static void SwitchBeep(bool on)
        {
            Console.Beep(on ? 1200 : 800, 50);
        }
    }
}
