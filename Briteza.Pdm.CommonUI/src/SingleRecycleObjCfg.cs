/*
 * Reads the application's Default/RecycleExtend.xml through WebXmlMgr and turns it into a
 * case-insensitive map. Each key is the type of a child under the ExtendCfg root, and its value is
 * that child's Item nodes. GetCfg fills the map on first use while it is still null. It then
 * returns either the first Item for an extension or the first Item whose type property matches the
 * requested type. A missing or empty file, or one without an ExtendCfg root, leaves the map empty,
 * so every lookup returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Configuration;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Global;
using System.Xml;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    public class SingleRecycleObjCfg : SingletonBaseConfig<SingleRecycleObjCfg>
    {
        private const string m_xmlCfg = "Default/RecycleExtend.xml";
        private const string m_item = "Item";
        /// <summary>
        /// Keys ignore case, and the map stays null until InitData runs, which is the condition
        /// GetCfg uses to decide whether to load.
        /// </summary>
        private Dictionary<string, IList<BritezaGraphNode>> m_dctMap;
        private string _GetXml()
        {
            // The application inner name and a slash are prefixed, so each application reads its
            // own copy of Default/RecycleExtend.xml.
            string xmlcfg = BritezaBaseAppInfo.m_strAppInnerName + "/"+ m_xmlCfg;
            WebXmlMgr mgr = new WebXmlMgr(null);
            string strXml = mgr.LoadXml(xmlcfg);
            if (string.IsNullOrEmpty(strXml))
            {
                return "";
            }
            return strXml;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public override void InitData()
        {
            // The map is created before any early return, so a missing file or absent root still
            // leaves an empty map, and GetCfg will not try to load it again.
            m_dctMap = new Dictionary<string, IList<BritezaGraphNode>>(StringComparer.OrdinalIgnoreCase);

            string strXml = _GetXml();
            if (string.IsNullOrEmpty(strXml))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(strXml);
            XmlNode node = doc.SelectSingleNode("ExtendCfg");
            if (node == null)
            {
                return;
            }
            BritezaGraphNode nodeCfg = new BritezaGraphNode();
            nodeCfg.CreateFromXmlNode(node);
            // A later child with the same type in any letter case overwrites the earlier entry,
            // and children whose GetChildByType result is null are skipped.
            foreach (var item in nodeCfg.children)
            {
                IList<BritezaGraphNode> childNode = item.GetChildByType(m_item);
                if (childNode != null)
                {
                    m_dctMap[item.entity.type] = childNode;
                }
            }
        }
        /// <summary>
        /// 强制下次初始化
        /// </summary>
        public override void ForceInitWhenNextUse()
        {
            // InitData runs here only while m_bInit is false, and nothing in this class sets
            // m_bInit.
            if (!m_bInit)
            {
                InitData();
            }
        }
        /// <summary>
        /// 是否需要初始化
        /// </summary>
        /// <returns>true:需要初始化 false：不需要初始化</returns>
        public override bool IsNeedInit()
        {
            return true;
        }


        public BritezaGraphNode GetCfg(string _strExtend, string strType="")
        {
            if (m_dctMap == null)
            {
                InitData();
            }
            if (!m_dctMap.ContainsKey(_strExtend))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(strType))
            {

                // With no type requested, the first Item in file order is returned.
                return m_dctMap[_strExtend].First();
            }
            // Null is returned when no Item matches the type, and an Item without a type property
            // never matches.
            return m_dctMap[_strExtend].Where(o => string.Equals(o.entity.GetPropVal("type"), strType, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
        }
    }
}
