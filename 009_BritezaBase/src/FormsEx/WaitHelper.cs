using System.Windows.Forms;

namespace Briteza.Base.FormsEx
{
    /// <summary>
    /// 等待提示：一个不阻塞的小窗口，显示消息和进度，完成后关闭。
    /// </summary>
    public class WaitHelper
    {
        Form m_frm;
        Label m_label;
        ProgressBar m_bar;

        public WaitHelper()
        {
            m_frm = new Form { FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.CenterScreen, Width = 360, Height = 90, ShowInTaskbar = false, ControlBox = false, TopMost = true };
            m_label = new Label { Dock = DockStyle.Top, Height = 24 };
            m_bar = new ProgressBar { Dock = DockStyle.Bottom, Maximum = 100 };
            m_frm.Controls.Add(m_label);
            m_frm.Controls.Add(m_bar);
        }

        public void ResetMsg(string _strMsg)
        {
            m_label.Text = _strMsg;
            if (!m_frm.Visible)
            {
                m_frm.Show();
            }
            Application.DoEvents();
        }

        /// <summary>
        /// 进度前进一步，到头后从头再来。
        /// </summary>
        public void StepIt()
        {
            m_bar.Value = m_bar.Value >= m_bar.Maximum ? 0 : m_bar.Value + 1;
            Application.DoEvents();
        }

        public void Finish()
        {
            m_frm.Close();
            m_frm.Dispose();
        }
    }
}
