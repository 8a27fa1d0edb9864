/*
 * Fills an Excel report from a graph of nodes: title cells and column headings go to the first
 * worksheet, and each data cell is written by row number and column letter. _GetItemVal resolves a
 * config item to a string from a node's object or relation. _InputTitle and _InputCell pass that
 * string through _GetValFormatByDataType with the item's dataType, ExtraFlag and DefaultValue. The
 * caller supplies the data start row and the page's start index, so row numbers and serial numbers
 * continue across pages.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// ExcelReportHelper 写标题、列标题与数据单元格的部分（ReportCfg.xml 的 Title：cellName、propName、className；
    /// Column：colName、propName（"*index" 为序号）、DisplayName、className、dataType、ExtraFlag、DefaultValue）。
    /// </summary>
    internal partial class ExcelReportHelper
    {
        /// <summary>配置项的值：className 为空时取节点对象的属性（对象没有该属性时取关系的属性），否则取类名相同的对象或关系的属性</summary>
        private static string _GetItemVal(BritezaGraphNode _jnode, BritezaObject _jobjItemCfg)
        {
            string strProp = _jobjItemCfg.GetPropVal("propName");
            string strClass = _jobjItemCfg.GetPropVal("className");
            BritezaObject jobj = _jnode.entity;
            BritezaLink jlink = _jnode.relation;
            // With no className, an object property wins; the relation is used only when the
            // object lacks the property, and a missing relation gives an empty string.
            if (string.IsNullOrEmpty(strClass))
            {
                if (jobj != null && jobj.IsPropDefine(strProp))
                {
                    return jobj.GetPropVal(strProp);
                }
                return jlink == null ? "" : jlink.GetPropVal(strProp);
            }
            // The relation is checked before the object, so when both share the class name the
            // relation's value is taken; the comparison ignores case.
            if (jlink != null && strClass.Equals(jlink.lType, StringComparison.CurrentCultureIgnoreCase))
            {
                return jlink.GetPropVal(strProp);
            }
            if (jobj != null && strClass.Equals(jobj.type, StringComparison.CurrentCultureIgnoreCase))
            {
                return jobj.GetPropVal(strProp);
            }
            // A className matching neither side gives an empty string, which callers still format.
            return "";
        }

        /// <summary>标题：按 cellName 写到第一个工作表（分页复制的工作表随之带上）</summary>
        private static void _InputTitle(Microsoft.Office.Interop.Excel.Workbook _workbook, BritezaGraphNode _jnodeRoot, IList<BritezaObject> _lstJobjTitleCfg)
        {
            // Excel sheet indexes are one-based, so [1] is the first sheet.
            Microsoft.Office.Interop.Excel.Worksheet sheet = (_workbook.Sheets)[1] as Microsoft.Office.Interop.Excel.Worksheet;
            foreach (BritezaObject jobjTitle in _lstJobjTitleCfg)
            {
                string strCell = jobjTitle.GetPropVal("cellName");
                // Items without a cell address are skipped.
                if (string.IsNullOrEmpty(strCell))
                {
                    continue;
                }
                sheet.get_Range(strCell).Value2 = _GetValFormatByDataType(_GetItemVal(_jnodeRoot, jobjTitle), jobjTitle.GetPropVal("dataType"),
                    jobjTitle.GetPropVal("ExtraFlag"), jobjTitle.GetPropVal("DefaultValue"));
            }
        }

        /// <summary>列标题：写在数据起始行的上一行</summary>
        private static void _InputColumn(Microsoft.Office.Interop.Excel.Workbook _workbook, int _nBeginRow, IList<BritezaObject> _lstJobjColumnCfg)
        {
            Microsoft.Office.Interop.Excel.Worksheet sheet = (_workbook.Sheets)[1] as Microsoft.Office.Interop.Excel.Worksheet;
            foreach (BritezaObject jobjColumn in _lstJobjColumnCfg)
            {
                string strCol = jobjColumn.GetPropVal("colName");
                string strDisplayName = jobjColumn.GetPropVal("DisplayName");
                if (!string.IsNullOrEmpty(strCol) && !string.IsNullOrEmpty(strDisplayName))
                {
                    // Headings sit one row above the data; the column is given as a letter, such
                    // as "B", which Cells accepts.
                    sheet.Cells[_nBeginRow - 1, strCol].Value2 = strDisplayName;
                }
            }
        }

        /// <summary>
        /// 一个数据单元格：行 = 起始行 + 本页内的行号；序号列按序号方式写累计序号（本页起点 + 行号 + 1）或树形序号（*treeIndex）
        /// </summary>
        private static void _InputCell(Microsoft.Office.Interop.Excel.Worksheet _sheetWrite, int _nBeginRow, int _iCurRow, int _nPageStartIndex,
            BritezaGraphNode _jnode, BritezaObject _jobjColumnCfg, int _nCounterType)
        {
            string strCol = _jobjColumnCfg.GetPropVal("colName");
            if (string.IsNullOrEmpty(strCol))
            {
                return;
            }
            // Example: begin row 5 and page row 2 write to sheet row 7.
            int nRow = _nBeginRow + _iCurRow;
            object objVal;
            if (_jobjColumnCfg.GetPropVal("propName").Equals("*index", StringComparison.CurrentCultureIgnoreCase))
            {
                // With the Tree counter type the node's *treeIndex text is written; otherwise the
                // serial is page start + row + 1, so start 20 and row 2 give 23.
                objVal = _nCounterType == (int)SingleReportCfg.emCounterType.Tree ? (object)_jnode.entity.GetPropVal("*treeIndex") : _nPageStartIndex + _iCurRow + 1;
            }
            else
            {
                // Unlike the title, the formatter also receives the sheet row here.
                objVal = _GetValFormatByDataType(_GetItemVal(_jnode, _jobjColumnCfg), _jobjColumnCfg.GetPropVal("dataType"),
                    _jobjColumnCfg.GetPropVal("ExtraFlag"), _jobjColumnCfg.GetPropVal("DefaultValue"), nRow);
            }
            _sheetWrite.Cells[nRow, strCol].Value2 = objVal;
        }
    }
}
