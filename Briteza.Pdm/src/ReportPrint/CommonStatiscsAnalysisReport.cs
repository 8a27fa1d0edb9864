/*
 * Exports an UltraGrid to Excel in two steps that share only the file path. SelectXlsFile asks the
 * user for a save path and copies the template there. BritezaUltraGridOutputToExcel then opens
 * that file, appends a header row and one row per grid row after any existing content, and saves
 * it back. The export needs the file to exist already, so a caller should only run it after
 * SelectXlsFile returned true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.SecDevControl;
using Briteza.Integration.Office_NPOI;
using Infragistics.Win.UltraWinGrid;
using NPOI.SS.UserModel;

// 在 Briteza.Pdm 程序集中（需要 NPOI），命名空间与调用方一致
namespace Briteza.Base.ReportPrint
{
    /// <summary>
    /// 表格导出到 Excel：先按模板选定保存的文件（复制模板），再把表格的列标题和各行写入第一个工作表中已有内容之后。
    /// </summary>
    public class CommonStatiscsAnalysisReport
    {
        /// <summary>
        /// 让用户选择保存的文件（扩展名与模板相同），并把模板复制过去；取消时返回 false。
        /// </summary>
        public bool SelectXlsFile(string _strTemplateFile, ref string _strSaveFile)
        {
            // The extension comes from the template, so the dialog filter and the default name
            // keep the template's format, e.g. .xls or .xlsx.
            string ext = Path.GetExtension(_strTemplateFile);
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = string.Format("Excel文件(*{0})|*{0}", ext);
                dlg.DefaultExt = ext;
                // Suggested name is the template's base name, an underscore and a 14-digit
                // yyyyMMddHHmmss timestamp, e.g. "Report_" plus the timestamp plus ".xls".
                dlg.FileName = Path.GetFileNameWithoutExtension(_strTemplateFile) + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ext;
                // On cancel nothing is copied and _strSaveFile keeps whatever the caller passed
                // in.
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                _strSaveFile = dlg.FileName;
            }
            // Paths are compared in full and case-insensitively, so picking the template itself
            // skips the copy; copying a file onto itself would fail.
            if (!string.Equals(Path.GetFullPath(_strTemplateFile), Path.GetFullPath(_strSaveFile), StringComparison.OrdinalIgnoreCase))
            {
                // Overwrite is true, so an existing file at the chosen path is replaced by a fresh
                // copy of the template.
                File.Copy(_strTemplateFile, _strSaveFile, true);
            }
            return true;
        }

        /// <summary>
        /// 把表格写入 Excel 文件（须已存在，如 SelectXlsFile 复制的模板）：第一行为列标题，其后每行一条记录，
        /// 从第一个工作表已有内容的下一行开始。绑定对象列不导出。
        /// </summary>
        /// <param name="_bOnlyVisible">只导出未隐藏的列和行</param>
        public void BritezaUltraGridOutputToExcel(UltraGrid _grid, string _strFile, bool _bOnlyVisible)
        {
            IWorkbook workbook = NPOIHelper.OpenWorkbook(_strFile);
            ISheet sheet = NPOIHelper.GetSheet(workbook, "");
            // Only the top-level band's columns are taken, and their order in this list becomes
            // the Excel column index 0, 1, 2 and so on.
            List<UltraGridColumn> lstCol = _grid.DisplayLayout.Bands[0].Columns
                .Where(c => c.Key != XmlConfigReport.BindObjColumn && c.DataType != typeof(object) && (!_bOnlyVisible || !c.Hidden)).ToList();
            // An empty sheet and a sheet with one row both report LastRowNum 0, so
            // PhysicalNumberOfRows tells them apart. Example: template rows 0 to 3 put the header
            // at row 4 and data from row 5.
            int nRow = sheet.PhysicalNumberOfRows == 0 ? 0 : sheet.LastRowNum + 1;
            for (int i = 0; i < lstCol.Count; i++)
            {
                NPOIHelper.SetCellValue(NPOIHelper.GetOrCreateCell(sheet, nRow, i), lstCol[i].Header.Caption);
            }
            foreach (UltraGridRow row in _grid.Rows)
            {
                if (_bOnlyVisible && row.Hidden)
                {
                    continue;
                }
                // nRow grows only for exported rows, so skipped hidden rows leave no blank lines.
                nRow++;
                for (int i = 0; i < lstCol.Count; i++)
                {
                    // Writes the cell's display text, not its underlying value.
                    NPOIHelper.SetCellValue(NPOIHelper.GetOrCreateCell(sheet, nRow, i), row.Cells[lstCol[i]].Text);
                }
            }
            // Rows so far live in the in-memory workbook; this call stores them to _strFile.
            NPOIHelper.SaveWorkbook(workbook, _strFile);
        }
    }
}
