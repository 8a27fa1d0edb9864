/*
 * Builds a tab control with one tab per configuration object, and puts each configuration's page
 * form inside a Panel that fills its tab. The pages are kept both in m_lstPage and in each tab's
 * Tag. A page is shown only when its tab becomes current, because selecting a tab runs ShowActive.
 * SetData pushes the same node, list, parent and snapshot to every page and refreshes the tab
 * captions. GetActiveTabName and SelectTabByCfgName use the configuration name rather than the
 * caption, so a caller can carry a selection from one set to another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Infragistics.Win.UltraWinTabControl;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 一组对象页：每个配置行一个页签（页签页 → Panel → 对象页窗口）。选中页签时才加载该页。
    /// </summary>
    internal class ObjectUIPageSet
    {
        /// <summary>
        /// Docked to fill, but the constructor does not attach it to any parent; Dispose detaches
        /// it again if a parent was set.
        /// </summary>
        public UltraTabControl m_tabControl;
        /// <summary>
        /// Kept in the same order as the tabs; the same page objects are also reachable through
        /// each tab's Tag.
        /// </summary>
        public List<ObjectUIPage> m_lstPage = new List<ObjectUIPage>();
        /// <summary>这组页的配置（判断能否复用）</summary>
        public string m_strCfgKey;
        /// <summary>
        /// Holds the last node passed to SetData and is null until SetData is first called.
        /// </summary>
        public BritezaGraphNode m_nodeData;

        public ObjectUIPageSet(IList<BritezaObject> _lstCfg, IObjectUIPageHost _host)
        {
            // The key is fixed at construction, so later changes to the configuration objects do
            // not update it.
            m_strCfgKey = GetCfgKey(_lstCfg);
            m_tabControl = new UltraTabControl { Dock = DockStyle.Fill };
            foreach (BritezaObject cfg in _lstCfg)
            {
                ObjectUIPage page = ObjectUIPage.Create(cfg, _host);
                m_lstPage.Add(page);
                // The key uses the 1-based count after the add (tab_1, tab_2, ...) so every key is
                // unique. The caption starts as the configuration's name until SetData replaces
                // it.
                UltraTab tab = m_tabControl.Tabs.Add("tab_" + m_lstPage.Count, cfg.GetPropVal("name"));
                // GetActivePage, SetData and SelectTabByCfgName rely on this Tag link to get from
                // a tab back to its page.
                tab.Tag = page;
                Panel panel = new Panel { Dock = DockStyle.Fill };
                tab.TabPage.Controls.Add(panel);
                panel.Controls.Add(page.m_form);
            }
            // Subscribed only after all tabs exist, so adding tabs above cannot run ShowActive.
            m_tabControl.SelectedTabChanged += (s, e) => ShowActive();
        }

        public static string GetCfgKey(IList<BritezaObject> _lstCfg)
        {
            // Example: three configurations whose keys are k1, k2 and k3 give k1;k2;k3, and an
            // empty list gives an empty string.
            return string.Join(";", _lstCfg.Select(ObjectUIPage.CfgKey));
        }

        /// <summary>交给每页要显示的对象并更新页签名</summary>
        public void SetData(BritezaGraphNode _nodeData, IList<BritezaGraphNode> _lstNode, BritezaGraphNode _nodeParent, BritezaObject _objSnapshot)
        {
            m_nodeData = _nodeData;
            foreach (UltraTab tab in m_tabControl.Tabs)
            {
                ObjectUIPage page = tab.Tag as ObjectUIPage;
                // Exceptions from page.SetData are not caught here and end the loop; only caption
                // failures below are reported per page and skipped.
                page.SetData(_nodeData, _lstNode, _nodeParent, _objSnapshot);
                try
                {
                    tab.Text = page.GetTabName();
                }
                catch (Exception ex)
                {
                    // The error is reported against this page's form so the remaining tabs still
                    // get their data and captions.
                    BritezaFormMessage.Show(page.m_form, ex);
                }
            }
        }

        public ObjectUIPage GetActivePage()
        {
            // Null when no tab is selected, for example when the configuration list was empty.
            return m_tabControl.SelectedTab == null ? null : m_tabControl.SelectedTab.Tag as ObjectUIPage;
        }

        /// <summary>显示（需要时加载）当前页签的对象页</summary>
        public void ShowActive()
        {
            ObjectUIPage page = GetActivePage();
            if (page == null)
            {
                return;
            }
            try
            {
                // This runs from the tab-change event, so errors while showing are reported on the
                // page form instead of being thrown.
                page.Show();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(page.m_form, ex);
            }
        }

        public string GetActiveTabName()
        {
            ObjectUIPage page = GetActivePage();
            // Returns the configuration's name property, which can differ from the caption that
            // SetData sets.
            return page == null ? null : page.m_objCfg.GetPropVal("name");
        }

        /// <summary>选中配置名称为 _strName 的页签（没有就不变）</summary>
        public void SelectTabByCfgName(string _strName)
        {
            if (string.IsNullOrEmpty(_strName))
            {
                return;
            }
            // Compares each page's configuration name, not tab.Text; if names repeat, the first
            // match wins.
            UltraTab tab = m_tabControl.Tabs.FirstOrDefault(t => (t.Tag as ObjectUIPage).m_objCfg.GetPropVal("name") == _strName);
            if (tab != null)
            {
                m_tabControl.SelectedTab = tab;
            }
        }

        /// <summary>当前页立即重新加载，其余页在下次选中时加载</summary>
        public void ReloadAll()
        {
            ObjectUIPage pageActive = GetActivePage();
            foreach (ObjectUIPage page in m_lstPage)
            {
                // The active page is skipped here so that it is reloaded once, directly, below.
                if (page != pageActive)
                {
                    page.ReloadWhenShow();
                }
            }
            if (pageActive != null)
            {
                try
                {
                    pageActive.Reload();
                }
                catch (Exception ex)
                {
                    BritezaFormMessage.Show(pageActive.m_form, ex);
                }
            }
        }

        public void Dispose()
        {
            foreach (ObjectUIPage page in m_lstPage)
            {
                page.Close();
            }
            m_lstPage.Clear();
            // Detaches the control before disposing it; Parent is null if the control was never
            // added to one.
            m_tabControl.Parent?.Controls.Remove(m_tabControl);
            m_tabControl.Dispose();
        }
    }
}
