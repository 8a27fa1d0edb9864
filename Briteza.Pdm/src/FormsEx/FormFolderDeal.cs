/*
 * Modal name-entry dialog for creating or renaming. The text box starts with the current name, and
 * the OK button or Enter runs _OK. _OK closes the form with DialogResult.OK only after the trimmed
 * name passes the empty, character and duplicate checks. The caller reads m_strContentName
 * afterwards; Cancel or Esc closes without setting it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;

namespace Briteza.Pdm.FormsEx
{
    /// <summary>
    /// 输入名称（新建、改名）：不能为空、不能含文件名不允许的字符、不能与同级已有名称重复（改名时自己原来的名称除外）。
    /// 确定后名称在 m_strContentName。
    /// </summary>
    public class FormFolderDeal : BritezaForm
    {
        /// <summary>输入的名称</summary>
        public string m_strContentName = "";

        /// <summary>
        /// Never null after construction: a null argument becomes an empty list, and the duplicate
        /// check then finds nothing.
        /// </summary>
        private IList<string> m_lstExistName;
        /// <summary>
        /// This is empty for a new item. Empty input is rejected earlier, so a new name always goes
        /// through the duplicate check.
        /// </summary>
        private string m_strOldName;
        private TextBox m_tbName;

        /// <param name="_lstExistName">同级已有的名称</param>
        /// <param name="_strTitle">窗口标题</param>
        /// <param name="_strCurName">当前名称（新建时为空）</param>
        public FormFolderDeal(IList<string> _lstExistName, string _strTitle, string _strCurName)
        {
            m_lstExistName = _lstExistName ?? new List<string>();
            m_strOldName = _strCurName ?? "";
            Text = _strTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, 90);

            Label label = new Label { Text = "名称：", Left = 12, Top = 16, Width = 50 };
            m_tbName = new TextBox { Left = 64, Top = 12, Width = 280, Text = m_strOldName };
            // The OK button has no DialogResult, so a click that fails validation leaves the
            // dialog open. _OK sets the result itself.
            Button btnOK = new Button { Text = "确定", Left = 184, Top = 52, Width = 75 };
            Button btnCancel = new Button { Text = "取消", Left = 269, Top = 52, Width = 75, DialogResult = DialogResult.Cancel };
            btnOK.Click += (s, e) => _OK();
            Controls.AddRange(new Control[] { label, m_tbName, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void _OK()
        {
            string strName = m_tbName.Text.Trim();
            if (strName.Length == 0)
            {
                BritezaFormMessage.Show(this, "名称不能为空！", emMessageType.Warning);
                return;
            }
            if (strName.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
            {
                BritezaFormMessage.Show(this, "名称不允许含有特殊字符/ \\ \" : | * ? < >", emMessageType.Warning);
                return;
            }
            // A case-insensitive match with the old name skips the duplicate check, so renaming
            // abc to ABC passes even when abc is listed. Otherwise each existing name is trimmed
            // (null as empty) and compared ignoring case. For example, input ' docs ' trims to
            // 'docs' and is rejected against 'Docs '.
            if (!string.Equals(strName, m_strOldName, StringComparison.OrdinalIgnoreCase)
                && m_lstExistName.Any(o => string.Equals((o ?? "").Trim(), strName, StringComparison.OrdinalIgnoreCase)))
            {
                BritezaFormMessage.Show(this, string.Format("名称[{0}]已存在！", strName), emMessageType.Warning);
                return;
            }
            m_strContentName = strName;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
