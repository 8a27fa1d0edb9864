/*
 * Loads report settings from ReportCfg.xml in the application's default path and caches them in
 * three dictionaries: report properties, title entries and column entries, each keyed by the
 * report's lowercased name. A lazily created shared instance serves GetCfg, which parses the file
 * on first use and then answers from the cache. ReloadXml parses the file again and replaces all
 * three dictionaries. Lookups for unknown names give a null report object and empty title and
 * column lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Configuration;
using System.Xml;


namespace Briteza.Workflow.CommonUI
{
    public class SingleReportCfg
    {
        /// <summary>报表配置（Report 节点）的属性名</summary>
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
            AssemblyName,
            AssemblyClass,
            AssemblyMethod,
            AssemblyParam,
        }

        /// <summary>序号方式：Addition 1、2、3...；Tree 1、1.1、1.1.2...</summary>
        public enum emCounterType
        {
            Addition = 0,
            Tree = 1,
        }

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object afterwards;
        /// the XML is not read here but on the first GetCfg or ReloadXml.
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
        /// 重置XML
        /// </summary>
        public void ReloadXml()
        {
            // Rereads the file from disk, so edits to ReportCfg.xml take effect without
            // restarting; a missing file throws before the current cache is touched.
            _InitData();
        }
        /// <summary>
        /// 获取某个报表的配置信息
        /// </summary>
        /// <param name="_strCfgName">报表名称</param>
        /// <param name="_jobjReportCfg">报表的配置项</param>
        /// <param name="_lstJobjTitle">标题的配置项</param>
        /// <param name="_lstJobjColumn">列的配置项</param>
        public void GetCfg(string _strCfgName, out BritezaObject _jobjReportCfg, 
            out IList<BritezaObject> _lstJobjTitle, out IList<BritezaObject> _lstJobjColumn)
        {
            // Keys are stored lowercased, so lookups ignore case: "SalesReport" and "salesreport"
            // find the same entry.
            string strKey = _strCfgName.ToLower();
            if (m_dctReportCfg == null)
            {
                _InitData();
            }
            // _InitData assigns all three dictionaries together, so after one successful load none
            // of them is null.
            if (m_dctTitles == null && m_dctColumns==null)
            {
                _InitData();
            }
            if (m_dctReportCfg.ContainsKey(strKey))
            {
                _jobjReportCfg = m_dctReportCfg[strKey];
            }
            else
            {
                _jobjReportCfg = null;
            }
            if (m_dctTitles.ContainsKey(strKey))
            {
                // The cached list itself is returned, not a copy, so changes made by the caller
                // show up in later calls for the same report.
                _lstJobjTitle = m_dctTitles[strKey];
            }
            else
            {
                // A report with no titles node gets a fresh empty list, so callers can iterate
                // without a null check.
                _lstJobjTitle = new List<BritezaObject>();
            }
            if (m_dctColumns.ContainsKey(strKey))
            {
                _lstJobjColumn = m_dctColumns[strKey];
            }
            else
            {
                _lstJobjColumn = new List<BritezaObject>();
            }
        }
        #region 内部函数
        /// <summary>
        /// 读取XML
        /// </summary>
        private void _InitData()
        {
            string strFullName = _GetXml();
            // The check comes before the dictionaries are replaced, so a missing file leaves the
            // previous cache in place.
            if (!File.Exists(strFullName))
            {
                throw new ITMException(emErrorCodeLevel.Normal, string.Format("配置文件不存在:{0}", strFullName));
            }
            // New dictionaries are assigned before parsing begins, so if loading throws partway,
            // the cache holds only the reports read up to that point.
            m_dctReportCfg = new Dictionary<string, BritezaObject>();
            m_dctTitles = new Dictionary<string, IList<BritezaObject>>();
            m_dctColumns = new Dictionary<string, IList<BritezaObject>>();
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external resources such as DTDs are not fetched while the file
            // loads.
            xmldoc.XmlResolver = null;
            xmldoc.Load(strFullName);
            // The document's root element must be named Reports; otherwise xmlRoot is null and the
            // next line throws.
            XmlNode xmlRoot = xmldoc.SelectSingleNode("Reports");
            XmlNodeList lstNode = xmlRoot.ChildNodes;
            foreach (XmlNode node in lstNode)
            {
                BritezaObject jobj = XmlNodeToObject.XmlNodeToBritezaObject(node);
                string strKey = jobj.GetPropVal("name").ToLower();
                // Reports with an empty name attribute are skipped and cannot be looked up.
                if (string.IsNullOrEmpty(strKey))
                {
                    continue;
                }
                // When two reports share a name (ignoring case), the first one in the file wins
                // and the later one is ignored entirely, including its titles and columns.
                if (m_dctReportCfg.ContainsKey(strKey))
                {
                    continue;
                }
                m_dctReportCfg.Add(strKey, jobj);
                XmlNodeList lstSubNode = node.ChildNodes;
                foreach (XmlNode nodeSub in lstSubNode)
                {
                    if (nodeSub.Name.Equals("titles", StringComparison.CurrentCultureIgnoreCase))
                    {
                        XmlNodeList lstSubSub = nodeSub.ChildNodes;
                        IList<BritezaObject> lstJobjTitle = new List<BritezaObject>();
                        foreach (XmlNode nodesubsub in lstSubSub)
                        {
                            BritezaObject jobjsubsub = XmlNodeToObject.XmlNodeToBritezaObject(nodesubsub);
                            lstJobjTitle.Add(jobjsubsub);
                        }
                        // Add throws if one report contains two titles nodes, because that key is
                        // already present.
                        m_dctTitles.Add(strKey, lstJobjTitle);
                    }
                    else if (nodeSub.Name.Equals("columns", StringComparison.CurrentCultureIgnoreCase))
                    {
                        XmlNodeList lstSubSub = nodeSub.ChildNodes;
                        IList<BritezaObject> lstJobjColumn = new List<BritezaObject>();
                        foreach (XmlNode nodesubsub in lstSubSub)
                        {
                            BritezaObject jobjsubsub = XmlNodeToObject.XmlNodeToBritezaObject(nodesubsub);
                            lstJobjColumn.Add(jobjsubsub);
                        }
                        // As with titles, a second columns node under the same report makes Add
                        // throw.
                        m_dctColumns.Add(strKey, lstJobjColumn);
                    }
                }
            }
        }

        private string _GetXml()
        {
            string strPathXml = SinglePathMgr.GetInstance().GetDefaultPath_App();
            // Appends the file name with a backslash, so a default path of C:\App gives
            // C:\App\ReportCfg.xml.
            strPathXml += "\\ReportCfg.xml";
            return strPathXml;
        }
        #endregion
        //单例
        private static SingleReportCfg m_instance;
        /// <summary>
        /// 报表的配置存储   key:Report的Name属性  Value:报表的配置的JrjObject
        /// </summary>
        private Dictionary<string, BritezaObject> m_dctReportCfg;
        /// <summary>
        /// 标题的配置存储 key:Report的Name属性  Value:标题的配置的JrjObject的列表
        /// </summary>
        private Dictionary<string, IList<BritezaObject>> m_dctTitles;
        /// <summary>
        /// 列的配置存储 key:Report的Name属性  Value:列的配置的JrjObject的列表
        /// </summary>
        private Dictionary<string, IList<BritezaObject>> m_dctColumns;
    }
}
