/*
 * Builds a DataGridView column from a BritezaGridColumnCfg. Button-type configs get a non-sortable
 * BritezaGridButtonColumn; all others get an auto-sorting text column that honours the read-only
 * flag. The config object is kept in the column's Tag so later code can read it back from the
 * column.
 */
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.SecDevControl;

namespace Briteza.Base.CommonUI.ColumnStyle
{
    /// <summary>
    /// BritezaGrid 的列样式：按列配置建 DataGridView 列（文本列或按钮列）
    /// </summary>
    public static class BritezaGridColumnStyle
    {
        public static DataGridViewColumn CreateColumn(BritezaGridColumnCfg _cfg)
        {
            DataGridViewColumn col;
            if (_cfg.DataType == (int)EnumDataType.按钮)
            {
                col = new BritezaGridButtonColumn { SortMode = DataGridViewColumnSortMode.NotSortable };
            }
            else
            {
                col = new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.Automatic, ReadOnly = _cfg.Readonly };
            }
            col.Name = _cfg.InnerName;
            // The header falls back to the inner name when no display name is given; for example,
            // InnerName "code" with an empty DisplayName shows "code".
            col.HeaderText = string.IsNullOrEmpty(_cfg.DisplayName) ? _cfg.InnerName : _cfg.DisplayName;
            col.Tag = _cfg;
            // A width of zero or less leaves the grid's default column width.
            if (_cfg.Width > 0)
            {
                col.Width = _cfg.Width;
            }
            return col;
        }
    }

    /// <summary>按钮列：文字为单元格值；给了图标时图标画在按钮中间</summary>
    public class BritezaGridButtonColumn : DataGridViewButtonColumn
    {
        /// <summary>按钮图标（来自脚本的 BtnImage）</summary>
        public Image BtnImage { get; set; }

        public BritezaGridButtonColumn()
        {
            // The button text comes from each cell's value rather than the column's Text.
            UseColumnTextForButtonValue = false;
        }

        /// <summary>
        /// A derived column must copy its own added properties in Clone, because the base
        /// implementation copies only the properties it knows about.
        /// </summary>
        public override object Clone()
        {
            BritezaGridButtonColumn col = (BritezaGridButtonColumn)base.Clone();
            col.BtnImage = BtnImage;
            return col;
        }
    }
}
