/*
 * Looks up named Excel-to-graph mappings in a server XML file. InitData keeps the root element.
 * GetCfg finds one Cfg child by its name attribute and turns it and its element children into
 * BritezaObjects through _XmlToObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Briteza.Base.Object;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// Excel 转图的配置，服务器配置文件 PDM/Default/Excel2GraphCfg.xml：
    /// &lt;Root&gt;&lt;Cfg name mode beginrow relationtype levelColumn …&gt;&lt;Item column innername isindexno columnname matchname islink istype/&gt;…&lt;/Cfg&gt;&lt;/Root&gt;
    /// </summary>
    public class SingleExcel2GraphCfg : SingletonServerCfg<SingleExcel2GraphCfg>
    {
        private const string m_strPath = "PDM/Default/Excel2GraphCfg.xml";
        private XmlElement m_xmlRoot;

        public override void InitData()
        {
            m_xmlRoot = _GetServerXml(m_strPath);
        }

        /// <summary>
        /// 名为 _strName 的配置：_objCfg 为配置本身的属性（mode、beginrow、relationtype、levelColumn…），返回各列的配置项；没有该配置时返回 null
        /// </summary>
        public IList<BritezaObject> GetCfg(string _strName, ref BritezaObject _objCfg)
        {
            _CheckInit();
            // Only direct children of the root are searched, names compare ignoring case, and the
            // first match wins. A missing file leaves m_xmlRoot null, and every lookup then fails.
            XmlNode xmlCfg = m_xmlRoot == null ? null : m_xmlRoot.ChildNodes.Cast<XmlNode>().FirstOrDefault(o => o.NodeType == XmlNodeType.Element
                && o.Attributes["name"] != null && string.Equals(o.Attributes["name"].Value, _strName, StringComparison.OrdinalIgnoreCase));
            if (xmlCfg == null)
            {
                // _objCfg is not assigned on this path, so the caller's value stays as it was.
                return null;
            }
            _objCfg = _XmlToObject(xmlCfg);
            return xmlCfg.ChildNodes.Cast<XmlNode>().Where(o => o.NodeType == XmlNodeType.Element).Select(_XmlToObject).ToList();
        }
    }
}
