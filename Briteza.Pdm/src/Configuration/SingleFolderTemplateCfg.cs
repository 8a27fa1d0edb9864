/*
 * Turns the folder-template XML on the server into a graph with one root per Template, and keeps
 * the document for editing. InitData and SaveConfig both go through _SetDoc, which rebuilds
 * m_graphFolder while _AddChildren recurses into Folder and File elements. Documents cross
 * GetConfig and SaveConfig as clones, so the cached document changes only through SaveConfig.
 */
using System;
using System.Xml;
using Briteza.Base.Object;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 文件夹模板配置，服务器配置文件 PDM/Default/FolderTemplate.xml：
    /// &lt;Root&gt;&lt;Template name&gt;&lt;Folder name&gt;…&lt;/Folder&gt;&lt;File name type bCreate bSchedule/&gt;&lt;Role …/&gt;&lt;Person …/&gt;&lt;NonMgr …/&gt;&lt;/Template&gt;&lt;/Root&gt;
    /// </summary>
    public class SingleFolderTemplateCfg : SingletonServerCfg<SingleFolderTemplateCfg>
    {
        private const string m_strPath = "PDM/Default/FolderTemplate.xml";
        private XmlDocument m_xmlDoc;

        /// <summary>模板的文件夹与文件：每个模板一个根（name 为模板名），子节点为 PdmFolder 与文件（类型取 File 的 type，缺省 PdmDocumentRev）</summary>
        public BritezaGraph m_graphFolder = new BritezaGraph();

        public override void InitData()
        {
            string strXml = _GetServerText(m_strPath);
            // With XmlResolver null, external resources referenced by the XML are not loaded. A
            // blank file becomes an empty Root, which gives an empty graph.
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(string.IsNullOrWhiteSpace(strXml) ? "<Root />" : strXml);
            _SetDoc(doc);
        }

        private void _SetDoc(XmlDocument _doc)
        {
            m_xmlDoc = _doc;
            BritezaGraph graph = new BritezaGraph();
            foreach (XmlNode nodeTemplate in _doc.SelectNodes("Root/Template"))
            {
                BritezaGraphNode node = new BritezaGraphNode { entity = new BritezaObject() };
                node.entity.SetPropVal("name", _Attr(nodeTemplate, "name"));
                _AddChildren(node, nodeTemplate);
                graph.roots.Add(node);
            }
            // The graph is built in a local variable and assigned once complete, so m_graphFolder
            // is replaced in one step.
            m_graphFolder = graph;
        }

        private static string _Attr(XmlNode _node, string _strName)
        {
            // Non-element nodes have no attribute collection. That case and a missing attribute
            // both return "".
            XmlAttribute attr = _node.Attributes == null ? null : _node.Attributes[_strName];
            return attr == null ? "" : attr.Value;
        }

        private static void _AddChildren(BritezaGraphNode _node, XmlNode _xmlNode)
        {
            foreach (XmlNode xmlChild in _xmlNode.ChildNodes)
            {
                if (xmlChild.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                BritezaGraphNode child = new BritezaGraphNode { entity = new BritezaObject() };
                // Element names here compare ignoring case, unlike the Root/Template XPath used in
                // _SetDoc.
                if (xmlChild.Name.Equals("Folder", StringComparison.OrdinalIgnoreCase))
                {
                    child.entity.type = "PdmFolder";
                }
                else if (xmlChild.Name.Equals("File", StringComparison.OrdinalIgnoreCase))
                {
                    string strType = _Attr(xmlChild, "type");
                    child.entity.type = strType == "" ? "PdmDocumentRev" : strType;
                }
                else
                {
                    // 权限（Role/Person/NonMgr）不是模板内容
                    continue;
                }
                // Every attribute except type becomes a property, so <File name="a" type="X"
                // bCreate="1"/> yields type X with name a and bCreate 1. A Folder's type attribute
                // is dropped too.
                foreach (XmlAttribute attr in xmlChild.Attributes)
                {
                    if (!attr.Name.Equals("type", StringComparison.OrdinalIgnoreCase))
                    {
                        child.entity.SetPropVal(attr.Name, attr.Value);
                    }
                }
                // The recursion lets a Folder hold nested Folders and Files. A skipped element
                // takes its whole subtree with it.
                _AddChildren(child, xmlChild);
                _node.AddChildNode(child);
            }
        }

        /// <summary>模板配置（副本，可直接修改后交给 SaveConfig）</summary>
        public XmlDocument GetConfig()
        {
            _CheckInit();
            return (XmlDocument)m_xmlDoc.Clone();
        }

        /// <summary>保存模板配置到服务器，并以它为当前配置</summary>
        public void SaveConfig(XmlDocument _xmlDoc)
        {
            // The server is written first, so if that call throws, the cached document and graph
            // stay as they were.
            _SaveServerText(m_strPath, _xmlDoc.OuterXml);
            _SetDoc((XmlDocument)_xmlDoc.Clone());
            // Marks the data as loaded, as InitData would, since _SetDoc has already installed it.
            m_bInit = true;
        }
    }
}
