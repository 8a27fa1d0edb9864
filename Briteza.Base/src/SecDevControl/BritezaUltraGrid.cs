/*
 * Shows objects or graph nodes in an Infragistics grid whose columns come from a column
 * configuration read through XmlConfigReport. Initialize loads that configuration into m_report
 * and m_lstConfigReport. InitialGrid also builds a DataTable with one column per distinct display
 * name plus the bind-object column, binds it, and styles the columns; the fill methods can instead
 * create and bind the table on demand through _EnsureDataTable. Because table building, styling
 * and filling all read the shared configuration, Initialize must run first: otherwise styling does
 * nothing and filling throws. Saved column widths and hidden flags are applied after styling and
 * are written back when the control's handle is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Briteza.Base.DataHandler;
using Briteza.Base.Object;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 按列表配置文件显示对象的表格：数据源是一张 DataTable，列名为配置的显示名，另有"绑定对象"列保存行对应的对象（或节点）。
    /// 列布局文件（.layout）记录用户调整过的列宽和隐藏列，放在本地列表配置目录。
    /// </summary>
    public class BritezaUltraGrid : UltraGrid
    {
        /// <summary>列配置文件名</summary>
        public string m_strXml = "";
        /// <summary>导出用的 Excel 模板名（模板目录中）</summary>
        public string m_strXls = "";
        /// <summary>列布局文件名</summary>
        public string m_strLayout = "";
        /// <summary>全部列配置</summary>
        public List<XmlConfigColumnItem> m_lstConfigReport = new List<XmlConfigColumnItem>();

        /// <summary>
        /// Null until Initialize runs; GetConfigReport, CreateDataTable, _ApplyColumnStyle and
        /// _EnsureDataTable all check it before using the configuration.
        /// </summary>
        private XmlConfigReport m_report;
        /// <summary>
        /// Read by _ApplyColumnStyle every time InitializeLayout fires, so it must hold the wanted
        /// value before a data source is bound.
        /// </summary>
        private bool m_bReadOnly = true;

        public BritezaUltraGrid()
        {
            // 数据源重新绑定后（列重新生成）再应用列样式
            InitializeLayout += (s, e) => _ApplyColumnStyle();
            // The layout is saved when the handle goes away; _SaveLayout itself returns early when
            // no layout name is set or no columns exist.
            HandleDestroyed += (s, e) => _SaveLayout();
        }

        #region 初始化

        /// <summary>读取列配置（不建数据源）</summary>
        /// <param name="_bReadOnly">只读：除勾选列和按钮列外不能编辑</param>
        public void Initialize(string _strXml, string _strXls = "", string _strLayout = "", bool _bReadOnly = true)
        {
            // Null arguments become empty strings so later code can treat all three names as
            // strings.
            m_strXml = _strXml ?? "";
            m_strXls = _strXls ?? "";
            m_strLayout = _strLayout ?? "";
            m_bReadOnly = _bReadOnly;
            m_report = new XmlConfigReport(m_strXml, true, false);
            // Replaces any earlier list, so calling Initialize again discards the previous
            // configuration.
            m_lstConfigReport = m_report.GetListConfigReport();
        }

        /// <summary>读取列配置，建数据表并绑定，设置列样式</summary>
        /// <param name="_bReadOnly">只读：除勾选列和按钮列外不能编辑</param>
        /// <param name="_bShowRowNum">行头显示行号</param>
        public void InitialGrid(string _strXml, string _strXls, string _strLayout = "", bool _bReadOnly = true, bool _bShowRowNum = true)
        {
            Initialize(_strXml, _strXls, _strLayout, _bReadOnly);
            DataTable dt;
            // Initialize has just set m_report, so CreateDataTable returns true here.
            CreateDataTable(out dt);
            // Painting is suspended while binding and styling; EndUpdate in finally resumes it
            // even if styling throws.
            BeginUpdate();
            try
            {
                // Binding regenerates the columns and raises InitializeLayout, which styles them;
                // CreateColumnStyle below styles them again and then adds the saved layout.
                DataSource = dt;
                if (_bShowRowNum)
                {
                    // Row selectors show each row's index number.
                    DisplayLayout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.RowIndex;
                }
                CreateColumnStyle(_bReadOnly);
            }
            finally
            {
                EndUpdate();
            }
        }

        public XmlConfigReport GetConfigReport()
        {
            // Throws rather than returning null so callers cannot silently work without a
            // configuration.
            if (m_report == null)
            {
                throw new InvalidOperationException("表格尚未初始化列配置");
            }
            return m_report;
        }

        /// <summary>按列配置建数据表：每列一个 DataColumn（名为显示名），没有绑定对象列时加上</summary>
        public bool CreateDataTable(out DataTable _dt)
        {
            _dt = null;
            if (m_report == null)
            {
                return false;
            }
            // The table is named after the configuration file without its extension, e.g.
            // "Part.xml" gives "Part".
            _dt = new DataTable(Path.GetFileNameWithoutExtension(m_strXml));
            foreach (XmlConfigColumnItem item in m_lstConfigReport)
            {
                // Empty display names and repeated ones are skipped; if two items both use "Name",
                // the first item decides that column's type.
                if (item.m_strDisplayName.Length == 0 || _dt.Columns.Contains(item.m_strDisplayName))
                {
                    continue;
                }
                _dt.Columns.Add(new DataColumn(item.m_strDisplayName, item.GetColumnType()) { Caption = item.m_strDisplayName });
            }
            // Added with type object, so it can hold either a node or an object, and only when the
            // configuration has not already defined a column with that name.
            if (!_dt.Columns.Contains(XmlConfigReport.BindObjColumn))
            {
                _dt.Columns.Add(XmlConfigReport.BindObjColumn, typeof(object));
            }
            // Returns false only when the configuration has not been loaded.
            return true;
        }

        /// <summary>按列配置设置列：隐藏、宽度、按钮样式、只读；再用列布局文件中用户的调整</summary>
        public void CreateColumnStyle(bool _bReadOnly = true)
        {
            // Stored so that later rebinds, which restyle through InitializeLayout, keep the same
            // setting.
            m_bReadOnly = _bReadOnly;
            _ApplyColumnStyle();
            // The layout file is loaded after the configured styling, so the user's saved widths
            // and hidden flags take precedence.
            _LoadLayout();
        }

        private void _ApplyColumnStyle()
        {
            if (m_report == null)
            {
                return;
            }
            // Only the first band is styled; columns are matched to configuration items by
            // comparing the display name with the column key, since the table columns are named by
            // display name.
            foreach (UltraGridColumn col in DisplayLayout.Bands[0].Columns)
            {
                // With duplicate display names the first item wins, which matches the item that
                // CreateDataTable used.
                XmlConfigColumnItem item = m_lstConfigReport.FirstOrDefault(o => o.m_strDisplayName == col.Key);
                if (item == null)
                {
                    // 绑定对象等不在配置中的列不显示
                    col.Hidden = true;
                    continue;
                }
                // The bind-object column stays hidden even if the configuration does not mark it
                // hidden.
                col.Hidden = item.m_bHide || item.IsBindObj;
                col.Header.Caption = item.m_strDisplayName;
                // A width of zero or less leaves the grid's current width unchanged.
                if (item.m_nWidth > 0)
                {
                    col.Width = item.m_nWidth;
                }
                bool bButton = item.m_strStyle.Equals("Button", StringComparison.OrdinalIgnoreCase);
                if (bButton && col.Style != ColumnStyle.Button)
                {
                    col.Style = ColumnStyle.Button;
                }
                // Button and bool columns are editable even in read-only mode; other columns are
                // editable only when the grid is not read-only. An item marked read-only is never
                // editable. For example, with m_bReadOnly true, a string column gets NoEdit and a
                // bool column gets AllowEdit.
                bool bEditable = bButton || item.GetColumnType() == typeof(bool) || !m_bReadOnly;
                col.CellActivation = item.m_bReadOnly || !bEditable ? Activation.NoEdit : Activation.AllowEdit;
            }
        }

        #endregion

        #region 列布局文件

        /// <summary>读取列布局文件（列宽、隐藏）</summary>
        private void _LoadLayout()
        {
            // A null path means no layout file was found, so the configured styling stays as it
            // is.
            string strPath = XmlConfigReport.FindFile(m_strLayout);
            if (strPath == null)
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(strPath);
            // Each element carries key, width and hide attributes, the same shape that _SaveLayout
            // writes.
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                UltraGridColumn col = DisplayLayout.Bands[0].Columns[XmlHelper.ReadAttributeNoCase(node, "key")];
                // Columns that resolve to null are skipped, and so is the bind-object column, so a
                // saved layout cannot make it visible.
                if (col == null || col.Key == XmlConfigReport.BindObjColumn)
                {
                    continue;
                }
                int nWidth;
                // Only a positive integer is applied; "abc" or "0" keeps the current width.
                if (int.TryParse(XmlHelper.ReadAttributeNoCase(node, "width"), out nWidth) && nWidth > 0)
                {
                    col.Width = nWidth;
                }
                // Unlike the width, the hidden flag is set from the attribute for every matched
                // element.
                col.Hidden = XmlHelper.ReadAttributeNoCase(node, "hide").ConvertToBool();
            }
        }

        /// <summary>控件关闭时把列宽、隐藏写入本地列布局文件</summary>
        private void _SaveLayout()
        {
            // Nothing is written when no layout name is set or before any columns exist, for
            // example when the grid was never bound.
            if (string.IsNullOrEmpty(m_strLayout) || DisplayLayout.Bands[0].Columns.Count == 0)
            {
                return;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("Layout");
                doc.AppendChild(root);
                // Every column is written, including the bind-object column, which _LoadLayout
                // ignores on reading.
                foreach (UltraGridColumn col in DisplayLayout.Bands[0].Columns)
                {
                    XmlElement el = doc.CreateElement("Column");
                    el.SetAttribute("key", col.Key);
                    el.SetAttribute("width", col.Width.ToString());
                    el.SetAttribute("hide", col.Hidden ? "1" : "0");
                    root.AppendChild(el);
                }
                // Only the file name of m_strLayout is kept, so "cfg\Part.layout" is written as
                // Part.layout in the local configuration directory.
                doc.Save(Path.Combine(XmlConfigReport.GetLocalPath(), Path.GetFileName(m_strLayout)));
            }
            catch (IOException)
            {
                // 布局只是用户习惯，写不了不影响使用
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        #endregion

        #region 填充数据

        /// <summary>用节点填表：列值按配置从节点取（GetObjLinkVal），绑定对象为节点</summary>
        /// <param name="_bClear">先清空已有行；否则追加</param>
        public void FillDataTable(IList<BritezaGraphNode> _lstNode, bool _bClear = true)
        {
            // Both overloads share _Fill and differ only in how cell values are read: through
            // GetObjLinkVal for nodes and through GetObjVal for objects.
            _Fill(_lstNode, _bClear, (row, node) => _SetRowVal(row, node));
        }

        /// <summary>用对象填表：列值按配置从对象取（GetObjVal），绑定对象为对象</summary>
        /// <param name="_bClear">先清空已有行；否则追加</param>
        public void FillDataTable(IList<BritezaObject> _lstObj, bool _bClear = true)
        {
            _Fill(_lstObj, _bClear, (row, obj) => _SetRowVal(row, obj));
        }

        /// <summary>
        /// Fills the bound table under BeginUpdate. A null list combined with _bClear simply
        /// empties the table, and a null list without it leaves the table unchanged.
        /// </summary>
        private void _Fill<T>(IList<T> _lst, bool _bClear, Action<DataRow, T> _setVal)
        {
            // Creates and binds the table if DataSource is not already a DataTable; throws if the
            // configuration is not loaded.
            DataTable dt = _EnsureDataTable();
            BeginUpdate();
            try
            {
                if (_bClear)
                {
                    dt.Rows.Clear();
                }
                if (_lst != null)
                {
                    foreach (T data in _lst)
                    {
                        // Each row is filled before Rows.Add, so it enters the table with all its
                        // values set.
                        DataRow row = dt.NewRow();
                        _setVal(row, data);
                        dt.Rows.Add(row);
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>加一行（节点）</summary>
        public UltraGridRow AddNewRow(BritezaGraphNode _node)
        {
            DataTable dt = _EnsureDataTable();
            DataRow row = dt.NewRow();
            _SetRowVal(row, _node);
            dt.Rows.Add(row);
            // Finds the grid row whose list object wraps the new DataRow among the grid's Rows;
            // returns null if none matches.
            return Rows.FirstOrDefault(r => (r.ListObject as DataRowView)?.Row == row);
        }

        /// <summary>按节点重算一行的各列，绑定对象换成该节点</summary>
        public void UpdateRowFromObj(UltraGridRow _row, BritezaGraphNode _node)
        {
            // For a bound row the DataRow is updated, so the table stays the single source of the
            // values.
            DataRowView drv = _row.ListObject as DataRowView;
            if (drv != null)
            {
                _SetRowVal(drv.Row, _node);
                return;
            }
            // Fallback for rows not backed by a DataRowView: values are written cell by cell, and
            // a null value is written as null rather than DBNull.
            foreach (XmlConfigColumnItem item in m_lstConfigReport)
            {
                UltraGridCell cell = _row.Cells[item.m_strDisplayName];
                if (cell != null)
                {
                    cell.Value = item.GetObjLinkVal(_node);
                }
            }
            UltraGridCell cellBind = _row.Cells[XmlConfigReport.BindObjColumn];
            if (cellBind != null)
            {
                cellBind.Value = _node;
            }
        }

        /// <summary>行的绑定对象</summary>
        public object GetRowBindObj(UltraGridRow _row)
        {
            // Returns null for a null row, a missing cell or a DBNull value.
            UltraGridCell cell = _row == null ? null : _row.Cells[XmlConfigReport.BindObjColumn];
            return cell == null || cell.Value == DBNull.Value ? null : cell.Value;
        }

        private DataTable _EnsureDataTable()
        {
            // An already bound table is reused, so repeated fills keep the same columns.
            DataTable dt = DataSource as DataTable;
            if (dt != null)
            {
                return dt;
            }
            if (!CreateDataTable(out dt))
            {
                throw new InvalidOperationException("表格尚未初始化列配置");
            }
            // Binding and restyling here does not load the layout file; only CreateColumnStyle
            // does that.
            DataSource = dt;
            _ApplyColumnStyle();
            return dt;
        }

        private void _SetRowVal(DataRow _row, BritezaGraphNode _node)
        {
            foreach (XmlConfigColumnItem item in m_lstConfigReport)
            {
                // Only items with a matching column are written, which skips items with empty
                // display names.
                if (_row.Table.Columns.Contains(item.m_strDisplayName))
                {
                    // Null values are stored as DBNull.Value, the form DataRow uses for a missing
                    // value.
                    _row[item.m_strDisplayName] = item.GetObjLinkVal(_node) ?? DBNull.Value;
                }
            }
            // The cast to object lets ?? combine the node with DBNull.Value.
            _row[XmlConfigReport.BindObjColumn] = (object)_node ?? DBNull.Value;
        }

        private void _SetRowVal(DataRow _row, BritezaObject _obj)
        {
            foreach (XmlConfigColumnItem item in m_lstConfigReport)
            {
                if (_row.Table.Columns.Contains(item.m_strDisplayName))
                {
                    _row[item.m_strDisplayName] = item.GetObjVal(_obj) ?? DBNull.Value;
                }
            }
            // Same as the node overload, but the bound value is the object itself.
            _row[XmlConfigReport.BindObjColumn] = (object)_obj ?? DBNull.Value;
        }

        #endregion

        #region 取行

        /// <summary>选中的行（显示顺序）</summary>
        public List<UltraGridRow> GetSelectedRows()
        {
            return BritezaUltraGridHelper.GetSelectedRows(this);
        }

        /// <summary>所有未隐藏的行</summary>
        public List<UltraGridRow> GetAllVisibleRow()
        {
            return BritezaUltraGridHelper.GetAllVisibleRow(this);
        }

        /// <summary>所有行</summary>
        public List<UltraGridRow> GetAllRow()
        {
            return BritezaUltraGridHelper.GetAllRow(this);
        }

        /// <summary>勾选列被勾上的行</summary>
        public List<UltraGridRow> GetListRowBySelectColumn()
        {
            return BritezaUltraGridHelper.GetListRowBySelectColumn(this);
        }

        /// <summary>勾选列的列名（配置中属性名为"选择"的列）；没有时为 null</summary>
        internal string GetSelectColumnKey()
        {
            // The first configuration item flagged IsSelect is used.
            XmlConfigColumnItem item = m_lstConfigReport.FirstOrDefault(o => o.IsSelect);
            return item == null ? null : item.m_strDisplayName;
        }

        #endregion
    }
}
