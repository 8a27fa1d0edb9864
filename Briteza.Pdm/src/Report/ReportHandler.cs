/*
 * Produces Excel reports from graphs. It validates the graph and loads the named report
 * configuration. It then gets a target file by copying the template either to a given path or to
 * one the user picks in a save dialog, and writes through ExcelReportHelper_NPOI. The single-graph
 * overload leaves the open, page, write and save steps to GraphExportExcel. The multi-graph
 * overload runs those steps itself, so several graphs share one workbook and one set of pages. A
 * cancelled dialog returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Integration.Office_NPOI;

namespace Briteza.Pdm.Report
{
    /// <summary>
    /// 报表输出：按 ReportCfg.xml 中的报表配置，把模板复制到用户选定的文件，再把图写进去（ExcelReportHelper_NPOI）。
    /// </summary>
    public class ReportHandler
    {
        /// <summary>
        /// 输出报表，返回写成的文件；用户取消保存时返回 ""。
        /// </summary>
        /// <param name="_jgraph">数据：第一个根节点下的子孙节点各为一行</param>
        /// <param name="_jobjTitle">标题可取值的附加对象（如BOM版本），可为 null</param>
        /// <param name="_strCfg">报表名</param>
        /// <param name="_strOutputFile">目标文件；为空时让用户选择</param>
        /// <param name="_strFileName">让用户选择时建议的文件名（不含扩展名）；为空时为“模板名_用户_日期”</param>
        public string ReportPrint(BritezaGraph _jgraph, BritezaObject _jobjTitle, string _strCfg, string _strOutputFile = "", string _strFileName = "")
        {
            // Checked before the configuration and file steps, so empty data never leads to a
            // dialog or an overwritten file.
            _CheckGraph(_jgraph);
            BritezaObject jobjReportCfg;
            IList<BritezaObject> lstJobjTitle;
            IList<BritezaObject> lstJobjColumn;
            _GetCfg(_strCfg, out jobjReportCfg, out lstJobjTitle, out lstJobjColumn);

            string strFile;
            if (!_PrepareFile(jobjReportCfg, _strOutputFile, _strFileName, out strFile))
            {
                return "";
            }
            // A single report always uses group 1, so its columns are not shifted.
            ExcelReportHelper_NPOI.GraphExportExcel(_jgraph, _jobjTitle, strFile, jobjReportCfg, lstJobjTitle, lstJobjColumn, 1, _IsExportColumn(jobjReportCfg));
            return strFile;
        }

        /// <summary>
        /// 几个图并排输出到同一个文件（如两个BOM版本的比较），返回写成的文件；用户取消保存时返回 ""。
        /// 每项为 { BritezaGraph 数据, BritezaObject 标题附加对象, string 报表名, int 第几组列(从1开始) }；文件按第一项的报表模板建立。
        /// </summary>
        public string ReportPrint(IList<IList<object>> _lstReport, string _strFileName)
        {
            if (_lstReport == null || _lstReport.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Normal, "需要导出的数据为空，请检查是否存在数据！");
            }
            IList<object[]> lstItem = new List<object[]>();
            foreach (IList<object> lstParam in _lstReport)
            {
                // Entries are positional. Fewer than four entries or a missing or non-string
                // report name aborts the whole call. A first entry that is not a graph becomes
                // null and is rejected by _CheckGraph.
                BritezaGraph jgraph = lstParam.Count > 0 ? lstParam[0] as BritezaGraph : null;
                string strCfg = lstParam.Count > 2 ? lstParam[2] as string : null;
                if (lstParam.Count < 4 || strCfg == null)
                {
                    throw new ITMException(emErrorCodeLevel.Normal, "报表参数不正确：每项应为{图, 标题对象, 报表名, 组号}！");
                }
                _CheckGraph(jgraph);
                BritezaObject jobjReportCfg;
                IList<BritezaObject> lstJobjTitle;
                IList<BritezaObject> lstJobjColumn;
                _GetCfg(strCfg, out jobjReportCfg, out lstJobjTitle, out lstJobjColumn);
                // A title entry of another type becomes null. The group number goes through
                // Convert.ToInt32, so a numeric string is accepted too.
                lstItem.Add(new object[] { jgraph, lstParam[1] as BritezaObject, jobjReportCfg, lstJobjTitle, lstJobjColumn, Convert.ToInt32(lstParam[3]) });
            }

            string strFile;
            // The file is created from the first item's template only, and only after every item
            // has passed validation.
            if (!_PrepareFile((BritezaObject)lstItem[0][2], "", _strFileName, out strFile))
            {
                return "";
            }
            IWorkbook workbook = NPOIHelper.OpenWorkbook(strFile);
            // Pages are prepared once, for the largest page count among all items and before any
            // writing. Every side then has a sheet for each of its pages, and the clones come from
            // the untouched template.
            int nPages = 1;
            foreach (object[] item in lstItem)
            {
                nPages = Math.Max(nPages, ExcelReportHelper_NPOI.GetPageCount((BritezaGraph)item[0], (BritezaObject)item[2]));
            }
            ExcelReportHelper_NPOI.PreparePages(workbook, nPages);
            // Items write in list order into the same workbook. An item with the same group number
            // as an earlier one writes over that item's cells.
            foreach (object[] item in lstItem)
            {
                BritezaObject jobjReportCfg = (BritezaObject)item[2];
                ExcelReportHelper_NPOI.ExportToWorkbook(workbook, (BritezaGraph)item[0], (BritezaObject)item[1], jobjReportCfg,
                    (IList<BritezaObject>)item[3], (IList<BritezaObject>)item[4], (int)item[5], _IsExportColumn(jobjReportCfg));
            }
            NPOIHelper.SaveWorkbook(workbook, strFile);
            return strFile;
        }

        /// <summary>
        /// 让用户选择报表文件，并把模板复制过去（覆盖）。用户取消时返回 false。
        /// 模板为模板目录下的 templatename；建议的文件名为 _strFileName，为空时为“模板名_用户_日期”，扩展名同模板。
        /// </summary>
        public static bool SelectXlsFile(BritezaObject _jobjReportCfg, out string _strXlsFile, string _strFileName)
        {
            _strXlsFile = string.Empty;
            string strTemplate = _GetTemplate(_jobjReportCfg);
            // The dialog's filter and default extension follow the template, so the saved file
            // keeps the template's format.
            string strExt = Path.GetExtension(strTemplate);

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = _GetSuggestName(strTemplate, _strFileName);
            dlg.Filter = string.Format("Excel文件(*{0})|*{0}", strExt);
            dlg.DefaultExt = strExt;
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            _strXlsFile = dlg.FileName;
            // Copying overwrites the chosen file; the graph is written into this copy afterwards.
            _CopyTemplate(strTemplate, _strXlsFile);
            return true;
        }

        private static void _CheckGraph(BritezaGraph _jgraph)
        {
            if (_jgraph == null || _jgraph.roots == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Normal, "需要导出的数据为空，请检查是否存在数据！");
            }
            if (_jgraph.roots[0].children == null || _jgraph.roots[0].children.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Normal, "至少有一条数据才可以导出！");
            }
        }

        private static void _GetCfg(string _strCfg, out BritezaObject _jobjReportCfg, out IList<BritezaObject> _lstJobjTitle, out IList<BritezaObject> _lstJobjColumn)
        {
            SingleReportCfg.GetInstance().GetCfg(_strCfg, out _jobjReportCfg, out _lstJobjTitle, out _lstJobjColumn);
            if (_jobjReportCfg == null)
            {
                throw new ITMException(emErrorCodeLevel.Normal, string.Format("未正确配置报表“{0}”，请检查“ReportCfg.xml”", _strCfg));
            }
        }

        /// <summary>
        /// 列标题：配置中没有设置（或为空）时写，只有明确为否时不写
        /// </summary>
        private static bool _IsExportColumn(BritezaObject _jobjReportCfg)
        {
            // Empty or unset means headers are written. Any set value is read as a boolean, e.g.
            // "false" suppresses them.
            string str = _jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.IsExportColumn);
            return string.IsNullOrEmpty(str) || _jobjReportCfg.GetBoolPropVal(SingleReportCfg.emXmlPropNameNode.IsExportColumn.ToString());
        }

        /// <summary>
        /// 目标文件：给定时直接把模板复制过去，否则让用户选择
        /// </summary>
        private static bool _PrepareFile(BritezaObject _jobjReportCfg, string _strOutputFile, string _strFileName, out string _strFile)
        {
            // Without an output path the user picks the file and may cancel. With a path the
            // template is copied there without asking.
            if (string.IsNullOrEmpty(_strOutputFile))
            {
                return SelectXlsFile(_jobjReportCfg, out _strFile, _strFileName);
            }
            _strFile = _strOutputFile;
            _CopyTemplate(_GetTemplate(_jobjReportCfg), _strFile);
            return true;
        }

        /// <summary>
        /// A missing configuration, a missing templatename and a template file absent from the
        /// template directory each throw. All three happen before any dialog or copy.
        /// </summary>
        private static string _GetTemplate(BritezaObject _jobjReportCfg)
        {
            if (_jobjReportCfg == null)
            {
                throw new ITMException(emErrorCodeLevel.Normal, "配置文件有误，请检查“ReportCfg.xml”！");
            }
            string strTemplateName = _jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.templatename);
            if (string.IsNullOrEmpty(strTemplateName))
            {
                throw new ITMException(emErrorCodeLevel.Normal, "配置文件中未设置模板文件，请检查“ReportCfg.xml”！");
            }
            // 模板须先存在：配置有误时不必让用户先选文件
            string strTemplate = Path.Combine(InnerSinglePathMgr.GetInstance().GetTemplatePath_App(), strTemplateName);
            if (!File.Exists(strTemplate))
            {
                throw new ITMException(emErrorCodeLevel.Normal, string.Format("模板文件【{0}】不存在！", strTemplate));
            }
            return strTemplate;
        }

        /// <summary>
        /// 建议的文件名，如模板 "Sales.xlsx" 为 "Sales_张三_2024-01-01.xlsx"
        /// </summary>
        private static string _GetSuggestName(string _strTemplate, string _strFileName)
        {
            string strExt = Path.GetExtension(_strTemplate);
            if (!string.IsNullOrEmpty(_strFileName))
            {
                // An explicit name gets the template's extension unless it already ends with it,
                // case-insensitive: for an .xlsx template "BOM" becomes "BOM.xlsx", and "BOM.xlsx"
                // stays as it is.
                return _strFileName.EndsWith(strExt, StringComparison.CurrentCultureIgnoreCase) ? _strFileName : _strFileName + strExt;
            }
            // Prefers the logged-in user object's name and falls back to the stored user string
            // when there is no user object.
            string strUser = BritezaBaseLoginInfo.m_objLoginUser != null ? BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name") : BritezaBaseLoginInfo.m_strUser;
            return string.Format("{0}_{1}_{2}{3}", Path.GetFileNameWithoutExtension(_strTemplate), strUser, DateTime.Now.ToString("yyyy-MM-dd"), strExt);
        }

        /// <summary>
        /// 模板复制到目标文件（覆盖）；目标被占用时报错
        /// </summary>
        private static void _CopyTemplate(string _strTemplate, string _strFile)
        {
            try
            {
                File.Copy(_strTemplate, _strFile, true);
            }
            catch (Exception)
            {
                // Every copy failure, whatever its cause, is reported as the target file being in
                // use.
                throw new ITMException(emErrorCodeLevel.Normal, string.Format("文件【{0}】可能被占用，无法覆盖！", _strFile));
            }
        }
    }
}
