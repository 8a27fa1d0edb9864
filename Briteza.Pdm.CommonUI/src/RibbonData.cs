using System;
using System.Collections.Generic;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 一个按钮及其支持信息数据
    /// </summary>
    public class RibbonItemData
    {
        // 按钮的真实名称，从控件上获取
        public String m_strInterName = "";
        // 按钮的显示名称
        public String m_strDisplayName = "";
        // 按钮调用的模块路径
        public String m_strAssemblyName = "";
        // 按钮调用的模块的类
        public String m_strClass = "";
        // 是否内嵌tab
        public bool m_bIsEmbedTab = false;
        // 调用哪个类的那个方法
        public String m_strMethod = "";
        // The Param attribute: parameters for the opened class, kept so a save writes it back
        public String m_strParam = "";
        // 功能名称，采用功能名称/类型（按钮还是tab页）/ 标签(tab页，传递页签标签名称)方式
        public String m_strAppName = "";
        /// <summary>
        /// Read from the DomainName attribute and written back when saving.
        /// </summary>
        public String m_strDomainName = "";
        // 内嵌时，是否自动点击显示
        public bool m_bInitShow = false;
        // 标记是否必需显示
        public bool _debug_bMustShow = false;

        /// <summary>
        /// Read from the _Hide attribute and written back when saving.
        /// </summary>
        public bool _debug_bHide = false;
    }

    /// <summary>
    /// 一个panel及其支持信息
    /// </summary>
    public class RibbonPanelData
    {
        // 真实名称，此时是控件名称，比如 " kPanels2Formula",使用时应该根据这个名称获取 ribbon panel
        // 根据这个名称获取对应panel下的按钮信息
        public String m_strInterName = "";
        // 显示名称
        public String m_strDisplayName = "";

        /// <summary>
        /// Read from the MatchShowKey attribute and written back when saving.
        /// </summary>
        public String m_strMatchShowKey = "";

        /// <summary>
        /// Null until ReadRibbonSettingXml fills it; the rebuild and the save both enumerate it
        /// without a null check.
        /// </summary>
        public IList<RibbonItemData> m_lstRibbonItem;
    }

    /// <summary>
    /// 一个tab及其支持信息
    /// </summary>
    public class RibbonTabData
    {
        // 真实名称，此时是控件名称
        public String m_strInterName = "";
        // 显示名称
        public String m_strDisplayName = "";
        // 获取对应tab下的panel信息
        public IList<RibbonPanelData> m_lstRibbonPanel;
    }
}
