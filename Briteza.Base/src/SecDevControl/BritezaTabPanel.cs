/*
 * Hosts several forms as pages of one control. A list of labels sits on the left, then a splitter,
 * then a content panel in which each page's form is embedded as a child control, with only the
 * selected page visible. m_dicForm maps labels to forms, and the list box holds the labels; AddTab
 * and the remove handler update both. The "+" button asks BritezaEvent_AddTab for a label and a
 * form. The "-" button asks the user to confirm and lets BritezaEvent_RemoveTab block the removal
 * by throwing. The control disposes forms it replaces or removes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;

namespace Briteza.Base.SecDevControl
{
    /// <summary>新增页签：返回 false 表示不加；_strLabel 为页签名，_frm 为页签中显示的窗体</summary>
    public delegate bool BritezaDelegate_AddTab(out string _strLabel, out Form _frm);
    /// <summary>删除页签（删除前调用；抛出异常则不删）</summary>
    public delegate void BritezaDelegate_RemoveTab(string _strLabel, Form _frm);

    /// <summary>
    /// 侧边页签面板：左侧为页签名列表（可增删），右侧显示选中页签的窗体
    /// </summary>
    public class BritezaTabPanel : UserControl
    {
        private readonly ListBox m_listTab;
        private readonly Panel m_panelSide, m_panelContent;
        private readonly FlowLayoutPanel m_panelButton;
        /// <summary>
        /// Labels are compared without case. A null form is allowed and gives a label that has no
        /// page.
        /// </summary>
        private readonly Dictionary<string, Form> m_dicForm = new Dictionary<string, Form>(StringComparer.OrdinalIgnoreCase);
        private bool m_bNeedEditLabel, m_bAutoHideSide;

        public event BritezaDelegate_AddTab BritezaEvent_AddTab;
        public event BritezaDelegate_RemoveTab BritezaEvent_RemoveTab;

        public BritezaTabPanel()
        {
            m_listTab = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            m_panelButton = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30, Visible = false };
            Button btnAdd = new Button { Text = "+", Width = 30, Height = 24 };
            Button btnRemove = new Button { Text = "-", Width = 30, Height = 24 };
            m_panelButton.Controls.AddRange(new Control[] { btnAdd, btnRemove });
            m_panelSide = new Panel { Dock = DockStyle.Left, Width = 160 };
            m_panelSide.Controls.Add(m_listTab);
            m_panelSide.Controls.Add(m_panelButton);
            m_panelContent = new Panel { Dock = DockStyle.Fill };
            // Docking is laid out starting from the last control added. The side panel therefore
            // takes the left edge first, the splitter sits next to it, and the content panel fills
            // the remaining space.
            Controls.Add(m_panelContent);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(m_panelSide);
            m_listTab.SelectedIndexChanged += (s, e) => _ShowSelected();
            btnAdd.Click += (s, e) => _AddByUser();
            btnRemove.Click += (s, e) => _RemoveByUser();
        }

        /// <summary>可增删页签（显示 + - 按钮）</summary>
        public bool NeedEditLabel
        {
            get { return m_bNeedEditLabel; }
            // Only the buttons are shown or hidden here. Side visibility is recalculated on the
            // next add, remove or AutoHideSide change.
            set { m_bNeedEditLabel = value; m_panelButton.Visible = value; }
        }

        /// <summary>只有一个页签且不能增删时隐藏左侧列表</summary>
        public bool AutoHideSide
        {
            get { return m_bAutoHideSide; }
            set { m_bAutoHideSide = value; _UpdateSide(); }
        }

        /// <summary>加页签并选中；同名页签已有时换成新窗体</summary>
        public void AddTab(string _strLabel, Form _frm)
        {
            Form old;
            // A form already registered under this label is removed and disposed. Passing the same
            // form again keeps it.
            if (m_dicForm.TryGetValue(_strLabel, out old) && old != _frm)
            {
                m_panelContent.Controls.Remove(old);
                old.Dispose();
            }
            m_dicForm[_strLabel] = _frm;
            if (_frm != null)
            {
                // A Form can only be placed inside another control when TopLevel is false. The
                // border is removed, and the form stays hidden until _ShowSelected picks it.
                _frm.TopLevel = false;
                _frm.FormBorderStyle = FormBorderStyle.None;
                _frm.Dock = DockStyle.Fill;
                _frm.Visible = false;
                m_panelContent.Controls.Add(_frm);
            }
            if (!m_listTab.Items.Contains(_strLabel))
            {
                m_listTab.Items.Add(_strLabel);
            }
            // Setting SelectedItem to the label that is already selected raises no change event,
            // so _ShowSelected is called directly to show a replacement form.
            m_listTab.SelectedItem = _strLabel;
            _ShowSelected();
            _UpdateSide();
        }

        private void _ShowSelected()
        {
            string strLabel = m_listTab.SelectedItem as string;
            foreach (KeyValuePair<string, Form> kv in m_dicForm)
            {
                if (kv.Value != null)
                {
                    // Only the form whose label matches the selection is shown. When nothing is
                    // selected, every form is hidden.
                    kv.Value.Visible = string.Equals(kv.Key, strLabel, StringComparison.OrdinalIgnoreCase);
                }
            }
        }

        private void _UpdateSide()
        {
            // The side panel is hidden only when AutoHideSide is on, NeedEditLabel is off and
            // there is at most one label. For example, a single page with no editing fills the
            // whole control.
            m_panelSide.Visible = !(m_bAutoHideSide && !m_bNeedEditLabel && m_listTab.Items.Count <= 1);
        }

        private void _AddByUser()
        {
            try
            {
                string strLabel;
                Form frm;
                // A page is added only when a handler exists, returns true and gives a non-empty
                // label; the form may be null. Exceptions from the handler are shown as a message.
                if (BritezaEvent_AddTab != null && BritezaEvent_AddTab(out strLabel, out frm) && !string.IsNullOrEmpty(strLabel))
                {
                    AddTab(strLabel, frm);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _RemoveByUser()
        {
            string strLabel = m_listTab.SelectedItem as string;
            if (strLabel == null || BritezaFormMessage.Show(this, "确定删除 " + strLabel + " 吗？", emMessageType.Question) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                Form frm = m_dicForm[strLabel];
                // The event is raised before anything is removed, so a handler that throws leaves
                // the page in place, and the exception is shown to the user.
                BritezaEvent_RemoveTab?.Invoke(strLabel, frm);
                m_dicForm.Remove(strLabel);
                m_listTab.Items.Remove(strLabel);
                if (frm != null)
                {
                    m_panelContent.Controls.Remove(frm);
                    frm.Dispose();
                }
                if (m_listTab.Items.Count > 0)
                {
                    // After a removal, the first remaining page is selected so that a page stays
                    // visible.
                    m_listTab.SelectedIndex = 0;
                }
                _UpdateSide();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
