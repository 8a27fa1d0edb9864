/*
 * Alternative main window whose body is a plain TabControl filling the form. A MainRibbonMgr is
 * given the form, the tab control and the ribbon item list, and TriggerFormUI simply hands a
 * button key to that manager.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 另一种主窗口（作为 BritezaBaseAppInfo.m_mainRibbonApp 时使用）：按钮打开的界面内嵌为页签，
    /// 由按钮的真实名称（如 "Design_窗口_产品结构树"）触发。
    /// </summary>
    public class FormMainApp : BritezaForm
    {
        private MainRibbonMgr m_ribbonMgr;

        /// <param name="_lstRibbonItem">全部按钮（RibbonSetting.xml 读出的）</param>
        public FormMainApp(IList<RibbonItemInfo> _lstRibbonItem)
        {
            Text = "PDM";
            TabControl tabControl = new TabControl { Dock = DockStyle.Fill };
            Controls.Add(tabControl);
            m_ribbonMgr = new MainRibbonMgr(this, tabControl);
            // A null list is replaced by an empty one, so the manager always has a list to search.
            m_ribbonMgr.m_lstRibbonItem = _lstRibbonItem ?? new List<RibbonItemInfo>();
        }

        /// <summary>打开（或切到）真实名称或显示名称为 _strKey 的按钮的界面</summary>
        public void TriggerFormUI(string _strKey)
        {
            m_ribbonMgr.ClickRibbonBtn(_strKey);
        }
    }
}
