/*
 * Shows local files and folders as an import tree under a target folder node, then imports the
 * user's choice in one batch. On load, the paths are split into existing files and existing
 * folders and turned into tree nodes by ImportFolder and ImportDoc, while _InitUISelect sets the
 * option defaults from system parameters. On OK, a chain of graph builders in
 * BuildGraphForUploadMgr turns the tree and options into one graph, which WebPersistenceMgr saves
 * in a single BatchDo call. After a successful save, _SpecialAction may post the ids of saved
 * document revisions to a server function. The tree exists only after load, so OK depends on the
 * Load handler having filled it.
 */
using Infragistics.Win.UltraWinTree;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebService;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.CommonDataInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    ///在PDM生成快捷方式时，如果选择了文件和文档，则调用这个导入窗口
    /// 根据系统设置去扫描文件和文件夹
    /// 扫描出来的文档以树形结构显示
    /// 确定导入之后，找到服务器是否有同名文件和是否需要提取结构属性，最终批量导入到数据库中
    /// </summary>
    public partial class FormInputDoc : BritezaForm
    {
        /// <summary>
        /// Target folder node. It is passed to BuildGraphFromTree, its label is appended to the
        /// title, and an entity type of PlmPart hides the BOM option.
        /// </summary>
        BritezaGraphNode m_jnodeInputFolder;        //导入到文件夹节点
        /// <summary>
        /// May mix file and folder paths. On load, any path that is neither an existing file nor an
        /// existing directory is dropped without notice.
        /// </summary>
        IList<string> m_lstLocalPathFolderAndFile;//本地的文件和文件夹

        FilterManager m_filterMgr;
        /// <summary>
        /// Set only by the single-file constructor. When it is non-null, OK adds a
        /// BuildGraphAddProp step and leaves out the BuildGraphCheckAllowable step.
        /// </summary>
        BritezaObject m_jobjProp = null;            //导入的文件可能需要增加属性,导入全局
        /// <summary>
        /// Public so a caller can set it after construction. It must be set before Load, because
        /// _InitUISelect and the extract-info handler read it.
        /// </summary>
        public Boolean m_bProductTreeMode = false;  //产品结构树里面导入生成模式，不允许文件BOM提取

        /// <summary>
        /// The value 100 means no forced strategy, and the system parameter decides. Any other
        /// value locks the four radio buttons on the strategy that value maps to.
        /// </summary>
        int m_defaultSel = 100;     //缺省单选按钮

        /// <summary>
        /// 批量导入多个文件夹和文件
        /// </summary>
        /// <param name="_graphNodeFolder">批量导入文件所属文件夹</param>
        public FormInputDoc(BritezaGraphNode _graphNodeFolder, IList<string> _lstLocalPathFolderAndFile, FilterManager _filterMgr = null)
        {
            m_jnodeInputFolder = _graphNodeFolder;
            m_lstLocalPathFolderAndFile = _lstLocalPathFolderAndFile;

            m_filterMgr = _filterMgr;

            InitializeComponent();
        }

        /// <summary>
        /// The strategy value passed here overrides the system parameter. 1, 2 and 3 pick
        /// error-and-stop, reference and update, and any other value except 100 picks ignore.
        /// </summary>
        public FormInputDoc(BritezaGraphNode _graphNodeFolder, IList<string> _lstLocalPathFile, int _defaultSel, FilterManager _filterMgr = null)
        {
            m_jnodeInputFolder = _graphNodeFolder;
            m_lstLocalPathFolderAndFile = _lstLocalPathFile;

            m_filterMgr = _filterMgr;

            m_defaultSel = _defaultSel;

            InitializeComponent();
        }

        /// <summary>
        /// 专门为CAXA中导入文档而设置的
        /// </summary>
        /// <param name="_graphNodeFolder">批量导入文件所属文件夹</param>
        /// <param name="_strDocFilePath">导入文件的本地全路径</param>
        public FormInputDoc(BritezaGraphNode _graphNodeFolder, string _strDocFilePath, BritezaObject _jobjProp, FilterManager _filterMgr = null)
        {
            m_jnodeInputFolder = _graphNodeFolder;
            // The single path is wrapped in a list, so Load treats it exactly like a batch of one.
            m_lstLocalPathFolderAndFile = new List<string>() { _strDocFilePath };

            m_filterMgr = _filterMgr;
            m_jobjProp = _jobjProp;
            InitializeComponent();
        }

        private void FormInputDoc_Load(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // Defaults are set before the tree is filled. If reading the folder label or
                // building the nodes throws, the catch shows the error and closes the dialog.
                _InitUISelect();

                this.Text = this.Text + @":" + new BritezaObjectRef(m_jnodeInputFolder.entity).GetLabel();

                ultraTreeDoc.BeginUpdate();

                // Descending sort is switched on here, after the designer set it to None, and uses
                // the designer's custom comparer.
                ultraTreeDoc.Override.Sort = SortType.Descending;
                ultraTreeDoc.Nodes.Clear();

                List<string> lstPaths = new List<string>();
                List<string> lstFolderPaths = new List<string>();
                foreach (string strLocalPath in m_lstLocalPathFolderAndFile)
                {
                    // The file check comes first, so a path is sorted into exactly one list or
                    // neither.
                    if (System.IO.File.Exists(strLocalPath))
                    {
                        lstPaths.Add(strLocalPath);
                    }
                    else if (System.IO.Directory.Exists(strLocalPath))
                    {
                        lstFolderPaths.Add(strLocalPath);
                    }
                }


                //建立从本地到导入内存的节点树
                IList<UltraTreeNode> lstNodeFolder = new ImportFolder().GetTreeNode(lstFolderPaths, m_filterMgr);
                // Folder nodes are added before document nodes, and ExpandAll then opens every
                // level for review.
                ultraTreeDoc.Nodes.AddRange(lstNodeFolder.ToArray());

                IList<UltraTreeNode> lstNodeDoc = new ImportDoc().GetTreeNode(lstPaths, m_filterMgr);
                ultraTreeDoc.Nodes.AddRange(lstNodeDoc.ToArray());
                ultraTreeDoc.ExpandAll();

                ultraTreeDoc.EndUpdate();
            }
            catch (Exception exp)
            {
                BritezaFormMessage.Show(this, exp);
                this.Close();
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        private void _InitUISelect()
        {
            // The designer hides this panel, so the extract options appear only once defaults have
            // been applied.
            panelExtract.Visible = true;

            //先进行默认的导入策略选择,读取对应的系统参数，给出当前默认选择
            //缺省策略 1为报错提示并终止，2 为借用， 3为升版
            //缺省读取参数
            int iPara = SysSystemParameterHelper.GetAppIntParameter("PDM", "DefaultSameFileInputStrategy");
            // Example: a parameter of 2 checks Reference. A value of 0, 4 or any other unlisted
            // value falls to Ignore.
            switch (iPara)
            {
                case 1:
                    radioBtnErrorEnd.Checked = true;
                    break;
                case 2:
                    radioBtnReference.Checked = true;
                    break;
                case 3:
                    radioBtnUpdate.Checked = true;
                    break;
                default:
                    radioBtnIgnore.Checked = true;
                    break;
            }
            // A forced selection is applied after the system default, so it wins. For example,
            // m_defaultSel 3 checks Update and disables all four buttons.
            if (!m_defaultSel.Equals(100))
            {
                radioBtnErrorEnd.Enabled = false;
                radioBtnReference.Enabled = false;
                radioBtnUpdate.Enabled = false;
                radioBtnIgnore.Enabled = false;

                switch (m_defaultSel)
                {
                    case 1:
                        radioBtnErrorEnd.Checked = true;
                        break;
                    case 2:
                        radioBtnReference.Checked = true;
                        break;
                    case 3:
                        radioBtnUpdate.Checked = true;
                        break;
                    default:
                        radioBtnIgnore.Checked = true;
                        break;

                }
            }

            //先进行默认的结构提取选择,读取对应的系统参数，给出当前默认选择
            //0 不提取文件属性信息和BOM结构, 1 提取文件属性信息不提取BOM结构  2 --两像清空，3提取文件属性和BOM结构
            int iStrumPara = SysSystemParameterHelper.GetAppIntParameter("PDM", "DefaultExtractCheck");
            // 1 checks info only and 3 checks both boxes. 0, 2 and any other value clear both.
            // Changing the info box here also runs checkBoxExtractInfo_CheckedChanged, which can
            // hide or clear the BOM box.
            if (1 == iStrumPara)
            {
                checkBoxExtractInfo.Checked = true;
                checkBoxExtractBOM.Checked = false;
            }
            else if (3 == iStrumPara)
            {
                checkBoxExtractInfo.Checked = true;
                checkBoxExtractBOM.Checked = true;
            }
            else
            {
                checkBoxExtractInfo.Checked = false;
                checkBoxExtractBOM.Checked = false;
            }

            // These two checks run after the parameter handling, so product tree mode or a PlmPart
            // target always ends with the BOM box cleared and hidden.
            if (m_bProductTreeMode == true)
            {
                checkBoxExtractBOM.Checked = false;
                checkBoxExtractBOM.Visible = false;
            }
            if (m_jnodeInputFolder.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                checkBoxExtractBOM.Checked = false;
                checkBoxExtractBOM.Visible = false;
            }
        }


        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                BritezaGraph jgraph = new BritezaGraph();

                //构造扫描本地文件，删除没选择的分支
                BuildGraphForUploadMgr bgMgr = new BuildGraphForUploadMgr();
                BuildGraphFromTree bg = new BuildGraphFromTree(m_jnodeInputFolder, this.ultraTreeDoc); //待创建对象框架树构造器
                // The checkbox states are read at click time and frozen into this builder.
                BuildGraphByStruct bg_struct = new BuildGraphByStruct(this, this.checkBoxExtractInfo.Checked, this.checkBoxExtractBOM.Checked);   //根据选项提取结构或属性构造器

                //批量与倒出上传文件的分析和处理
                BuildGraphWithUpload BgrUpload = new BuildGraphWithUpload();
                //相同文件的处理方式
                BuildGraphMegerStrategy.emInputStrategy _emInputStrategy = BuildGraphMegerStrategy.emInputStrategy.忽略;
                // If no radio button is checked, the strategy stays Ignore.
                if (radioBtnErrorEnd.Checked)
                {
                    _emInputStrategy = BuildGraphMegerStrategy.emInputStrategy.报错;
                }
                else if (radioBtnReference.Checked)
                {
                    _emInputStrategy = BuildGraphMegerStrategy.emInputStrategy.借用;
                }
                else if (radioBtnUpdate.Checked)
                {
                    _emInputStrategy = BuildGraphMegerStrategy.emInputStrategy.升版;
                }
                BuildGraphMegerStrategy BgrMegerSty = new BuildGraphMegerStrategy(_emInputStrategy);

                BuildGraphByValidate BgrValidate = new BuildGraphByValidate();

                // Exactly one of Bgr and BgrCheck is created, depending on whether m_jobjProp is
                // set.
                BuildGraphAddProp Bgr = null;
                if (m_jobjProp != null)
                {
                    Bgr = new BuildGraphAddProp(m_jobjProp);
                }

                //检查权限，不同的选项有不同的操作权限
                BuildGraphCheckAllowable BgrCheck = null;
                if (m_jobjProp == null)
                {
                    BgrCheck = new BuildGraphCheckAllowable(this.checkBoxExtractInfo.Checked);
                }

                BuildGraphExtendControl BgrExtCtrl = new BuildGraphExtendControl();

                // Steps run in the order they are added: tree, structure, upload, same-name
                // strategy, validation, then the optional property or permission step, then extend
                // control.
                bgMgr.Add(bg);
                bgMgr.Add(bg_struct);
                bgMgr.Add(BgrUpload);
                bgMgr.Add(BgrMegerSty);
                bgMgr.Add(BgrValidate);
                if (Bgr != null)
                {
                    bgMgr.Add(Bgr);
                }

                if (BgrCheck != null)
                {
                    bgMgr.Add(BgrCheck);
                }

                bgMgr.Add(BgrExtCtrl);
                // Execute returns the built graph and replaces the empty graph created above.
                jgraph = bgMgr.Execute();

                WebPersistenceMgr wemgr = new WebPersistenceMgr(null);
                // The whole graph is saved in one call. _SpecialAction runs only after this
                // returns without throwing.
                wemgr.BatchDo(null, jgraph, true);

                _SpecialAction(jgraph);
             
                // The result is set to OK only on success. On an exception the message is shown
                // and the dialog stays open, so the user can change options and retry.
                this.DialogResult = DialogResult.OK;
                this.Close();                
            }
            catch (Exception exp)
            {
                BritezaFormMessage.Show(this, exp);
            }
        }

        /// <summary>
        /// 特殊操作。导入文档后，
        /// 逐个判断寿命状态后直接进行图号的生成。
        /// </summary>
        /// <param name="_jgraph"></param>
        private void _SpecialAction(BritezaGraph _jgraph)
        {
            // The method returns without doing anything if the configuration is missing or any of
            // customItr, customRev or deltaProp is empty.
            CustomRevItrCfg cfg = SingletonBase<SingleCustomRevItrCfg>.Instance.CustomCfg;
            if (cfg == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(cfg.customItr) || string.IsNullOrEmpty(cfg.customRev) ||
                string.IsNullOrEmpty(cfg.deltaProp))
            {
                return;
            }

            // Keeps only PdmDocumentRev nodes whose *CustomLifeState is above zero. Example:
            // revisions with states 0 and 2 yield only the id of the second one.
            List<long> lstOid = _jgraph.GetNodesByClass("PdmDocumentRev").Where(o =>
                    {
                        return o.entity.GetIntPropVal("*CustomLifeState") > 0;
                    }).Select(o => o.entity.id).ToList();

            if (lstOid.Count == 0)
            {
                return;
            }

            // The request carries the function name, the revision ids and customItr, and is posted
            // under the current role. No result is read back.
            WebParamCreator wpc = new WebParamCreator(BritezaBaseLoginInfo.m_objCurUseRole);
            wpc.AddString("fun", "TempRefreshItrNo");
            wpc.AddLongList("ids", lstOid);
            wpc.AddString("customItr", cfg.customItr);

            string postData = wpc.ToJson(false);
            SingletonBase<AppInvoke>.Instance.VoidPOSTMiddleModel("Briteza.Web.Pdm.dll", "Briteza.Web.Pdm.Invoke", "DrawingAndDocument", postData);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Rewrites the label of a node and all its descendants; every node's Tag must be a
        /// BritezaGraphNode or the cast yields null and the property read fails.
        /// </summary>
        private void _RecursionSetTreeLabel(bool _bShowPath, UltraTreeNode _nodeMe)
        {
            string text;

            if (_bShowPath)
            {
                text = (_nodeMe.Tag as BritezaGraphNode).entity.GetPropVal("FullPath");
            }
            else
            {
                text = (_nodeMe.Tag as BritezaGraphNode).entity.GetPropVal("name");
            }
            _nodeMe.Text = text;

            foreach (UltraTreeNode child in _nodeMe.Nodes)
            {
                _RecursionSetTreeLabel(_bShowPath, child);
            }
        }

        private void checkBoxShowPath_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ultraTreeDoc.BeginUpdate();

                // Only top-level nodes are visited here, because _RecursionSetTreeLabel descends
                // into the children.
                foreach (UltraTreeNode _nodeMe in ultraTreeDoc.Nodes)
                {
                    _RecursionSetTreeLabel(checkBoxShowPath.Checked, _nodeMe);
                }

                ultraTreeDoc.EndUpdate();
            }
            catch (Exception exp)
            {
                BritezaFormMessage.Show(this, exp);
            }
        }

        /// <summary>
        /// Outside product tree mode and PlmPart targets, the BOM box is only offered while file
        /// info extraction is checked. Unchecking file info extraction also clears the BOM box.
        /// </summary>
        private void checkBoxExtractInfo_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bProductTreeMode == false &&
                !m_jnodeInputFolder.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                // Outside those two cases, the BOM box stays hidden for as long as info extraction
                // is unchecked.
                checkBoxExtractBOM.Visible = checkBoxExtractInfo.Checked;
            }
            if (!checkBoxExtractInfo.Checked)
            {
                checkBoxExtractBOM.Checked = false;
            }
        }

        private void ultraTreeDoc_DoubleClick(object sender, EventArgs e)
        {
            if (ultraTreeDoc.SelectedNodes.Count == 0)
            {
                return;
            }
            // Shows the JSON of the first selected node's entity, which is useful for checking
            // what will be imported. This cast relies on the same Tag rule as
            // _RecursionSetTreeLabel.
            MessageBox.Show((ultraTreeDoc.SelectedNodes[0].Tag as BritezaGraphNode).entity.ToJson());
        }
    }
}
