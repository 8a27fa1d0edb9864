/*
 * Lets the user pick CAD documents from a folder graph, extracts part structure from them into a
 * BOM graph, and imports that BOM into the folder or into the product that owns it. The incoming
 * graph is copied and filtered by extension into the left tree, where the file-type box and check
 * boxes decide which document nodes are checked. Extract downloads each checked document into a
 * new cache folder, records which documents belong to each downloaded path in m_dctMapDoc, and
 * builds m_graphExtractResult from the integration results. Import needs a prior Extract: it hangs
 * the result under the folder or product, sends it without document nodes, then attaches the
 * recorded documents to each returned part by matching paths. Option states are kept between
 * sessions through LocalCacheHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.Global;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.Report;
using Briteza.Pdm.EngineIntegration;
using Briteza.Base.ReportPrint;
using Briteza.Base.DataHandler;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.Configuration;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.CommonUI;
using Briteza.Integration.Office_NPOI;
using Briteza.Base.FunctionAssistant;
using Newtonsoft.Json;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.Configuration;
using Briteza.Integration.Office;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 图纸提取小工具界面
    /// </summary>
    public partial class FormDrawingExtractTool : BritezaForm
    {
        #region 成员变量
        /// <summary>
        /// Maps each choice of the file-type box to the lower-case name extensions it selects. NULL
        /// has no extensions, and _RecursionCheckDocNodeByType treats it as "check every document
        /// node". _RefreshFolderTree pools all the lists, so a document whose extension is in none
        /// of them never appears in the left tree.
        /// </summary>
        Dictionary<emExtractType, List<string>> m_dctExtractType = new Dictionary<emExtractType, List<string>>()
        {
            {emExtractType.NULL,new List<string>()},
            {emExtractType.DWG,new List<string>{".dwg"}},
            {emExtractType.EXB,new List<string>{".exb"}},
            {emExtractType.SLD,new List<string>{".sldprt",".sldasm"}},
            {emExtractType.PROASM3D,new List<string>{".prt",".asm"}},
        };
        //以字符串为键 抽取文件内部的关联文件
        Dictionary<string, IList<BritezaObject>> m_dctMapDoc;
        //原始文件夹
        BritezaGraph m_oriGraph;
        //处理后文件夹
        BritezaGraph m_graphHandle;
        //提取结果
        BritezaGraph m_graphExtractResult;
        /// <summary>
        /// Revision type of the first document kept while filtering the tree.
        /// _RecurseRemoveUnExtractJnode sets it once and nothing clears it. Both import methods
        /// pick their part-attach call from this single value, whatever other document types are
        /// shown.
        /// </summary>
        string m_strExtractDocType = "";
        #endregion

        #region 构造函数
        /// <summary>
        /// Leaves m_oriGraph null, so Load returns before filling the tree and Extract finds
        /// nothing to collect.
        /// </summary>
        public FormDrawingExtractTool()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When true, InputPDM_Click imports into the product that owns the folder instead of into
        /// the folder, and _GetNeededSnapshot skips the snapshot dialog.
        /// </summary>
        bool m_bInput2Product = false;
        public FormDrawingExtractTool(BritezaGraph _oriGraph, bool _bInput2Product = false)
        {
            InitializeComponent();
            // Never modified here. Every refresh works on a JSON copy in m_graphHandle, so turning
            // sub-folders back on can restore nodes that an earlier refresh removed.
            m_oriGraph = _oriGraph;
            m_bInput2Product = _bInput2Product;
        }
        #endregion

        #region 加载
        private void FormDrawingExtractTool_Load(object sender, EventArgs e)
        {
            // Passes the inverse of cbChooseType, the same call cbChooseType_CheckedChanged makes,
            // so the tree starts in the mode that matches the check box.
            ultraTreeOriFiles.SetCheckLink(!cbChooseType.Checked);
            // Fills the drop-down with every emExtractType value, NULL included.
            cbExtractType.DataSource = Enum.GetValues(typeof(emExtractType));

            // With no graph, or a graph without roots, the rest of setup is skipped, so the tree
            // stays empty and saved option states are not restored. Setting
            // cbContainsChildFolder.Checked below raises its refresh only when the value changes,
            // so the explicit refresh that follows makes sure the tree is filled even when the
            // parameter leaves the box unchecked.
            if (m_oriGraph == null || m_oriGraph.roots.Count == 0)
            {
                return;
            }
            //1.获取配置
            cbContainsChildFolder.Checked = SysSystemParameterHelper.GetAppIntParameter(
                          "PDM", "IsExtractChildFolder") == 1;
            //2.让图纸的可处理文件树载入数据
            _RefreshFolderTree(cbContainsChildFolder.Checked);
            //extract document
            label3.Visible = false;
            // The extraction-group selector and its label sit inside groupBox1, which the designer
            // already creates hidden.
            cbExtrectGroup.Visible = false;
            //drawing extract_product mode hide
            checkBoxOutputDrawingInfo.Visible = false;
            // Only the two custom-model values compared below make the BOM-folder option visible.
            string strCustom=SysSystemParameterHelper.GetAppStringParameter("SYS", "CUSTOM_MODEL");

            // String.Equals here is case-sensitive, and strCustom must not be null for the call to
            // succeed.
            if (strCustom.Equals("galmefen") || strCustom.Equals("eltaro"))
            {
                checkBoxCreateFolder.Visible = true;
                checkBoxCreateFolder.Checked = true;
                // A cached "0", written by _InputPDM_Folder when the option was off at the last
                // folder import, unchecks it again.
                if (LocalCacheHelper.GetLocalCache("提取BOM_勾选BOM形成文件夹").Equals("0"))
                {
                    checkBoxCreateFolder.Checked = false;
                }
            }
            else
            {
                // For every other custom model the BOM-folder option is hidden.
                checkBoxCreateFolder.Visible = false;
                checkBoxCreateFolder.Checked = false;
            }

            // Neither radio button needs to be checked. If both are unchecked, InputPDM_Click
            // refuses to import until one is chosen.
            rbMix.Visible = true;
            rbMix.Checked= CommonFunction.ConvertToBool(LocalCacheHelper.GetLocalCache("FormPdmExtractBomTool_ImportEBomMix"));
            rbReplace.Checked = CommonFunction.ConvertToBool(LocalCacheHelper.GetLocalCache("FormPdmExtractBomTool_ImportEBomReplace"));
            // Whatever was set above, Checked ends as the value saved under this key at the last
            // close. The custom-model branch only keeps deciding Visible.
            checkBoxCreateFolder.Checked = CommonFunction.ConvertToBool(LocalCacheHelper.GetLocalCache("FormPdmExtractBomTool_CreateFolder"));
        }
        #endregion

        #region 提取内容并初始化树数据
        /// <summary>
        /// 提取内容并初始化树数据
        /// </summary>
        private void btnExtract_Click(object sender, EventArgs e)
        {
            // The wait cursor and waitHelper are undone in finally, which also covers each early
            // return below.
            this.Cursor = Cursors.WaitCursor;
            WaitHelper waitHelper = null;
            try
            {
                textBoxInfo.Text = string.Empty;
                // The box is a drop-down list of enum values, so this mainly catches an empty
                // list.
                if (string.IsNullOrWhiteSpace(cbExtractType.Text))
                {
                    BritezaFormMessage.Show(this, "请选择需要提取的文件类型", emMessageType.Error);
                    return;
                }
                //找到文件中的图纸
                IList<BritezaObject> lstExtractFile = new List<BritezaObject>();
                // Walks every root of the left tree and collects, in tree order, checked nodes
                // whose name has a supported extension.
                foreach (UltraTreeNode _nodeTree in ultraTreeOriFiles.Nodes)
                {
                    _RecursionGetExtractFiles(_nodeTree, ref lstExtractFile);
                }
                
                if (lstExtractFile.Count <= 0)
                {
                    // Names the selected type so the user can see which filter produced no
                    // documents.
                    BritezaFormMessage.Show(this,
                        string.Format("没有要提取的图纸!类型:{0}", cbExtractType.SelectedItem.ToString()), emMessageType.Error);
                    return;
                }

                //清空结果树
                ultraTreeResult.Nodes.Clear();
                // Cleared before any work starts, so a failed or empty run leaves no earlier
                // result for import to use.
                m_graphExtractResult = null;
                waitHelper = new WaitHelper();
                waitHelper.ResetMsg("请稍候，正在解析数据...");
                waitHelper.SetFormAssign(this);
                // The first phase counts one step per document download.
                waitHelper.SetMax(lstExtractFile.Count);

                int index = 0;
                IList<string> lstExtractFilePath = new List<string>();

                // Keys ignore case, so the lower-cased paths built in the import methods still
                // find the entries made here.
                m_dctMapDoc = new Dictionary<string, IList<BritezaObject>>(StringComparer.OrdinalIgnoreCase);
                // Each run gets its own subfolder under the app cache, named by the current time
                // to the second. Two runs in the same second share one folder.
                string str_BasePath = Path.GetFullPath(Path.Combine(
                   SinglePathMgr.GetInstance().GetCacheRetrievePath_App(),
                   DateTime.Now.ToString("yyyyMMdd_HHmmss")));
                if (!Directory.Exists(str_BasePath))
                {
                    Directory.CreateDirectory(str_BasePath);
                }
                // Paths are added in the same order as lstExtractFile, and Extract_SameExt's
                // results are later paired with them by index.
                foreach (BritezaObject objDoc in lstExtractFile)
                {
                    waitHelper.StepIt();
                    index++;
                    waitHelper.ResetMsg(string.Format("正在下载文件[{0}/{1}]:{2}", index, lstExtractFile.Count, objDoc.GetPropVal("name")));
                    // Besides returning the local path, this records in m_dctMapDoc which
                    // documents belong to that path.
                    lstExtractFilePath.Add(_DownloadForExtract(str_BasePath, objDoc,waitHelper,m_dctMapDoc));
                }

                index = 0;
                // The second phase has no per-file count, so the bar is reset and set to scroll on
                // its own over a 50-step range.
                waitHelper.SetPos(0);
                waitHelper.SetMax(50);
                waitHelper.AutoScroll(50, 10);
                waitHelper.ResetMsg("开始解析结构，生成BOM...");
                // Expected to return one node per path, in the same order, with PlmPart as the
                // entity type.
                IList<BritezaGraphNode> lstResultNode = DrawingIntegration.Extract_SameExt(lstExtractFilePath, "PlmPart");

                if (lstResultNode == null || lstResultNode.Count == 0)
                {
                    // Nothing came back at all. The result tree stays cleared and
                    // m_graphExtractResult stays null.
                    textBoxInfo.Text = "没有提取任何信息!";
                    return;
                }
                // The pairing below relies on result i belonging to path i. A different count
                // would break that pairing, so the run stops with an error.
                if (lstResultNode.Count != lstExtractFilePath.Count)
                {
                    throw new Exception("提取文件的数量和结果数量不等!请反馈给技术开发人员!");
                }
                int cnt = lstResultNode.Count;
                Dictionary<BritezaGraphNode, string> dctJnodeToPath = new Dictionary<BritezaGraphNode, string>();
                for (var i = 0; i < cnt; ++i)
                {
                    // Results flagged *isIgnore or without *fullpath* are dropped. For each kept
                    // node the dictionary holds its download path, which the duplicate report
                    // prints.
                    if (CommonFunction.ConvertToBool(lstResultNode[i].entity.GetPropVal("*isIgnore")) == false
                       && !string.IsNullOrEmpty(lstResultNode[i].entity.GetPropVal("*fullpath*")))
                       
                        dctJnodeToPath.Add(lstResultNode[i],lstExtractFilePath[i]);

                }
                // No usable result: the method returns with the result tree cleared and
                // m_graphExtractResult null.
                if (dctJnodeToPath.Count == 0) return;
                // The 3D or 2D BOM builder is chosen from the first downloaded path alone, even if
                // that file's result was dropped above. A mixed selection all goes through one
                // builder.
                if (PdmFileHelper.Is3DFile(lstExtractFilePath[0]))
                {
                    m_graphExtractResult = BomIntegration.GeneralPartBomFromExtractInfo_3D(dctJnodeToPath.Keys.ToList());
                }
                else
                {
                     Dictionary<string, IList<BritezaGraphNode>> dctRepeat;
                    string strRepeatRelation;
                    // The 2D builder also reports title-block duplicates (key to its nodes) and a
                    // text listing detail tables that repeat within one drawing and were merged.
                    m_graphExtractResult = BomIntegration.GeneralPartBomFromExtractInfo(dctJnodeToPath.Keys.ToList(), out dctRepeat, out strRepeatRelation);
                    if (dctRepeat.Count > 0)
                    {
                        
                        // Appended to the text; the box was emptied at the start of the run.
                        textBoxInfo.Text += string.Format("提醒:存在{0}类重复的图纸（标题栏重复）,系统进行明细表数量合并，请确认图纸属性是否正确\r\n", dctRepeat.Count);
                         foreach (KeyValuePair<string, IList<BritezaGraphNode>> kvp in dctRepeat)
                        {
                            // Example: a key with two nodes, both in dctJnodeToPath, prints the
                            // key in brackets, then "1：" and "2：" each followed by a download
                            // path. Nodes not in dctJnodeToPath are skipped and get no number.
                            textBoxInfo.Text += "【" + kvp.Key + "】\r\n";
                            index = 0;
                            foreach (BritezaGraphNode jnode in kvp.Value)
                            {
                                if (dctJnodeToPath.ContainsKey(jnode))
                                {
                                    index++;
                                    textBoxInfo.Text += string.Format("{0}：{1}\r\n", index, dctJnodeToPath[jnode]);
                                }
                            }
                        }
                        // The designer makes the box red. These reminders switch it to black.
                        textBoxInfo.ForeColor = Color.Black;


                    }
                    if (strRepeatRelation.Length > 0)
                    {
                        textBoxInfo.Text += "\r\n\r\n【存在以下重复明细表(同一张图纸)合并的情况】\r\n";
                        textBoxInfo.Text +=strRepeatRelation;
                        textBoxInfo.ForeColor = Color.Black;
                    }
                
                }
                // The results tree sorts ascending through the comparer set in the designer.
                ultraTreeResult.FillData(m_graphExtractResult);
                ultraTreeResult.ExpandAll();
                waitHelper.Finish();
            }
            catch (Exception ex)
            {
                // Closes the progress window before showing the message, so the message is not
                // hidden behind it.
                if (waitHelper != null && !waitHelper.IsFinish)
                {
                    waitHelper.Finish();
                }
                BritezaFormMessage.Show(this, ex.Message, emMessageType.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                // Covers the early returns, where Finish was never reached.
                if (waitHelper != null && !waitHelper.IsFinish)
                {
                    waitHelper.Finish();
                }
            }
        }

        /// <summary>
        /// Downloads one document into the run folder and records the document plus its related
        /// drawings under the returned path. A later document downloaded to the same path replaces
        /// that entry.
        /// </summary>
        private string _DownloadForExtract(string _strDownloadPath, BritezaObject _jobjDoc, WaitHelper _waitHelper, Dictionary<string, IList<BritezaObject>> _dctMapDoc)
        {
            PdmDocumentRevRef docHepler = new PdmDocumentRevRef(_jobjDoc, null, null);
            docHepler.SetFormAssign(this);
            string strPath = docHepler.DownloadFileForExtract(_strDownloadPath, _waitHelper);
            _dctMapDoc[strPath] = _GetAttatch(_jobjDoc);
            return strPath;
        }
        private IList<BritezaObject> _GetAttatch(BritezaObject _jobjFile)
        {//after extract,info tis way need return same bindingInfo(Related file)
            // The file itself is always first. For a 3D document, the drawings related to its
            // model follow, with repeats removed as BritezaObject equality decides.
            List<BritezaObject> lstAttatch = new List<BritezaObject> { _jobjFile };
            if (_jobjFile.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                lstAttatch.AddRange(PdmWebDRDocument3DMgr.Document3DGetDrwByModel(_jobjFile.id).Select(o => o.entity).Distinct().ToList());
            }
            return lstAttatch;
        }
        /// <summary>
        /// 递归获得可以提取的文件集合
        /// </summary>
        /// <param name="_treeNode"></param>
        /// <param name="_lstExtractFile"></param>
        private void _RecursionGetExtractFiles(UltraTreeNode _treeNode, ref IList<BritezaObject> _lstExtractFile)
        {
            // Every tree node's Tag must be a BritezaGraphNode. A node is collected only if it is
            // checked and its name has a supported extension.
            BritezaGraphNode jnode = _treeNode.Tag as BritezaGraphNode;
            // Built from the name alone, so both IsSupportExtract and AppType depend only on the
            // extension.
            PdmFileType fileType = new PdmFileType(jnode.entity.GetPropVal("name"));
            // Folders and other nodes can be checked too, but they are collected only if their
            // name passes IsSupportExtract.
            if (_treeNode.CheckedState == CheckState.Checked
                && fileType.IsSupportExtract)
            {
                _lstExtractFile.Add(jnode.entity);
            }
            if (_treeNode.HasNodes)
            {
                //对于产品夹BOM，当文件夹被勾选时不予遍历子节点  ，新的说法文件夹也能整批提取
                if (fileType.AppType == emBritezaFileAppType.ProASM3D 
                    || fileType.AppType == emBritezaFileAppType.ProPRT3D
                    || fileType.AppType == emBritezaFileAppType.SwAsm3D
                    )
                {
                    // A checked ProASM3D, ProPRT3D or SwAsm3D node stops the walk, so checked
                    // nodes below it are not collected on their own. The same node left unchecked
                    // lets its children be visited.
                    if (_treeNode.CheckedState == CheckState.Checked)
                        return;
                }
                foreach (UltraTreeNode treeNode in _treeNode.Nodes)
                {
                    _RecursionGetExtractFiles(treeNode, ref _lstExtractFile);
                }
            }
        }
        #endregion

        #region 关闭事件
        private void FormDrawingExtractTool_FormClosing(object sender, FormClosingEventArgs e)
        {
            // State is saved on every close attempt, before the prompt, so it is stored even when
            // the user then cancels the close.
            LocalCacheHelper.AddLocalCache("FormPdmExtractBomTool_ImportEBomMix", rbMix.Checked ? "True" : "False", true);
            LocalCacheHelper.AddLocalCache("FormPdmExtractBomTool_ImportEBomReplace", rbReplace.Checked ? "True" : "False", true);
            LocalCacheHelper.AddLocalCache("FormPdmExtractBomTool_CreateFolder", checkBoxCreateFolder.Checked ? "True" : "False", true);
            // A successful import sets OK before closing, so only other closes ask for
            // confirmation. Answering No keeps the form open.
            if (this.DialogResult != DialogResult.OK)
            {
                if (MessageBox.Show("是否关闭提取窗口", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        #endregion

        #region 内部处理方法
        /// <summary>
        /// 根据是否包含子文件夹刷新当前文件夹可提取的附件图纸信息
        /// </summary>
        /// <param name="_bContainsChildFolder">是否包含子文件夹</param>
        private void _RefreshFolderTree(bool _bContainsChildFolder)
        {
            // The JSON round trip gives a separate copy, so the removals below never touch
            // m_oriGraph.
            m_graphHandle = JsonConvert.DeserializeObject<BritezaGraph>(m_oriGraph.ToJson());
            // Only the direct children of each root are tested. Removing such a folder also drops
            // everything under it, but a folder nested under a non-folder child stays.
            if (!_bContainsChildFolder)
            {
                foreach (BritezaGraphNode jnode in m_graphHandle.roots)
                {
                    _RemoveChildFolder(jnode);
                }
            }
            // Pools the extensions of every type; with the table above that is six extensions.
            List<string> lstCanExtract = new List<string>();

            foreach (KeyValuePair<emExtractType, List<string>> kvp in m_dctExtractType)
            {
                lstCanExtract.AddRange(kvp.Value);
            }
            // On the first pass that keeps a document, this also fixes m_strExtractDocType.
            foreach (BritezaGraphNode jnode in m_graphHandle.roots)
            {
                _RecurseRemoveUnExtractJnode(jnode, lstCanExtract);
            }
            // Nodes are rebuilt from m_graphHandle, so the tree shows only what passed the
            // filters.
            this.ultraTreeOriFiles.Nodes.Clear();
            ultraTreeOriFiles.FillData(m_graphHandle);
            ultraTreeOriFiles.ExpandAll();
        }
        /// <summary>
        /// 递归根据是否能提取，在树形图上移除文件节点
        /// </summary>
        /// <param name="_jnode"></param>
        /// <param name="_lstCanExtract"></param>
        private void _RecurseRemoveUnExtractJnode(BritezaGraphNode _jnode, List<string> _lstCanExtract)
        {
            // Walks the children backwards so RemoveAt does not shift indices that have not been
            // visited yet.
            for (int i = _jnode.children.Count - 1; i >= 0; i--)
            {
                bool bRemove = false;
                string strType = _jnode.children[i].entity.type;
                // Only the four document revision types are filtered. Folders and other nodes stay
                // and are descended into.
                if (strType.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                    || strType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase)
                     || strType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                     || strType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The name is lower-cased first so the match against the lower-case list
                    // ignores case.
                    string strFileName = FileHelper.GetFileRealExtention(
                        _jnode.children[i].entity.GetPropVal("name").ToLower());

                    if (!_lstCanExtract.Contains(strFileName))
                    {
                        bRemove = true;
                        _jnode.children.RemoveAt(i);
                    }
                    // The first kept document child visited fixes m_strExtractDocType. Later
                    // refreshes keep that value.
                    if (!bRemove && string.IsNullOrEmpty(m_strExtractDocType))
                    {
                        m_strExtractDocType = strType;
                    }
                   
                }
                // A removed child is not descended into, because after RemoveAt index i no longer
                // refers to it.
                if (!bRemove)
                {
                    _RecurseRemoveUnExtractJnode(_jnode.children[i], _lstCanExtract);
                }
            }
        }
        /// <summary>
        /// 移除文件夹
        /// </summary>
        /// <param name="_jnode"></param>
        private void _RemoveChildFolder(BritezaGraphNode _jnode)
        {
            // Goes backwards for the same reason as in _RecurseRemoveUnExtractJnode.
            for (int i = _jnode.children.Count - 1; i >= 0; i--)
            {
                if (_jnode.children[i].entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    _jnode.children.RemoveAt(i);
                }
            }
        }
        #endregion

        #region 导入到PDM中
        private void InputPDM_Click(object sender, EventArgs e)
        {
            try
            {
                // Checked before either import path, so nothing is sent without a merge mode.
                if(!rbReplace.Checked && !rbMix.Checked)
                {
                    throw new Exception("请先选择合并还是覆盖BOM模式!");
                }
                // Any exception from either path, including a cancelled snapshot dialog, is shown
                // and the form stays open. Otherwise the form closes with OK, which skips the
                // closing prompt.
                if (m_bInput2Product) _InputPDM_Product();
                else _InputPDM_Folder();


               
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return;
            }
            BritezaFormMessage.Show(this, "导入BOM完成!", emMessageType.Information);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 将提取结果导入到文件夹
        /// </summary>
        private void _InputPDM_Folder()
        {
            textBoxInfo.Text = string.Empty;
            // Requires a successful Extract since the last one cleared the result.
            if (m_graphExtractResult == null)
            {
                throw new Exception("提取数据为空！");
            }
            new WebBomMgr(null);
            BritezaGraph graphInput = new BritezaGraph();
            if (m_graphHandle.roots.Count == 0)
            {
                throw new Exception("未能正确找到文件夹！");
            }
            // The first root of the filtered tree is taken as the target folder.
            BritezaGraphNode jnodeFolder = new BritezaGraphNode(m_graphHandle.roots[0]);
            // Shows the snapshot dialog. Cancelling it throws, which ends the import before
            // anything is sent.
            BritezaObject jobjSnapshot = _GetNeededSnapshot(jnodeFolder);
            graphInput.roots.Add(jnodeFolder);
            // The folder node itself is marked to do nothing; only the part roots added below are
            // new.
            jnodeFolder.strategy = emBatchDoStrategy.eBatchNothing;
            // Runs on m_graphExtractResult before its roots are attached, so the properties sent
            // carry the converted values.
            _ConvertLookupProperties();
            foreach (BritezaGraphNode jnodeRoot in m_graphExtractResult.roots)
            {
                jnodeRoot.relation = new BritezaLink();
                jnodeRoot.relation.lType = "PdmFolderPart";
                jnodeRoot.strategy = emBatchDoStrategy.eRefreshAdd;
                jnodeFolder.AddChildNode(jnodeRoot);
            }
            // Replace unless the merge radio button is checked.
            emGraphMergeMode mergeMode = emGraphMergeMode.Replace;
            if (rbMix.Checked)
            {
                mergeMode = emGraphMergeMode.Merge;
            }
            //零件路径 -> 关联的文档id
            Dictionary<string, IList<long>> dctPathToDocIds = new Dictionary<string, IList<long>>();
            // Makes a deep copy, so the document removal and the retyping below change this copy
            // and not m_graphExtractResult or the results tree.
            graphInput = JsonConvert.DeserializeObject<BritezaGraph>(graphInput.ToJson());
            // Collects, for every node that carries fullpath, the ids of the documents downloaded
            // to that path.
            foreach (BritezaGraphNode jnode in graphInput.GetAllNodes())
            {
                if (!jnode.entity.IsPropDefine("fullpath"))
                {
                    continue;
                }
                // Normalised to a full lower-case path. m_dctMapDoc ignores case anyway.
                string strPath = Path.GetFullPath(jnode.entity.GetPropVal("fullpath")).ToLower();
                if (!m_dctMapDoc.ContainsKey(strPath))
                {
                    continue;
                }
                // A part used in several places meets the same path again, and the lists are
                // merged without repeats. For example, [5, 7] merged with [7, 9] gives [5, 7, 9].
                List<long> lstDocId = m_dctMapDoc[strPath].Select(o => o.id).Distinct().ToList();
                if (dctPathToDocIds.ContainsKey(strPath))
                {
                    dctPathToDocIds[strPath] = dctPathToDocIds[strPath].Concat(lstDocId).Distinct().ToList();
                }
                else
                {
                    dctPathToDocIds.Add(strPath, lstDocId);
                }
            }
            // Document nodes are left out of what is sent. They are linked to the parts afterwards
            // by id.
            _RemoveDocumentChildren(graphInput);

            // Sends only the folder node's children, which are the BOM roots, together with the
            // chosen snapshot and merge mode.
            BritezaGraph graphResult = PdmWebDRFolderMgr.FolderInputEBom(jnodeFolder.entity.id, jobjSnapshot.id, graphInput.roots[0].children, mergeMode);
            try
            {
                // Each part id is attached once, even when the part appears in several places of
                // the returned graph.
                Dictionary<long, bool> dctHandled = new Dictionary<long, bool>();
                foreach (BritezaGraphNode jnode in graphResult.GetAllNodes())
                {
                    if (jnode.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase)
                        && !dctHandled.ContainsKey(jnode.entity.id))
                    {
                        dctHandled.Add(jnode.entity.id, true);
                        // This key is lower-cased but not passed through Path.GetFullPath, so it
                        // matches only if the returned fullpath already has the full form used
                        // when collecting.
                        string strPath = jnode.entity.GetPropVal("fullpath").ToLower();
                        // Any value of m_strExtractDocType other than the three named types,
                        // including an empty one, falls back to PartAttachDocument.
                        if (dctPathToDocIds.ContainsKey(strPath))
                        {
                            //按提取的文档类型关联到零件（同产品导入）
                            if (m_strExtractDocType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                                PdmWebDRPartMgr.PartAttachDrawing(jnode.entity.id, jobjSnapshot.id, dctPathToDocIds[strPath]);
                            else if (m_strExtractDocType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                                PdmWebDRPartMgr.PartAttachCappDocument(jnode.entity.id, jobjSnapshot.id, dctPathToDocIds[strPath]);
                            else if (m_strExtractDocType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                                PdmWebDRPartMgr.PartAttach3DDocument(jnode.entity.id, jobjSnapshot.id, dctPathToDocIds[strPath]);
                            else
                            PdmWebDRPartMgr.PartAttachDocument(jnode.entity.id, jobjSnapshot.id, dctPathToDocIds[strPath]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is shown and not rethrown, so InputPDM_Click still reports
                // completion and closes. The cache write and the folder step below are skipped.
                BritezaFormMessage.Show(this, ex);
                return;
            }
            // Stored for Load, which reads this key under the two custom models.
            LocalCacheHelper.AddLocalCache("提取BOM_勾选BOM形成文件夹", checkBoxCreateFolder.Checked ? "1" : "0", true);
            if (!checkBoxCreateFolder.Checked)
            {
                return;
            }
            //BOM形成文件夹
            BritezaGraph graphFolder = new BritezaGraph();
            // A separate graph holding only the target folder, used to work out which sub-folders
            // are new.
            BritezaGraphNode jnodeParent = new BritezaGraphNode();
            graphFolder.roots.Add(jnodeParent);
            jnodeParent.entity = jnodeFolder.entity;
            jnodeParent.strategy = emBatchDoStrategy.eBatchNothing;
            // If no BOM root was sent, there is nothing to turn into folders.
            if (graphInput.roots[0].children.Count == 0)
            {
                return;
            }
            // Only the first BOM root is used. Each of its direct children becomes a sub-folder of
            // the target folder.
            BritezaGraphNode jnodeTop = graphInput.roots[0].children[0];
            if (jnodeTop.children.Count == 0)
            {
                return;
            }
            foreach (BritezaGraphNode jnodeChild in jnodeTop.children)
            {
                // The node is retyped in place on the graphInput copy. Its name and other
                // properties carry over, and its own children stay attached.
                jnodeChild.entity.type = "PdmFolder";
                jnodeChild.entity.id = 0L;
                jnodeChild.relation = new BritezaLink();
                jnodeChild.relation.lType = "PdmFolderHierarchy";
                jnodeParent.AddChildNode(jnodeChild);
            }
            WebPersistenceMgr persistenceMgr = new WebPersistenceMgr(null);
            IList<string> lstRelation = new List<string> { "PdmFolderHierarchy" };
            // Compares along PdmFolderHierarchy only and returns the differences without saving
            // anything.
            BritezaGraphDiffResult diffResult = persistenceMgr.TryBatchDo(null, graphFolder, emTryBatchDoStrategy.CompareAll, lstRelation);
            BritezaGraph graphSave = new BritezaGraph();
            BritezaGraphNode jnodeSaveRoot = new BritezaGraphNode(jnodeFolder);
            graphSave.roots.Add(jnodeSaveRoot);
            jnodeSaveRoot.strategy = emBatchDoStrategy.eBatchNothing;
            // Only the first level of differences is read, so only direct sub-folders are created,
            // and each new node is added without its children.
            foreach (BritezaGraphDiffResult diff in diffResult.nextDiffResult)
            {
                //只保存新增的文件夹
                if (diff.left == null && diff.right != null)
                {
                    // A null left side with a right side means the folder exists only in the new
                    // graph.
                    BritezaGraphNode jnodeNew = new BritezaGraphNode();
                    jnodeNew.entity = diff.right.entity;
                    jnodeNew.relation = diff.right.relation;
                    jnodeNew.strategy = emBatchDoStrategy.eRefreshAdd;
                    jnodeSaveRoot.AddChildNode(jnodeNew);
                }
            }
            // Saves the new folders under the target folder, which is itself marked to do nothing.
            graphSave = persistenceMgr.BatchDo(null, graphSave, true);
        }

        /// <summary>
        /// 将提取结果导入到文件夹所在的产品
        /// </summary>
        private void _InputPDM_Product()
        {
            textBoxInfo.Text = string.Empty;
            if (m_graphExtractResult == null)
            {
                throw new Exception("提取数据为空！");
            }
            new WebBomMgr(null);
            BritezaGraph graphInput = new BritezaGraph();
            if (m_graphHandle.roots.Count == 0)
            {
                throw new Exception("未能正确找到文件夹！");
            }
            //反向查找文件夹所在的产品
            WebQueryMgr queryMgr = new WebQueryMgr(null);
            IList<string> lstRelation = new List<string>();
            lstRelation.Add("PdmFolderHierarchy");
            lstRelation.Add("PdmProductFolderLink");
            // The reverse query walks up from the filtered tree's first root, through the folder
            // hierarchy and product-folder links.
            BritezaGraphNode jnodeProduct = queryMgr.ReverseQueryObjectGraph(null, m_graphHandle.roots[0].entity, lstRelation, null, false).roots[0];
            // Follows the first child at each level down to the last node of that chain, which is
            // expected to be the product.
            while (jnodeProduct != null && jnodeProduct.children != null && jnodeProduct.children.Count != 0)
            {
                jnodeProduct = jnodeProduct.children[0];
            }
            // A folder that is not under a product ends the chain at some other type, and the
            // import stops.
            if (!jnodeProduct.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new Exception("提取的文件夹不在任何产品下!请检查数据!");
            }
            // In this mode _GetNeededSnapshot returns null without a dialog, so 0 is sent as the
            // snapshot id below.
            BritezaObject jobjSnapshot = _GetNeededSnapshot(jnodeProduct);
            // The loop above stopped at a node without children, so from here the product node
            // holds only the part roots added below.
            graphInput.roots.Add(jnodeProduct);
            jnodeProduct.strategy = emBatchDoStrategy.eBatchNothing;
            _ConvertLookupProperties();
            foreach (BritezaGraphNode jnodeRoot in m_graphExtractResult.roots)
            {
                jnodeRoot.relation = new BritezaLink();
                jnodeRoot.relation.lType = "PdmProductPartLink";
                jnodeRoot.strategy = emBatchDoStrategy.eRefreshAdd;
                jnodeProduct.AddChildNode(jnodeRoot);
            }
            emGraphMergeMode mergeMode = emGraphMergeMode.Replace;
            if (rbMix.Checked)
            {
                mergeMode = emGraphMergeMode.Merge;
            }
            // Makes a deep copy, so removing document nodes does not touch m_graphExtractResult.
            graphInput = JsonConvert.DeserializeObject<BritezaGraph>(graphInput.ToJson());
            //零件路径 -> 关联的文档id
            Dictionary<string, IList<long>> dctPathToDocIds = new Dictionary<string, IList<long>>(StringComparer.OrdinalIgnoreCase);
            foreach (BritezaGraphNode jnode in graphInput.GetAllNodes())
            {
                if (!jnode.entity.IsPropDefine("fullpath"))
                {
                    continue;
                }
                string strPath = Path.GetFullPath(jnode.entity.GetPropVal("fullpath")).ToLower();
                if (!m_dctMapDoc.ContainsKey(strPath))
                {
                    continue;
                }
                // On the first sight of a path the ids are taken as they are. Repeats are removed
                // only when the path comes back.
                List<long> lstDocId = m_dctMapDoc[strPath].Select(o => o.id).ToList();
                if (dctPathToDocIds.ContainsKey(strPath))
                {
                    dctPathToDocIds[strPath] = dctPathToDocIds[strPath].Concat(lstDocId).Distinct().ToList();
                }
                else
                {
                    dctPathToDocIds.Add(strPath, lstDocId);
                }
            }
            _RemoveDocumentChildren(graphInput);

            // Sends the BOM roots under the product, using 0 when there is no snapshot.
            BritezaGraph graphResult = PdmWebDRProductMgr.ProductInputEBom(jnodeProduct.entity.id, jobjSnapshot == null ? 0L : jobjSnapshot.id, graphInput.roots[0].children, mergeMode);
            try
            {
                // The same once-per-part rule as the folder import, kept in a set.
                HashSet<long> setHandled = new HashSet<long>();
                foreach (BritezaGraphNode jnode in graphResult.GetAllNodes())
                {
                    if (!jnode.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase)
                        || setHandled.Contains(jnode.entity.id))
                    {
                        continue;
                    }
                    setHandled.Add(jnode.entity.id);
                    string strPath = jnode.entity.GetPropVal("fullpath").ToLower();
                    if (!dctPathToDocIds.ContainsKey(strPath))
                    {
                        continue;
                    }
                    // Unlike the folder import, an empty or unknown m_strExtractDocType attaches
                    // nothing here, and every attach call passes 0 as the snapshot id.
                    IList<long> lstDocId = dctPathToDocIds[strPath];
                    if (lstDocId == null || lstDocId.Count == 0)
                    {
                        continue;
                    }
                    //按提取的文档类型关联到零件
                    if (m_strExtractDocType.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        PdmWebDRPartMgr.PartAttachDocument(jnode.entity.id, 0L, lstDocId);
                    }
                    else if (m_strExtractDocType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        PdmWebDRPartMgr.PartAttachDrawing(jnode.entity.id, 0L, lstDocId);
                    }
                    else if (m_strExtractDocType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        PdmWebDRPartMgr.PartAttachCappDocument(jnode.entity.id, 0L, lstDocId);
                    }
                    else if (m_strExtractDocType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        PdmWebDRPartMgr.PartAttach3DDocument(jnode.entity.id, 0L, lstDocId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Shown but not rethrown, so InputPDM_Click still reports completion and closes.
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 按零件的查找表把提取结果中的显示值转换为内部值
        /// </summary>
        private void _ConvertLookupProperties()
        {
            MetaClass metaPart;
            MetaDictionary.GetInstance().GetMetaClass("PlmPart", out metaPart);
            // Lookup maps for PlmPart, keyed by property name and then by value. Both are looked
            // up in lower case below, so only lower-case keys can match.
            Dictionary<string, Dictionary<string, string>> dctLookupMap = PdmMetaLookupConvertMap.GetMapInnerNameValue(metaPart);
            foreach (BritezaGraphNode jnode in m_graphExtractResult.GetAllNodes())
            {
                // Changes are collected first and applied after the loop, so the properties are
                // not modified while they are being enumerated.
                Dictionary<string, string> dctConvert = new Dictionary<string, string>();
                foreach (KeyValuePair<string, string> kvp in jnode.entity.properties)
                {
                    string strKey = kvp.Key.ToLower();
                    string strValue = kvp.Value.ToLower();
                    // Example: a property Material = "Steel" is looked up as "material" and
                    // "steel". If the map holds that pair, its mapped value replaces "Steel" under
                    // the original key Material. Values without a map entry stay as extracted.
                    if (dctLookupMap.ContainsKey(strKey)
                        && dctLookupMap[strKey].ContainsKey(strValue)
                        && !dctConvert.ContainsKey(kvp.Key))
                    {
                        dctConvert.Add(kvp.Key, dctLookupMap[strKey][strValue]);
                    }
                }
                jnode.entity.AppendProp(dctConvert, true);
            }
        }

        /// <summary>
        /// 移除图中所有文档类型的子节点
        /// </summary>
        /// <param name="_graph"></param>
        private void _RemoveDocumentChildren(BritezaGraph _graph)
        {
            foreach (BritezaGraphNode jnode in _graph.GetAllNodes())
            {
                // The children are copied before clearing, so the list being rebuilt is not the
                // one being enumerated. A removed document takes its whole subtree with it.
                IList<BritezaGraphNode> lstChild = new List<BritezaGraphNode>(jnode.children);
                jnode.children.Clear();
                foreach (BritezaGraphNode jnodeChild in lstChild)
                {
                    if (!_IsDocumentType(jnodeChild.entity.type))
                    {
                        jnode.AddChildNode(jnodeChild);
                    }
                }
            }
        }

        /// <summary>
        /// The four revision types treated as documents. The filtering and check methods test the
        /// same four inline.
        /// </summary>
        private bool _IsDocumentType(string _strType)
        {
            return _strType.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                || _strType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase)
                || _strType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                || _strType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// 设置当前视图
        /// </summary>
        /// <param name="_jobjSnapshot"></param>
        /// <param name="_objEntity"></param>
        private void _SetCurentSnapshot(BritezaObject _jobjSnapshot, BritezaObject _objEntity)
        {
            // Does nothing when no snapshot was chosen.
            if (_jobjSnapshot == null)
            {
                return;
            }
            IList<BritezaObject> lstSnapshot = null;
            // Fetches the snapshot list from the folder or the product service. The type
            // comparison here is case-sensitive.
            if (_objEntity.type.Equals("PdmFolder"))
            {
                lstSnapshot = PdmWebDRFolderMgr.FolderGetAllSnapshot(_objEntity);
            }
            else if (_objEntity.type.Equals("PlmProduct"))
            {
                lstSnapshot = PdmWebDRProductMgr.ProductGetAllSnapshot(_objEntity.id);
            }
            new WebSnapshotMgr(null);
            BritezaGraph graphSnapshot = new BritezaGraph();
            foreach (BritezaObject jobjSnapshot in lstSnapshot)
            {
                BritezaGraphNode jnode = new BritezaGraphNode();
                jnode.entity = jobjSnapshot;
                // Marks the chosen snapshot with "1" and every other one with "0", using
                // BritezaObject equality.
                jnode.entity.SetPropVal("currentSN", jobjSnapshot.Equals(_jobjSnapshot) ? "1" : "0");
                jnode.strategy = emBatchDoStrategy.eRefreshUpdateDirect;
                graphSnapshot.roots.Add(jnode);
            }
            WebPersistenceMgr persistenceMgr = new WebPersistenceMgr(null);
            // Saves all the flags in one batch.
            graphSnapshot = persistenceMgr.BatchDo(null, graphSnapshot, true);
        }

        /// <summary>
        /// 选择导入所需的视图
        /// </summary>
        /// <param name="_jnodeEntity">文件夹或产品</param>
        /// <returns></returns>
        private BritezaObject _GetNeededSnapshot(BritezaGraphNode _jnodeEntity)
        {
            // Product imports use no snapshot, and the import then sends 0.
            if (m_bInput2Product)
            {
                return null;
            }
            IList<BritezaObject> lstSnapshot = null;
            // Type comparisons here are case-sensitive. Anything other than a folder or product
            // throws.
            if (_jnodeEntity.entity.type.Equals("PdmFolder"))
            {
                lstSnapshot = PdmWebDRFolderMgr.FolderGetAllSnapshot(_jnodeEntity.entity);
            }
            else if (_jnodeEntity.entity.type.Equals("PlmProduct"))
            {
                lstSnapshot = PdmWebDRProductMgr.ProductGetAllSnapshot(_jnodeEntity.entity.id);
            }
            else
            {
                throw new Exception("必须是文件夹或产品才能处理视图!");
            }
            FormSelectShapshot frmSelect = new FormSelectShapshot(_jnodeEntity.entity, lstSnapshot);
            // Returns the selection only on OK. Any other result throws an ITMException, which
            // InputPDM_Click shows and which stops the import.
            if (frmSelect.ShowDialog() == DialogResult.OK)
            {
                return frmSelect.SelectSnapshot;
            }
            throw new ITMException(emErrorCodeLevel.Normal, "取消操作!");
        }
        #endregion

        #region 树的事件
        #region 查看图纸属性
        private void ultraTreeResult_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Null when the click lands on empty space, in which case nothing opens.
                UltraTreeNode treeNodeSrc = this.ultraTreeResult.GetNodeFromPoint(e.Location);
                if (treeNodeSrc != null)
                {
                    BritezaGraphNode britezaNode = treeNodeSrc.Tag as BritezaGraphNode;
                    // Shows only the clicked node, wrapped as the single root of a new graph.
                    FormShowGraph frmShowGraph = new FormShowGraph(new BritezaGraph() { roots = { britezaNode } });
                    frmShowGraph.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return;
            }
        }
        #endregion
        #region 所有节点取消勾选
        /// <summary>
        /// 所有图纸节点取消勾选
        /// </summary>
        private void _SetAllUnChecked()
        {
            foreach (UltraTreeNode nodeTree in this.ultraTreeOriFiles.Nodes)
            {
                _RecursionUnCheckDocNode(nodeTree);
            }
        }
        /// <summary>
        /// 递归取消勾选所有图纸节点
        /// </summary>
        /// <param name="_nodeTree"></param>
        private void _RecursionUnCheckDocNode(UltraTreeNode _nodeTree)
        {
            // Every tree node's Tag must be a BritezaGraphNode. Only checked document nodes are
            // unchecked; folders and other nodes keep their state.
            BritezaGraphNode nodeBriteza = _nodeTree.Tag as BritezaGraphNode;
            if (_nodeTree.CheckedState == CheckState.Checked)
            {
                if (string.Equals(nodeBriteza.entity.type, "PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(nodeBriteza.entity.type, "PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(nodeBriteza.entity.type, "PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(nodeBriteza.entity.type, "Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    _nodeTree.CheckedState = CheckState.Unchecked;
                }
            }
            if (_nodeTree.HasNodes)
            {
                foreach (UltraTreeNode nodeTreeChild in _nodeTree.Nodes)
                {
                    _RecursionUnCheckDocNode(nodeTreeChild);
                }
            }
        }
        #endregion
        #region 根据类型选择节点
        /// <summary>
        /// 递归按类型勾选图纸节点
        /// </summary>
        /// <param name="_nodeTree"></param>
        private void _RecursionCheckDocNodeByType(UltraTreeNode _nodeTree, emExtractType _emType)
        {
            BritezaGraphNode nodeBriteza = _nodeTree.Tag as BritezaGraphNode;
            // Only unchecked document nodes are considered, so nodes already checked stay checked.
            // Children are visited whatever this node's state.
            if (_nodeTree.CheckedState == CheckState.Unchecked)
            {
                if (string.Equals(nodeBriteza.entity.type, "PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(nodeBriteza.entity.type, "PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(nodeBriteza.entity.type, "PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(nodeBriteza.entity.type, "Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_emType == emExtractType.NULL)
                    {
                        _nodeTree.CheckedState = CheckState.Checked;
                    }
                    else
                    {
                        // Example: for SLD, a node named "Bracket.SLDPRT" is lower-cased to
                        // "bracket.sldprt", ends with ".sldprt" and gets checked.
                        foreach (string strExt in m_dctExtractType[_emType])
                        {
                            if (nodeBriteza.entity.GetPropVal("name").ToLower().EndsWith(strExt))
                            {
                                _nodeTree.CheckedState = CheckState.Checked;
                                break;
                            }
                        }
                    }
                }
            }
            if (_nodeTree.HasNodes)
            {
                foreach (UltraTreeNode nodeTreeChild in _nodeTree.Nodes)
                {
                    _RecursionCheckDocNodeByType(nodeTreeChild, _emType);
                }
            }
        }
        /// <summary>
        /// 根据类型勾选要抽取的对象
        /// </summary>
        /// <param name="emType"></param>
        private void _CheckExtractByType(emExtractType emType)
        {
            foreach (UltraTreeNode nodeTree in this.ultraTreeOriFiles.Nodes)
            {
                _RecursionCheckDocNodeByType(nodeTree, emType);
            }
        }
        #endregion

        #region 图纸类型过滤
        /// <summary>
        /// 文件类型改变事件 
        /// 先全部清空然后选择提取类型
        /// </summary>      
        /// <param _layoutname="sender"></param>
        /// <param _layoutname="e"></param>
        private void cbExtractType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unchecks every document node first and then checks those of the chosen type, so a
            // new type replaces the previous document selection. Folder checks are left as they
            // are.
            emExtractType emType = (emExtractType)cbExtractType.SelectedItem;
            _SetAllUnChecked();
            _CheckExtractByType(emType);
        }
        #endregion
        #endregion

        #region 选项变化事件
        /// <summary>
        /// 选项变化事件 
        /// </summary>
        /// <param _layoutname="sender"></param>
        /// <param _layoutname="e"></param>
        private void cbContainsChildFolder_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Rebuilds the left tree from m_oriGraph. Any exception, such as a null m_oriGraph
                // after the parameterless constructor, is shown instead of thrown.
                _RefreshFolderTree(cbContainsChildFolder.Checked);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }
        /// <summary>
        /// 选项变化事件 
        /// </summary>
        /// <param _layoutname="sender"></param>
        /// <param _layoutname="e"></param>
        private void cbChooseType_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // SetCheckLink always gets the inverse of this box, the same as at Load.
                ultraTreeOriFiles.SetCheckLink(!cbChooseType.Checked);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }
        #endregion
    }
}
