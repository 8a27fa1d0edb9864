/*
 * Shows graph nodes as DataGridView rows, with columns built from a BritezaGridCfg, and keeps
 * cells in step with the node in each row's Tag. The column name chooses the source: a Link__
 * prefix reads the relation, objid or id reads the entity id unless the entity defines that
 * property, and other names read entity properties. Edits are written back by the same rule.
 * Button columns run a cached script per column configuration. A filling flag blocks write-back
 * and saving, and layout changes are saved as JSON only after a file-based Init with saving on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.CommonUI.ColumnStyle;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Newtonsoft.Json;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 按 BritezaGridCfg 显示对象的表格（内部为 DataGridView，行的 Tag 为 BritezaGraphNode）：
    /// 编辑单元格即改行对象的属性；按钮列点击时运行配置的脚本类；从文件初始化时可把用户调整的列宽、列顺序写回本地配置文件
    /// </summary>
    public class BritezaGrid : UserControl
    {
        /// <summary>关系属性列名的前缀</summary>
        public const string LinkPrefix = "Link__";

        private readonly DataGridView m_grid;
        /// <summary>
        /// One script per column configuration, reused across clicks and for the button image.
        /// Cleared on every Init.
        /// </summary>
        private readonly Dictionary<BritezaGridColumnCfg, IBritezaGridBaseScript> m_dicScript = new Dictionary<BritezaGridColumnCfg, IBritezaGridBaseScript>();
        /// <summary>
        /// True only after a file-based Init that found its file and asked for saving.
        /// </summary>
        private bool m_bSaveCfg;
        /// <summary>
        /// Set while FillData runs, so its cell writes neither reach SetVal nor save the
        /// configuration.
        /// </summary>
        private bool m_bFilling;

        public BritezaGrid()
        {
            m_grid = new DataGridView
            {
                Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToOrderColumns = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersWidth = 36, BackgroundColor = SystemColors.Window,
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2
            };
            Controls.Add(m_grid);
            JGridCfg = new BritezaGridCfg();
            m_grid.CellValueChanged += _Grid_CellValueChanged;
            m_grid.CellContentClick += _Grid_CellContentClick;
            m_grid.CellPainting += _Grid_CellPainting;
            m_grid.RowPostPaint += _Grid_RowPostPaint;
            // These events also fire while Init adds columns, but m_bSaveCfg is false then, so
            // nothing is written until a file-based Init has finished.
            m_grid.ColumnWidthChanged += (s, e) => _SaveCfg();
            m_grid.ColumnDisplayIndexChanged += (s, e) => _SaveCfg();
            // Errors are suppressed instead of showing the grid's default error dialog.
            m_grid.DataError += (s, e) => e.ThrowException = false;
            // 内部表格的鼠标按下转为本控件坐标发出（调用方据此弹右键菜单）
            m_grid.MouseDown += (s, e) =>
            {
                // Converting through screen coordinates gives positions relative to this control,
                // so a menu shown at them lines up with the click.
                Point pt = PointToClient(m_grid.PointToScreen(e.Location));
                OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta));
            };
        }

        /// <summary>内部表格</summary>
        public DataGridView Grid
        {
            get { return m_grid; }
        }

        /// <summary>当前表格配置</summary>
        public BritezaGridCfg JGridCfg { get; private set; }

        #region 初始化

        /// <summary>按配置建列（清空原有的行和列）</summary>
        /// <param name="_bMultiSelect">允许多选行</param>
        public void Init(BritezaGridCfg _cfg, bool _bMultiSelect)
        {
            // A null configuration gives an empty grid. Saving is switched off here; only the file
            // overload switches it back on.
            JGridCfg = _cfg ?? new BritezaGridCfg();
            m_bSaveCfg = false;
            m_grid.MultiSelect = _bMultiSelect;
            m_grid.Rows.Clear();
            m_grid.Columns.Clear();
            m_dicScript.Clear();
            foreach (BritezaGridColumnCfg colCfg in JGridCfg.ColCfgs)
            {
                DataGridViewColumn col = BritezaGridColumnStyle.CreateColumn(colCfg);
                if (col is BritezaGridButtonColumn && !string.IsNullOrEmpty(colCfg.AssemblyClass))
                {
                    // Scripts are created here for each button column with a class, so a wrong
                    // class fails at Init rather than at the first click.
                    IBritezaGridBaseScript script = _CreateScript(colCfg);
                    ((BritezaGridButtonColumn)col).BtnImage = script.BtnImage;
                }
                m_grid.Columns.Add(col);
            }
        }

        /// <summary>按配置文件（JSON，列表配置目录中）建列；文件名为空或不存在时为空表格</summary>
        /// <param name="_bMultiSelect">允许多选行</param>
        /// <param name="_bSaveCfg">用户调整列宽、列顺序时写回本地配置文件</param>
        public void Init(string _strFileName, bool _bMultiSelect, bool _bSaveCfg)
        {
            BritezaGridCfg cfg = new BritezaGridCfg();
            string strPath = XmlConfigReport.FindFile(_strFileName);
            if (strPath != null)
            {
                // A file holding JSON null deserializes to null and is replaced by an empty
                // configuration. FileFullName records the source so saving can reuse its file
                // name.
                cfg = JsonConvert.DeserializeObject<BritezaGridCfg>(File.ReadAllText(strPath)) ?? new BritezaGridCfg();
                cfg.FileFullName = strPath;
            }
            Init(cfg, _bMultiSelect);
            // Set after the Init call, which always clears it, so the column adds inside Init
            // cause no save.
            m_bSaveCfg = _bSaveCfg && strPath != null;
        }

        private IBritezaGridBaseScript _CreateScript(BritezaGridColumnCfg _cfg)
        {
            IBritezaGridBaseScript script;
            // The cache is keyed by the column configuration object, so repeated clicks and the
            // Init image lookup share one instance.
            if (!m_dicScript.TryGetValue(_cfg, out script))
            {
                Type type = ControlReflect.FindType(_cfg.AssemblyName, _cfg.AssemblyClass);
                script = Activator.CreateInstance(type) as IBritezaGridBaseScript;
                if (script == null)
                {
                    throw new InvalidCastException(_cfg.AssemblyClass + " 不是表格按钮脚本");
                }
                m_dicScript[_cfg] = script;
            }
            return script;
        }

        /// <summary>把列宽、列顺序写回配置，存到本地列表配置目录</summary>
        private void _SaveCfg()
        {
            if (!m_bSaveCfg || m_bFilling)
            {
                return;
            }
            // Rebuilds ColCfgs in display order from each column's Tag and copies in the current
            // width. For example, after the third column is dragged to the front, the saved list
            // starts with its configuration.
            JGridCfg.ColCfgs = m_grid.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex)
                .Select(c => { BritezaGridColumnCfg cfg = (BritezaGridColumnCfg)c.Tag; cfg.Width = c.Width; return cfg; }).ToList();
            // Writes under the original file name into the local configuration directory, then
            // points FileFullName there, so later saves go to that local copy.
            string strPath = Path.Combine(XmlConfigReport.GetLocalPath(), Path.GetFileName(JGridCfg.FileFullName));
            File.WriteAllText(strPath, JsonConvert.SerializeObject(JGridCfg));
            JGridCfg.FileFullName = strPath;
        }

        #endregion

        #region 数据

        /// <summary>清空后填入对象（每个对象包成一个节点，节点的 entity 即该对象）</summary>
        public void FillData(IList<BritezaObject> _lstObj)
        {
            // Each object is wrapped in a node with no relation, so Link__ columns show empty for
            // these rows.
            FillData(_lstObj == null ? null : _lstObj.Select(o => new BritezaGraphNode { entity = o }).ToList());
        }

        /// <summary>清空后填入节点</summary>
        public void FillData(IList<BritezaGraphNode> _lstNode)
        {
            // The flag is set before clearing. finally resets it even after the early return on
            // null or an exception.
            m_bFilling = true;
            try
            {
                m_grid.Rows.Clear();
                if (_lstNode == null)
                {
                    return;
                }
                foreach (BritezaGraphNode node in _lstNode)
                {
                    DataGridViewRow row = m_grid.Rows[m_grid.Rows.Add()];
                    row.Tag = node;
                    foreach (DataGridViewColumn col in m_grid.Columns)
                    {
                        // Each cell gets the string from GetVal for the column's Name.
                        row.Cells[col.Index].Value = GetVal(node, col.Name);
                    }
                }
            }
            finally
            {
                m_bFilling = false;
            }
        }

        /// <summary>全部行的数据（显示顺序）</summary>
        public IList<BritezaGraphNode> GetAllData()
        {
            // Rows whose Tag is not a node are left out.
            return m_grid.Rows.Cast<DataGridViewRow>().Select(r => r.Tag as BritezaGraphNode).Where(n => n != null).ToList();
        }

        /// <summary>选中行的数据（显示顺序）；整行未选中时取选中单元格所在的行</summary>
        public IList<BritezaGraphNode> GetSelectedData()
        {
            // Falls back to the rows of selected cells when no whole row is selected. Distinct
            // drops rows counted once per selected cell, and the ordering puts rows in row index
            // order whatever order the selection collection uses.
            IEnumerable<DataGridViewRow> rows = m_grid.SelectedRows.Count > 0 ? m_grid.SelectedRows.Cast<DataGridViewRow>()
                : m_grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow);
            return rows.Distinct().OrderBy(r => r.Index).Select(r => r.Tag as BritezaGraphNode).Where(n => n != null).ToList();
        }

        /// <summary>指定行号的数据</summary>
        public IList<BritezaGraphNode> GetDataByRowIndex(IList<int> _lstIndex)
        {
            // Indexes outside 0..Count-1 are dropped. For example, [0, 5, -1] on a three-row grid
            // returns only row 0's node.
            return _lstIndex.Where(i => i >= 0 && i < m_grid.Rows.Count).Select(i => m_grid.Rows[i].Tag as BritezaGraphNode).Where(n => n != null).ToList();
        }

        /// <summary>节点的列值：Link__ 前缀取关系属性，objid 取对象 id，其余取对象属性</summary>
        public static string GetVal(BritezaGraphNode _node, string _strInnerName)
        {
            if (_node == null)
            {
                return "";
            }
            // The prefix match ignores case. For example, column "Link__qty" reads the relation's
            // "qty" property, and a node without a relation gives empty.
            if (_strInnerName.StartsWith(LinkPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return _node.relation == null ? "" : _node.relation.GetPropVal(_strInnerName.Substring(LinkPrefix.Length));
            }
            if (_node.entity == null)
            {
                return "";
            }
            // objid or id gives the entity id only when the entity has no property of that name. A
            // defined property wins.
            if (!_node.entity.IsPropDefine(_strInnerName) && (_strInnerName.Equals("objid", StringComparison.OrdinalIgnoreCase) || _strInnerName.Equals("id", StringComparison.OrdinalIgnoreCase)))
            {
                return _node.entity.id.ToString(CultureInfo.InvariantCulture);
            }
            return _node.entity.GetPropVal(_strInnerName);
        }

        /// <summary>把值写回节点（对象 id 不改）</summary>
        public static void SetVal(BritezaGraphNode _node, string _strInnerName, string _strVal)
        {
            if (_strInnerName.StartsWith(LinkPrefix, StringComparison.OrdinalIgnoreCase))
            {
                if (_node.relation != null)
                {
                    _node.relation.SetPropVal(_strInnerName.Substring(LinkPrefix.Length), _strVal);
                }
                return;
            }
            // Mirrors GetVal: the id pseudo-columns are not written, and a node without an entity
            // ignores writes. Unlike GetVal, _node must not be null.
            if (_node.entity == null || (!_node.entity.IsPropDefine(_strInnerName) && (_strInnerName.Equals("objid", StringComparison.OrdinalIgnoreCase) || _strInnerName.Equals("id", StringComparison.OrdinalIgnoreCase))))
            {
                return;
            }
            _node.entity.SetPropVal(_strInnerName, _strVal);
        }

        #endregion

        #region 事件

        private void _Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores header cells (index -1) and changes made while filling.
            if (m_bFilling || e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            BritezaGraphNode node = m_grid.Rows[e.RowIndex].Tag as BritezaGraphNode;
            if (node != null)
            {
                // Convert.ToString turns a null cell value into an empty string.
                SetVal(node, m_grid.Columns[e.ColumnIndex].Name, Convert.ToString(m_grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
            }
        }

        /// <summary>按钮列：设置脚本属性后运行；动作脚本调 DoAction，取值脚本取 ReturnVal 写入单元格</summary>
        private void _Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(m_grid.Columns[e.ColumnIndex] is BritezaGridButtonColumn))
            {
                return;
            }
            BritezaGridColumnCfg cfg = m_grid.Columns[e.ColumnIndex].Tag as BritezaGridColumnCfg;
            if (cfg == null || string.IsNullOrEmpty(cfg.AssemblyClass))
            {
                return;
            }
            try
            {
                DataGridViewCell cell = m_grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                // Cell state is set on the shared cached script before each run, so it describes
                // only the latest click.
                IBritezaGridBaseScript script = _CreateScript(cfg);
                script.CurRowData = m_grid.Rows[e.RowIndex].Tag as BritezaGraphNode;
                script.JGrid = this;
                script.JGridCurColCfg = cfg;
                script.CurVal = cell.Value;
                script.CurCellRowIndex = e.RowIndex;
                script.CurCellColumnIndex = e.ColumnIndex;
                // The clicked cell becomes current before the script runs, so code reading the
                // grid's current cell sees it.
                m_grid.CurrentCell = cell;
                // Scripts with the button interface run DoAction and leave the cell alone. Other
                // scripts act as value providers, and their ReturnVal is written into the cell.
                IBritezaGridScript_Button action = script as IBritezaGridScript_Button;
                if (action != null)
                {
                    action.DoAction();
                    return;
                }
                object val = script.ReturnVal;
                // Skips the write when the cell no longer belongs to a grid, e.g. after the rows
                // were cleared during the script.
                if (cell.DataGridView != null)
                {
                    // Setting the value raises CellValueChanged, which also copies it into the
                    // row's node.
                    cell.Value = val;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            BritezaGridButtonColumn col = m_grid.Columns[e.ColumnIndex] as BritezaGridButtonColumn;
            if (col == null || col.BtnImage == null)
            {
                return;
            }
            // Paints the normal cell first and the image on top. Handled stops the default
            // painting from drawing over it.
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            // The icon is at most 16 pixels square, at least 2 pixels from the top and bottom, and
            // centred. For example, a cell 80 wide and 22 high gives s = 16 at offsets 32 and 3.
            int s = Math.Min(16, e.CellBounds.Height - 4);
            e.Graphics.DrawImage(col.BtnImage, new Rectangle(e.CellBounds.X + (e.CellBounds.Width - s) / 2, e.CellBounds.Y + (e.CellBounds.Height - s) / 2, s, s));
            e.Handled = true;
        }

        /// <summary>行头显示行号</summary>
        private void _Grid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // The number is right-aligned 4 pixels inside the row header and is 1-based, so row
            // index 0 shows "1".
            Rectangle rc = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, m_grid.RowHeadersWidth - 4, e.RowBounds.Height);
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), m_grid.RowHeadersDefaultCellStyle.Font ?? Font, rc,
                m_grid.RowHeadersDefaultCellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
        }

        #endregion
    }
}
