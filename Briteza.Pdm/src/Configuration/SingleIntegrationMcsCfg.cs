/*
 * Keeps the root element of the MCS match XML and, on request, turns one named child section (Part
 * or Document) into a graph node. The root is read once through _CheckInit. Each call then builds
 * a new node from the cached XML, so callers get separate trees.
 */
using System;
using System.Linq;
using System.Xml;
using Briteza.Base.Object;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// MCS 编码匹配配置，服务器配置文件 PDM/Integration/McsMatchCfg.xml：
    /// &lt;McsMatchCfg&gt;&lt;Part&gt;&lt;MatchRule name …&gt;&lt;Term prop op value1 value2 leftSplitter rightSplitter logic/&gt;&lt;/MatchRule&gt;&lt;Col innerName displayName width/&gt;&lt;/Part&gt;&lt;Document&gt;…&lt;/Document&gt;&lt;/McsMatchCfg&gt;
    /// </summary>
    public class SingleIntegrationMcsCfg : SingletonServerCfg<SingleIntegrationMcsCfg>
    {
        private const string m_strPath = "PDM/Integration/McsMatchCfg.xml";
        private XmlElement m_xmlRoot;

        public override void InitData()
        {
            m_xmlRoot = _GetServerXml(m_strPath);
        }

        /// <summary>
        /// Returns null when the file is missing or blank, or when no child element has that name.
        /// The name compare ignores case, and only the first matching element is used.
        /// </summary>
        private BritezaGraphNode _GetCfg(string _strName)
        {
            _CheckInit();
            XmlNode xml = m_xmlRoot == null ? null : m_xmlRoot.ChildNodes.Cast<XmlNode>()
                .FirstOrDefault(o => o.NodeType == XmlNodeType.Element && o.Name.Equals(_strName, StringComparison.OrdinalIgnoreCase));
            if (xml == null)
            {
                return null;
            }
            BritezaGraphNode node = new BritezaGraphNode();
            node.CreateFromXmlNode(xml);
            return node;
        }

        /// <summary>零件的匹配规则（MatchRule、Col 子节点）；没有配置时 null</summary>
        public BritezaGraphNode GetPartMatchCfg() { return _GetCfg("Part"); }

        /// <summary>文档的匹配规则；没有配置时 null</summary>
        public BritezaGraphNode GetDocumentMatchCfg() { return _GetCfg("Document"); }
    }
}
