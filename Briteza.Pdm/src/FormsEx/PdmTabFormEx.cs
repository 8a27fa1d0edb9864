/*
 * Borderless child form that hosts other forms in closable tabs. GenerateTab makes a tab for a
 * tree node, keyed by the node entity's key string, with the hosted form in the tab's Tag. It
 * embeds the form in a panel and selects the tab. Selection changes are passed on through
 * EventTabChanged, and closing a tab closes and disposes its form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Pdm.FormsEx
{
    /// <summary>
    /// 承载多个窗口的页签窗口：每个树节点（其 Tag 为 BritezaGraphNode）一个可关闭的页签，
    /// 页签键含对象键 "类名.id"，Tag 为页签里的窗口。关闭页签时关闭其窗口。
    /// </summary>
    public class PdmTabFormEx : BritezaForm
    {
        public delegate void DelegateTabChanged(UltraTab _tab);
        /// <summary>切换了页签</summary>
        public event DelegateTabChanged EventTabChanged;

        private UltraTabControl m_tabControl;

        public PdmTabFormEx()
        {
            // TopLevel false lets this form sit inside another control.
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            m_tabControl = new UltraTabControl
            {
                Dock = DockStyle.Fill,
                AllowTabClosing = true,
                TabCloseButtonVisibility = TabCloseButtonVisibility.Always,
                CloseButtonLocation = TabCloseButtonLocation.Tab,
            };
            m_tabControl.SelectedTabChanged += (s, e) => EventTabChanged?.Invoke(e.Tab);
            m_tabControl.TabClosed += (s, e) => _RemoveTab(e.Tab);
            Controls.Add(m_tabControl);
        }

        /// <summary>全部页签</summary>
        public IList<UltraTab> GetAllTabs()
        {
            // ToList builds a new list, so changing it does not add or remove tabs.
            return m_tabControl.Tabs.ToList();
        }

        /// <summary>切到页签</summary>
        public void SetTabActive(UltraTab _tab)
        {
            // A null tab, or one not in this control, is ignored.
            if (_tab != null && m_tabControl.Tabs.Contains(_tab))
            {
                m_tabControl.SelectedTab = _tab;
            }
        }

        /// <summary>为树节点建页签（标题为节点对象的显示文本），窗口放在页签里的 Panel 中，并切到这个页签</summary>
        public void GenerateTab(UltraTreeNode _treeNode, Form _form, out UltraTab _tab, out Panel _panel)
        {
            _tab = null;
            _panel = null;
            BritezaGraphNode node = _treeNode == null ? null : _treeNode.Tag as BritezaGraphNode;
            // No tab is made, and both out values stay null, unless the tree node's Tag is a graph
            // node with an entity and a form is given.
            if (node == null || node.entity == null || _form == null)
            {
                return;
            }
            _tab = m_tabControl.Tabs.Add("tab_" + node.entity.GetKeyString(), new BritezaObjectRef(node.entity).GetLabel());
            _tab.Tag = _form;
            _panel = new Panel { Dock = DockStyle.Fill };
            _tab.TabPage.Controls.Add(_panel);
            // A top-level form cannot be added as a child control, so this is cleared before the
            // form goes into the panel.
            _form.TopLevel = false;
            _form.FormBorderStyle = FormBorderStyle.None;
            _form.Dock = DockStyle.Fill;
            _panel.Controls.Add(_form);
            _form.Visible = true;
            m_tabControl.SelectedTab = _tab;
        }

        private void _RemoveTab(UltraTab _tab)
        {
            // The form is read from the Tag before the tab is removed. A form already disposed is
            // skipped, and then the tab itself is disposed.
            Form form = _tab.Tag as Form;
            m_tabControl.Tabs.Remove(_tab);
            if (form != null && !form.IsDisposed)
            {
                form.Close();
                form.Dispose();
            }
            _tab.Dispose();
        }
    }
}
