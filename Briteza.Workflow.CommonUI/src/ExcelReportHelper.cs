/*
 * Fills an existing Excel workbook with the rows of a BritezaGraph, guided by a report config
 * object plus title and column config lists. GraphExportExcel checks the input, reads the begin
 * row, page size, counter type and two export switches from the report config, and passes them to
 * _GraphExportExcel. That method creates an Excel instance through COM, opens the file, writes the
 * title, the optional column headers and then the data, and saves and closes the workbook before
 * quitting Excel. _InputData builds the node list, copies the first sheet so each page of rows has
 * its own sheet, and picks the addition or tree path; both write nodes one row at a time and move
 * to the next sheet when a page is full. _GetValFormatByDataType turns a raw value into cell
 * content by a data type string.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Reflection;
using System.Data;

using Briteza.Base.DataHandler;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;

namespace Briteza.Workflow.CommonUI
{
    internal partial class ExcelReportHelper
    {
        /// <summary>
        /// 图表通过Excel输出
        /// </summary>
        /// <param name="_jgraph">图表对象</param>
        /// <param name="_strTargetFilePath"></param>
        public static void GraphExportExcel(BritezaGraph _jgraph, string _strTargetFilePath,BritezaObject _jobjReportCfg,IList<BritezaObject> _lstJobjTitleCfg,IList<BritezaObject> _lstJobjColumnCfg)
        {
            // The graph must have a first root with at least one child, because the writers below
            // start from roots[0].
            if (_jgraph == null || _jgraph.roots.Count <= 0 || _jgraph.roots[0].children.Count <= 0)
            {
                throw new ITMException(emErrorCodeLevel.Normal, "至少有一条记录，才可以输出！请检查是否选择了数据，或数据不满足过滤条件！");
            }
            if (_jobjReportCfg == null)
            {
                throw new ITMException(emErrorCodeLevel.Normal, "报表配置不正确，请检查配置文件“ReportCfg.xml”");
            }

            int nBeginRow = 0;
            int.TryParse(_jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.beginrow),out nBeginRow);
            // Rows before row 2 are never used for data, so a missing, unparsable or small
            // beginrow becomes 2, while a beginrow of 5 stays 5.
            nBeginRow = nBeginRow<2?2:nBeginRow;

            int nCounterType = 0;//emCounterType.Addition;
            // A missing or unparsable counterType leaves 0; the value is later compared with the
            // Addition and Tree members to pick the row writer.
            int.TryParse(_jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.counterType), out nCounterType);

            int nPageRows = 0;
            // A pageRows of 0 or less, including a missing value, turns paging off so all rows go
            // to one sheet.
            int.TryParse(_jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.pageRows), out nPageRows);
            string strIsExportColumn = _jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.IsExportColumn);
            // Column headers are exported when the setting is empty or converts to true.
            bool bIsExportColumn = string.IsNullOrEmpty(strIsExportColumn) || CommonFunction.ConvertToBool(strIsExportColumn);
            bool bIsExportRoot = CommonFunction.ConvertToBool(_jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.IsExportRoot));
            _GraphExportExcel(_jgraph, _strTargetFilePath, nBeginRow, nPageRows,nCounterType , bIsExportColumn, bIsExportRoot, _lstJobjTitleCfg, _lstJobjColumnCfg);
        }

        /// <summary>
        /// 图表通过Excel输出
        /// </summary>
        /// <param name="_jgraph">图表对象</param>
        /// <param name="_strFilePath">目标文件</param>
        private static void _GraphExportExcel(BritezaGraph _jgraph, string _strFilePath, int _nBeginRow, int _nPageRow, int _nCounterType, bool _bIsExportColumn, bool _bIsExportRoot, IList<BritezaObject> _lstJobjTitleCfg, IList<BritezaObject> _lstJobjColumnCfg)
        {
            BritezaGraphNode jnodeRootRoot = _jgraph.roots[0];

            WaitHelper waitHelper = new WaitHelper();
            waitHelper.ResetMsg("请稍候，正在输出到Excel...");
            waitHelper.SetMin(0);
            waitHelper.SetPos(0);
            try
            {
                // The COM class is created from its CLSID and cast to the Excel Application
                // interface; a null instance is turned into an exception.
                Type officeType = Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046"));
                // 启动Excel服务器
                Microsoft.Office.Interop.Excel.Application tempExcel = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(officeType);
             
                if (tempExcel == null)
                {
                    throw new Exception("启动excel失败!");
                }

                try
                {
                    // Each workbook step is inside nested finally blocks, so the workbook is
                    // closed and Excel is quit even when writing fails.
                    Microsoft.Office.Interop.Excel.Workbook oWB = tempExcel.Workbooks.Open(_strFilePath);

                    try
                    {
                        // Title and headers are written before the data, because _InputData copies
                        // the first sheet for extra pages and the copies take whatever that sheet
                        // holds at that point.
                        _InputTitle(oWB, jnodeRootRoot, _lstJobjTitleCfg);
                        if (_bIsExportColumn)
                        {
                            _InputColumn(oWB, _nBeginRow, _lstJobjColumnCfg);
                        }
                        _InputData(oWB, _jgraph,_nBeginRow, _nPageRow, _nCounterType, _bIsExportRoot, _lstJobjColumnCfg, waitHelper);

                        oWB.Save();
                    }
                    finally
                    {
                        // Close(true) runs after the explicit Save, so changes are also saved when
                        // an exception skips Save.
                        oWB.Close(true);
                        oWB = null;
                    }
                }
                finally
                {
                    tempExcel.Quit();
                    tempExcel = null;
                }
            
            }
            catch
            {
                waitHelper.Finish();
                throw;
            }
            finally
            {
                waitHelper.Finish();
            }
        }

        private static void _InputData(Microsoft.Office.Interop.Excel.Workbook _workbook, BritezaGraph _jgraph, int _nBeginRow,int _nPageRows, int _nCounterType, bool _bIsExportRoot, IList<BritezaObject> _lstJobjColumnCfg, WaitHelper _waitHelper)
        {
            // Sheet 1 of the workbook is the template sheet that receives the first page and is
            // copied for later pages.
            Microsoft.Office.Interop.Excel.Worksheet tempSheet = (_workbook.Sheets)[1] as Microsoft.Office.Interop.Excel.Worksheet;


            BritezaGraphNode jnodeRootRoot = null;
            // Without IsExportRoot, the node list comes from roots[0] itself; with it, roots[0] is
            // added as a child of a new wrapper node, so roots[0] becomes one of the exported
            // nodes.
            if (!_bIsExportRoot)
            {
                jnodeRootRoot = _jgraph.roots[0];
            }
            else
            {
                jnodeRootRoot = new BritezaGraphNode(_jgraph.roots[0]);
                jnodeRootRoot.children.Add(_jgraph.roots[0]);
            }

            IList<BritezaGraphNode> lstJnodeAll = jnodeRootRoot.GetAllChildNodes();
            // The progress maximum is the node count, and each written row steps it once.
            _waitHelper.SetMax(lstJnodeAll.Count);

            if (_nPageRows > 0 && lstJnodeAll.Count > _nPageRows)
            {
                double tempCec = lstJnodeAll.Count;
                double tempPage = _nPageRows;
                // One more sheet is needed per extra page; for example 250 nodes with 100 rows per
                // page give ceil(2.5) - 1 = 2 added sheets.
                int nAdditionSheet = (int)Math.Ceiling(tempCec / tempPage) - 1;

                for (int i = 0; i < nAdditionSheet; i++)
                {
                    Microsoft.Office.Interop.Excel.Worksheet sheetNext = tempSheet;
                    // Walking i steps from the first sheet finds the last copy made so far, so
                    // each new copy goes after it and the copies stay in order after the first
                    // sheet.
                    for (int j = 0; j < i; j++)
                    {
                        sheetNext = sheetNext.Next;
                    }
                    tempSheet.Copy(Type.Missing, sheetNext);
                }
            }

            IList<Microsoft.Office.Interop.Excel.Worksheet> lstSheet = new List<Microsoft.Office.Interop.Excel.Worksheet>();
            Microsoft.Office.Interop.Excel.Worksheet sheetFirst = tempSheet;
            lstSheet.Add(sheetFirst);

            // A counter type that matches neither Addition nor Tree writes no data rows.
            if (_nCounterType == (int)SingleReportCfg.emCounterType.Addition)
            {
                _InputDataCounterAsAddition(sheetFirst, _nBeginRow, _nPageRows, lstJnodeAll, _lstJobjColumnCfg,ref lstSheet, _waitHelper, _nCounterType);
            }
            else if (_nCounterType == (int)SingleReportCfg.emCounterType.Tree)
            {
                _InputDataCounterAsTree(sheetFirst, _nBeginRow, _nPageRows, jnodeRootRoot, _lstJobjColumnCfg,ref lstSheet, _waitHelper, _nCounterType);
            }
            
        }

        private static void _InputDataCounterAsAddition(Microsoft.Office.Interop.Excel.Worksheet _sheetWrite, int _nBeginRow, int _nPageRows, IList<BritezaGraphNode> _lstJnode, IList<BritezaObject> _lstJobjColumnCfg, ref IList<Microsoft.Office.Interop.Excel.Worksheet> _lstSheet, WaitHelper _waitHelper, int _nCounterType)
        {
            // iCurRow starts at -1 so the first node lands on page row 0; nSheetNameNo counts the
            // sheets already filled.
            int iCurRow = -1;
            int nSheetNameNo = 0;
            for (int i = 0; i < _lstJnode.Count; i++)
            {
                // The row index grows until it reaches pageRows - 1; the next node then moves to
                // the following sheet and starts again at row 0. With 100 rows per page, node 100
                // goes to row 0 of the second sheet.
                if (_nPageRows <= 0 || iCurRow < _nPageRows - 1)
                {
                    iCurRow++;
                }
                else
                {
                    //sheet切换          
                    _sheetWrite = _sheetWrite.Next as Microsoft.Office.Interop.Excel.Worksheet;
                    _lstSheet.Add(_sheetWrite);
                    iCurRow = 0;
                    nSheetNameNo++;
                }
                // The page start index is the number of nodes on earlier sheets, such as 100 for
                // the second sheet at 100 rows per page, and 0 when paging is off.
                int nCurPageStartIndex = nSheetNameNo * _nPageRows;
                _InputRow(_sheetWrite, _nBeginRow, iCurRow, nCurPageStartIndex, _lstJnode[i], _lstJobjColumnCfg, _nCounterType);  //写入数据
                _waitHelper.StepIt();
            }
        }
        
        /// <summary>
        /// Writes one node by passing it and the row position to _InputCell once for each column
        /// config, in list order.
        /// </summary>
        private static void _InputRow(Microsoft.Office.Interop.Excel.Worksheet _sheetWrite, int _nBeginRow, int _iCurRow, int _nPageStartIndex, BritezaGraphNode _britezaGraphNode, IList<BritezaObject> _lstJobjColumnCfg, int _nCounterType)
        {
            foreach (BritezaObject jobjColumn in _lstJobjColumnCfg)
            {
                _InputCell(_sheetWrite, _nBeginRow, _iCurRow, _nPageStartIndex, _britezaGraphNode, jobjColumn, _nCounterType);
            }
        }

        private static void _InputDataCounterAsTree(Microsoft.Office.Interop.Excel.Worksheet _sheetWrite, int _nBeginRow, int _nPageRows, BritezaGraphNode _jnodeRoot, IList<BritezaObject> _lstJobjColumnCfg, ref IList<Microsoft.Office.Interop.Excel.Worksheet> _lstSheet, WaitHelper _waitHelper, int _nCounterType)
        {
            int iCurRow = -1;
            int nSheetNameNo = 0;
            IList<BritezaGraphNode> lstJnode = new List<BritezaGraphNode>();
            // A root with no children writes nothing and the sheet list stays as it was.
            if (_jnodeRoot.children.Count == 0)
            {
                return;
            }

            // Each top-level child gets a "*treeIndex" of 1, 2, 3 and so on, by position.
            for (int i = 0; i < _jnodeRoot.children.Count; i++)
            {
                _jnodeRoot.children[i].entity.SetPropVal("*treeIndex", (i + 1).ToString());
                lstJnode.Add(_jnodeRoot.children[i]);
            }
            for (int i = 0; i < lstJnode.Count; i++)
            {
                if (lstJnode[i].children != null)
                {
                    int nIndex = 0;
                    // Each node's children are inserted right after it, and the outer loop then
                    // reaches them, so the list ends in depth-first order. For example children A,
                    // B, with A holding A1 and A2, become A, A1, A2, B with indexes 1, 1.1, 1.2,
                    // 2.
                    lstJnode[i].children.ForEach((o) =>
                    {
                        nIndex++;
                        o.entity.SetPropVal("*treeIndex", _GetTreeIndex(lstJnode[i].entity.GetPropVal("*treeIndex"), nIndex));
                        // nIndex counts this node's children, so i + nIndex places each child
                        // after the siblings already inserted.
                        lstJnode.Insert(i + nIndex, o);
                    }
                    );
                }
            }

            // The paging here works as in _InputDataCounterAsAddition, but over the depth-first
            // list with tree indexes.
            for (int i = 0; i < lstJnode.Count; i++)
            {
                if (_nPageRows <= 0 || iCurRow < _nPageRows - 1)
                {
                    iCurRow++;
                }
                else
                {
                    //sheet切换          
                    _sheetWrite = _sheetWrite.Next as Microsoft.Office.Interop.Excel.Worksheet;
                    _lstSheet.Add(_sheetWrite);
                    iCurRow = 0;
                    nSheetNameNo++;
                }
                int nCurPageStartIndex = nSheetNameNo * _nPageRows;
                _InputRow(_sheetWrite, _nBeginRow, iCurRow, nCurPageStartIndex, lstJnode[i], _lstJobjColumnCfg, _nCounterType);  //写入数据
                _waitHelper.StepIt();
            }
        }

        /// <summary>
        /// Builds a child's dotted index from its parent's index; for example parent "1.2" and
        /// position 3 give "1.2.3", and an empty parent index gives just "3".
        /// </summary>
        private static string _GetTreeIndex(string _strIndex, int _nIndex)
        {
            if (string.IsNullOrEmpty(_strIndex))
            {
                return _nIndex.ToString();
            }
            else 
            {
                return string.Format("{0}.{1}", _strIndex, _nIndex);
            }
        }

        /// <summary>
        /// Every branch uses _strExtraFlag as a mapping, number format or formula spec depending on
        /// the data type; types that match no branch return the value unchanged.
        /// </summary>
        private static object _GetValFormatByDataType(object _objVal, string _strdataType, string _strExtraFlag,string _strDefaultValue,int _iRowIndex=1)
        {
            if (string.Equals(_strdataType,"System.DateTime",StringComparison.CurrentCultureIgnoreCase))
            {
                if (_objVal != null)
                {
                   DateTime dt;
                   // The parsed date is only used as a check; a value that parses is returned in
                   // its original form, and one that doesn't becomes DBNull.
                   if (!DateTime.TryParse(_objVal.ToString(),out dt))
                   {
                       _objVal = DBNull.Value;
                   }
                }
                else
                {
                    _objVal = DBNull.Value;
                }

                // Null or unparsable dates take the default value when one is set.
                if (_objVal == DBNull.Value && !string.IsNullOrEmpty(_strDefaultValue))
                {
                    _objVal = _strDefaultValue;
                }
            }
            else if (string.Equals(_strdataType, "System.String", StringComparison.CurrentCultureIgnoreCase) && _strExtraFlag.Length > 0 && _objVal != null)
            {
                string strSource=_objVal.ToString();
                // Full-width semicolons and colons are normalized so the flag may be written
                // either way, for example "Y:yes;N:no".
                _strExtraFlag = _strExtraFlag.Replace('；', ';').Replace('：', ':');
                string[] lstOption = _strExtraFlag.Split(new char[] { ';'});
                Dictionary<string, string> dic = new Dictionary<string, string>();
                if (lstOption.Length > 0)
                {
                    foreach (string strKV in lstOption)
                    {
                        string[] lstKV = strKV.Split(new char[] { ':' });
                        if (lstKV.Length == 2)
                        {
                            // Keys are lowercased and the first pair for a key wins, so the match
                            // below ignores case: a value "y" becomes "yes".
                            if (!dic.ContainsKey(lstKV[0].ToLower()))
                            {
                                dic.Add(lstKV[0].ToLower(), lstKV[1]);
                            }
                            
                        }
                    }
                }
                // A value with no matching key is kept as is.
                if (dic.ContainsKey(strSource.ToLower()))
                {
                    _objVal = dic[strSource.ToLower()];
                }

                // An empty result after mapping is replaced by the default value when one is set.
                if (string.IsNullOrEmpty(_objVal as string) && !string.IsNullOrEmpty(_strDefaultValue))
                {
                    _objVal = _strDefaultValue;
                }
            }
            else if (string.Equals(_strdataType, "System.Double", StringComparison.CurrentCultureIgnoreCase))
            {
                string strVal = _objVal == null ? null : _objVal.ToString();
                // A null or blank number returns the default value directly, which may itself be
                // null or empty.
                if (_objVal == null || string.IsNullOrWhiteSpace(strVal))
                {
                    return _strDefaultValue;
                }
                // With a format flag such as "0.00", a parsable value like 3.14159 becomes the
                // string "3.14"; unparsable text is left unchanged.
                if (_strExtraFlag.Length > 0)
                {
                    double d;
                    if (double.TryParse(strVal, out d))
                    {
                        _objVal = d.ToString(_strExtraFlag);
                    }
                }
            }
            else if (string.Equals(_strdataType, "System.Int64", StringComparison.CurrentCultureIgnoreCase))
            {
                string strVal = _objVal == null ? null : _objVal.ToString();
                if (_objVal == null || string.IsNullOrWhiteSpace(strVal))
                {
                    return _strDefaultValue;
                }
                if (_strExtraFlag.Length > 0)
                {
                    long nVal;
                    if (long.TryParse(strVal, out nVal))
                    {
                        _objVal = nVal.ToString(_strExtraFlag);
                    }
                }
            }
            else if (string.Equals(_strdataType, "System.Boolean", StringComparison.CurrentCultureIgnoreCase))
            {
                // Any value is converted to its string form and then to a bool through
                // CommonFunction.ConvertToBool.
                string nVal = Convert.ToString(_objVal);
                bool bl = CommonFunction.ConvertToBool(nVal);
                _objVal = bl;
            }
            else if (_strdataType.Contains("公式"))
            {
                // The formula spec is split on '_': the first part is a format template and each
                // later part is a column to which the row number is appended.
                string[] lstArr = _strExtraFlag.Split(new char[] { '_' });
                if (lstArr.Length < 1)
                {
                    return _strDefaultValue;
                }
                // A spec with no '_' is used as a fixed formula.
                if (lstArr.Length == 1)
                {
                    _objVal = lstArr[0];
                }
                else
                {
                    string strTemplate = lstArr[0];
                    // For example "=SUM({0}:{1})_B_D" with row 5 gives parameters B5 and D5 and
                    // the formula "=SUM(B5:D5)".
                    string[] strParam = lstArr.Skip(1).Select(o => o + _iRowIndex).ToArray();       //根据行号生成公式
                    object[] strParam2 = strParam as object[];
                    _objVal = string.Format(strTemplate, strParam2);
                }
            }

            return _objVal;
        }
    }
}
