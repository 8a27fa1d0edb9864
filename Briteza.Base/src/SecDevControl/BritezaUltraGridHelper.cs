/*
 * Static row queries over an UltraGrid that back BritezaUltraGrid's wrappers. Each query reads the
 * grid's Rows or Selected.Rows collection, and every query except GetAllRow leaves out hidden
 * rows.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Win.UltraWinGrid;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 表格取行的辅助方法
    /// </summary>
    public static class BritezaUltraGridHelper
    {
        /// <summary>选中的未隐藏行（显示顺序）</summary>
        public static List<UltraGridRow> GetSelectedRows(UltraGrid _grid)
        {
            // The order is the order of the grid's selected-rows collection.
            return _grid.Selected.Rows.Where(r => !r.Hidden).ToList();
        }

        /// <summary>第一个选中行；没有选中时为当前行（可能为 null）</summary>
        public static UltraGridRow GetSelectedRow(UltraGrid _grid)
        {
            // Falls back to ActiveRow when no visible row is selected.
            return GetSelectedRows(_grid).FirstOrDefault() ?? _grid.ActiveRow;
        }

        /// <summary>所有未隐藏的行</summary>
        public static List<UltraGridRow> GetAllVisibleRow(UltraGrid _grid)
        {
            return _grid.Rows.Where(r => !r.Hidden).ToList();
        }

        /// <summary>所有行</summary>
        public static List<UltraGridRow> GetAllRow(UltraGrid _grid)
        {
            // Hidden rows are included.
            return _grid.Rows.ToList();
        }

        /// <summary>勾选列被勾上的未隐藏行；表格没有勾选列时为空</summary>
        public static List<UltraGridRow> GetListRowBySelectColumn(BritezaUltraGrid _grid)
        {
            string strKey = _grid.GetSelectColumnKey();
            if (strKey == null)
            {
                return new List<UltraGridRow>();
            }
            // A row counts only when its cell value is a bool equal to true; DBNull, null or other
            // types count as unchecked.
            return _grid.Rows.Where(r => !r.Hidden && r.Cells[strKey] != null && r.Cells[strKey].Value is bool && (bool)r.Cells[strKey].Value).ToList();
        }
    }
}
