/*
 * Fills an Excel workbook, copied from a report template, with the rows of a graph according to a
 * report configuration. GraphExportExcel opens the file, asks GetPageCount how many sheets the
 * rows need, has PreparePages clone the template sheet, writes everything through ExportToWorkbook
 * and saves. Callers that combine several graphs run these three internal steps themselves. Rows
 * come from _GetRows and raw values from _GetSourceVal. _FormatVal converts each value and may
 * give the cell a new number or date style through _SetDataFormat. Fill and format styles are
 * cached, so equal combinations reuse one workbook style.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using NPOI.SS.UserModel;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Integration.Office;
using Briteza.Integration.Office_NPOI;

namespace Briteza.Pdm.Report
{
    /// <summary>
    /// 把图按报表配置写入由模板复制来的 Excel 文件（NPOI）。模板约定：
    /// - 第一个工作表是报表页；标题、列标题、数据都写在这里，模板中的其他内容（表头文字、格式、合并单元格）保留。
    /// - 标题（Titles）：每项按 cellName（如 "B2"）写一个值，取自根节点（或 className 指定的对象，见 _GetSourceVal）。
    /// - 列（Columns）：每项按 colName（列字母）写一列；列标题（DisplayName）写在数据起始行的上一行，
    ///   数据从 beginrow 行（从 1 开始，至少 2）起每个节点一行。propName 为 "*index" 的列写序号（counterType：0 为 1、2、3...，1 为 1、1.1、1.2...）。
    /// - 模板中数据起始行各列的样式用作全部数据行的样式；节点对象有 "*color"（ARGB 整数，非 0）时该行填上这个底色。
    /// - pageRows 大于 0 时每页（工作表）最多这么多行，超出的行写入复制出的第一个工作表，每页都写标题和列标题。
    /// - 第 n 组（_nSide，从 1 开始）的各列向右平移 (n-1)×配置中最大列号，用于把两个图并排输出到同一页。
    /// 行取自第一个根节点的全部子孙节点（先根顺序）；IsExportRoot 为真时根节点本身也输出一行。
    /// </summary>
    public static class ExcelReportHelper_NPOI
    {
        /// <summary>
        /// 图输出到 Excel 文件（文件须已存在，通常是复制来的模板）。
        /// </summary>
        /// <param name="_jgraph">数据</param>
        /// <param name="_jobjTitle">标题可取值的附加对象（标题项 className 等于它的类名时取它的属性），可为 null</param>
        /// <param name="_strFilePath">目标文件</param>
        /// <param name="_jobjReportCfg">报表配置</param>
        /// <param name="_lstJobjTitleCfg">标题配置</param>
        /// <param name="_lstJobjColumnCfg">列配置</param>
        /// <param name="_nSide">第几组列（从 1 开始）</param>
        /// <param name="_bIsExportColumn">是否写列标题</param>
        public static void GraphExportExcel(BritezaGraph _jgraph, BritezaObject _jobjTitle, string _strFilePath, BritezaObject _jobjReportCfg,
            IList<BritezaObject> _lstJobjTitleCfg, IList<BritezaObject> _lstJobjColumnCfg, int _nSide, bool _bIsExportColumn)
        {
            IWorkbook workbook = NPOIHelper.OpenWorkbook(_strFilePath);
            // Pages must be cloned before any value is written; otherwise the copies would carry
            // the first page's data.
            PreparePages(workbook, GetPageCount(_jgraph, _jobjReportCfg));
            ExportToWorkbook(workbook, _jgraph, _jobjTitle, _jobjReportCfg, _lstJobjTitleCfg, _lstJobjColumnCfg, _nSide, _bIsExportColumn);
            NPOIHelper.SaveWorkbook(workbook, _strFilePath);
        }

        /// <summary>
        /// 该图按配置要占几页（工作表）
        /// </summary>
        internal static int GetPageCount(BritezaGraph _jgraph, BritezaObject _jobjReportCfg)
        {
            // Throws unless the first root has children, so the row count below is at least one.
            _CheckParam(_jgraph, _jobjReportCfg);
            int nPageRows = _jobjReportCfg.GetIntPropVal(SingleReportCfg.emXmlPropNameNode.pageRows.ToString());
            int nCount = _GetRows(_jgraph, _jobjReportCfg).Count;
            // Ceiling division: 45 rows with pageRows 20 gives (45 + 19) / 20 = 3 pages. A
            // pageRows of 0 or less keeps every row on one sheet.
            return nPageRows > 0 ? Math.Max(1, (nCount + nPageRows - 1) / nPageRows) : 1;
        }

        /// <summary>
        /// 复制第一个工作表，使前 _nPages 个工作表都是报表页（须在写入任何数据之前调用，复制的是干净的模板页）。
        /// </summary>
        internal static void PreparePages(IWorkbook _workbook, int _nPages)
        {
            // Starts at 1 because sheet 0 is the template page itself. For 3 pages two clones are
            // made and moved to positions 1 and 2, so page n is always sheet n.
            for (int i = 1; i < _nPages; i++)
            {
                ISheet sheet = _workbook.CloneSheet(0);
                _workbook.SetSheetOrder(sheet.SheetName, i);
            }
        }

        /// <summary>
        /// 把图写入已打开的工作簿（页须已由 PreparePages 准备好）
        /// </summary>
        internal static void ExportToWorkbook(IWorkbook _workbook, BritezaGraph _jgraph, BritezaObject _jobjTitle, BritezaObject _jobjReportCfg,
            IList<BritezaObject> _lstJobjTitleCfg, IList<BritezaObject> _lstJobjColumnCfg, int _nSide, bool _bIsExportColumn)
        {
            _CheckParam(_jgraph, _jobjReportCfg);
            // Missing title or column lists are treated as empty, so only the configured parts get
            // written.
            _lstJobjTitleCfg = _lstJobjTitleCfg ?? new List<BritezaObject>();
            _lstJobjColumnCfg = _lstJobjColumnCfg ?? new List<BritezaObject>();

            int nBeginRow = _jobjReportCfg.GetIntPropVal(SingleReportCfg.emXmlPropNameNode.beginrow.ToString());
            // 第 1 行到起始行之前留给标题和列标题，数据至少从第 2 行开始
            nBeginRow = nBeginRow < 2 ? 2 : nBeginRow;
            int nPageRows = _jobjReportCfg.GetIntPropVal(SingleReportCfg.emXmlPropNameNode.pageRows.ToString());

            // 各列的列下标（从 0 开始，已按组平移）
            int nMaxCol = _lstJobjColumnCfg.Select(o => ExcelHelper.Letter2Number(o.GetPropVal("colName"))).DefaultIfEmpty(0).Max();
            // Group 1, or any value below 1, has no offset. With nMaxCol 4, group 2 moves column B
            // (number 2) to index 2 - 1 + 4 = 5, which is column F.
            int nOffset = (Math.Max(_nSide, 1) - 1) * nMaxCol;
            IList<KeyValuePair<BritezaObject, int>> lstCol = new List<KeyValuePair<BritezaObject, int>>();
            foreach (BritezaObject jobjCol in _lstJobjColumnCfg)
            {
                int nCol = ExcelHelper.Letter2Number(jobjCol.GetPropVal("colName"));
                // An unrecognised column letter aborts the export before this graph writes any
                // cell.
                if (nCol <= 0)
                {
                    throw new ITMException(emErrorCodeLevel.Normal, string.Format("报表“{0}”的列“{1}”列名【{2}】不正确，请检查“ReportCfg.xml”",
                        _jobjReportCfg.GetPropVal(SingleReportCfg.emXmlPropNameNode.name), jobjCol.GetPropVal("DisplayName"), jobjCol.GetPropVal("colName")));
                }
                lstCol.Add(new KeyValuePair<BritezaObject, int>(jobjCol, nCol - 1 + nOffset));
            }

            IList<KeyValuePair<BritezaGraphNode, string>> lstRow = _GetRows(_jgraph, _jobjReportCfg);
            // Same page count as GetPageCount; at least this many sheets must already exist, since
            // GetSheetAt is used for each page.
            int nPages = nPageRows > 0 ? Math.Max(1, (lstRow.Count + nPageRows - 1) / nPageRows) : 1;
            BritezaGraphNode jnodeRoot = _jgraph.roots[0];

            // 模板中数据起始行各列的样式
            ISheet sheetFirst = _workbook.GetSheetAt(0);
            // Styles come only from the first sheet's template data row, looked up by the shifted
            // column index. A missing row or cell leaves that column's style null, and its cells
            // then keep the style they already have.
            IRow rowStyle = sheetFirst.GetRow(nBeginRow - 1);
            Dictionary<int, ICellStyle> dictColStyle = new Dictionary<int, ICellStyle>();
            foreach (KeyValuePair<BritezaObject, int> kv in lstCol)
            {
                ICell cell = rowStyle == null ? null : rowStyle.GetCell(kv.Value);
                dictColStyle[kv.Value] = cell == null ? null : cell.CellStyle;
            }
            // Shared by all rows of this call and keyed by base style index and colour, so each
            // combination creates one workbook style instead of one per cell.
            Dictionary<string, ICellStyle> dictFillStyle = new Dictionary<string, ICellStyle>();

            for (int nPage = 0; nPage < nPages; nPage++)
            {
                ISheet sheet = _workbook.GetSheetAt(nPage);
                // Titles are repeated on every page and are always read from the first root and
                // the extra object.
                foreach (BritezaObject jobjTitle in _lstJobjTitleCfg)
                {
                    string strCell = jobjTitle.GetPropVal("cellName");
                    if (string.IsNullOrEmpty(strCell))
                    {
                        continue;
                    }
                    ICell cell = NPOIHelper.GetOrCreateCell(sheet, strCell);
                    if (nOffset > 0)
                    {
                        // The configured cell is shifted right by the group offset, so each side's
                        // titles land above its own columns.
                        cell = NPOIHelper.GetOrCreateCell(sheet, cell.RowIndex, cell.ColumnIndex + nOffset);
                    }
                    object objVal = _FormatVal(_GetSourceVal(jnodeRoot, _jobjTitle, jobjTitle), jobjTitle, cell, _workbook);
                    NPOIHelper.SetCellValue(cell, objVal);
                }
                if (_bIsExportColumn)
                {
                    foreach (KeyValuePair<BritezaObject, int> kv in lstCol)
                    {
                        string strDisplayName = kv.Key.GetPropVal("DisplayName");
                        if (strDisplayName.Length > 0)
                        {
                            // Headers go one row above the data start (zero-based nBeginRow - 2);
                            // with beginrow 3 that is Excel row 2. An empty display name leaves
                            // the template text in place.
                            NPOIHelper.GetOrCreateCell(sheet, nBeginRow - 2, kv.Value).SetCellValue(strDisplayName);
                        }
                    }
                }
            }

            for (int i = 0; i < lstRow.Count; i++)
            {
                // With beginrow 3 and pageRows 20, row i = 45 goes to sheet 45 / 20 = 2 at
                // zero-based row 2 + 45 % 20 = 7, which is Excel row 8. Without paging, all rows
                // continue down sheet 0.
                int nPage = nPageRows > 0 ? i / nPageRows : 0;
                int nRow = nBeginRow - 1 + (nPageRows > 0 ? i % nPageRows : i);
                ISheet sheet = _workbook.GetSheetAt(nPage);
                BritezaGraphNode jnode = lstRow[i].Key;
                // A zero colour, or a node without an entity, keeps the column's template style.
                int nColor = jnode.entity == null ? 0 : jnode.entity.GetIntPropVal("*color");
                foreach (KeyValuePair<BritezaObject, int> kv in lstCol)
                {
                    ICell cell = NPOIHelper.GetOrCreateCell(sheet, nRow, kv.Value);
                    ICellStyle style = dictColStyle[kv.Value];
                    if (nColor != 0)
                    {
                        // A null base style is keyed as -1, so it still gets its own cached fill
                        // style.
                        string strKey = (style == null ? -1 : style.Index) + "_" + nColor;
                        if (!dictFillStyle.ContainsKey(strKey))
                        {
                            dictFillStyle[strKey] = NPOIHelper.CreateFillStyle(_workbook, style, Color.FromArgb(nColor));
                        }
                        style = dictFillStyle[strKey];
                    }
                    // The style is applied before the value is converted. A number or date format
                    // set by _FormatVal is then built on top of this style instead of being
                    // replaced by it.
                    if (style != null)
                    {
                        cell.CellStyle = style;
                    }
                    // The *index column writes the row's sequence label from _GetRows instead of a
                    // property. Other columns read the row node without an extra object.
                    string strVal = kv.Key.GetPropVal("propName").Equals("*index", StringComparison.CurrentCultureIgnoreCase)
                        ? lstRow[i].Value : _GetSourceVal(jnode, null, kv.Key);
                    NPOIHelper.SetCellValue(cell, _FormatVal(strVal, kv.Key, cell, _workbook));
                }
            }
        }

        /// <summary>
        /// Requires a first root with at least one child, so every export has at least one row.
        /// Roots after the first are neither checked nor used.
        /// </summary>
        private static void _CheckParam(BritezaGraph _jgraph, BritezaObject _jobjReportCfg)
        {
            if (_jgraph == null || _jgraph.roots.Count <= 0 || _jgraph.roots[0].children == null || _jgraph.roots[0].children.Count <= 0)
            {
                throw new ITMException(emErrorCodeLevel.Normal, "至少有一条记录，才可以输出！请检查是否选择了数据，或数据不满足过滤条件！");
            }
            if (_jobjReportCfg == null)
            {
                throw new ITMException(emErrorCodeLevel.Normal, "报表配置不正确，请检查配置文件“ReportCfg.xml”");
            }
        }

        /// <summary>
        /// 要输出的行（节点, 序号）：第一个根节点下的子孙节点，先根顺序；IsExportRoot 为真时根节点在最前、其子孙的树形序号在它之下。
        /// </summary>
        private static IList<KeyValuePair<BritezaGraphNode, string>> _GetRows(BritezaGraph _jgraph, BritezaObject _jobjReportCfg)
        {
            // Any counterType other than Tree gets plain numbering, which is applied after the
            // tree labels are built.
            bool bTree = _jobjReportCfg.GetIntPropVal(SingleReportCfg.emXmlPropNameNode.counterType.ToString()) == (int)SingleReportCfg.emCounterType.Tree;
            IList<KeyValuePair<BritezaGraphNode, string>> lstRow = new List<KeyValuePair<BritezaGraphNode, string>>();
            BritezaGraphNode jnodeRoot = _jgraph.roots[0];
            if (_jobjReportCfg.GetBoolPropVal(SingleReportCfg.emXmlPropNameNode.IsExportRoot.ToString()))
            {
                // When the root is exported it is labelled 1 and its descendants continue under
                // it, e.g. 1.1, 1.1.1, 1.2.
                lstRow.Add(new KeyValuePair<BritezaGraphNode, string>(jnodeRoot, "1"));
                _AddRows(jnodeRoot, "1", lstRow);
            }
            else
            {
                _AddRows(jnodeRoot, "", lstRow);
            }
            if (!bTree)
            {
                // Plain numbering replaces the labels with 1..n in depth-first order, e.g. root 1
                // followed by 1.1, 1.1.1, 1.2 becomes 1, 2, 3, 4.
                for (int i = 0; i < lstRow.Count; i++)
                {
                    lstRow[i] = new KeyValuePair<BritezaGraphNode, string>(lstRow[i].Key, (i + 1).ToString());
                }
            }
            return lstRow;
        }

        /// <summary>
        /// Depth-first pre-order: each child is added before its own subtree, with its 1-based
        /// position appended to the parent's label. Children [a, b], where a has child c, give a =
        /// 1, c = 1.1, b = 2 when the prefix is empty.
        /// </summary>
        private static void _AddRows(BritezaGraphNode _jnode, string _strIndex, IList<KeyValuePair<BritezaGraphNode, string>> _lstRow)
        {
            if (_jnode.children == null)
            {
                return;
            }
            for (int i = 0; i < _jnode.children.Count; i++)
            {
                string strIndex = string.IsNullOrEmpty(_strIndex) ? (i + 1).ToString() : _strIndex + "." + (i + 1);
                _lstRow.Add(new KeyValuePair<BritezaGraphNode, string>(_jnode.children[i], strIndex));
                _AddRows(_jnode.children[i], strIndex, _lstRow);
            }
        }

        /// <summary>
        /// 配置项（标题或列）的原始值：className 为空时取节点对象的属性，对象没有该属性时取节点关系的属性；
        /// className 等于附加对象、关系、节点对象的类名时分别取它们的属性；都不是时为 ""。
        /// </summary>
        private static string _GetSourceVal(BritezaGraphNode _jnode, BritezaObject _jobjExtra, BritezaObject _jobjItemCfg)
        {
            string strProp = _jobjItemCfg.GetPropVal("propName");
            string strClass = _jobjItemCfg.GetPropVal("className");
            BritezaObject jobj = _jnode.entity;
            BritezaLink jlink = _jnode.relation;
            if (string.IsNullOrEmpty(strClass))
            {
                // Without className the entity's property wins whenever the entity defines it,
                // even when its value is empty. The relation is used only as a fallback.
                if (jobj != null && jobj.IsPropDefine(strProp))
                {
                    return jobj.GetPropVal(strProp);
                }
                return jlink == null ? "" : jlink.GetPropVal(strProp);
            }
            // Matching goes extra object, then relation type, then entity type, all
            // case-insensitive. The first match decides, even when a later one would also match.
            if (_jobjExtra != null && strClass.Equals(_jobjExtra.type, StringComparison.CurrentCultureIgnoreCase))
            {
                return _jobjExtra.GetPropVal(strProp);
            }
            if (jlink != null && strClass.Equals(jlink.lType, StringComparison.CurrentCultureIgnoreCase))
            {
                return jlink.GetPropVal(strProp);
            }
            if (jobj != null && strClass.Equals(jobj.type, StringComparison.CurrentCultureIgnoreCase))
            {
                return jobj.GetPropVal(strProp);
            }
            return "";
        }

        /// <summary>
        /// 按 dataType 转换要写入的值（ExtraFlag 的含义随类型而定），空值用 DefaultValue：
        /// System.String：ExtraFlag 为值的对照表 "1:是;0:否"（全角的 ：；也可），键不区分大小写；
        /// System.Double / System.Int64：能解析时写成数值，ExtraFlag 为单元格的数字格式（如 "0.00"）；
        /// System.DateTime：能解析时写成日期，ExtraFlag 为日期格式（默认 "yyyy-MM-dd HH:mm:ss"）；
        /// System.Boolean：写成 TRUE/FALSE。
        /// </summary>
        private static object _FormatVal(string _strVal, BritezaObject _jobjItemCfg, ICell _cell, IWorkbook _workbook)
        {
            string strType = _jobjItemCfg.GetPropVal("dataType");
            string strExtraFlag = _jobjItemCfg.GetPropVal("ExtraFlag");
            string strDefault = _jobjItemCfg.GetPropVal("DefaultValue");
            // A null source value is handled as empty.
            string strVal = _strVal ?? "";

            // Mapping entries that do not split into exactly two parts are skipped, and an
            // unmatched value is kept as it is. Because mapping runs first, a value mapped to
            // blank falls through to DefaultValue.
            if (strVal.Length > 0 && strExtraFlag.Length > 0 && (strType.Length == 0 || strType.Equals("System.String", StringComparison.CurrentCultureIgnoreCase)))
            {
                foreach (string strKV in strExtraFlag.Replace('；', ';').Replace('：', ':').Split(';'))
                {
                    string[] lstKV = strKV.Split(':');
                    if (lstKV.Length == 2 && lstKV[0].Equals(strVal, StringComparison.CurrentCultureIgnoreCase))
                    {
                        strVal = lstKV[1];
                        break;
                    }
                }
            }
            // Whitespace-only values also take DefaultValue, which is returned as text without any
            // conversion.
            if (strVal.Trim().Length == 0)
            {
                return strDefault;
            }

            if (strType.Equals("System.Double", StringComparison.CurrentCultureIgnoreCase) || strType.Equals("System.Int64", StringComparison.CurrentCultureIgnoreCase))
            {
                double d;
                // Invariant culture is tried first, so "1.5" reads the same on every machine; the
                // current culture is the fallback for local formats. Unparsable text is written
                // unchanged as a string.
                if (!double.TryParse(strVal, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && !double.TryParse(strVal, out d))
                {
                    return strVal;
                }
                if (strExtraFlag.Length > 0)
                {
                    _SetDataFormat(_cell, _workbook, strExtraFlag);
                }
                // Int64 values go through Math.Round, which rounds halves to even: 2.5 becomes 2
                // and 3.5 becomes 4.
                return strType.Equals("System.Int64", StringComparison.CurrentCultureIgnoreCase) ? (object)(long)Math.Round(d) : d;
            }
            if (strType.Equals("System.DateTime", StringComparison.CurrentCultureIgnoreCase))
            {
                DateTime dt;
                // The current culture is tried first, then invariant. An unparsable date gives
                // DefaultValue if it is set, otherwise the raw text.
                if (!DateTime.TryParse(strVal, out dt) && !DateTime.TryParse(strVal, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    return strDefault.Length > 0 ? strDefault : strVal;
                }
                // A DateTime is stored as a number in the cell, so a date format is always applied
                // to make it display as a date.
                _SetDataFormat(_cell, _workbook, strExtraFlag.Length > 0 ? strExtraFlag : "yyyy-MM-dd HH:mm:ss");
                return dt;
            }
            if (strType.Equals("System.Boolean", StringComparison.CurrentCultureIgnoreCase))
            {
                return Briteza.Base.DataHandler.CommonFunction.ConvertToBool(strVal);
            }
            return strVal;
        }

        /// <summary>
        /// 给单元格设数字/日期格式（在其原样式上建新样式，相同的样式只建一次）
        /// </summary>
        private static void _SetDataFormat(ICell _cell, IWorkbook _workbook, string _strFormat)
        {
            // GetFormat returns the index of an existing format string or registers a new one, so
            // equal strings share one index.
            short nFormat = _workbook.CreateDataFormat().GetFormat(_strFormat);
            // Nothing to do when the cell's style already carries this format, e.g. a template
            // column already formatted as "0.00".
            if (_cell.CellStyle.DataFormat == nFormat)
            {
                return;
            }
            // Keyed by the current style index and the format index, so cells sharing a style and
            // a format reuse one cloned style.
            string strKey = _cell.CellStyle.Index + "_" + nFormat;
            Dictionary<string, ICellStyle> dict;
            // The cache is a ConditionalWeakTable keyed by workbook. Its entries live only as long
            // as the workbook object, and styles are never reused across workbooks.
            if (!m_dictFormatStyle.TryGetValue(_workbook, out dict))
            {
                dict = new Dictionary<string, ICellStyle>();
                m_dictFormatStyle.Add(_workbook, dict);
            }
            ICellStyle style;
            if (!dict.TryGetValue(strKey, out style))
            {
                style = _workbook.CreateCellStyle();
                // Cloned from the cell's current style, which may already be a fill style, so the
                // fill colour survives together with the new format.
                style.CloneStyleFrom(_cell.CellStyle);
                style.DataFormat = nFormat;
                dict[strKey] = style;
            }
            _cell.CellStyle = style;
        }

        /// <summary>已建的格式样式（按工作簿）</summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<IWorkbook, Dictionary<string, ICellStyle>> m_dictFormatStyle
            = new System.Runtime.CompilerServices.ConditionalWeakTable<IWorkbook, Dictionary<string, ICellStyle>>();
    }
}
