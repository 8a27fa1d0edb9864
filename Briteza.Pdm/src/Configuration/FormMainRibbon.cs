/*
 * The main window: a ribbon built from SingleRibbonMgr's item list above a tab control, with both
 * driven by MainRibbonMgr. Each button click goes to MainRibbonMgr.ClickRibbonItem, and errors are
 * shown instead of thrown. On load, the configured before-load actions run first, and then every
 * item marked as an embedded tab with initial show is opened. Before the window closes, the
 * configured before-exit actions run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 主窗口：按 SingleRibbonMgr 的按钮建立 Ribbon，按钮打开的内嵌窗口放在下方的页签中（双击页签关闭）。
    /// </summary>
    public class FormMainRibbon : BritezaForm
    {
        public Ribbon m_ribbon = new Ribbon();
        public TabControl m_tabControl = new TabControl();
        public MainRibbonMgr m_mainRibbonMgr;

        public FormMainRibbon()
        {
            Text = "PDM";
            Size = new Size(1200, 800);
            m_tabControl.Dock = DockStyle.Fill;
            m_ribbon.Dock = DockStyle.Top;
            Controls.Add(m_tabControl);
            Controls.Add(m_ribbon);
            // The manager shares the same item list as SingleRibbonMgr, so buttons and the manager
            // work from the same RibbonItemInfo objects.
            m_mainRibbonMgr = new MainRibbonMgr(this, m_tabControl);
            m_mainRibbonMgr.m_lstRibbonItem = SingleRibbonMgr.GetInstance().m_lstRibbonItem;
            m_tabControl.MouseDoubleClick += (s, e) =>
            {
                TabPage page = m_tabControl.SelectedTab;
                if (page != null)
                {
                    // The page is removed and then disposed, which also disposes the embedded
                    // window on it.
                    m_tabControl.TabPages.Remove(page);
                    page.Dispose();
                }
            };
            _BuildRibbon();
            // Errors are caught inside _AttachMainApp, so a failing exit action does not stop the
            // window from closing.
            FormClosing += (s, e) => _AttachMainApp("DoActionBeforeExit");
            Load += (s, e) =>
            {
                _AttachMainApp("DoActionBeforeLoad");
                foreach (RibbonItemInfo item in SingleRibbonMgr.GetInstance().m_lstRibbonItem)
                {
                    if (item.m_bIsEmbedTab && item.m_bInitShow)
                    {
                        _Click(item);
                    }
                }
            };
        }

        /// <summary>
        /// 主窗口加载前、退出前挂接的动作（自动检入、下载、同步、任务监视）：由 Briteza.Pdm.CommonUI 的 AttachMainAppMgr 按配置执行。
        /// </summary>
        void _AttachMainApp(string _strMethod)
        {
            try
            {
                // Loaded by reflection at call time: the named static method of AttachMainAppMgr
                // is called with this window as its only argument.
                ReflectHelper.InvokeAssemblyMethod("Briteza.Pdm.CommonUI.dll", "Briteza.Pdm.CommonUI.AttachMainAppMgr", _strMethod, new object[] { this });
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        void _BuildRibbon()
        {
            // Tabs are keyed by internal tab name, and panels by "tab/panel". A panel name used in
            // two tabs therefore becomes two separate panels.
            Dictionary<string, RibbonTab> dicTab = new Dictionary<string, RibbonTab>();
            Dictionary<string, RibbonPanel> dicPanel = new Dictionary<string, RibbonPanel>();
            string unknown = SingleIconMgr.GetInstance().GetImagePath() + "\\unknown.png";
            foreach (RibbonItemInfo item in SingleRibbonMgr.GetInstance().m_lstRibbonItem)
            {
                if (!dicTab.TryGetValue(item.m_strTabInterName, out RibbonTab tab))
                {
                    tab = dicTab[item.m_strTabInterName] = new RibbonTab { Text = item.m_strTab };
                    m_ribbon.Tabs.Add(tab);
                }
                if (!dicPanel.TryGetValue(item.m_strTabInterName + "/" + item.m_strPanel, out RibbonPanel panel))
                {
                    panel = dicPanel[item.m_strTabInterName + "/" + item.m_strPanel] = new RibbonPanel { Text = item.m_strPanel, ButtonMoreVisible = false };
                    tab.Panels.Add(panel);
                }
                string image = SinglePathMgr.GetInstance().GetImagePath_App() + "\\Ribbon\\" + item.m_strTabInterName + "\\" + item.m_strInterName + ".png";
                // The image is read through ReadAllBytes into a memory stream, so the file is not
                // kept open. It falls back to unknown.png when the button image is missing, and is
                // scaled to 32x32 for both button sizes.
                Image img = new Bitmap(Image.FromStream(new MemoryStream(File.ReadAllBytes(File.Exists(image) ? image : unknown))), new Size(32, 32));
                RibbonButton btn = new RibbonButton { Text = item.m_strDisplayName, Tag = item, Image = img, SmallImage = img };
                btn.Click += (s, e) => _Click(item);
                panel.Items.Add(btn);
            }
            // Only called when at least one tab was built, so an empty item list leaves the ribbon
            // untouched.
            if (m_ribbon.Tabs.Count > 0)
            {
                m_ribbon.ActivateNextTab();
            }
        }

        /// <summary>
        /// Used by both ribbon buttons and the initial tabs opened on load. An exception from
        /// ClickRibbonItem is shown in a message box and does not stop the caller.
        /// </summary>
        void _Click(RibbonItemInfo _item)
        {
            try
            {
                m_mainRibbonMgr.ClickRibbonItem(_item);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
