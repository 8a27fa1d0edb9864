/*
 * Small helpers over NPOI: they open a workbook from a file, pick a sheet, convert cells to
 * display text, and write values, cells and fill styles back. Failures are raised as ITMException
 * with a message naming the file or sheet. GetCellText and NumberText together decide how numbers
 * appear: cells with a format follow that format, and General cells go through NumberText.
 */
using System;
using System.Globalization;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using Briteza.Base.Global;

namespace Briteza.Integration.Office_NPOI
{
    /// <summary>
    /// 用 NPOI 读写 .xls/.xlsx 工作簿（不需要安装 Excel）。
    /// </summary>
    public static class NPOIHelper
    {
        /// <summary>
        /// 打开工作簿：整个文件读入内存后即关闭文件，所以之后可以写回同一文件；
        /// 以共享方式打开，文件正被 Excel 打开时也能读取。
        /// </summary>
        public static IWorkbook OpenWorkbook(string _strFile)
        {
            if (string.IsNullOrEmpty(_strFile) || !File.Exists(_strFile))
            {
                throw new ITMException(emErrorCodeLevel.Normal, string.Format("Excel文件不存在:{0}", _strFile));
            }
            try
            {
                // FileShare.ReadWrite lets the open succeed while another process has the file
                // open for writing. WorkbookFactory.Create decides from the content whether the
                // file is .xls or .xlsx.
                using (FileStream fs = new FileStream(_strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return WorkbookFactory.Create(fs);
                }
            }
            catch (ITMException)
            {
                // An ITMException passes through unchanged; any other failure, such as a corrupt
                // file or an unknown format, is wrapped with the file name.
                throw;
            }
            catch (Exception ex)
            {
                throw new ITMException(emErrorCodeLevel.Normal, string.Format("无法读取Excel文件【{0}】:{1}", _strFile, ex.Message));
            }
        }

        /// <summary>
        /// 保存工作簿到文件（覆盖）。文件被其他程序占用时报“被占用”。
        /// </summary>
        public static void SaveWorkbook(IWorkbook _workbook, string _strFile)
        {
            FileStream fs;
            try
            {
                // Only opening the stream is guarded. FileMode.Create truncates an existing file,
                // and exceptions thrown during Write propagate as they are.
                fs = new FileStream(_strFile, FileMode.Create, FileAccess.Write);
            }
            catch (Exception)
            {
                throw new ITMException(emErrorCodeLevel.Normal, string.Format("文件【{0}】可能被占用，无法覆盖！", _strFile));
            }
            using (fs)
            {
                _workbook.Write(fs, false);
            }
        }

        /// <summary>
        /// 按名称取工作表（不区分大小写）；名称为空时取第一个工作表。
        /// </summary>
        public static ISheet GetSheet(IWorkbook _workbook, string _strSheet)
        {
            // A workbook with no sheets is rejected up front so that GetSheetAt(0) below always
            // has a sheet to return.
            if (_workbook.NumberOfSheets == 0)
            {
                throw new ITMException(emErrorCodeLevel.Normal, "Excel文件中没有工作表！");
            }
            if (string.IsNullOrEmpty(_strSheet))
            {
                return _workbook.GetSheetAt(0);
            }
            for (int i = 0; i < _workbook.NumberOfSheets; i++)
            {
                // The first sheet whose name matches, ignoring case, is returned.
                if (string.Equals(_workbook.GetSheetName(i), _strSheet, StringComparison.CurrentCultureIgnoreCase))
                {
                    return _workbook.GetSheetAt(i);
                }
            }
            throw new ITMException(emErrorCodeLevel.Normal, string.Format("Excel文件中没有工作表【{0}】！", _strSheet));
        }

        /// <summary>
        /// 单元格的文本：日期和设了格式的数字按单元格格式显示；常规格式的数字给出完整数值（1234567890123 不会变成科学计数）；
        /// 公式取计算结果；空、错误值为 ""。
        /// </summary>
        public static string GetCellText(ICell _cell, DataFormatter _formatter, IFormulaEvaluator _evaluator)
        {
            if (_cell == null)
            {
                return "";
            }
            CellType type = _cell.CellType;
            // Formulas are evaluated first, so the text reflects the current inputs rather than
            // only the value Excel last saved.
            if (type == CellType.Formula)
            {
                try
                {
                    CellValue val = _evaluator.Evaluate(_cell);
                    switch (val.CellType)
                    {
                        case CellType.Numeric:
                            // Format index 0 is Excel's General format. Dates and any other format
                            // are rendered through DataFormatter, while General numbers go through
                            // NumberText to avoid scientific notation.
                            return DateUtil.IsCellDateFormatted(_cell) || _cell.CellStyle.DataFormat != 0
                                ? _formatter.FormatCellValue(_cell, _evaluator) : NumberText(val.NumberValue);
                        case CellType.String: return val.StringValue ?? "";
                        case CellType.Boolean: return val.BooleanValue ? "TRUE" : "FALSE";
                        default: return "";
                    }
                }
                catch (Exception)
                {
                    // 无法计算的公式（如引用外部文件）取 Excel 保存的结果
                    type = _cell.CachedFormulaResultType;
                }
            }
            // After a failed evaluation, type holds the cached result type, and the reads below
            // return the values stored in the file.
            switch (type)
            {
                case CellType.Numeric:
                    if (DateUtil.IsCellDateFormatted(_cell) || _cell.CellStyle.DataFormat != 0)
                    {
                        return _formatter.FormatCellValue(_cell);
                    }
                    return NumberText(_cell.NumericCellValue);
                case CellType.String:
                    return _cell.StringCellValue ?? "";
                case CellType.Boolean:
                    return _cell.BooleanCellValue ? "TRUE" : "FALSE";
                default:
                    return "";
            }
        }

        /// <summary>
        /// 数值的文本：3.0 为 "3"，0.1 为 "0.1"（按 15 位有效数字，去掉浮点误差）。
        /// </summary>
        public static string NumberText(double _d)
        {
            // In this range the double-to-decimal conversion keeps 15 significant digits, which
            // removes binary noise: 0.1+0.2 (0.30000000000000004) becomes "0.3". Zero and
            // magnitudes outside the range fall back to G15, so 1e20 gives "1E+20".
            if (Math.Abs(_d) < 1e15 && Math.Abs(_d) > 1e-15)
            {
                return ((decimal)_d).ToString(CultureInfo.InvariantCulture);
            }
            return _d.ToString("G15", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 取单元格，不存在时建立（行、列都从 0 开始）。
        /// </summary>
        public static ICell GetOrCreateCell(ISheet _sheet, int _nRow, int _nCol)
        {
            // Missing rows and cells are created on demand, so repeated calls for the same
            // position return the same cell.
            IRow row = _sheet.GetRow(_nRow) ?? _sheet.CreateRow(_nRow);
            return row.GetCell(_nCol) ?? row.CreateCell(_nCol);
        }

        /// <summary>
        /// 按地址（如 "B2"）取单元格，不存在时建立。
        /// </summary>
        public static ICell GetOrCreateCell(ISheet _sheet, string _strAddress)
        {
            // CellReference parses A1-style addresses into 0-based indices; for example, "B2"
            // gives row 1, column 1.
            CellReference cr = new CellReference(_strAddress.Trim());
            return GetOrCreateCell(_sheet, cr.Row, cr.Col);
        }

        /// <summary>
        /// 写入单元格：数值、布尔值按类型写入，null 清空，其余按文本写入。
        /// </summary>
        public static void SetCellValue(ICell _cell, object _objVal)
        {
            // DBNull is treated like null, so values taken from DataTable rows clear the cell.
            if (_objVal == null || _objVal == DBNull.Value)
            {
                _cell.SetBlank();
            }
            else if (_objVal is double || _objVal is int || _objVal is long || _objVal is decimal || _objVal is float)
            {
                _cell.SetCellValue(Convert.ToDouble(_objVal, CultureInfo.InvariantCulture));
            }
            else if (_objVal is bool)
            {
                _cell.SetCellValue((bool)_objVal);
            }
            else if (_objVal is DateTime)
            {
                // A DateTime is stored as an Excel date number; it displays as a date only if the
                // cell's style has a date format.
                _cell.SetCellValue((DateTime)_objVal);
            }
            else
            {
                _cell.SetCellValue(_objVal.ToString());
            }
        }

        /// <summary>
        /// 按颜色的填充样式：在原样式基础上加实心底色（.xlsx 用原色，.xls 用调色板中最接近的颜色）。
        /// </summary>
        public static ICellStyle CreateFillStyle(IWorkbook _workbook, ICellStyle _styleBase, System.Drawing.Color _color)
        {
            // Each call adds a new style to the workbook, copied from the base style when one is
            // given.
            ICellStyle style = _workbook.CreateCellStyle();
            if (_styleBase != null)
            {
                style.CloneStyleFrom(_styleBase);
            }
            style.FillPattern = FillPattern.SolidForeground;
            if (_workbook is XSSFWorkbook)
            {
                ((XSSFCellStyle)style).SetFillForegroundColor(new XSSFColor(new byte[] { _color.R, _color.G, _color.B }));
            }
            else if (_workbook is HSSFWorkbook)
            {
                // The .xls format uses an indexed palette, so the nearest palette color is used
                // instead of the exact RGB.
                NPOI.HSSF.Util.HSSFColor hc = ((HSSFWorkbook)_workbook).GetCustomPalette().FindSimilarColor(_color.R, _color.G, _color.B);
                style.FillForegroundColor = hc.Indexed;
            }
            return style;
        }
    }
}
