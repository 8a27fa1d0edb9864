/*
 * Reads TaskUICfg.xml from the application's default path once through a lazily created singleton.
 * It answers start-window and node-window lookups from the root's child elements. _Find matches
 * the element name and flow number. For node lookups it prefers an exact node id over the first
 * "*" entry. Missing elements, a missing file or a missing node all give empty attribute strings.
 * ReloadXml only drops the cached document, so the next lookup reads the file again.
 */
using System;
using System.IO;
using System.Xml;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;

namespace Briteza.Workflow.Configuration
{
    /// <summary>
    /// 流程界面配置（Config\TaskUICfg.xml）：每个流程启动时的关联对象窗口（StartWindow），
    /// 每个节点的任务窗口（NodeUI，node 为 "*" 时适用于该流程的其他节点）。窗口类须分别继承 BritezaFormStartTask、BritezaFormWFTask。
    /// </summary>
    public class SingleTaskUICfg
    {
        static SingleTaskUICfg m_instance;
        XmlDocument m_xmlDoc;

        public static SingleTaskUICfg GetInstance()
        {
            return m_instance ?? (m_instance = new SingleTaskUICfg());
        }

        /// <summary>重新读取配置文件</summary>
        public void ReloadXml()
        {
            // Nothing is read here; the file is loaded on the next _GetXml call.
            m_xmlDoc = null;
        }

        XmlDocument _GetXml()
        {
            if (m_xmlDoc == null)
            {
                string strFile = Path.Combine(SinglePathMgr.GetInstance().GetDefaultPath_App(), "TaskUICfg.xml");
                // XmlResolver is set to null so no external resources are resolved while loading.
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                // A missing file leaves an empty document without a DocumentElement, so every
                // lookup returns empty strings.
                if (File.Exists(strFile))
                {
                    doc.Load(strFile);
                }
                m_xmlDoc = doc;
            }
            return m_xmlDoc;
        }

        /// <summary>按元素名与属性找一项：先找 node 完全相同的，再找 node 为 "*" 的</summary>
        XmlNode _Find(string _strElement, string _strFlowNo, string _strNodeID)
        {
            XmlNode found = null;
            if (_GetXml().DocumentElement == null)
            {
                return null;
            }
            foreach (XmlNode node in _GetXml().DocumentElement.ChildNodes)
            {
                // Element names compare case-insensitively. The requested flow number is trimmed,
                // but the stored flow attribute is not.
                if (node.NodeType != XmlNodeType.Element || !node.Name.Equals(_strElement, StringComparison.OrdinalIgnoreCase)
                    || XmlHelper.ReadAttributeNoCase(node, "flow") != (_strFlowNo ?? "").Trim())
                {
                    continue;
                }
                // A null node id, used for StartWindow, returns the first element for the flow
                // regardless of any node attribute.
                if (_strNodeID == null)
                {
                    return node;
                }
                string strNode = XmlHelper.ReadAttributeNoCase(node, "node");
                // An exact id wins even if a "*" entry came earlier. For example, with entries
                // node="*" and node="3", id "3" gives the second and id "5" gives the first.
                if (strNode == _strNodeID)
                {
                    return node;
                }
                if (strNode == "*" && found == null)
                {
                    found = node;
                }
            }
            return found;
        }

        static string _Attr(XmlNode _node, string _strName)
        {
            return _node == null ? "" : XmlHelper.ReadAttributeNoCase(_node, _strName) ?? "";
        }

        /// <summary>流程启动时的关联对象窗口；没有配置时程序集与类为空串</summary>
        public void GetJrjflowStartWindow(string _strFlowNo, out string _strTabTitle, out string _strAssembly, out string _strFormClass,
            out string _strAllowEdit, out string _strRelatedData, out string _strExtraParam)
        {
            XmlNode node = _Find("StartWindow", _strFlowNo, null);
            _strTabTitle = _Attr(node, "title");
            _strAssembly = _Attr(node, "assembly");
            _strFormClass = _Attr(node, "class");
            _strAllowEdit = _Attr(node, "allowEdit");
            _strRelatedData = _Attr(node, "relatedData");
            _strExtraParam = _Attr(node, "extra");
        }

        /// <summary>节点的任务窗口；没有配置时程序集与类为空串</summary>
        public void GetFlowNodeUI(string _strFlowNo, string _strNodeID, out string _strCaption, out string _strAssembly, out string _strClass,
            out string _strParam1, out string _strParam2, out string _strParam3)
        {
            // A null node id becomes "", so it matches only node="" or a "*" fallback.
            XmlNode node = _Find("NodeUI", _strFlowNo, (_strNodeID ?? "").Trim());
            _strCaption = _Attr(node, "caption");
            _strAssembly = _Attr(node, "assembly");
            _strClass = _Attr(node, "class");
            _strParam1 = _Attr(node, "p1");
            _strParam2 = _Attr(node, "p2");
            _strParam3 = _Attr(node, "p3");
        }
    }
}
