/*
 * Keeps one process-wide record of the window that owns the Ctrl+Alt+P hot key and moves the
 * registration whenever another window is set.
 */
using System;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 全局热键：Ctrl+Alt+P（id 102，加批注）发给最近一个登记的窗口（它在 WndProc 中处理 WM_HOTKEY）。
    /// 登记新窗口时注销前一个窗口的热键；系统不提供全局热键（没有 user32）时不登记。
    /// </summary>
    public class WatchHotKeyMgr
    {
        public const int HotKeyId = 102;

        /// <summary>
        /// Created once when the type loads; the private constructor allows no other instance, so
        /// every caller shares the registered window.
        /// </summary>
        static readonly WatchHotKeyMgr s_instance = new WatchHotKeyMgr();
        public static WatchHotKeyMgr Instance { get { return s_instance; } }

        /// <summary>
        /// Zero means no window holds the key; it is reset to zero when the native functions are
        /// unavailable.
        /// </summary>
        IntPtr m_hWnd = IntPtr.Zero;

        WatchHotKeyMgr()
        {
        }

        public void SetWatch(IntPtr _hWnd)
        {
            try
            {
                // The previous window is unregistered before the new one is registered, so this
                // manager keeps at most one registration; passing IntPtr.Zero only clears it.
                if (m_hWnd != IntPtr.Zero)
                {
                    HotKey.UnregisterHotKey(m_hWnd, HotKeyId);
                }
                // Stored before registering so the catch blocks can reset it when the native call
                // cannot be made.
                m_hWnd = _hWnd;
                if (_hWnd != IntPtr.Zero)
                {
                    HotKey.RegisterHotKey(_hWnd, HotKeyId, HotKey.KeyModifiers.Ctrl | HotKey.KeyModifiers.Alt, Keys.P);
                }
            }
            catch (DllNotFoundException)
            {
                m_hWnd = IntPtr.Zero;
            }
            catch (EntryPointNotFoundException)
            {
                m_hWnd = IntPtr.Zero;
            }
        }
    }
}
