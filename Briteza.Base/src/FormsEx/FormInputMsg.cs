/*
 * A modal dialog asking for one text value, single- or multi-line, which _OK accepts only after
 * three checks in order: non-empty unless empty is allowed, a match of the optional regular
 * expression, then the BritezaEvent_Validate callback. The OK button has no DialogResult, so the
 * form closes with OK only when _OK passes and has stored the trimmed text in NewVal. Text set
 * with SetNoticeInfo appears under the box and is appended to the rejection messages.
 */
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Briteza.Base.FormsEx
{
    public delegate bool DelegateInputValidate(string _strVal);

    /// <summary>
    /// 输入一个值：按正则（可为 null）和 BritezaEvent_Validate 校验，通过后 OK 关闭，NewVal 为输入的值。
    /// </summary>
    public class FormInputMsg : BritezaForm
    {
        public event DelegateInputValidate BritezaEvent_Validate;

        TextBox m_txtVal;
        Label m_lblNotice;
        bool m_bAllowEmpty;
        Regex m_rg;

        // 确定时输入的值
        public string NewVal { get; private set; }

        /// <param name="_strTitle">标题（要输入的内容）</param>
        /// <param name="_strDefVal">初始值</param>
        /// <param name="_bAllowEmpty">允许空值</param>
        /// <param name="_bMultiLine">多行输入</param>
        /// <param name="_rg">值须匹配的正则，可为 null</param>
        public FormInputMsg(string _strTitle, string _strDefVal, bool _bAllowEmpty, bool _bMultiLine, Regex _rg)
        {
            m_bAllowEmpty = _bAllowEmpty;
            m_rg = _rg;
            Text = _strTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            // Multi-line mode makes the client area 220 pixels tall instead of 130, and the
            // buttons below sit 34 pixels above that bottom edge.
            ClientSize = new Size(380, _bMultiLine ? 220 : 130);

            Controls.Add(new Label { Text = _strTitle, Left = 12, Top = 12, AutoSize = true });
            m_txtVal = new TextBox { Left = 12, Top = 34, Width = 356, Text = _strDefVal ?? "", Multiline = _bMultiLine, Height = _bMultiLine ? 110 : 22, ScrollBars = _bMultiLine ? ScrollBars.Vertical : ScrollBars.None };
            m_lblNotice = new Label { Left = 12, Top = m_txtVal.Bottom + 4, Width = 356, Height = 32, ForeColor = Color.DimGray };
            Button btnOK = new Button { Text = "确定", Left = 212, Top = ClientSize.Height - 34, Width = 75 };
            Button btnCancel = new Button { Text = "取消", Left = 293, Top = ClientSize.Height - 34, Width = 75, DialogResult = DialogResult.Cancel };
            btnOK.Click += (s, e) => _OK();
            Controls.AddRange(new Control[] { m_txtVal, m_lblNotice, btnOK, btnCancel });
            // Without an accept button, Enter in the multi-line box types a new line instead of
            // confirming.
            if (!_bMultiLine)
            {
                AcceptButton = btnOK;
            }
            CancelButton = btnCancel;
        }

        /// <summary>
        /// 输入框下方的说明文字。
        /// </summary>
        public void SetNoticeInfo(string _strNotice)
        {
            m_lblNotice.Text = _strNotice;
        }

        void _OK()
        {
            // The checks and NewVal both use the trimmed text, so input of only spaces counts as
            // empty.
            string val = m_txtVal.Text.Trim();
            if (val.Length == 0 && !m_bAllowEmpty)
            {
                BritezaFormMessage.Show(this, "请输入" + Text + "！", Global.emMessageType.Warning);
                return;
            }
            // An allowed empty value skips the pattern, even one that would reject empty text.
            if (m_rg != null && !(val.Length == 0 && m_bAllowEmpty) && !m_rg.IsMatch(val))
            {
                BritezaFormMessage.Show(this, "输入的值不符合要求！" + (m_lblNotice.Text.Length > 0 ? "\r\n" + m_lblNotice.Text : ""), Global.emMessageType.Warning);
                return;
            }
            // With several handlers attached, the delegate call returns only the last handler's
            // result.
            if (BritezaEvent_Validate != null && !BritezaEvent_Validate(val))
            {
                BritezaFormMessage.Show(this, "输入的值无效！" + (m_lblNotice.Text.Length > 0 ? "\r\n" + m_lblNotice.Text : ""), Global.emMessageType.Warning);
                return;
            }
            NewVal = val;
            DialogResult = DialogResult.OK;
        }
    }
}
