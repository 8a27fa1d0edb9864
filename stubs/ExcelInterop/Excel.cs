// Stand-in for Microsoft.Office.Interop.Excel (Excel through COM, a host that is not rebuilt): the called members, working on the workbook file through NPOI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Excel 应用。真实的 Excel 由 COM 建立（new Application() 或按 CLSID）；这里直接 new。
    /// </summary>
    public class Application
    {
        private readonly Workbooks m_workbooks = new Workbooks();

        public Workbooks Workbooks { get { return m_workbooks; } }

        /// <summary>退出：未关闭的工作簿不保存，全部丢弃</summary>
        public void Quit()
        {
            m_workbooks.m_lstOpen.Clear();
        }
    }

    public class Workbooks
    {
        internal readonly List<Workbook> m_lstOpen = new List<Workbook>();

        /// <summary>打开工作簿文件（.xls/.xlsx），整个读入内存</summary>
        public Workbook Open(string Filename)
        {
            IWorkbook workbook;
            using (FileStream fs = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                workbook = WorkbookFactory.Create(fs);
            }
            Workbook wb = new Workbook(this, workbook, Filename);
            m_lstOpen.Add(wb);
            return wb;
        }

        public int Count { get { return m_lstOpen.Count; } }
    }

    public class Workbook
    {
        private readonly Workbooks m_owner;
        internal readonly IWorkbook m_workbook;
        private readonly string m_strFile;

        internal Workbook(Workbooks _owner, IWorkbook _workbook, string _strFile)
        {
            m_owner = _owner;
            m_workbook = _workbook;
            m_strFile = _strFile;
        }

        public Sheets Sheets { get { return new Sheets(this); } }

        public string FullName { get { return m_strFile; } }

        /// <summary>保存回打开的文件</summary>
        public void Save()
        {
            using (FileStream fs = new FileStream(m_strFile, FileMode.Create, FileAccess.Write))
            {
                m_workbook.Write(fs, false);
            }
        }

        /// <summary>关闭；SaveChanges 为 true 时先保存</summary>
        public void Close(object SaveChanges = null)
        {
            // Without SaveChanges the workbook is closed unsaved and with no prompt; real Excel
            // asks the user about unsaved changes unless alerts are turned off.
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                Save();
            }
            m_owner.m_lstOpen.Remove(this);
        }
    }

    /// <summary>工作表集合，下标从 1 开始，也可按名称</summary>
    public class Sheets
    {
        private readonly Workbook m_wb;

        internal Sheets(Workbook _wb) { m_wb = _wb; }

        public int Count { get { return m_wb.m_workbook.NumberOfSheets; } }

        public Worksheet this[object Index]
        {
            get
            {
                string strName = Index as string;
                int nIndex = strName != null ? m_wb.m_workbook.GetSheetIndex(strName) : Convert.ToInt32(Index) - 1;
                if (nIndex < 0 || nIndex >= Count)
                {
                    // A missing sheet throws ArgumentOutOfRangeException here; real Excel raises a
                    // COMException.
                    throw new ArgumentOutOfRangeException("Index", "工作表不存在:" + Index);
                }
                return new Worksheet(m_wb, m_wb.m_workbook.GetSheetAt(nIndex));
            }
        }
    }

    public class Worksheet
    {
        private readonly Workbook m_wb;
        internal readonly ISheet m_sheet;

        internal Worksheet(Workbook _wb, ISheet _sheet)
        {
            m_wb = _wb;
            m_sheet = _sheet;
        }

        public string Name
        {
            get { return m_sheet.SheetName; }
            set { m_wb.m_workbook.SetSheetName(_Index, value); }
        }

        private int _Index { get { return m_wb.m_workbook.GetSheetIndex(m_sheet); } }

        /// <summary>下一个工作表，最后一个时为 null</summary>
        public Worksheet Next
        {
            get
            {
                int nNext = _Index + 1;
                return nNext < m_wb.m_workbook.NumberOfSheets ? new Worksheet(m_wb, m_wb.m_workbook.GetSheetAt(nNext)) : null;
            }
        }

        /// <summary>复制本工作表，放在 Before 之前，或（Before 不是工作表时）放在 After 之后</summary>
        public void Copy(object Before = null, object After = null)
        {
            IWorkbook workbook = m_wb.m_workbook;
            ISheet sheetNew = workbook.CloneSheet(_Index);
            Worksheet wsBefore = Before as Worksheet;
            Worksheet wsAfter = After as Worksheet;
            int nPos;
            if (wsBefore != null)
            {
                nPos = workbook.GetSheetIndex(wsBefore.m_sheet);
            }
            else if (wsAfter != null)
            {
                nPos = workbook.GetSheetIndex(wsAfter.m_sheet) + 1;
            }
            else
            {
                // With neither Before nor After, the copy stays at the end of this workbook; real
                // Excel puts it into a new workbook.
                nPos = workbook.NumberOfSheets - 1;
            }
            workbook.SetSheetOrder(sheetNew.SheetName, nPos);
        }

        /// <summary>全部单元格：Cells[行, 列]（从 1 开始）</summary>
        public Range Cells { get { return new Range(m_sheet, -1, -1); } }

        /// <summary>按地址取单元格：Range["B2"]</summary>
        public Range Range { get { return new Range(m_sheet, -1, -1); } }

        public Range get_Range(object Cell1, object Cell2 = null)
        {
            // Cell2 is ignored, so at most one cell comes back; real Excel returns the whole range
            // spanning Cell1 to Cell2.
            return Range[Cell1];
        }
    }

    /// <summary>
    /// 单元格区域。这里只有两种：整张表（用下标取单元格）和单个单元格（读写 Value/Value2）。
    /// </summary>
    public class Range
    {
        private readonly ISheet m_sheet;
        private readonly int m_nRow;
        private readonly int m_nCol;

        internal Range(ISheet _sheet, int _nRow, int _nCol)
        {
            m_sheet = _sheet;
            m_nRow = _nRow;
            m_nCol = _nCol;
        }

        /// <summary>[行, 列]（从 1 开始，列也可为列字母）或 ["B2"]</summary>
        public Range this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                string strRow = RowIndex as string;
                if (ColumnIndex == null && strRow != null)
                {
                    CellReference cr = new CellReference(strRow.Trim());
                    return new Range(m_sheet, cr.Row, cr.Col);
                }
                string strCol = ColumnIndex as string;
                int nCol = strCol != null ? CellReference.ConvertColStringToIndex(strCol) : Convert.ToInt32(ColumnIndex) - 1;
                return new Range(m_sheet, Convert.ToInt32(RowIndex) - 1, nCol);
            }
        }

        public int Row { get { return m_nRow + 1; } }

        public int Column { get { return m_nCol + 1; } }

        /// <summary>
        /// 单元格的值：数值为 double，文本为 string，布尔为 bool，空为 null。
        /// 写入时数值、布尔、日期按类型写，以 "=" 开头的文本为公式，其余为文本。
        /// </summary>
        public object Value2
        {
            get
            {
                ICell cell = _GetCell(false);
                if (cell == null)
                {
                    return null;
                }
                CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
                switch (type)
                {
                    case CellType.Numeric: return cell.NumericCellValue;
                    case CellType.String: return cell.StringCellValue;
                    case CellType.Boolean: return cell.BooleanCellValue;
                    // Error cells give null here; real Excel returns an Int32 error code for them.
                    default: return null;
                }
            }
            set
            {
                ICell cell = _GetCell(true);
                string str = value as string;
                if (value == null || value == DBNull.Value)
                {
                    cell.SetBlank();
                }
                else if (str != null && str.StartsWith("=") && str.Length > 1)
                {
                    cell.SetCellFormula(str.Substring(1));
                }
                else if (value is bool)
                {
                    cell.SetCellValue((bool)value);
                }
                else if (value is DateTime)
                {
                    cell.SetCellValue((DateTime)value);
                }
                else if (value is double || value is int || value is long || value is decimal || value is float || value is short)
                {
                    cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                }
                else
                {
                    cell.SetCellValue(value.ToString());
                }
            }
        }

        public object Value
        {
            // Value is just Value2 here, so date cells read as numbers; real Excel returns a
            // DateTime from Value for date-formatted cells.
            get { return Value2; }
            set { Value2 = value; }
        }

        private ICell _GetCell(bool _bCreate)
        {
            if (m_nRow < 0 || m_nCol < 0)
            {
                // Reading or writing a value on the whole-sheet range throws here, whereas real
                // Excel reads a multi-cell range as a two-dimensional array.
                throw new InvalidOperationException("区域不是单个单元格");
            }
            IRow row = m_sheet.GetRow(m_nRow);
            if (row == null)
            {
                if (!_bCreate)
                {
                    return null;
                }
                row = m_sheet.CreateRow(m_nRow);
            }
            ICell cell = row.GetCell(m_nCol);
            return cell == null && _bCreate ? row.CreateCell(m_nCol) : cell;
        }
    }
}
