/*
 * A Button whose ToolTipMsg creates one ToolTip the first time a non-empty message is set, and
 * re-registers the message with it on every later set. A null message becomes empty. Setting an
 * empty message afterwards keeps the ToolTip and passes it the empty text. The ToolTip is disposed
 * with the button.
 */
using System.Windows.Forms;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 按钮：鼠标停留时显示 ToolTipMsg 提示
    /// </summary>
    public class BritezaButton : Button
    {
        private ToolTip m_toolTip;
        private string m_strToolTipMsg = "";

        public string ToolTipMsg
        {
            get { return m_strToolTipMsg; }
            set
            {
                m_strToolTipMsg = value ?? "";
                if (m_toolTip == null && m_strToolTipMsg.Length > 0)
                {
                    m_toolTip = new ToolTip();
                }
                m_toolTip?.SetToolTip(this, m_strToolTipMsg);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_toolTip != null)
            {
                m_toolTip.Dispose();
                m_toolTip = null;
            }
            base.Dispose(disposing);
        }
    }
}
