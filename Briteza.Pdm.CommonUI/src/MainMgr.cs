/*
 * Converts between the ribbon XML file and a tree of RibbonTabData, RibbonPanelData and
 * RibbonItemData kept in m_lstRibbonTab. ReadRibbonSettingXml replaces that list on every call and
 * drops empty panels and tabs. SaveRibbonSettingXml copies the current file to a backup in the
 * cache path, rewrites the Ribbon root from the list and saves over the original. The list must be
 * loaded before a save, because the save iterates it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;

namespace Briteza.Pdm.CommonUI
{
    public class MainMgr
    {
        /// <summary>
        /// 获取对应的数据源的Ribbon配置xml文件
        /// </summary>
        private string GetXml()
        {
            // This is the same base-path RibbonSetting.xml that MainForm loads at start, so a save
            // overwrites the file the form read.
            string pathPublic = SinglePathMgr.GetInstance().GetBasePath_App();
            return pathPublic + "\\RibbonSetting.xml";
        }

        // tab、panel、item数据
        public IList<RibbonTabData> m_lstRibbonTab;

        #region 对Ribbon Setting Xml的增删查改

        /// <summary>
        /// 通过路径读取数据源的RibbonSetting文件信息
        /// </summary>
        public bool ReadRibbonSettingXml(string str)
        {
            // The list is replaced before the existence check, so a missing file leaves an empty
            // list and returns false rather than keeping the previous data.
            m_lstRibbonTab = new List<RibbonTabData>();
            if (!File.Exists(str))
            {
                return false;
            }
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(str);
            //第一级：tab
            XmlNodeList lst1 = xmlDoc.GetElementsByTagName("Table");
            foreach (XmlNode xnTab in lst1)
            {
                if (xnTab.NodeType == XmlNodeType.Comment)
                {
                    continue;
                }
                RibbonTabData _tabData = new RibbonTabData();
                _tabData.m_strDisplayName = XmlHelper.ReadAttributeNoCase(xnTab, "DisplayName");
                _tabData.m_strInterName = XmlHelper.ReadAttributeNoCase(xnTab, "InterName");
                if (_tabData.m_strInterName.Trim().Length == 0)
                {
                    continue;
                }
                _tabData.m_lstRibbonPanel = new List<RibbonPanelData>();

                // 第二级：panel
                foreach (XmlNode xnPanel in xnTab.ChildNodes)
                {
                    if (xnPanel.NodeType == XmlNodeType.Comment)
                    {
                        continue;
                    }

                    RibbonPanelData _tabpanelData = new RibbonPanelData();
                    _tabpanelData.m_strDisplayName = XmlHelper.ReadAttributeNoCase(xnPanel, "DisplayName");
                    _tabpanelData.m_strInterName = XmlHelper.ReadAttributeNoCase(xnPanel, "InterName");
                    _tabpanelData.m_strMatchShowKey = XmlHelper.ReadAttributeNoCase(xnPanel, "MatchShowKey");

                    if (_tabData.m_strInterName.Trim().Length == 0)
                    {
                        continue;
                    }
                    _tabpanelData.m_lstRibbonItem = new List<RibbonItemData>();

                    // 第三级：图标button
                    foreach (XmlNode xnItem in xnPanel.ChildNodes)
                    {
                        if (xnItem.NodeType == XmlNodeType.Comment)
                        {
                            continue;
                        }

                        RibbonItemData _tabPanelItemData = new RibbonItemData();
                        _tabPanelItemData.m_strInterName = XmlHelper.ReadAttributeNoCase(xnItem, "InterName");
                        _tabPanelItemData.m_strDisplayName = XmlHelper.ReadAttributeNoCase(xnItem, "DisplayName");
                        _tabPanelItemData.m_strAssemblyName = XmlHelper.ReadAttributeNoCase(xnItem, "AssemblyName");
                        _tabPanelItemData.m_strClass = XmlHelper.ReadAttributeNoCase(xnItem, "Class");
                        _tabPanelItemData.m_bIsEmbedTab = CommonFunction.ConvertToBool(XmlHelper.ReadAttributeNoCase(xnItem, "IsEmbedTab"));
                        _tabPanelItemData.m_strMethod = XmlHelper.ReadAttributeNoCase(xnItem, "Method");
                        _tabPanelItemData.m_strParam = XmlHelper.ReadAttributeNoCase(xnItem, "Param");
                        _tabPanelItemData.m_bInitShow = CommonFunction.ConvertToBool(XmlHelper.ReadAttributeNoCase(xnItem, "InitShow"));
                        _tabPanelItemData.m_strAppName = XmlHelper.ReadAttributeNoCase(xnItem, "AppName");
                        _tabPanelItemData.m_strDomainName = XmlHelper.ReadAttributeNoCase(xnItem, "DomainName");
                        // _Hide and _MustShow are read here and written back on save; nothing in
                        // this loop filters items by them.
                        _tabPanelItemData._debug_bHide = CommonFunction.ConvertToBool(XmlHelper.ReadAttributeNoCase(xnItem, "_Hide"));

                        _tabPanelItemData._debug_bMustShow = CommonFunction.ConvertToBool(XmlHelper.ReadAttributeNoCase(xnItem, "_MustShow"));

                        _tabpanelData.m_lstRibbonItem.Add(_tabPanelItemData);
                    }

                    // Panels with no items are dropped here, so they also vanish from the file on
                    // the next save.
                    if (_tabpanelData.m_lstRibbonItem.Count > 0)
                    {
                        _tabData.m_lstRibbonPanel.Add(_tabpanelData);
                    }
                }

                // 没内容的tab丢弃
                if (_tabData.m_lstRibbonPanel.Count > 0)
                {
                    // 如果只有一个panel,只包括通用，丢弃此tab
                    if (_tabData.m_lstRibbonPanel.Count == 1)
                    {
                        // A tab is kept only if it has panels and is not a lone panel named 通用
                        // (compared ignoring case in the current culture): panels [通用] drop the
                        // tab, while [通用, X] keep it.
                        if (string.Equals(_tabData.m_lstRibbonPanel[0].m_strInterName, "通用", StringComparison.CurrentCultureIgnoreCase))
                        {
                            continue;
                        }
                    }

                    m_lstRibbonTab.Add(_tabData);
                }
            }
            // A true result only means the file existed and parsed; the list may still be empty if
            // every tab was filtered out.
            return true;
        }

        /// <summary>
        /// 保存数据源的RibbonSettingXml文件
        /// </summary>
        public void SaveRibbonSettingXml()
        {
            // 原xml
            string xml = GetXml();
            // 保存的xml数据备份的xml路径
            string xmlCache = SinglePathMgr.GetInstance().GetCachePath_App();
            xmlCache += "\\RibbonSetting.backup";

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // The original file must already exist; Load throws otherwise, and then neither the
            // backup nor the new file is written.
            doc.Load(xml);

            // Saved before any change, so the backup holds the on-disk contents from before this
            // save, and each save overwrites the previous backup.
            doc.Save(xmlCache);

            // The root element must be named Ribbon, or SelectSingleNode returns null and this
            // line throws. RemoveAll drops the root's attributes as well as its children.
            doc.SelectSingleNode("Ribbon").RemoveAll(); //清空
            XmlNode RootNode = doc.SelectSingleNode("Ribbon");
            foreach (RibbonTabData _tabData in m_lstRibbonTab)
            {
                // Written as Table, Panel and Item elements; reading matches only Table by name
                // and takes the lower levels by position.
                XmlElement tab = doc.CreateElement("Table");
                tab.SetAttribute("InterName", _tabData.m_strInterName);
                tab.SetAttribute("DisplayName", _tabData.m_strDisplayName);
                foreach (RibbonPanelData _panelData in _tabData.m_lstRibbonPanel)
                {
                    XmlElement panel = doc.CreateElement("Panel");
                    panel.SetAttribute("InterName", _panelData.m_strInterName);
                    panel.SetAttribute("DisplayName", _panelData.m_strDisplayName);
                    panel.SetAttribute("MatchShowKey", _panelData.m_strMatchShowKey);
                    foreach (RibbonItemData _itemData in _panelData.m_lstRibbonItem)
                    {
                        XmlElement item = doc.CreateElement("Item");
                        item.SetAttribute("InterName", _itemData.m_strInterName);
                        item.SetAttribute("DisplayName", _itemData.m_strDisplayName);
                        item.SetAttribute("AssemblyName", _itemData.m_strAssemblyName);
                        item.SetAttribute("Class", _itemData.m_strClass);
                        item.SetAttribute("IsEmbedTab", _itemData.m_bIsEmbedTab.ToString());
                        item.SetAttribute("Method", _itemData.m_strMethod);
                        item.SetAttribute("Param", _itemData.m_strParam);
                        item.SetAttribute("InitShow", _itemData.m_bInitShow.ToString());
                        item.SetAttribute("AppName", _itemData.m_strAppName);
                        item.SetAttribute("DomainName", _itemData.m_strDomainName);
                        item.SetAttribute("_Hide", _itemData._debug_bHide.ToString());
                        item.SetAttribute("_MustShow", _itemData._debug_bMustShow.ToString());

                        panel.AppendChild(item);
                    }
                    tab.AppendChild(panel);
                }

                RootNode.AppendChild(tab);
            }

            // The original is overwritten only after the whole tree is rebuilt in memory, so an
            // exception before this point leaves it untouched, with the backup already written.
            doc.Save(xml);
        }
        #endregion 对Ribbon Setting Xml的增删查改
    }
}
