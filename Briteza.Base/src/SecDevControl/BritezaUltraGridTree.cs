/*
 * Shows configured columns as a tree backed by a self-related DataTable. Initialize loads the
 * column configuration, builds the table with display columns, keyid, parentkeyid and the
 * bind-object column, and adds a relation from keyid to parentkeyid. It then binds the table and
 * sets which columns are visible. FillData walks each node and its children recursively, writing
 * one row per node; the row keys are path-like so the relation nests child rows under their
 * parents. Initialize must run before FillData, which throws otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Briteza.Base.Object;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 带列的树：数据源是一张 DataTable（列为配置的显示名，另有 keyid、parentkeyid、绑定对象），
    /// 以关系 "PartPartLink"（keyid → parentkeyid）分层显示
    /// </summary>
    public class BritezaUltraGridTree : UltraTree
    {
        /// <summary>
        /// Holds each row's unique path-like key.
        /// </summary>
        public const string KeyColumn = "keyid";
        /// <summary>
        /// Holds the parent row's keyid; root rows have DBNull here.
        /// </summary>
        public const string ParentKeyColumn = "parentkeyid";
        /// <summary>
        /// Name of the relation that the tree uses to nest child rows under their parents.
        /// </summary>
        public const string RelationName = "PartPartLink";

        public string m_strXml = "";
        public string m_strXls = "";
        public List<XmlConfigColumnItem> m_lstConfigReport = new List<XmlConfigColumnItem>();
        private XmlConfigReport m_report;

        /// <summary>默认充满所在容器（FormDocAreaTree 在代码里建好后直接加入窗口，不另设 Dock）</summary>
        public BritezaUltraGridTree()
        {
            // The control fills its container by default.
            Dock = System.Windows.Forms.DockStyle.Fill;
        }

        /// <summary>读取列配置，建数据表（带层次关系）并绑定</summary>
        /// <param name="_strXls">导出用的 Excel 模板名</param>
        /// <param name="_bHideKeyColumn">隐藏 keyid、parentkeyid 列</param>
        public void Initialize(string _strXml, string _strXls = "", bool _bHideKeyColumn = true)
        {
            m_strXml = _strXml ?? "";
            m_strXls = _strXls ?? "";
            m_report = new XmlConfigReport(m_strXml, true, false);
            m_lstConfigReport = m_report.GetListConfigReport();

            DataSet ds = new DataSet();
            // The table is created inside a DataSet because a DataRelation can only link tables
            // that belong to the same DataSet.
            DataTable dt = ds.Tables.Add(Path.GetFileNameWithoutExtension(m_strXml));
            foreach (XmlConfigColumnItem item in m_lstConfigReport)
            {
                // Empty and repeated display names are skipped, as in the grid.
                if (item.m_strDisplayName.Length > 0 && !dt.Columns.Contains(item.m_strDisplayName))
                {
                    dt.Columns.Add(new DataColumn(item.m_strDisplayName, item.GetColumnType()) { Caption = item.m_strDisplayName });
                }
            }
            foreach (string strCol in new[] { KeyColumn, ParentKeyColumn })
            {
                if (!dt.Columns.Contains(strCol))
                {
                    // The key columns are strings and are added only if the configuration has not
                    // already defined columns with these names.
                    dt.Columns.Add(strCol, typeof(string));
                }
            }
            if (!dt.Columns.Contains(XmlConfigReport.BindObjColumn))
            {
                dt.Columns.Add(XmlConfigReport.BindObjColumn, typeof(object));
            }
            // keyid is the parent column and parentkeyid the child column; with createConstraints
            // false, no unique or foreign-key constraints are added.
            ds.Relations.Add(new DataRelation(RelationName, dt.Columns[KeyColumn], dt.Columns[ParentKeyColumn], false));
            DataSource = dt;

            // The column set is generated by the binding above, so visibility can only be set
            // after DataSource is assigned.
            foreach (UltraTreeNodeColumn col in ColumnSettings.ColumnSets[0].Columns)
            {
                XmlConfigColumnItem item = m_lstConfigReport.FirstOrDefault(o => o.m_strDisplayName == col.Key);
                if (item != null)
                {
                    col.Visible = !item.m_bHide && !item.IsBindObj;
                }
                else
                {
                    // Unconfigured columns are shown only if they are key columns and
                    // _bHideKeyColumn is false; any other unconfigured column, such as an
                    // unconfigured bind-object column, is hidden.
                    col.Visible = !_bHideKeyColumn && (col.Key == KeyColumn || col.Key == ParentKeyColumn);
                }
            }
        }

        public XmlConfigReport GetConfigReport()
        {
            if (m_report == null)
            {
                throw new InvalidOperationException("树尚未初始化列配置");
            }
            return m_report;
        }

        /// <summary>
        /// 用节点（含子节点）填树：每个节点一行，列值按配置取（GetObjLinkVal），子节点的上级对象链接指向父节点
        /// </summary>
        /// <param name="_bAppend">追加；否则先清空</param>
        /// <param name="_bExpandAll">填完后全部展开</param>
        public void FillData(IList<BritezaGraphNode> _lstNode, bool _bAppend, bool _bExpandAll)
        {
            // Requires the table bound by Initialize.
            DataTable dt = DataSource as DataTable;
            if (dt == null)
            {
                throw new InvalidOperationException("树尚未初始化列配置");
            }
            BeginUpdate();
            try
            {
                if (!_bAppend)
                {
                    dt.Rows.Clear();
                }
                if (_lstNode != null)
                {
                    foreach (BritezaGraphNode node in _lstNode)
                    {
                        // Top-level nodes have no parent row, so they become roots of the tree.
                        _AddRow(dt, node, null);
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
            if (_bExpandAll)
            {
                // Nodes are expanded after EndUpdate, once all rows exist.
                ExpandAll();
            }
        }

        private void _AddRow(DataTable _dt, BritezaGraphNode _node, DataRow _rowParent)
        {
            DataRow row = _dt.NewRow();
            foreach (XmlConfigColumnItem item in m_lstConfigReport)
            {
                if (_dt.Columns.Contains(item.m_strDisplayName))
                {
                    row[item.m_strDisplayName] = item.GetObjLinkVal(_node) ?? DBNull.Value;
                }
            }
            // 同一对象可在多处出现（如 BOM），行键带上上级的键保证唯一
            string strKey = _node.GetKeyString();
            // Example: root "A" gives key "A", its child "B" gives "A/B", and a grandchild "C"
            // gives "A/B/C"; the same child under root "X" gets "X/B".
            row[KeyColumn] = _rowParent == null ? strKey : _rowParent[KeyColumn] + "/" + strKey;
            // Root rows get DBNull.Value as their parent key.
            row[ParentKeyColumn] = _rowParent == null ? DBNull.Value : _rowParent[KeyColumn];
            row[XmlConfigReport.BindObjColumn] = _node;
            _dt.Rows.Add(row);
            // A node with null children ends the recursion at that branch.
            if (_node.children == null)
            {
                return;
            }
            foreach (BritezaGraphNode child in _node.children)
            {
                // The child's parent link is set before its row is written, so its values are read
                // with the link already set.
                child.SetParentObjLink(_node);
                _AddRow(_dt, child, row);
            }
        }
    }
}
