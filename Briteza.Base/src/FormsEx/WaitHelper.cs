/*
 * A non-modal, topmost progress window with a main message, three sub-messages and a progress bar,
 * whose handle belongs to the constructing thread. Every update goes through _UI, which uses
 * Invoke when called from another thread and otherwise runs the change and pumps messages with
 * Application.DoEvents, so the window repaints while that thread is busy. The window appears on
 * the first message or AutoScroll call, optionally centred over the form given to SetFormAssign;
 * Finish closes and disposes it, and later updates are dropped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Briteza.Base.FormsEx
{
    /// <summary>
    /// 等待提示：一个不阻塞的小窗口，显示消息（主消息和三行附加消息）和进度，完成后关闭。
    /// 可从工作线程调用：界面操作转到创建它的线程上执行。
    /// </summary>
    public class WaitHelper
    {
        protected Form m_frm;
        protected Label m_label;
        Label[] m_arrLabelSub = new Label[3];
        protected ProgressBar m_bar;
        Timer m_timerAuto;
        Form m_frmAssign;
        bool m_bFinish;

        public WaitHelper()
        {
            m_frm = new Form { FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.CenterScreen, Width = 420, Height = 150, ShowInTaskbar = false, ControlBox = false, TopMost = true, Text = "请稍候" };
            m_bar = new ProgressBar { Dock = DockStyle.Bottom, Maximum = 100, Height = 20 };
            m_frm.Controls.Add(m_bar);
            // Later top-docked controls sit higher, so adding the sub-labels in reverse and the
            // main label last stacks them main, sub 1, sub 2, sub 3 from the top.
            for (int i = m_arrLabelSub.Length - 1; i >= 0; i--)
            {
                m_arrLabelSub[i] = new Label { Dock = DockStyle.Top, Height = 20, AutoEllipsis = true };
                m_frm.Controls.Add(m_arrLabelSub[i]);
            }
            m_label = new Label { Dock = DockStyle.Top, Height = 24, AutoEllipsis = true };
            m_frm.Controls.Add(m_label);
            // Reading Handle forces the handle to exist now; without one InvokeRequired is false
            // on every thread and worker calls would reach the controls directly.
            m_frm.CreateControl();
            IntPtr handle = m_frm.Handle; // 句柄在创建线程上建立，其他线程的调用经 Invoke 转回
        }

        /// <summary>
        /// 已调用 Finish。
        /// </summary>
        public bool IsFinish
        {
            get { return m_bFinish; }
        }

        // 在创建窗口的线程上执行界面操作
        protected void _UI(Action _action)
        {
            // Updates after Finish or after the window is disposed are ignored rather than
            // throwing.
            if (m_bFinish || m_frm.IsDisposed)
            {
                return;
            }
            if (m_frm.InvokeRequired)
            {
                m_frm.Invoke(_action);
            }
            else
            {
                _action();
                Application.DoEvents();
            }
        }

        void _Show()
        {
            if (!m_frm.Visible)
            {
                // The assigned form is used only while alive and visible, and only when the window
                // is not yet shown. Example: a client area at (100, 100) sized 800×600 places the
                // 420×150 window at (290, 325).
                if (m_frmAssign != null && !m_frmAssign.IsDisposed && m_frmAssign.Visible)
                {
                    Rectangle rc = m_frmAssign.RectangleToScreen(m_frmAssign.ClientRectangle);
                    m_frm.StartPosition = FormStartPosition.Manual;
                    m_frm.Location = new Point(rc.Left + (rc.Width - m_frm.Width) / 2, rc.Top + (rc.Height - m_frm.Height) / 2);
                }
                m_frm.Show();
            }
        }

        /// <summary>
        /// 设置主消息并显示窗口。
        /// </summary>
        public void ResetMsg(string _strMsg)
        {
            _UI(() => { m_label.Text = _strMsg; _Show(); });
        }

        public void ResetMsg1(string _strMsg)
        {
            _UI(() => { m_arrLabelSub[0].Text = _strMsg; _Show(); });
        }

        public void ResetMsg2(string _strMsg)
        {
            _UI(() => { m_arrLabelSub[1].Text = _strMsg; _Show(); });
        }

        public void ResetMsg3(string _strMsg)
        {
            _UI(() => { m_arrLabelSub[2].Text = _strMsg; _Show(); });
        }

        /// <summary>
        /// 等待窗口显示在该窗口的中间。
        /// </summary>
        public void SetFormAssign(Form _frm)
        {
            m_frmAssign = _frm;
        }

        public void SetMax(int _nMax)
        {
            _UI(() => { m_bar.Maximum = Math.Max(_nMax, m_bar.Minimum); });
        }

        public void SetMin(int _nMin)
        {
            _UI(() => { m_bar.Minimum = Math.Min(_nMin, m_bar.Maximum); });
        }

        public void SetPos(int _nPos)
        {
            _UI(() => { m_bar.Value = Math.Max(m_bar.Minimum, Math.Min(m_bar.Maximum, _nPos)); });
        }

        /// <summary>
        /// 进度前进一步，到头后从头再来。
        /// </summary>
        public void StepIt()
        {
            StepItCount(1);
        }

        /// <summary>
        /// 进度前进 _nCount 步，到头后从头再来。
        /// </summary>
        public void StepItCount(int _nCount)
        {
            _UI(() =>
            {
                // The range counts both ends, so the value wraps from Maximum to Minimum: with
                // 0–100, value 100 plus one step gives 101 % 101 = 0, and 98 plus 5 gives 103 %
                // 101 = 2.
                int range = m_bar.Maximum - m_bar.Minimum + 1;
                m_bar.Value = m_bar.Minimum + (m_bar.Value - m_bar.Minimum + _nCount) % range;
            });
        }

        /// <summary>
        /// 进度自动滚动：上限为 _nMax，每 _nInterval 毫秒前进一步（用于步数未知的长操作），Finish 时停止。
        /// </summary>
        public void AutoScroll(int _nMax, int _nInterval)
        {
            _UI(() =>
            {
                m_bar.Maximum = Math.Max(_nMax, m_bar.Minimum);
                // The timer is created once, on the UI thread, and later calls only change its
                // interval and restart it; ticks after Finish do nothing.
                if (m_timerAuto == null)
                {
                    m_timerAuto = new Timer();
                    m_timerAuto.Tick += (s, e) => { if (!m_bFinish) StepIt(); };
                }
                m_timerAuto.Interval = Math.Max(1, _nInterval);
                m_timerAuto.Start();
                _Show();
            });
        }

        public virtual void Finish()
        {
            if (m_bFinish)
            {
                return;
            }
            Action close = () =>
            {
                m_timerAuto?.Stop();
                m_timerAuto?.Dispose();
                m_frm.Close();
                m_frm.Dispose();
            };
            if (!m_frm.IsDisposed && m_frm.InvokeRequired)
            {
                m_frm.Invoke(close);
            }
            else if (!m_frm.IsDisposed)
            {
                close();
            }
            m_bFinish = true;
        }
    }
}
