/*
 * Reads ReportCfg.xml from the application's default path into three caches keyed by the
 * lowercased report name: the Report element as one BritezaObject, and the element children of its
 * Titles and Columns nodes as lists. Every element becomes a BritezaObject whose type is the
 * element name and whose properties are its attributes as strings. GetInstance returns one shared
 * object, GetCfg loads the file on its first call, and ReloadXml reads it again. _InitData fills
 * new dictionaries and assigns all three fields only at its end, so a load that throws leaves the
 * cached data as it was.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Pdm.Report
{
    /// <summary>
    /// 报表配置：程序默认配置目录下的 ReportCfg.xml，按报表名（不区分大小写）取用。格式：
    /// &lt;Reports&gt;
    ///   &lt;Report name="报表名" templatename="模板文件(在模板目录下)" beginrow="数据起始行(从1开始,至少2)" counterType="0顺序号|1树形号"
    ///           pageRows="每页行数(0不分页)" IsExportColumn="是否写列标题(默认是)" IsExportRoot="根节点是否也输出一行"&gt;
    ///     &lt;Titles&gt;&lt;Title cellName="B2" className="" propName="name" dataType="" ExtraFlag="" DefaultValue=""/&gt;&lt;/Titles&gt;
    ///     &lt;Columns&gt;&lt;Column colName="A" className="" propName="name" DisplayName="名称" dataType="System.String" ExtraFlag="" DefaultValue=""/&gt;&lt;/Columns&gt;
    ///   &lt;/Report&gt;
    /// &lt;/Reports&gt;
    /// 每个配置节点的属性都原样成为 BritezaObject 的属性。
    /// </summary>
    public class SingleReportCfg
    {
        /// <summary>报表配置项（Report 节点的属性名）</summary>
        public enum emXmlPropNameNode
        {
            name,
            templatename,
            DisplayName,
            beginrow,
            counterType,
            pageRows,
            IsExportColumn,
            IsExportRoot,
        }

        /// <summary>序号方式</summary>
        public enum emCounterType
        {
            /// <summary>按输出顺序 1、2、3...</summary>
            Addition = 0,
            /// <summary>按树的层次 1、1.1、1.1.2...</summary>
            Tree = 1,
        }

        /// <summary>
        /// Creating the instance does not touch the file; the first read happens in GetCfg or
        /// ReloadXml.
        /// </summary>
        public static SingleReportCfg GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new SingleReportCfg();
            }
            return m_instance;
        }

        /// <summary>
        /// 重新读取配置文件
        /// </summary>
        public void ReloadXml()
        {
            // Throws ITMException when the file is missing or has no Reports root, and
            // XmlDocument.Load throws on malformed XML; in each case the previously loaded reports
            // stay in use.
            _InitData();
        }

        /// <summary>
        /// 获取某个报表的配置：没有该报表时 _jobjReportCfg 为 null，标题、列为空表。
        /// </summary>
        public void GetCfg(string _strCfgName, out BritezaObject _jobjReportCfg,
            out IList<BritezaObject> _lstJobjTitle, out IList<BritezaObject> _lstJobjColumn)
        {
            // If this first load throws, the fields stay null, so the next GetCfg tries to read
            // the file again.
            if (m_dctReportCfg == null)
            {
                _InitData();
            }
            // The name is lowercased the same way as the keys in _InitData, so "Bom" and "BOM"
            // find the same report. A null name becomes an empty key, which never matches because
            // reports without a name are skipped when loading.
            string strKey = (_strCfgName ?? "").ToLower();
            _jobjReportCfg = m_dctReportCfg.ContainsKey(strKey) ? m_dctReportCfg[strKey] : null;
            // A known report that has no Titles or Columns node also gets a new empty list here.
            // For a node that exists, the cached list itself is returned, so changes a caller
            // makes to it last until the next reload.
            _lstJobjTitle = m_dctTitles.ContainsKey(strKey) ? m_dctTitles[strKey] : new List<BritezaObject>();
            _lstJobjColumn = m_dctColumns.ContainsKey(strKey) ? m_dctColumns[strKey] : new List<BritezaObject>();
        }

        private static string _GetXml()
        {
            return Path.Combine(InnerSinglePathMgr.GetInstance().GetDefaultPath_App(), "ReportCfg.xml");
        }

        private void _InitData()
        {
            string strFullName = _GetXml();
            // Checked before any parsing, so the error names the full path that was looked for.
            if (!File.Exists(strFullName))
            {
                throw new ITMException(emErrorCodeLevel.Normal, string.Format("配置文件不存在:{0}", strFullName));
            }
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, loading fetches no external DTDs or entities.
            xmldoc.XmlResolver = null;
            xmldoc.Load(strFullName);

            Dictionary<string, BritezaObject> dctReportCfg = new Dictionary<string, BritezaObject>();
            Dictionary<string, IList<BritezaObject>> dctTitles = new Dictionary<string, IList<BritezaObject>>();
            Dictionary<string, IList<BritezaObject>> dctColumns = new Dictionary<string, IList<BritezaObject>>();
            // The XPath is evaluated from the document, so it matches only a root element named
            // exactly Reports (case-sensitive).
            XmlNode xmlRoot = xmldoc.SelectSingleNode("Reports");
            if (xmlRoot == null)
            {
                throw new ITMException(emErrorCodeLevel.Normal, string.Format("配置文件格式不正确（没有Reports节点）:{0}", strFullName));
            }
            foreach (XmlNode node in xmlRoot.ChildNodes)
            {
                // Comments, whitespace and text between Report elements are skipped.
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                BritezaObject jobj = _NodeToObject(node);
                // For example, name="Sales" is stored under the key "sales".
                string strKey = jobj.GetPropVal(emXmlPropNameNode.name).ToLower();
                // 同名的报表以第一个为准
                if (string.IsNullOrEmpty(strKey) || dctReportCfg.ContainsKey(strKey))
                {
                    continue;
                }
                // Only the first Report of a given name reaches this point; later duplicates and
                // nameless reports lose their titles and columns as well.
                dctReportCfg.Add(strKey, jobj);
                // Child names are compared ignoring case, so Titles and TITLES both count, and
                // other children are ignored. A second Titles or Columns node under one report
                // replaces the first, because the indexer overwrites the entry.
                foreach (XmlNode nodeSub in node.ChildNodes)
                {
                    if (nodeSub.Name.Equals("titles", StringComparison.CurrentCultureIgnoreCase))
                    {
                        dctTitles[strKey] = _ChildrenToObjects(nodeSub);
                    }
                    else if (nodeSub.Name.Equals("columns", StringComparison.CurrentCultureIgnoreCase))
                    {
                        dctColumns[strKey] = _ChildrenToObjects(nodeSub);
                    }
                }
            }
            // The three dictionaries are swapped in together, so after a successful load the
            // reports, titles and columns all come from the same file.
            m_dctReportCfg = dctReportCfg;
            m_dctTitles = dctTitles;
            m_dctColumns = dctColumns;
        }

        private static IList<BritezaObject> _ChildrenToObjects(XmlNode _node)
        {
            // Only element children are kept, in document order; an empty Titles node gives an
            // empty list.
            IList<BritezaObject> lst = new List<BritezaObject>();
            foreach (XmlNode node in _node.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    lst.Add(_NodeToObject(node));
                }
            }
            return lst;
        }

        private static BritezaObject _NodeToObject(XmlNode _node)
        {
            // For example, <Column colName="A" propName="name"/> becomes type "Column" with the
            // properties colName="A" and propName="name".
            BritezaObject jobj = new BritezaObject { type = _node.Name };
            if (_node.Attributes != null)
            {
                foreach (XmlAttribute attr in _node.Attributes)
                {
                    jobj.SetPropVal(attr.Name, attr.Value);
                }
            }
            return jobj;
        }

        private static SingleReportCfg m_instance;
        /// <summary>key: 报表名（小写）  value: 报表配置</summary>
        private Dictionary<string, BritezaObject> m_dctReportCfg;
        /// <summary>key: 报表名（小写）  value: 标题配置</summary>
        private Dictionary<string, IList<BritezaObject>> m_dctTitles;
        /// <summary>key: 报表名（小写）  value: 列配置</summary>
        private Dictionary<string, IList<BritezaObject>> m_dctColumns;
    }
}
