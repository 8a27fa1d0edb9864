/*
 * Reads Excel sheets into plain objects or a DataTable through NPOIHelper, which opens the
 * workbook, picks the sheet and turns each cell into text. Each reader builds one DataFormatter
 * and one formula evaluator per workbook and passes them to every GetCellText call. ReadExcelInfo
 * first maps each requested name to a column, either as column letters through Letter2Number or as
 * header text through _FindHeaderColumn, and then reads rows by those indices.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using NPOI.SS.UserModel;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Integration.Office_NPOI;

namespace Briteza.Integration.Office
{
    /// <summary>
    /// 读取 Excel 文件（.xls/.xlsx，经 NPOI）。单元格都读成文本（见 NPOIHelper.GetCellText）。
    /// </summary>
    public class ExcelHelper
    {
        /// <summary>
        /// 工作表的每一行转成一个对象，属性名为列号（从 1 开始，"1"、"2"...），值为单元格文本，空单元格不设属性。
        /// 表中从第 1 行到最后一行都在列表里（空行为没有属性的对象），所以列表下标 i 对应第 i+1 行。
        /// </summary>
        /// <param name="_strFile">Excel 文件</param>
        /// <param name="_strSheet">工作表名，空为第一个工作表</param>
        public static IList<BritezaObject> ExcelToListObject(string _strFile, string _strSheet)
        {
            IWorkbook workbook = NPOIHelper.OpenWorkbook(_strFile);
            ISheet sheet = NPOIHelper.GetSheet(workbook, _strSheet);
            DataFormatter formatter = new DataFormatter();
            IFormulaEvaluator evaluator = workbook.GetCreationHelper().CreateFormulaEvaluator();

            IList<BritezaObject> lstRow = new List<BritezaObject>();
            // The loop starts at row 0 rather than FirstRowNum and adds an object even for missing
            // rows, which keeps the list index equal to the row index. For example, text in cell
            // C5 lands in lstRow[4] as property "3".
            for (int r = 0; r <= sheet.LastRowNum; r++)
            {
                BritezaObject obj = new BritezaObject();
                IRow row = sheet.GetRow(r);
                if (row != null)
                {
                    foreach (ICell cell in row.Cells)
                    {
                        string strText = NPOIHelper.GetCellText(cell, formatter, evaluator);
                        // Empty text sets no property, so a blank cell and an absent cell look the
                        // same to callers.
                        if (strText.Length > 0)
                        {
                            obj.SetPropVal((cell.ColumnIndex + 1).ToString(), strText);
                        }
                    }
                }
                lstRow.Add(obj);
            }
            return lstRow;
        }

        /// <summary>
        /// 工作表读成 DataTable（各列为字符串）。
        /// _bHeader 为 true 时第一行为列名（空列名的列不读，重名的列名后加列号），其后各行为数据；
        /// 为 false 时列名为 Column1、Column2...，全部行为数据。全空的行不读。
        /// </summary>
        public static DataTable ExcelToDataTable(string _strFile, string _strSheet, bool _bHeader)
        {
            IWorkbook workbook = NPOIHelper.OpenWorkbook(_strFile);
            ISheet sheet = NPOIHelper.GetSheet(workbook, _strSheet);
            DataFormatter formatter = new DataFormatter();
            IFormulaEvaluator evaluator = workbook.GetCreationHelper().CreateFormulaEvaluator();

            DataTable dt = new DataTable(sheet.SheetName);
            // 列下标（从 0 开始）-> DataTable 列
            IDictionary<int, DataColumn> dictCol = new Dictionary<int, DataColumn>();
            // Header and data rows are counted from the first physical row, so empty rows above
            // the table are skipped.
            int nFirstDataRow = sheet.FirstRowNum;
            if (_bHeader)
            {
                IRow rowHeader = sheet.GetRow(sheet.FirstRowNum);
                if (rowHeader != null)
                {
                    foreach (ICell cell in rowHeader.Cells)
                    {
                        string strName = NPOIHelper.GetCellText(cell, formatter, evaluator).Trim();
                        if (strName.Length == 0)
                        {
                            continue;
                        }
                        // A duplicate header name gets its 1-based column number appended. For
                        // example, two "Qty" headers in columns A and D become "Qty" and "Qty4".
                        if (dt.Columns.Contains(strName))
                        {
                            strName = strName + (cell.ColumnIndex + 1);
                        }
                        // Only columns with a non-blank header enter dictCol, so cells under blank
                        // headers are never read.
                        dictCol[cell.ColumnIndex] = dt.Columns.Add(strName, typeof(string));
                    }
                }
                // The data start moves past the header even when the header row is missing. In
                // that case the table has no columns, every row counts as empty, and no rows are
                // added.
                nFirstDataRow++;
            }
            else
            {
                // Without a header, the column count is the largest LastCellNum of any row. NPOI's
                // LastCellNum is one past the last cell index, so it equals the number of columns
                // up to that cell.
                int nMaxCol = 0;
                for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row != null && row.LastCellNum > nMaxCol)
                    {
                        nMaxCol = row.LastCellNum;
                    }
                }
                for (int c = 0; c < nMaxCol; c++)
                {
                    dictCol[c] = dt.Columns.Add("Column" + (c + 1), typeof(string));
                }
            }

            for (int r = nFirstDataRow; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null)
                {
                    continue;
                }
                DataRow dr = dt.NewRow();
                bool bHasValue = false;
                foreach (KeyValuePair<int, DataColumn> kv in dictCol)
                {
                    // GetCell returns null for absent cells, which GetCellText turns into "", so
                    // short rows fill the remaining columns with empty strings.
                    string strText = NPOIHelper.GetCellText(row.GetCell(kv.Key), formatter, evaluator);
                    dr[kv.Value] = strText;
                    // A row is kept only if some cell has non-whitespace text; the stored values
                    // themselves are not trimmed.
                    bHasValue = bHasValue || strText.Trim().Length > 0;
                }
                if (bHasValue)
                {
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }

        /// <summary>
        /// 读取第一个工作表中从 _nBeginRow 行（从 1 开始）起的各行，只取 _lstColName 中的列。
        /// 每行一个对象：属性名为 _lstColName 中的名字，值为单元格文本；"*ExcelRow" 为行号（从 1 开始）。
        /// 列名是列字母（如 "A"、"AB"）时直接按列取；否则在起始行的上一行（表头）中找同名（不区分大小写）的列。
        /// 所取的列都为空的行不读。
        /// </summary>
        public IList<BritezaObject> ReadExcelInfo(string _strFile, int _nBeginRow, List<string> _lstColName)
        {
            IWorkbook workbook = NPOIHelper.OpenWorkbook(_strFile);
            ISheet sheet = NPOIHelper.GetSheet(workbook, "");
            DataFormatter formatter = new DataFormatter();
            IFormulaEvaluator evaluator = workbook.GetCreationHelper().CreateFormulaEvaluator();
            // Converts the 1-based begin row to a 0-based index and clamps values below 1 to the
            // first row. The header is then looked up one row above, at nBeginIndex - 1.
            int nBeginIndex = Math.Max(_nBeginRow, 1) - 1;

            // 列名 -> 列下标（从 0 开始）
            IList<KeyValuePair<string, int>> lstCol = new List<KeyValuePair<string, int>>();
            // Distinct drops repeated names, so each property is read once.
            foreach (string strColName in _lstColName.Distinct())
            {
                int nCol;
                // Any name of one to three ASCII letters is taken as column letters, even if a
                // header cell has the same text. For example, "AB" becomes index 27.
                if (Regex.IsMatch(strColName ?? "", "^[A-Za-z]{1,3}$"))
                {
                    nCol = Letter2Number(strColName) - 1;
                }
                else
                {
                    // For a begin row of 1 the header index is -1, so every name that is not
                    // column letters fails here and throws.
                    nCol = _FindHeaderColumn(sheet, nBeginIndex - 1, strColName, formatter, evaluator);
                    if (nCol < 0)
                    {
                        // Here nBeginIndex equals the 1-based number of the header row.
                        throw new ITMException(emErrorCodeLevel.Normal, string.Format("Excel第{0}行（表头）中没有列【{1}】，请检查文件或配置!", nBeginIndex, strColName));
                    }
                }
                lstCol.Add(new KeyValuePair<string, int>(strColName, nCol));
            }

            IList<BritezaObject> lstRow = new List<BritezaObject>();
            for (int r = nBeginIndex; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null)
                {
                    continue;
                }
                BritezaObject obj = new BritezaObject();
                bool bHasValue = false;
                foreach (KeyValuePair<string, int> kv in lstCol)
                {
                    // Values are trimmed and every requested name is set, empty or not, so each
                    // returned object has the same set of properties.
                    string strText = NPOIHelper.GetCellText(row.GetCell(kv.Value), formatter, evaluator).Trim();
                    obj.SetPropVal(kv.Key, strText);
                    bHasValue = bHasValue || strText.Length > 0;
                }
                if (bHasValue)
                {
                    // Only rows that are kept get "*ExcelRow", the 1-based row number r + 1.
                    obj.SetPropVal("*ExcelRow", (r + 1).ToString());
                    lstRow.Add(obj);
                }
            }
            return lstRow;
        }

        /// <summary>
        /// 列字母转列号（从 1 开始）：先去掉数字，"C3" 为 3，"AB" 为 28；只有数字时按数字解析；无法解析为 0。
        /// </summary>
        public static int Letter2Number(string _strName)
        {
            if (string.IsNullOrEmpty(_strName))
            {
                return 0;
            }
            // Digits are removed first, so cell addresses like "C3" reduce to their letters.
            string result = Regex.Replace(_strName, "[0-9]", "").Trim().ToUpper();
            int sum = 0;
            if (result.Length == 0)
            {
                // With no letters left, the input was digits or whitespace only. TryParse leaves
                // sum at 0 when parsing fails, so "12" gives 12 and "  " gives 0.
                int.TryParse(_strName, out sum);
                return sum;
            }
            foreach (char ch in result)
            {
                if (ch < 'A' || ch > 'Z')
                {
                    // Any other character, such as '-', makes the whole name invalid and returns
                    // 0.
                    return 0;
                }
                // This is base 26 with A=1: for "AB", A gives 1, then B gives 1*26+2 = 28.
                sum = sum * 26 + (ch - 'A' + 1);
            }
            return sum;
        }

        /// <summary>
        /// Returns the 0-based index of the first header cell whose trimmed text equals the trimmed
        /// name, ignoring case in the current culture. It returns -1 when the row index is
        /// negative, the row is missing or no cell matches.
        /// </summary>
        private static int _FindHeaderColumn(ISheet _sheet, int _nHeaderRow, string _strName, DataFormatter _formatter, IFormulaEvaluator _evaluator)
        {
            IRow row = _nHeaderRow >= 0 ? _sheet.GetRow(_nHeaderRow) : null;
            if (row == null)
            {
                return -1;
            }
            foreach (ICell cell in row.Cells)
            {
                if (string.Equals(NPOIHelper.GetCellText(cell, _formatter, _evaluator).Trim(), (_strName ?? "").Trim(), StringComparison.CurrentCultureIgnoreCase))
                {
                    return cell.ColumnIndex;
                }
            }
            return -1;
        }
    }
}
