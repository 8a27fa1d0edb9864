/*
 * Exposes the user32 functions that register and release system-wide hotkeys for a window handle,
 * with a flags enum for the modifier keys.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    class HotKey
    {
        /// <summary>
        /// Values combine bitwise, e.g. Ctrl | Shift = 6.
        /// </summary>
        [Flags]
        public enum KeyModifiers
        {
            None = 0,
            Alt = 1,
            Ctrl = 2,
            Shift = 4,
            WindowsKey = 8
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers fsModifiers, Keys vk);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);
    }
}
