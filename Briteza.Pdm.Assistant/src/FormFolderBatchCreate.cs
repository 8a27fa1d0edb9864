/*
 * Lets the user create many PdmFolder objects under one chosen folder from the rows of an Excel
 * sheet. On load, the form reads the folder tree from the web service, fills the folder-property
 * choices and restores remembered rules from a JSON cache file. Choosing an Excel file loads it
 * into a DataTable kept in tbExcel.Tag and adds one mapping-grid row per sheet column. Confirming
 * validates the input, saves the rules and builds a graph with one new child folder per row,
 * optionally skipping duplicates. It then persists the graph in one batch and reloads the tree,
 * which also clears the chosen folder.
 */
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.CommonDataInfo.Parameter;
using Briteza.Base.Configuration;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Integration.Office;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.CommonDataInfo.Parameter;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.Global;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Workflow.CommonDataInfo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Briteza.Pdm.Assistant
{
    public partial class FormFolderBatchCreate : BritezaForm
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FormFolderBatchCreate()
        {
            InitializeComponent();
        }

        // 分层的列
        private string m_strLevel
        {
            get
            {
                // An empty string means no level column: the combo is hidden or nothing is picked.
                if (combLevel.Visible && combLevel.SelectedItem != null)
                {
                    return combLevel.SelectedItem.ToString();
                }
                return "";
            }
        }

        // 查重的列
        private string m_strCheckRepeat
        {
            get
            {
                // The combo is hidden while rbNone is checked, so this yields "" then and
                // btnSure_Click takes the path that does no duplicate checking.
                if (combCheckRepeat.Visible && combCheckRepeat.SelectedItem != null)
                {
                    return combCheckRepeat.SelectedItem.ToString();
                }
                return "";
            }
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        private void FormFolderBatchCreate_Load(object sender, EventArgs e)
        {
            try
            {
                // Order matters: the grid's folder column must hold its items before cached values
                // are put into cells, and _ReadCache only fills fields and radio buttons that
                // later Excel loads use.
                _LoadFolderTree();
                SetFolderProperty();
                _ReadCache();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #region 记忆规则

        // 缓存
        private IDictionary<string, string> m_dictMatchCache = new Dictionary<string, string>();

        /// <summary>
        /// Column name remembered for duplicate checking; applied by _SetCombo only once an Excel
        /// file with a column of that name is loaded.
        /// </summary>
        private string m_strCheckRepeatCache = "";

        // 读取缓存
        private void _ReadCache()
        {
            try
            {
                // Same path that _SaveCache writes, so rules chosen in one session come back in
                // the next.
                string fpCache = SinglePathMgr.GetInstance().GetCachePath_App() + "\\FormFolderBatchCreate.config";
                if (!File.Exists(fpCache))
                {
                    return;
                }

                IDictionary<string, string> dictCache;
                using (StreamReader sr = new StreamReader(fpCache))
                {
                    dictCache = JsonConvert.DeserializeObject<IDictionary<string, string>>(sr.ReadToEnd());
                }
                // The file holds a flat string dictionary whose "matchrule" entry is itself a
                // JSON-encoded dictionary, so it is parsed a second time. Keys are lowercased
                // Excel column names; values are "displayName|field" items.
                string strMatchRule = dictCache["matchrule"];
                m_dictMatchCache = JsonConvert.DeserializeObject<IDictionary<string, string>>(strMatchRule);
                // Strategy codes match _SaveCache: "0" no check, "1" Excel only, "2" Excel and
                // existing subfolders. Setting a radio button here raises rbNone_CheckedChanged,
                // which shows or hides the check-column combo.
                string strStrategy = dictCache["checkstrategy"];                                                                        // 0 1 2
                switch (strStrategy)
                {
                    case "0":
                        {
                            rbNone.Checked = true;
                            break;
                        }
                    case "1":
                        {
                            rbExcel.Checked = true;
                            break;
                        }
                    case "2":
                        {
                            rbBoth.Checked = true;
                            break;
                        }
                    default:
                        {
                            rbNone.Checked = true;
                            break;
                        }
                }
                // A missing key or malformed file throws into the empty catch below; whatever was
                // already assigned before the throw stays applied, and the rest keeps its
                // defaults.
                m_strCheckRepeatCache = dictCache["checkrule"];
            }
            catch
            {

            }
        }

        #endregion

        #region 选择文件夹

        /// <summary>
        /// 加载文件夹树
        /// </summary>
        private void _LoadFolderTree()
        {
            utFolderTree.Nodes.Clear();
            WebQueryMgr qMgr = new WebQueryMgr(null);
            // Id 0 stands for the virtual root, whose PdmFolderHierarchy graph holds the top-level
            // folders; _CheckValid refuses id 0 as a target.
            BritezaObject rootObj = new BritezaObject { type = "PdmFolder", id = 0 };
            rootObj.SetPropVal("name", "根目录");
            BritezaGraph g = qMgr.QueryObjectGraph(null, rootObj, new List<string> { "PdmFolderHierarchy" }, null, false);
            // Each tree node's Tag is the BritezaGraphNode it came from, which later supplies both
            // the target folder and its existing children.
            IList<UltraTreeNode> nodes = _CreateFolderNode(g.roots);
            utFolderTree.Nodes.AddRange(nodes.ToArray());
            tbFolder.Text = "";
            // Reloading after a batch create also drops the selection, so the user must pick a
            // folder again before the next run.
            tbFolder.Tag = null;    // 设为null表示没选择文件夹
        }

        /// <summary>
        /// 生成文件夹节点
        /// </summary>
        private IList<UltraTreeNode> _CreateFolderNode(IList<BritezaGraphNode> _listgnode)
        {
            // gnode的entity：永远是子文件夹   gnode的children：永远是子节点
            IList<UltraTreeNode> listNode = new List<UltraTreeNode>();
            foreach (BritezaGraphNode gnode in _listgnode)
            {
                UltraTreeNode tNode = new UltraTreeNode();
                // Storing the graph node rather than just the entity keeps its children list, used
                // by the rbBoth duplicate check.
                tNode.Tag = gnode;
                tNode.Text = new BritezaObjectRef(gnode.entity).GetLabel();
                tNode.LeftImages.Add(new BritezaObjectRef(gnode.entity).GetImage(Briteza.Base.Global.emImageSize.emSmall));
                listNode.Add(tNode);

                // 子节点
                tNode.Nodes.AddRange(_CreateFolderNode(gnode.children).ToArray());
            }

            return listNode;
        }

        /// <summary>
        /// 选择文件夹节点
        /// </summary>
        private void utFolderTree_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                if (e.NewSelections.Count > 0)
                {
                    // Selection type is Single in the designer, so only the first new selection
                    // matters.
                    BritezaGraphNode gnode = e.NewSelections[0].Tag as BritezaGraphNode;
                    tbFolder.Text = new BritezaObjectRef(gnode.entity).GetLabel();
                    tbFolder.Tag = gnode;
                }
                else
                {
                    tbFolder.Text = "";
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #endregion

        #region 选择excel

        /// <summary>
        /// 选择excel文件
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofDialog = new OpenFileDialog();
                ofDialog.Filter = "excel文件|*.xls;*.xlsx";
                ofDialog.Multiselect = false;
                ofDialog.RestoreDirectory = false;
                ofDialog.CheckFileExists = true;

                if (ofDialog.ShowDialog() == DialogResult.OK)
                {
                    Cursor = Cursors.WaitCursor;

                    tbExcel.Text = ofDialog.FileName;
                    DataTable dt = ExcelHelper.ExcelToDataTable(tbExcel.Text, "", true);
                    // The parsed table is kept on the text box so btnSure_Click can read the same
                    // rows without opening the file again.
                    tbExcel.Tag = dt;

                    // Rows are rebuilt from scratch on every file choice, so mappings set for a
                    // previous sheet are lost unless they come back from the cache.
                    dgvMatchRule.Rows.Clear();
                    foreach (DataColumn dc in dt.Columns)
                    {
                        string strColname = dc.ColumnName;
                        int rowIndex = dgvMatchRule.Rows.Add();
                        dgvMatchRule.Rows[rowIndex].Cells["colExcel"].Value = strColname;

                        // 缓存
                        _MatchMatchRule(dgvMatchRule.Rows[rowIndex], strColname);
                    }

                    // Both combos are refilled from the new columns, so any earlier level or check
                    // column selection is discarded.
                    _SetCombo(dt.Columns);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void _MatchMatchRule(DataGridViewRow _dgvRow, string _strColname)
        {
            // Cache keys are lowercase, as written by _GetMatchItems, so lookup lowercases the
            // column name too; "PartNo" and "partno" share one cached rule.
            if (m_dictMatchCache != null && m_dictMatchCache.ContainsKey(_strColname.ToLower()))
            {
                string strValue = m_dictMatchCache[_strColname.ToLower()];
                _dgvRow.Cells["colFolder"].Value = strValue;
                _dgvRow.Cells["colCheck"].Value = true;
            }
        }

        /// <summary>
        /// 展示combox下拉框值
        /// </summary>
        private void _SetCombo(DataColumnCollection _dtCols)
        {
            combLevel.Items.Clear();
            combCheckRepeat.Items.Clear();
            foreach (DataColumn dc in _dtCols)
            {
                combLevel.Items.Add(dc.ColumnName);
                combCheckRepeat.Items.Add(dc.ColumnName);
            }
            // The cached name is applied only when it equals a new column name exactly; otherwise
            // the check column stays unselected.
            if (!string.IsNullOrEmpty(m_strCheckRepeatCache) && combCheckRepeat.Items.IndexOf(m_strCheckRepeatCache) > -1)
            {
                combCheckRepeat.SelectedItem = m_strCheckRepeatCache;
            }
        }

        /// <summary>
        /// 文件夹属性
        /// </summary>
        private void SetFolderProperty()
        {
            MetaClass mClassFolder;
            MetaDictionary.GetInstance().GetMetaClass("PdmFolder", out mClassFolder);
            foreach (MetaProperty mPro in mClassFolder.properties)
            {
                // Items read "displayName|field"; the creation code splits on '|' and takes
                // element 1, so "Name|name" yields the field "name".
                string strName = string.Format("{0}|{1}", mPro.displayName, mPro.field);
                colFolder.Items.Add(strName);
            }
        }

        #endregion

        #region 设置规则

        // 创建层级文件夹
        private void cbMultiLevel_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The checkbox is disabled in the designer, so this runs only if something enables
                // it.
                combLevel.Visible = cbMultiLevel.Checked;

                // 重新触发事件
                if (!string.IsNullOrEmpty(combLevel.Text))
                {
                    // 隐藏行
                    foreach (DataGridViewRow dgvRow in dgvMatchRule.Rows)
                    {
                        // Hides the row for the level column while the level combo shows and
                        // brings it back when hidden; that row then escapes the mapping check in
                        // _CheckValid.
                        if (dgvRow.Cells["colExcel"].Value.ToString().Equals(combLevel.Text, StringComparison.CurrentCultureIgnoreCase))
                        {
                            dgvRow.Visible = !combLevel.Visible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        // 下拉框选择发生变化
        private void combLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // 隐藏行
                foreach (DataGridViewRow dgvRow in dgvMatchRule.Rows)
                {
                    // Exactly the row whose column equals the chosen level column is hidden,
                    // compared case-insensitively; every other row is shown again.
                    dgvRow.Visible = !dgvRow.Cells["colExcel"].Value.ToString().Equals(combLevel.Text, StringComparison.CurrentCultureIgnoreCase);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void btnSure_Click(object sender, EventArgs e)
        {
            try
            {
                BritezaGraphNode gnodeRootFolder = tbFolder.Tag as BritezaGraphNode;
                // Validation shows its own message and returns false on the first problem, so
                // nothing is saved or created then.
                if (_CheckValid())
                {
                    // Rules are saved before anything is created, so they are remembered even if
                    // creation below throws.
                    _SaveCache();

                    IDictionary<string, string> dictMatchItem = _GetMatchItems();
                    DataTable dt = tbExcel.Tag as DataTable;
                    BritezaGraph g = new BritezaGraph();

                    // Read once here; it is non-empty only when a check strategy is active and
                    // _CheckValid ensured a selection.
                    string strCheckRepeat = m_strCheckRepeat;
                    if (string.IsNullOrEmpty(strCheckRepeat))
                    {
                        g = _CreateFolderWithoutCheckRepeat(gnodeRootFolder.entity, dt, dictMatchItem);
                    }
                    else
                    {
                        g = _CreateFolderWithCheckRepeat(gnodeRootFolder, dt, dictMatchItem, strCheckRepeat);
                    }

                    WebPersistenceMgr pMgr = new WebPersistenceMgr(null);
                    // The whole graph is sent in one call; each child node carries its own
                    // strategy and the hierarchy link to its parent.
                    pMgr.BatchDo(null, g, true);

                    BritezaFormMessage.Show(this, "创建成功！");
                    // Reload so new folders appear and the tree's graph nodes match the server
                    // again.
                    _LoadFolderTree();  // 刷新
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        // 记忆规则
        private void _SaveCache()
        {
            IDictionary<string, string> dictMatchItem = _GetMatchItems();
            string strMatchRule = JsonConvert.SerializeObject(dictMatchItem);
            // Anything other than rbNone or rbExcel is stored as "2", the rbBoth code.
            string strStrategy = rbNone.Checked ? "0" : (rbExcel.Checked ? "1" : "2");
            // Saved even when the combo is hidden, so the last check column survives switching to
            // "no check".
            string strCheckRule = combCheckRepeat.SelectedItem != null ? combCheckRepeat.SelectedItem.ToString() : "";

            Dictionary<string, string> dictCache = new Dictionary<string, string>();
            dictCache.Add("matchrule", strMatchRule);
            dictCache.Add("checkstrategy", strStrategy);
            dictCache.Add("checkrule", strCheckRule);
            string strCacheInfo = JsonConvert.SerializeObject(dictCache);

            // Overwrites the whole file each time; _ReadCache expects exactly these three keys.
            StreamWriter sw = new StreamWriter(SinglePathMgr.GetInstance().GetCachePath_App() + "\\FormFolderBatchCreate.config");
            sw.Write(strCacheInfo);
            sw.Close();
        }

        /// <summary>
        /// 创建文件夹，不查重
        /// </summary>
        private BritezaGraph _CreateFolderWithoutCheckRepeat(BritezaObject _objRootFolder, DataTable _dt, IDictionary<string, string> _dictMatchItem)
        {
            BritezaGraph g = new BritezaGraph();
            // A fresh node wraps the chosen folder's entity so the existing tree graph is left
            // untouched; only its id is needed for the links.
            BritezaGraphNode gnodeRoot = new BritezaGraphNode { entity = _objRootFolder };
            g.roots.Add(gnodeRoot);
            // Every row becomes a new folder, so equal rows produce equal folders; e.g. 3 rows
            // give 3 children.
            foreach (DataRow dr in _dt.Rows)
            {
                BritezaGraphNode gnodeSub = new BritezaGraphNode
                {
                    entity = new BritezaObject { type = "PdmFolder" },
                    strategy = emParamBathchDoStrategy.emBathchDoStrategy_AsNewAndBuildRelation,
                    relation = new BritezaLink { lType = "PdmFolderHierarchy", objIdA = _objRootFolder.id }
                };
                foreach (KeyValuePair<string, string> keyValue in _dictMatchItem)
                {
                    // Keys are lowercased column names; DataRow lookup by name falls back to a
                    // case-insensitive match, so they still find the column. Empty cells hold
                    // DBNull, whose ToString gives "".
                    string strValue = dr[keyValue.Key] == null ? "" : dr[keyValue.Key].ToString();
                    // Element 1 of "displayName|field" is the property field name to set.
                    string strProperty = keyValue.Value.Split(new char[] { '|' })[1];
                    gnodeSub.entity.SetPropVal(strProperty, strValue);
                }

                gnodeRoot.children.Add(gnodeSub);
            }

            return g;
        }

        /// <summary>
        /// 创建文件夹，并且查重策略
        /// </summary>
        /// <param name="_strCheckRepeat">查重的属性列</param>
        private BritezaGraph _CreateFolderWithCheckRepeat(BritezaGraphNode _gnodeRootFolder, DataTable _dt, IDictionary<string, string> _dictMatchItem, string _strCheckRepeat)
        {
            // The check column is always in the match items, even when unticked, because
            // _GetMatchItems adds it through its second branch; the key is lowercase like the
            // others.
            string strCheckRepeatProperty = _dictMatchItem[_strCheckRepeat.ToLower()].Split(new char[] { '|' })[1];

            // 所选文件夹下所有的属性值
            List<string> listProValue = rbBoth.Checked ? _gnodeRootFolder.children.Select(o => o.entity.GetPropVal(strCheckRepeatProperty)).ToList() : new List<string>();

            BritezaGraph g = new BritezaGraph();
            // The tree's own node is reused as the graph root, so its loaded children are cleared
            // to keep existing folders out of the batch; their values were captured on the line
            // above.
            _gnodeRootFolder.children.Clear();
            g.roots.Add(_gnodeRootFolder);
            foreach (DataRow dr in _dt.Rows)
            {
                string strValue = dr[_strCheckRepeat] != null ? dr[_strCheckRepeat].ToString() : "";
                // Comparison is exact and case-sensitive. Example: values A, B, A with rbExcel
                // give folders A and B; with rbBoth and an existing subfolder B, only A is
                // created.
                if (!listProValue.Contains(strValue))
                {
                    // Adding the value now makes later rows with the same value get skipped, so
                    // the first row wins.
                    listProValue.Add(strValue); // 加入集合

                    BritezaGraphNode gnodeSub = new BritezaGraphNode
                    {
                        entity = new BritezaObject { type = "PdmFolder" },
                        strategy = emParamBathchDoStrategy.emBathchDoStrategy_AsNewAndBuildRelation,
                        relation = new BritezaLink { lType = "PdmFolderHierarchy", objIdA = _gnodeRootFolder.entity.id }
                    };
                    foreach (KeyValuePair<string, string> keyValue in _dictMatchItem)
                    {
                        // All mapped properties come from the first row with a given check value;
                        // later rows with that value contribute nothing.
                        string strTempValue = dr[keyValue.Key] == null ? "" : dr[keyValue.Key].ToString();
                        string strProperty = keyValue.Value.Split(new char[] { '|' })[1];
                        gnodeSub.entity.SetPropVal(strProperty, strTempValue);
                    }

                    _gnodeRootFolder.children.Add(gnodeSub);
                }
            }

            return g;
        }

        // 校验
        private bool _CheckValid()
        {
            // excel
            if (string.IsNullOrEmpty(tbExcel.Text))
            {
                BritezaFormMessage.Show(this, "没有选择excel文件！");
                return false;
            }

            // 文件夹
            if (tbFolder.Tag == null || (tbFolder.Tag as BritezaGraphNode).entity.id == 0)
            {
                BritezaFormMessage.Show(this, "请选择文件夹，并且不能选择根文件夹！");
                return false;
            }

            // 映射属性不能为空
            foreach (DataGridViewRow dgvRow in dgvMatchRule.Rows)
            {
                // Hidden rows are the level column, which is not validated as a mapping.
                if (dgvRow.Visible)
                {
                    // FormattedValue of a checkbox cell is a boxed bool; an untouched cell does
                    // not equal true, so it counts as unticked.
                    if (dgvRow.Cells["colCheck"].FormattedValue != null && dgvRow.Cells["colCheck"].FormattedValue.Equals(true))
                    {
                        if (string.IsNullOrEmpty(dgvRow.Cells["colFolder"].FormattedValue.ToString()))
                        {
                            BritezaFormMessage.Show(this, "映射的属性不能为空！");
                            return false;
                        }
                    }
                }
            }

            // 创建层级文件夹
            if (cbMultiLevel.Checked)
            {
                if (string.IsNullOrEmpty(combLevel.Text))
                {
                    BritezaFormMessage.Show(this, "创建层级文件夹的列没有选择！");
                    return false;
                }
            }

            // 至少选一列
            bool isChecked = false;
            // Unlike the loop above, this counts hidden rows too, so a ticked level-column row
            // satisfies it.
            foreach (DataGridViewRow dgvRow in dgvMatchRule.Rows)
            {
                if (dgvRow.Cells["colCheck"].FormattedValue != null && dgvRow.Cells["colCheck"].FormattedValue.Equals(true))
                {
                    isChecked = true;
                    break;
                }
            }
            if (!isChecked)
            {
                BritezaFormMessage.Show(this, "请至少选择一条映射属性！");
                return false;
            }

            // 查重校验
            if (!rbNone.Checked)
            {
                if (combCheckRepeat.SelectedItem == null)
                {
                    BritezaFormMessage.Show(this, "请选择查重的列！");
                    return false;
                }

                // Always true here, since a null selection returned above.
                if (combCheckRepeat.SelectedItem != null)
                {
                    string strSelectItem = combCheckRepeat.SelectedItem.ToString();

                    // 查重列必须选上
                    foreach (DataGridViewRow dgvRow in dgvMatchRule.Rows)
                    {
                        // The check column need not be ticked, but must name a property, because
                        // _CreateFolderWithCheckRepeat reads that property's field from the match
                        // items.
                        if (dgvRow.Cells["colExcel"].FormattedValue.ToString().Equals(strSelectItem, StringComparison.CurrentCultureIgnoreCase))
                        {
                            if (string.IsNullOrEmpty(dgvRow.Cells["colFolder"].FormattedValue.ToString()))
                            {
                                BritezaFormMessage.Show(this, "查重的列必须映射属性！");
                                return false;
                            }
                        }
                    }
                }
            }

            // 查重列 和 分层列不能相同
            if (combLevel.Visible && combLevel.SelectedItem != null)
            {
                if (combCheckRepeat.Visible && combCheckRepeat.SelectedItem != null)
                {
                    // Case-insensitive, so "Code" and "code" count as the same column.
                    if (combLevel.SelectedItem.ToString().Equals(combCheckRepeat.SelectedItem.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        BritezaFormMessage.Show(this, "查重的列和分层的列不能相同！");
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 得到映射的属性列
        /// </summary>
        private IDictionary<string, string> _GetMatchItems()
        {
            // Maps lowercased Excel column to "displayName|field"; used both to save rules and to
            // set properties on new folders.
            IDictionary<string, string> dictMatchItem = new Dictionary<string, string>();
            foreach (DataGridViewRow dgvRow in dgvMatchRule.Rows)
            {
                // Lowercasing makes keys match the cache and the lookup in
                // _CreateFolderWithCheckRepeat; column names differing only in case keep the first
                // row's mapping.
                string strColname = dgvRow.Cells["colExcel"].FormattedValue.ToString().ToLower();

                // 添加映射属性
                if (dgvRow.Cells["colCheck"].FormattedValue != null && dgvRow.Cells["colCheck"].FormattedValue.Equals(true))
                {
                    string strPropertyField = dgvRow.Cells["colFolder"].FormattedValue.ToString();
                    if (!dictMatchItem.ContainsKey(strColname))
                    {
                        dictMatchItem.Add(strColname, strPropertyField);
                    }
                }
                else if (combCheckRepeat.Visible && combCheckRepeat.SelectedItem != null)
                {
                    // 添加查重属性
                    string strPropertyField = dgvRow.Cells["colFolder"].FormattedValue.ToString();
                    string strCheckColname = combCheckRepeat.SelectedItem.ToString().ToLower();
                    // An unticked row is still added when it is the check column, so its property
                    // is set on new folders and its field can be found for duplicate checks.
                    if (!dictMatchItem.ContainsKey(strCheckColname) && strColname.Equals(strCheckColname, StringComparison.CurrentCultureIgnoreCase))
                    {
                        dictMatchItem.Add(strCheckColname, strPropertyField);
                    }
                }
            }

            return dictMatchItem;
        }

        private void rbNone_CheckedChanged(object sender, EventArgs e)
        {
            // Radio buttons in one panel are exclusive, so this handler runs whenever any option
            // changes and hides the check column combo exactly while no check is chosen.
            combCheckRepeat.Visible = !rbNone.Checked;
        }

        #endregion

    }
}
