/*
 * Shows a checked list of all persons from a server query, with a text box that filters the list
 * in memory. The person list is loaded once in the constructor. Each filter change refills the
 * list and re-checks items whose id was among those checked just before. Outside embed mode an
 * OK/Cancel panel is added, and OK closes the dialog only when at least one person is checked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 选择人员：列出服务器上的人员（可按姓名、工号过滤），勾选的人员即 ListSelectPerson。
    /// 内嵌使用（_bEmbed）时没有确定、取消按钮，随时读取 ListSelectPerson。
    /// </summary>
    public class FormPersonSelect : BritezaForm
    {
        TextBox m_txtFilter = new TextBox { Dock = DockStyle.Top };
        CheckedListBox m_lstPerson = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        IList<BritezaObject> m_lstAll;

        /// <param name="_bEmbed">内嵌在其他窗口中</param>
        /// <param name="_nMode">选择模式（配置 SubmitPersonSelectMode；现只有列出全部人员一种）</param>
        /// <param name="_objSelected">预先勾选的人员（IList&lt;BritezaObject&gt;），可为 null</param>
        public FormPersonSelect(bool _bEmbed, int _nMode, object _objSelected = null)
        {
            Text = "选择人员";
            ClientSize = new Size(320, 420);
            StartPosition = FormStartPosition.CenterParent;
            // The Fill list is added first so it gets only the space left by the top filter box
            // and the bottom button panel.
            Controls.Add(m_lstPerson);
            Controls.Add(m_txtFilter);
            if (!_bEmbed)
            {
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
                Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
                Button btnOK = new Button { Text = "确定" };
                // OK has no DialogResult of its own, so the dialog stays open until this handler
                // sets one.
                btnOK.Click += (s, e) =>
                {
                    if (ListSelectPerson.Count == 0)
                    {
                        BritezaFormMessage.Show(this, "请选择人员！", Base.Global.emMessageType.Warning);
                        return;
                    }
                    DialogResult = DialogResult.OK;
                };
                // With right-to-left flow, Cancel is added first and sits at the right edge.
                panel.Controls.AddRange(new Control[] { btnCancel, btnOK });
                Controls.Add(panel);
                AcceptButton = btnOK;
                CancelButton = btnCancel;
            }
            m_lstAll = new WebQueryMgr(null).QueryObject<BritezaObject>("SysPerson", null, null);
            // Anything that is not an IList<BritezaObject>, null included, gives no preselection.
            IList<BritezaObject> selected = _objSelected as IList<BritezaObject> ?? new List<BritezaObject>();
            // Items are the person objects themselves; Format changes only the shown text, to the
            // name followed by the staff number in full-width brackets.
            m_lstPerson.Format += (s, e) => e.Value = (e.ListItem as BritezaObject).GetPropVal("name") + "（" + (e.ListItem as BritezaObject).GetPropVal("staffno") + "）";
            _Fill("", selected);
            // ListSelectPerson is copied into a new list before _Fill clears the items, so current
            // checks are reapplied to persons still shown.
            m_txtFilter.TextChanged += (s, e) => _Fill(m_txtFilter.Text.Trim(), ListSelectPerson);
        }

        public FormPersonSelect(int _nMode, object _objSelected) : this(false, _nMode, _objSelected)
        {
        }

        void _Fill(string _strFilter, IList<BritezaObject> _lstChecked)
        {
            m_lstPerson.Items.Clear();
            // An empty filter shows everyone; otherwise a person is shown on a case-sensitive
            // substring match on name or staff number.
            foreach (BritezaObject person in m_lstAll.Where(p => _strFilter.Length == 0 || p.GetPropVal("name").Contains(_strFilter) || p.GetPropVal("staffno").Contains(_strFilter)))
            {
                // Checks are matched by id, not by reference.
                m_lstPerson.Items.Add(person, _lstChecked.Any(c => c.id == person.id));
            }
        }

        /// <summary>
        /// 勾选的人员（带 name、staffno）
        /// </summary>
        public IList<BritezaObject> ListSelectPerson
        {
            get { return m_lstPerson.CheckedItems.Cast<BritezaObject>().ToList(); }
        }
    }
}
