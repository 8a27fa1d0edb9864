/*
 * Shows one centred line of text in a small tool window that closes after the given time or when
 * the text is clicked. The Windows Forms timer starts only once the form is shown and stops before
 * closing, so it ticks at most once. It is disposed when the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 短暂提示：显示一句话，过指定毫秒后自动关闭（点击也关闭）。FormRoleRightMgr 保存后用它提示“保存成功！”。
    /// </summary>
    public class FormMessage : Form
    {
        private Timer m_timer;

        /// <param name="_strMsg">提示文字</param>
        /// <param name="_nMilliseconds">显示多久（毫秒）</param>
        public FormMessage(string _strMsg, int _nMilliseconds)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            Text = "提示";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(260, 70);
            Label lb = new Label { Text = _strMsg, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 11F) };
            lb.Click += (s, e) => Close();
            Controls.Add(lb);

            // The timer rejects intervals below 1, so smaller values become 1; for example, 0
            // closes the form almost at once.
            m_timer = new Timer { Interval = Math.Max(1, _nMilliseconds) };
            m_timer.Tick += (s, e) => { m_timer.Stop(); Close(); };
            Shown += (s, e) => m_timer.Start();
            FormClosed += (s, e) => m_timer.Dispose();
        }
    }
}
