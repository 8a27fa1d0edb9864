/*
 * Reads ribbon buttons from RibbonSetting.xml in the application folder into a list in file order
 * and a map keyed by each button's inner name. GetInstance creates the instance on first call and
 * fills it through ReloadData. Calling ReloadData again replaces both collections. The XML nests
 * tab -> panel -> item, and each item copies its tab's inner and display names and its panel's
 * display name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 主窗口 Ribbon 的按钮：读自程序目录下的 RibbonSetting.xml（Table/Panel/Item，与 Ribbon 配置界面同一格式）。
    /// </summary>
    public class SingleRibbonMgr
    {
        static SingleRibbonMgr m_instance;

        public static SingleRibbonMgr GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new SingleRibbonMgr();
                m_instance.ReloadData();
            }
            return m_instance;
        }

        // 按文件中的顺序排列的按钮
        public IList<RibbonItemInfo> m_lstRibbonItem = new List<RibbonItemInfo>();
        // 按钮真实名称 -> 按钮
        public Dictionary<string, RibbonItemInfo> m_dicKeyRibbonItemData = new Dictionary<string, RibbonItemInfo>();

        /// <summary>
        /// 重新读取配置；隐藏的按钮、分隔符和真实名称为空的 tab 不读入。
        /// </summary>
        public void ReloadData()
        {
            // The collections are replaced with new ones rather than cleared. Code that still
            // holds the old list or dictionary keeps the old buttons.
            m_lstRibbonItem = new List<RibbonItemInfo>();
            m_dicKeyRibbonItemData = new Dictionary<string, RibbonItemInfo>();
            string path = SinglePathMgr.GetInstance().GetBasePath_App() + "\\RibbonSetting.xml";
            // Without the file, both collections stay empty.
            if (!File.Exists(path))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(path);
            // Finds Table elements at any depth; the tag name compare is case-sensitive.
            foreach (XmlElement xnTab in doc.GetElementsByTagName("Table"))
            {
                // A tab with a blank InterName is skipped together with all its panels and items.
                if (XmlHelper.ReadAttributeNoCase(xnTab, "InterName").Trim().Length == 0)
                {
                    continue;
                }
                // Every element child of a tab is treated as a panel, and every element child of a
                // panel as an item; element names are not checked.
                foreach (XmlElement xnPanel in xnTab.ChildNodes.OfType<XmlElement>())
                {
                    foreach (XmlElement xnItem in xnPanel.ChildNodes.OfType<XmlElement>())
                    {
                        RibbonItemInfo item = new RibbonItemInfo();
                        item.m_strTabInterName = XmlHelper.ReadAttributeNoCase(xnTab, "InterName");
                        item.m_strTab = XmlHelper.ReadAttributeNoCase(xnTab, "DisplayName");
                        item.m_strPanel = XmlHelper.ReadAttributeNoCase(xnPanel, "DisplayName");
                        item.m_strInterName = XmlHelper.ReadAttributeNoCase(xnItem, "InterName");
                        item.m_strDisplayName = XmlHelper.ReadAttributeNoCase(xnItem, "DisplayName");
                        item.m_strAssemblyName = XmlHelper.ReadAttributeNoCase(xnItem, "AssemblyName");
                        item.m_strClass = XmlHelper.ReadAttributeNoCase(xnItem, "Class");
                        item.m_bIsEmbedTab = CommonFunction.ConvertToBool(XmlHelper.ReadAttributeNoCase(xnItem, "IsEmbedTab"));
                        item.m_strMethod = XmlHelper.ReadAttributeNoCase(xnItem, "Method");
                        item.m_bInitShow = CommonFunction.ConvertToBool(XmlHelper.ReadAttributeNoCase(xnItem, "InitShow"));
                        // Param is split on commas, trimmed, and empty parts dropped, so " a, ,b"
                        // gives ["a", "b"].
                        item.m_lstParam = XmlHelper.ReadAttributeNoCase(xnItem, "Param").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
                        // Separator items and items whose _Hide converts to true are built but
                        // then skipped, so they end up in neither collection.
                        if (item.m_strInterName == "分隔符" || CommonFunction.ConvertToBool(XmlHelper.ReadAttributeNoCase(xnItem, "_Hide")))
                        {
                            continue;
                        }
                        m_lstRibbonItem.Add(item);
                        // Two items with the same InterName both stay in the list, but the later
                        // one replaces the earlier one in the map.
                        m_dicKeyRibbonItemData[item.m_strInterName] = item;
                    }
                }
            }
        }
    }
}
