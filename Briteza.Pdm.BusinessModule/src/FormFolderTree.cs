/*
 * Hosts three child forms in one tab: a folder tree on the left, a folder-association area in the
 * upper right, and an object property pane in the lower right. The form relays events between them
 * so that a selection or an edit in one pane updates the others. Most ribbon commands build a
 * two-element parameter array: a graph rooted at the selected folder, plus the control that owns
 * the action. The array is dispatched by operation name through PdmReflectHelper.ContextMenuClick,
 * and some commands then refresh or audit. Locating an object builds a folder path through
 * PdmLocationHelper, checks view rights, then selects the path in the tree and the item in the
 * association area. The child-form fields are created in Load, so commands need the form to have
 * loaded first; a pending location path is passed between windows through the static
 * PdmBaseParamInfo.m_lstNodeLocationPath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.Global;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Base.DataHandler;
using Briteza.Pdm.DataHandler;
using Briteza.Base.WebServiceMgr;
using System.IO;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Base.CommonDataInfo;
using Infragistics.Win.UltraWinTree;
using System.Collections;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using System.Xml;
using Briteza.Base.CommonUI;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.Report;
namespace Briteza.Pdm.BusinessModule
{
    public class FormFolderTree : BritezaFormInUltralTab
    {

        #region ... 成员变量 ...
        /// <summary>
        /// Folder tree child form. It is null until _InitFolderTreeControl runs in Load, and every
        /// command that reads the current folder selection goes through it.
        /// </summary>
        private FormPdmFolderTree m_frmPdmFolderTree = null;
        /// <summary>
        /// Association area in the upper right panel. Its current form and selected items become
        /// the children of the parameter graph built by _GetMenuParamDocumentOrPart.
        /// </summary>
        private FormFolderAssociation m_frmFolderAssociation = null;
        /// <summary>
        /// Property pane in the lower right panel. Selection handlers from both the tree and the
        /// association area call its ShowUIPage.
        /// </summary>
        private FormObjectUIMgr m_frmObjectUI = null;

        /// <summary>
        /// Right check used by _RecursionCheckRight. One instance is passed for folders and one for
        /// every other object type; a false result marks the object as denied.
        /// </summary>
        private delegate bool delegateCheckRight(BritezaObject _obj);


        private string m_lastLabelName = string.Empty;

        private const string m_strCacheName_SplitDistanceLeft = "FolderTreeLeftSplitDistance";
        private const string m_strCacheName_SplitDistanceRight = "FolderTreeRightSplitDistance";
        #endregion
        #region ...  接口函数 ...
        #region ... 继承基类 ...
        /// <summary>
        /// Opens the search dialog non-modally in emName mode, limited to documents, folders, parts
        /// and hyperlinks. LocationDocument and Ctrl+F open the same dialog in emLocation mode.
        /// </summary>
        public override void Query()
        {
            try
            {
                FormQuery frmQuery = new FormQuery(emQueryDoubleClickExe.emName, new string[] { "PdmDocumentRev", "PdmFolder", "PlmPart", "超链接" });
                // The handler is attached before Show, so a double-click on a result is routed to
                // LocationOnTree.
                frmQuery.Briteza_EventDoubleClick += new FormQuery.DelegateDoubleClick(LocationOnTree);
                frmQuery.Show(this);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }
        
        /// <summary>
        /// Consumes a location path that another window left in the static
        /// PdmBaseParamInfo.m_lstNodeLocationPath. LocationOnTree in this class stores such a path
        /// before it switches to the product structure tree window.
        /// </summary>
        public override void RibbonClick()
        {
            try
            {
                if(PdmBaseParamInfo.m_lstNodeLocationPath!=null)
                    this._LocationOnTree(PdmBaseParamInfo.m_lstNodeLocationPath);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                
                // The path is cleared in finally, so it is applied at most once even when locating
                // throws; a later ribbon click with no new path does nothing.
                PdmBaseParamInfo.m_lstNodeLocationPath = null;

            }

        }



        /// <summary>
        /// Returns true unconditionally, so the ribbon item for this form is shown.
        /// </summary>
        public override bool IsRibbonItemShow()
        {
            return true;
        }
        #endregion

        #region ... ribbon 按钮Click事件接口函数 ...

        /// <summary>
        /// 刷新树
        /// </summary>
        public void Refresh()
        {
            try
            {
                // _Refresh reloads the association area and the property pages before the tree.
                // Any error is shown in a message box instead of propagating to the ribbon.
                this._Refresh();

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 文件夹导入
        /// </summary>
        public void ImportFolder()
        {
            try
            {

                // The result holds [0] a graph whose single root wraps the selected folder, and
                // [1] the folder tree control. No check is made here that a folder is selected.
                object[] arrParamList = this._GetMenuParamFolder();
                // The operation is picked by the string name. Each ribbon command in this class
                // uses the same dispatch with its own name and parameter builder.
                PdmReflectHelper.ContextMenuClick("ImportFolderClick", arrParamList);

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 新建文件夹
        /// </summary>
        public void CreateFolder()
        {
            try
            {

                object[] arrParamList = this._GetMenuParamFolder();
                PdmReflectHelper.ContextMenuClick("CreateFolderClick", arrParamList);

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        public void DeleteFolder()
        {
            try
            {

                // The graph root wraps the folder captured before the delete runs, so the audit
                // record below can still reference its entity.
                object[] arrParamList = this._GetMenuParamFolder();
                PdmReflectHelper.ContextMenuClick("DeleteFolderClick", arrParamList);
                BritezaGraph folderGraph = arrParamList[0] as BritezaGraph;
                // roots[0] exists because _GetMenuParamFolder adds exactly one root. The audit
                // line is reached only when ContextMenuClick returns without throwing.
                BritezaGraphNode gNode = folderGraph.roots[0];//文件夹
                AuditHelper.Audit(gNode.entity, "删除文件夹", "");

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 提取文件夹
        /// </summary>
        public void ExtractFolder()
        {
            try
            {
                // Uses the same folder parameters as the other folder commands; the audit record
                // afterwards is written against the selected folder.
                object[] arrParamList = this._GetMenuParamFolder();
                PdmReflectHelper.ContextMenuClick("ExtractFolderClick", arrParamList);
                BritezaGraph folderGraph = arrParamList[0] as BritezaGraph;
                BritezaGraphNode folder = folderGraph.roots[0];//文件夹
                AuditHelper.Audit(folder.entity, "提取BOM", "");

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 文件夹下载
        /// </summary>
        public void DownloadFolder()
        {
            try
            {
                // The download is dispatched with the folder graph, then audited against the root
                // folder entity.
                object[] arrParamList = this._GetMenuParamFolder();
                PdmReflectHelper.ContextMenuClick("DownloadFolderClick", arrParamList);
                BritezaGraph folderGraph = arrParamList[0] as BritezaGraph;
                BritezaGraphNode folder = folderGraph.roots[0];//文件夹
                AuditHelper.Audit(folder.entity, "文件夹下载", "");

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        ///文档导入 设计文档
        /// </summary>
        public void ImportDocument()
        {
            try
            {
                // _GetMenuParamDocumentOrPart throws when no folder is open or the active
                // association form is not a FormDocAreaTree. In those cases no import is
                // dispatched.
                object[] arrParamList = this._GetMenuParamDocumentOrPart();
                PdmReflectHelper.ContextMenuClick("ImportDocumentClick", arrParamList);

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 拷贝文档
        /// </summary>
        public void CopyDocument()
        {
        }
        /// <summary>
        /// 剪切文档
        /// </summary>
        public void CutDocument()
        {
            try
            {

                // The selected documents or parts are children of the root folder node in
                // arrParamList[0].
                object[] arrParamList = this._GetMenuParamDocumentOrPart();
                PdmReflectHelper.ContextMenuClick("CutDocumentClick", arrParamList);
                // Only the first selected item is audited. For example, cutting three documents
                // writes one record, for the first one, and an empty selection writes none.
                if ((arrParamList[0] as BritezaGraph).roots[0].children.Count > 0)
                {
                    AuditHelper.Audit((arrParamList[0] as BritezaGraph).roots[0].children[0].entity, "剪切文档", "");
                }

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }
        /// <summary>
        /// ref引用
        /// </summary>
        public void RefrenceDocument()
        {
            try
            {
                // The reference command receives the folder-plus-selection graph and the
                // document-area form, like the other document commands.
                object[] arrParamList = this._GetMenuParamDocumentOrPart();
                PdmReflectHelper.ContextMenuClick("RefDocumentClick", arrParamList);

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 粘贴文档
        /// </summary>
        public void PasteDocument()
        {
            try
            {
                object[] arrParamList = this._GetMenuParamDocumentOrPart();
                PdmReflectHelper.ContextMenuClick("PasteDocumentClick", arrParamList);
                // Passing true reloads the whole current folder in the association area, so the
                // pasted items, which were not in the selection, appear.
                _RefreshRibbonDoc(true, false);
                if ((arrParamList[0] as BritezaGraph).roots[0].children.Count > 0)
                {
                    AuditHelper.Audit((arrParamList[0] as BritezaGraph).roots[0].children[0].entity, "粘贴文档", "");
                }

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 删除文档
        /// </summary>
        public void DeleteDocument()
        {
            try
            {
                object[] arrParamList = this._GetMenuParamDocumentOrPart();
                PdmReflectHelper.ContextMenuClick("DeleteDocumentClick", arrParamList);
                // Refreshes the whole current folder rather than only the selected items, because
                // the selection referred to the items that were just deleted.
                _RefreshRibbonDoc(true, false);
                if ((arrParamList[0] as BritezaGraph).roots[0].children.Count > 0)
                {
                    AuditHelper.Audit((arrParamList[0] as BritezaGraph).roots[0].children[0].entity, "删除文档", "");
                }

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 文档下载
        /// </summary>
        public void DownloadDocument()
        {
            try
            {
                object[] arrParamList = this._GetMenuParamDocumentOrPart();
                // Download uses the same parameters; as with cut, paste and delete, only the first
                // selected child is audited.
                PdmReflectHelper.ContextMenuClick("DownloadDocumentClick", arrParamList);
                if ((arrParamList[0] as BritezaGraph).roots[0].children.Count > 0)
                {
                    AuditHelper.Audit((arrParamList[0] as BritezaGraph).roots[0].children[0].entity, "下载文档", "");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }
        /// <summary>
        /// 文档出库
        /// </summary>
        public void CheckOutDocument()
        {
            try
            {
                object[] arrParamList = this._GetMenuParamDocumentOrPart();
                // The selection is read again to run the state check. When nothing is selected the
                // method returns silently, whereas commands without this check dispatch with an
                // empty child list.
                IList<BritezaGraphNode> lstSelectJnode = this.m_frmFolderAssociation.GetSelectItem();
                if (lstSelectJnode == null || lstSelectJnode.Count == 0)
                    return;

                // Every selected item must be unlocked and have lifestate "0". If any one fails,
                // the whole batch is rejected before dispatch. For example, selecting two
                // documents with lifestate "0" and "1" raises the error, and neither is checked
                // out.
                if (lstSelectJnode.Any(o => (o.entity.GetPropVal("lock").ConvertToBool() || o.entity.GetPropVal("lifestate") != "0")))
                {
                    throw new ITMException(emErrorCodeLevel.EMPT, "选中的文档中，存在锁定或者非设计状态，无法执行出库"); ;
                }

                PdmReflectHelper.ContextMenuClick("CheckoutDocumentClick", arrParamList);
                // false, true refreshes only the selected items and reloads them, so their new
                // lock and lifestate values are shown.
                _RefreshRibbonDoc(false, true);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }
        /// <summary>
        /// 文档入库
        /// </summary>
        public void CheckInDocument()
        {
            try
            {
                object[] arrParamList = this._GetMenuParamDocumentOrPart();

                IList<BritezaGraphNode> lstSelectJnode = this.m_frmFolderAssociation.GetSelectItem();
                if (lstSelectJnode == null || lstSelectJnode.Count == 0)
                    return;

                // Check-in is the mirror of check-out: every item must be unlocked and have
                // lifestate "1", otherwise nothing is dispatched.
                if (lstSelectJnode.Any(o => (o.entity.GetPropVal("lock").ConvertToBool() || o.entity.GetPropVal("lifestate") != "1")))
                {
                    throw new ITMException(emErrorCodeLevel.EMPT, "选中的文档中，存在锁定或者非出库状态，无法执行入库"); ;
                }
                PdmReflectHelper.ContextMenuClick("CheckinDocumentClick", arrParamList);
                _RefreshRibbonDoc(false, true);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }

        /// <summary>
        /// 文档超链接
        /// </summary>
        public void CreateLink()
        {
            try
            {
                object[] arrParamList = this._GetMenuParamDocumentOrPart();
                // The hyperlink command receives the current folder as root and the selected items
                // as its children.
                PdmReflectHelper.ContextMenuClick("CreateDocumentHyperLinkClick", arrParamList);

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 启动流程
        /// </summary>
        public void StartTask()
        {
            try
            {
                // Starting a task also needs a FormDocAreaTree as the active association form;
                // otherwise the parameter builder throws and the message is shown.
                object[] arrParamList = this._GetMenuParamDocumentOrPart();
                PdmReflectHelper.ContextMenuClick("StartTaskWithDocumentClick", arrParamList);

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }
        /// <summary>
        ///关闭所属窗口
        /// </summary>
        public void CloseAllWin()
        {
            try
            {
                // Closes every tab in the association area and clears the property pane.
                this._CloseAllWin();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 树排序顺序
        /// </summary>
        public void TreeAscend()
        {
            try
            {
                // Sort(true) asks the tree to sort ascending. The comparer below also reads a
                // per-type direction from SingleFolderTreeCfg.
                this._TreeAscend();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 树排序顺序
        /// </summary>
        public void TreeDescend()
        {
            try
            {
                // Sort(false) requests the descending order of the same sort.
                this._TreeDescend();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }
        /// <summary>
        /// 设置文件夹权限
        /// </summary>
        public void SetRightFolder()
        {
            try
            {
                // Folder rights are set on the folder wrapped in the graph root, with the tree
                // control as the second parameter.
                object[] arrParamList = this._GetMenuParamFolder();
                PdmReflectHelper.ContextMenuClick("SetFolderRightClick", arrParamList);

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 定位文档
        /// </summary>
        public void LocationDocument()
        {
            try
            {
                // 同 CTRL+F：搜索文档，双击结果在树上定位
                FormQuery frmQuery = new FormQuery(emQueryDoubleClickExe.emLocation, new string[] { "PdmDocumentRev", "PdmFolder", "PlmPart", "超链接" });
                // The only difference from Query is emLocation mode instead of emName;
                // double-clicks are still handled by LocationOnTree.
                frmQuery.Briteza_EventDoubleClick += new FormQuery.DelegateDoubleClick(LocationOnTree);
                frmQuery.Show(this);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }

        /// <summary>
        /// Orders tree nodes for FormPdmFolderTree. When both nodes carry graph-node tags, it
        /// compares the configured sort property of the first node's type, or the display text if
        /// none is configured, in that type's configured direction. Untagged nodes are compared by
        /// text, using the direction configured for an empty type name.
        /// </summary>
        public class BritezaUltraTreeSort_PdmOldFolderTree : IComparer
        {
            public int Compare(object obj1, object obj2)
            {
                UltraTreeNode treeNode1 = obj1 as UltraTreeNode;
                UltraTreeNode treeNode2 = obj2 as UltraTreeNode;
                // Arguments that are not tree nodes compare as equal, leaving their relative order
                // to the sort.
                if (treeNode1 == null || treeNode2 == null)
                    return 0;
                BritezaGraphNode gNode1 = treeNode1.Tag as BritezaGraphNode;
                BritezaGraphNode gNode2 = treeNode2.Tag as BritezaGraphNode;

                if (gNode1 != null && gNode2 != null)
                {
                    string str1 = treeNode1.Text;
                    string str2 = treeNode2.Text;
                    // The property and the direction come from gNode1's type alone. For example,
                    // comparing a folder with a document reads the folder's sort property from
                    // both entities.
                    string strPropSort = SingleFolderTreeCfg.Instance.GetSortProp(gNode1.entity.type);
                    if (!string.IsNullOrEmpty(strPropSort))
                    {
                        str1 = gNode1.entity.GetPropVal(strPropSort);
                        str2 = gNode2.entity.GetPropVal(strPropSort);
                    }

                    // Descending order swaps the arguments instead of negating the result: with
                    // "A" and "B", descending calls Compare("B", "A").
                    if (SingleFolderTreeCfg.Instance.IsSortAsc(gNode1.entity.type))
                    {
                        return SortHelper.Compare(str1, str2);
                    }
                    else
                    {
                        return SortHelper.Compare(str2, str1);
                    }
                }
                else
                {
                    // Nodes without graph data fall back to the direction stored for the empty
                    // type key.
                    if (SingleFolderTreeCfg.Instance.IsSortAsc(""))
                    {
                        return SortHelper.Compare(treeNode1.Text, treeNode2.Text);
                    }
                    else
                    {
                        return SortHelper.Compare(treeNode2.Text, treeNode1.Text);
                    }
                }
            }

        }
        #endregion
        #endregion
        /// <summary>
        /// Only the designer layout is built here. The child forms are created in Load, so the
        /// fields stay null until then.
        /// </summary>
        public FormFolderTree()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 初始化界面，加载树
        /// 初始化文件夹关联界面
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormFolderTree_Load(object sender, EventArgs e)
        {
            try
            {
                // The four steps run in this order inside one try. If one step throws, the later
                // panes are never created, and the error is shown in a message box.
                this._InitControl();
                this._InitFolderTreeControl();
                this._InitFolderAssociationControl();
                this._InitObjectPropMgr();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _InitControl()
        {
            // The left pane gets one sixth of the width, and the association area gets two thirds
            // of the right side. For example, widths of 480 and 404 give distances of 80 and 269.
            splitContainerAll.SplitterDistance = splitContainerAll.Width/6;
            splitContainerRight.SplitterDistance = splitContainerRight.Width * 2 / 3;
        }

        private void _InitFolderTreeControl()
        {
            // A parameter value of 1 turns the tree cache off. Any other value creates a cache
            // named after the server IP and folder, so different servers keep separate caches.
            if (SysSystemParameterHelper.GetAppIntParameter("PDM", "FolderTreeOld_CloseCache") != 1)
            {
                m_frmPdmFolderTree = new FormPdmFolderTree(new BritezaUltraTreeSort_PdmOldFolderTree(), string.Format("文档结构树_树结构缓存[" + BritezaBaseLoginInfo.m_strServiceIP + "(" + BritezaBaseLoginInfo.m_strServiceFolder + ")]"));
            }
            else
            {
                m_frmPdmFolderTree = new FormPdmFolderTree(new BritezaUltraTreeSort_PdmOldFolderTree());
            }

            // The closing handler that saves the cache is attached only when the tree actually has
            // a cache manager.
            if (m_frmPdmFolderTree.GetCacheMgr() != null)
            {
                this.Briteza_EventFormClosing += new BritezaTabFormEvent(MainForm_Override_Closing);
            }

            // Tree selection drives the association area and the property pane; the delete event
            // closes the views of removed folders.
            m_frmPdmFolderTree.Briteza_EventSelectChange += new FormPdmFolderTree.delegateUltraTreeNode(FolderTree_EventSelectChange);
            m_frmPdmFolderTree.Briteza_EventCloseDeleteFolder += new FormPdmFolderTree.delegateAction(m_frmPdmFolderTree_Briteza_EventCloseDeleteFolder);
            this.splitContainerAll.Panel1.Controls.Add(m_frmPdmFolderTree);
            m_frmPdmFolderTree.Visible = true;
        }

        private void _InitFolderAssociationControl()
        {
            m_frmFolderAssociation = new FormFolderAssociation();
            // Five association-area events are routed back here: tab switch, item selection, tab
            // close, and two refresh requests.
            m_frmFolderAssociation.Briteza_EventFolderTabChanged += new FormFolderAssociation.DelegateFolderTabChanged(FolderAssociation_FolderTabChange);
            m_frmFolderAssociation.Briteza_EventSelectChanged += new FormFolderAssociation.DeleagateSelectChanged(FolderAssociation_SelectChanged);
            m_frmFolderAssociation.Briteza_EventTabClosed += new FormFolderAssociation.DelegateTabClosed(FolderAssociation_EventTabClosed);
            m_frmFolderAssociation.Briteza_EventRefreshFolder += new FormFolderAssociation.DelegateRefreshFolder(FolderAssociation_Briteza_EventRefreshFolder);
            m_frmFolderAssociation.Briteza_EventRefreshOtherFolder += new FormFolderAssociation.DelegateRefreshOtherFolder(FolderAssociation_Briteza_EventRefreshOtherFolder);

            // Docked into the upper right panel; the property pane goes into the lower right
            // panel.
            this.splitContainerRight.Panel1.Controls.Add(m_frmFolderAssociation);
        }



        private void _InitObjectPropMgr()
        {
            m_frmObjectUI = new FormObjectUIMgr();
            // Property pane events can refresh items, return a detached form, suppress the context
            // menu, locate a document, or reload the association area.
            m_frmObjectUI.Briteza_EventRefreshJnodes += new FormObjectUIMgr.DelegateRefreshJnodes(ObjectUI_EventRefresh);
            m_frmObjectUI.Briteza_EventReturnBackLocation += new FormObjectUIMgr.DelegateReturnBackLocation(ObjectUI__EventReturnBackLocation);
            m_frmObjectUI.Briteza_EventIgnoreFormContextMenuStrip += new FormObjectUIMgr.DelegateIgnoreFormContextMenuStrip(ObjectUI_Briteza_EventIgnoreFormContextMenuStrip);
            m_frmObjectUI.Briteza_EventDocLocation += new FormObjectUIMgr.DelegateDocLocation(ObjectUI_Briteza_EventDocLocation);
            m_frmObjectUI.Briteza_EventRefreshAll+=new FormObjectUIMgr.DelegateRefreshAll(ObjectUI_Briteza_EventRefreshAll);
            this.splitContainerRight.Panel2.Controls.Add(m_frmObjectUI);
        }

        /// <summary>
        /// 树控件选择对象后，展示文件夹关联界面以及对象属性页
        /// </summary>
        /// <param name="_node">当前选中的树节点</param>
        private void FolderTree_EventSelectChange(UltraTreeNode _node)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The path box is updated for every selection, including the root node.
                this.ultraTextEditorPath.Text = "路径：" + BritezaUltraTreeHelper.GetTreePath(_node);

                // The root node carries no folder data. Selecting it leaves the association area
                // and the property pane unchanged.
                if (_node != m_frmPdmFolderTree.GetRootNode())
                {
                    this.m_frmFolderAssociation.ShowUI(_node.Tag as BritezaGraphNode);
                    // The parent folder's data is passed so the property page knows which folder
                    // contains the selected folder.
                    this.m_frmObjectUI.ShowUIPage(_node.Tag as BritezaGraphNode, this.m_frmPdmFolderTree.GetCurSelectParentData(), "PDM_ObjProp_文件夹");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 树删除文件夹事件后，从关联区删除文档以及关闭tab页
        /// </summary>
        private void m_frmPdmFolderTree_Briteza_EventCloseDeleteFolder()
        {
            try
            {
                // The selected node is detached from its parent before the current selection is
                // walked to collect the nodes whose tabs and property pages must close.
                m_frmPdmFolderTree.GetCurSelectNode().Parent.Nodes.Remove(m_frmPdmFolderTree.GetCurSelectNode());

                List<UltraTreeNode> lstSelectTreeNode = new List<UltraTreeNode>();
                _GetAllChildTreeNode(m_frmPdmFolderTree.GetCurSelectNode(), ref lstSelectTreeNode);
                // Only tree nodes tagged with graph nodes are passed on; untagged nodes cannot
                // match any tab.
                IList<BritezaGraphNode> lstNode = lstSelectTreeNode.Where(o => o.Tag is BritezaGraphNode).Select(o => o.Tag as BritezaGraphNode).ToList();
                this.m_frmFolderAssociation.CloseTab(lstNode);
                this.m_frmObjectUI.CloseUI(lstNode);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }


        }


        /// <summary>
        /// 文件夹关联界面文件夹tab页切换后选中树节点
        /// </summary>
        /// <param name="_nodeFolderData"></param>
        private void FolderAssociation_FolderTabChange(BritezaGraphNode _nodeFolderData)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // A null tab data leaves the tree selection unchanged.
                if (_nodeFolderData != null)
                {
                    this.m_frmPdmFolderTree.SelectTreeNode(_nodeFolderData);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 文件夹关联界面选中对象变化后，展示指定对象属性页
        /// </summary>
        /// <param name="_lstJnode">选中的文档/零件</param>
        /// <param name="_jnodeParent">当前选中的父文件夹</param>
        private void FolderAssociation_SelectChanged(IList<BritezaGraphNode> _lstJnode, BritezaGraphNode _jnodeParent)
        {
            
            try
            {

                // Picks the page from the selection. An empty selection shows the parent folder
                // page. Two or more items show a page with no UI name. A single document or a
                // single part gets its own page, and the part page also receives a snapshot from
                // the association area. Any other single type clears the pane.
                if (_lstJnode == null || _lstJnode.Count <= 0)
                {
                    this.m_frmObjectUI.ShowUIPage(new List<BritezaGraphNode>() { _jnodeParent }, this.m_frmPdmFolderTree.GetCurSelectParentData(), "PDM_ObjProp_文件夹");
                }
                else if (_lstJnode.Count > 1)
                {
                    this.m_frmObjectUI.ShowUIPage(_lstJnode, _jnodeParent);
                }
                else if (string.Equals(_lstJnode[0].entity.type, "PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    this.m_frmObjectUI.ShowUIPage(_lstJnode, _jnodeParent, "PDM_ObjProp_文档");
                }
                else if (string.Equals(_lstJnode[0].entity.type, "PlmPart", StringComparison.CurrentCultureIgnoreCase))
                {
                    this.m_frmObjectUI.ShowUIPage(_lstJnode, _jnodeParent, "PDM_ObjProp_零件", this.m_frmFolderAssociation.GetSnapshot());
                }
                else
                {
                    this.m_frmObjectUI.ShowUIPage(null, null, "");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // The cursor is reset even though this handler does not set the wait cursor
                // itself.
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// 文件夹关联界面刷新指定节点，（刷新文档和对象链接）和多文件夹列表
        /// </summary>
        /// <param name="_jnode">对象对象 （对象链接刷新）</param>
        private void FolderAssociation_Briteza_EventRefreshOtherFolder(BritezaGraphNode _jnode)
        {
            try
            {
                // Only the given node is reloaded in the association area, not the whole folder.
                this.m_frmFolderAssociation.RefreshSpecifiedNode(_jnode);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 文件夹关联界面显示文件夹属性界面
        /// </summary>
        private void FolderAssociation_Briteza_EventRefreshFolder(BritezaGraphNode _jnode)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // A null node clears the property pane with an empty UI name instead of showing a
                // folder page.
                if (_jnode == null)
                {
                    this.m_frmObjectUI.ShowUIPage(_jnode, null, "");
                }
                else
                {
                    this.m_frmObjectUI.ShowUIPage(_jnode, this.m_frmPdmFolderTree.GetCurSelectParentData(), "PDM_ObjProp_文件夹");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// 关闭文件夹关联界面文件，关闭该文档对应的属性界面
        /// </summary>
        /// <param name="_nodeData">文档对象</param>
        private void FolderAssociation_EventTabClosed(BritezaGraphNode _nodeData)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Closes the property page of the document whose tab was closed.
                this.m_frmObjectUI.CloseUI(_nodeData);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 对象属性界面修改属性后，刷新树节点和关联关区文档文件夹
        /// </summary>
        /// <param name="_lstJnode">对象</param>
        /// <param name="_strObjUIInnerName">属性界面</param>
        private void ObjectUI_EventRefresh(IList<BritezaGraphNode> _lstJnode, string _strObjUIInnerName)
        {
            try
            {
                // Edits on the folder page update the tree and reshow that folder. Edits on any
                // other page refresh the property pane and the matching items in the association
                // list.
                if (_strObjUIInnerName != null && _strObjUIInnerName == "PDM_ObjProp_文件夹")
                {
                    _RefreshFolder(_lstJnode);
                }
                else
                {
                    this.m_frmObjectUI.ShowUIPage(_lstJnode, this.m_frmPdmFolderTree.GetCurSelectData(), _strObjUIInnerName);
                    // The list refresh targets the folder currently selected in the tree, using
                    // the page name as the type filter.
                    _RefreshListDoc(this.m_frmPdmFolderTree.GetCurSelectNode(), _lstJnode, _strObjUIInnerName);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }


        private void _RefreshFolder(IList<BritezaGraphNode> _lstJnode)
        {
            // Every edited folder node is updated in the tree. The association area and the
            // property pane are reshown only when exactly one folder was edited, because ShowUI
            // takes a single folder.
            this.m_frmPdmFolderTree.UpdateTreeNode(_lstJnode);
            if (_lstJnode != null && _lstJnode.Count == 1)
            {
                this.m_frmFolderAssociation.ShowUI(_lstJnode.First());
                this.m_frmObjectUI.ShowUIPage(_lstJnode, this.m_frmPdmFolderTree.GetCurSelectParentData(), "PDM_ObjProp_文件夹");
            }
        }

        /// <summary>
        /// 对象属性界面主窗体返回位置
        /// </summary>
        /// <param name="_form"></param>
        private void ObjectUI__EventReturnBackLocation(Form _form)
        {
            // Re-hosts the form handed back by the property manager in the lower right panel.
            this.splitContainerRight.Panel2.Controls.Add(_form);
        }

        /// <summary>
        /// 对象属性界面打开一个新窗口，屏蔽当前主窗体的上下文菜单
        /// </summary>
        private void ObjectUI_Briteza_EventIgnoreFormContextMenuStrip()
        {
            // Clears this form's context menu while the property manager has a separate window
            // open.
            this.ContextMenuStrip = null;
        }

        /// <summary>
        /// 对象链接事件
        /// </summary>
        /// <param name="_lstJnodeCur2Root"></param>
        private void ObjectUI_Briteza_EventDocLocation(IList<BritezaGraphNode> _lstJnodeCur2Root)
        {
            try
            {
                // A document-link request uses the same rights check and tree selection as
                // ribbon-driven location.
                _LocationOnTree(_lstJnodeCur2Root);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 对象属性界面刷新所有功能
        /// </summary>
        /// <param name="_jnodeParent"></param>
        private void ObjectUI_Briteza_EventRefreshAll(BritezaGraphNode _jnodeParent)
        {
            try
            {
                // The null check covers calls that arrive before _InitFolderAssociationControl has
                // run.
                if (this.m_frmFolderAssociation != null)
                {
                    this.m_frmFolderAssociation.ShowUI(_jnodeParent);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void FormFolderTree_KeyDown(object sender, KeyEventArgs e)
        {
            //CTRL+F — 文档搜索
            try
            {
                // KeyPreview is set in InitializeComponent, so Ctrl+F reaches the form even when a
                // child control has focus.
                if (e.Modifiers == Keys.Control && e.KeyCode == Keys.F)
                {
                    FormQuery frmQuery = new FormQuery(emQueryDoubleClickExe.emLocation, new string[] { "PdmDocumentRev", "PdmFolder", "PlmPart", "超链接" });
                    frmQuery.Briteza_EventDoubleClick += new FormQuery.DelegateDoubleClick(LocationOnTree);
                    frmQuery.Show(this);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 文件夹+文件夹关联界面
        /// </summary>
        private void _Refresh()
        {
            // The association area and the property pages are refreshed before the tree is
            // reloaded with the true flag; the context menu is also cleared.
            this.m_frmFolderAssociation.Refresh();
            m_frmObjectUI.RefreshAllPage();
            this.ContextMenuStrip = null;
            this.m_frmPdmFolderTree.Refresh(true);
        }
        /// <summary>
        /// 关闭所有文档窗口
        /// </summary>
        private void _CloseAllWin()
        {
            // Closing every association tab is followed by clearing the property pane with an
            // empty UI name.
            m_frmFolderAssociation.CloseAll();
            this.m_frmObjectUI.ShowUIPage(null, null, "");
            this.ContextMenuStrip = null;
        }

        private void _TreeAscend()
        {

            // Sorting is delegated to the tree, which holds the comparer given at construction.
            this.m_frmPdmFolderTree.Sort(true);
        }
        private void _TreeDescend()
        {
            this.m_frmPdmFolderTree.Sort(false);
        }

        /// <summary>
        /// 将引用的文档修改为“复制”的策略
        /// </summary>
        /// <param name="_jnodeChild"></param>
        private void _RecursionSetDelStragtegy(BritezaGraphNode _jnodeChild, ref Dictionary<long, BritezaGraphNode> _dctDoc)
        {
            // Collects distinct document revisions reachable through documents into _dctDoc, keyed
            // by entity id, each as a new node with strategy 68. Recursion stops at any node that
            // is not a document, so documents below folders are not reached.
            if (!_jnodeChild.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            // An id already in the dictionary is neither added again nor walked again. For
            // example, with A→B, A→C and B→C, C is added once, and cycles terminate.
            if (!_dctDoc.ContainsKey(_jnodeChild.entity.id))
            {
                BritezaGraphNode gnode = new BritezaGraphNode();
                gnode.entity = _jnodeChild.entity;
                gnode.relation = _jnodeChild.relation;
                gnode.strategy = 68;
                _dctDoc.Add(_jnodeChild.entity.id, gnode);

                foreach (BritezaGraphNode jnodeChildNext in _jnodeChild.children)
                {
                    _RecursionSetDelStragtegy(jnodeChildNext, ref _dctDoc);
                }
            }
        }

        /// <summary>
        /// 获取我选中的树节点下所有的子节点（包括他自己）
        /// </summary>
        /// <param name="_treeNode"></param>
        /// <param name="_lstResult"></param>
        private void _GetAllChildTreeNode(UltraTreeNode _treeNode, ref List<UltraTreeNode> _lstResult)
        {
            // Pre-order walk: the node itself is added first, then only children with a non-null
            // Tag are descended into. An untagged child and its whole subtree are left out.
            _lstResult.Add(_treeNode);

            if (_treeNode.HasNodes)
            {
                foreach (UltraTreeNode _nodeChild in _treeNode.Nodes)
                {
                    if (_nodeChild.Tag != null)
                    {
                        _GetAllChildTreeNode(_nodeChild, ref _lstResult);
                    }
                }
            }

        }


        private void _RecursionCheckRight(BritezaGraphNode _nodeObj, delegateCheckRight _deleFolderOperate, delegateCheckRight _deleFileOperate, ref string _strWarning, ref string _strFolder, ref bool _notAllRight)
        {
            // Each call copies the incoming path into strCurFolder and extends only that copy.
            // Siblings therefore see the same parent path even though it is passed by ref.
            string strCurFolder = _strFolder;
            if (_nodeObj.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                // For example, folder "A" under an empty path becomes "\A", and a denied document
                // "x" inside it adds the warning line "\A\x".
                strCurFolder += "\\" + _nodeObj.entity.GetPropVal("name");
                // A denied folder is reported once, and its subtree is not visited, so its
                // contents get no marker and no separate warning.
                if (_deleFolderOperate(_nodeObj.entity))
                {
                    // The "*hasRight" marker is read by _RecursionDownloadFiles, which skips any
                    // node that lacks it.
                    _nodeObj.entity.SetPropVal("*hasRight", "1");
                    foreach (BritezaGraphNode nodeChild in _nodeObj.children)
                    {
                        _RecursionCheckRight(nodeChild, _deleFolderOperate, _deleFileOperate, ref _strWarning, ref strCurFolder, ref _notAllRight);
                    }
                }
                else
                {
                    _strWarning += string.Format("{0}\r\n", strCurFolder);
                    _notAllRight = true;
                }
            }
            else
            {
                // For non-folders the document check is used. The children of a document are
                // walked with the enclosing folder path, not with a path extended by the document
                // name.
                if (_deleFileOperate(_nodeObj.entity))
                {
                    _nodeObj.entity.SetPropVal("*hasRight", "1");
                    foreach (BritezaGraphNode nodeChild in _nodeObj.children)
                    {
                        _RecursionCheckRight(nodeChild, _deleFolderOperate, _deleFileOperate, ref _strWarning, ref strCurFolder, ref _notAllRight);
                    }
                }
                else
                {
                    _strWarning += string.Format("{0}\\{1}\r\n", strCurFolder, _nodeObj.entity.GetPropVal("name"));
                    _notAllRight = true;
                }
            }
        }

        private void _RecursionCreateFolderGraphNode(BritezaGraphNode _nodeParent, BritezaGraphNode _nodeTemplate)
        {
            // Rebuilds the template's subtree under _nodeParent, depth first, one new graph node
            // per template child.
            foreach (BritezaGraphNode nodeFolderTemplateChildNext in _nodeTemplate.children)
            {
                BritezaGraphNode nodeGraphChildCreateNext = new BritezaGraphNode();
                nodeGraphChildCreateNext.entity = nodeFolderTemplateChildNext.entity;
                // The entity and relation taken from the template have their id and lId set to 0,
                // and the strategy is set to eRefreshAdd.
                nodeGraphChildCreateNext.entity.id = 0;
                nodeGraphChildCreateNext.relation = nodeFolderTemplateChildNext.relation;
                nodeGraphChildCreateNext.relation.lId = 0;
                nodeGraphChildCreateNext.strategy = emBatchDoStrategy.eRefreshAdd;
                _nodeParent.AddChildNode(nodeGraphChildCreateNext);

                _RecursionCreateFolderGraphNode(nodeGraphChildCreateNext, nodeFolderTemplateChildNext);
            }
        }

        /// <summary>
        /// 从差异中做合并
        /// </summary>
        /// <param name="_jndoe"></param>
        /// <param name="_jdiffResult"></param>
        /// <returns></returns>
        private bool _MegerGenerateFolderStrategy(ref BritezaGraphNode _jndoe, BritezaGraphDiffResult _jdiffResult)
        {


            // A right-only diff becomes an add with the right side's entity and relation; a
            // left-only diff keeps the left side with eBatchNothing.
            if (_jdiffResult.left == null && _jdiffResult.right != null)
            {
                _jndoe.entity = _jdiffResult.right.entity;
                _jndoe.strategy = emBatchDoStrategy.eRefreshAdd;
                _jndoe.relation = _jdiffResult.right.relation;
            }
            else if (_jdiffResult.left != null && _jdiffResult.right == null)
            {
                _jndoe.entity = _jdiffResult.left.entity;
                _jndoe.strategy = emBatchDoStrategy.eBatchNothing;
                _jndoe.relation = _jdiffResult.left.relation;

            }
            else if (_jdiffResult.left != null && _jdiffResult.right != null)
            {
                return false;
            }

            // Each child diff fills a new node, and any false result propagates at once. Children
            // merged before the failure stay attached to _jndoe.
            foreach (BritezaGraphDiffResult jdiffResultNext in _jdiffResult.nextDiffResult)
            {
                BritezaGraphNode jnode = new BritezaGraphNode();
                if (!this._MegerGenerateFolderStrategy(ref jnode, jdiffResultNext))
                {
                    return false;
                }
                _jndoe.children.Add(jnode);
            }

            return true;
        }


        /// <summary>
        /// 文件夹关联界面中，刷新文档/零件 对象列表
        /// </summary>
        /// <param name="_treeNode">树控件中，对应的文件夹</param>
        /// <param name="_lstNodeDoc">文档/零件对象</param>
        /// <param name="_strTyppe">对象类型</param>
        private void _RefreshListDoc(UltraTreeNode _treeNode, IList<BritezaGraphNode> _lstNodeDoc, string _strTyppe = "", bool _bReload = false)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The folder is taken from the tree node's Tag. The type filter and the reload
                // flag are passed through unchanged.
                this.m_frmFolderAssociation.RefreshItems(_treeNode.Tag as BritezaGraphNode, _lstNodeDoc, _strTyppe, _bReload);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

        }


        private void _RecursionDownloadFiles(BritezaGraphNode _graphNode, string _path, WaitHelper _waitHelper)
        {
            // The progress step comes before the rights check, so skipped nodes still advance the
            // progress bar.
            _waitHelper.StepIt();

            // Nodes without the "*hasRight" marker set by _RecursionCheckRight are skipped,
            // together with their whole subtree.
            if (_graphNode.entity.GetPropVal("*hasRight") != "1")
            {
                return;
            }

            if (_graphNode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                string strObjName = new BritezaObjectRef(_graphNode.entity).GetLabel();
                _waitHelper.ResetMsg(string.Format("创建文件夹-> {0}...", strObjName));
                // A folder becomes a directory named after its label under _path; an existing
                // directory is reused rather than replaced.
                string strNewFolder = string.Format(_path + @"\{0}", strObjName);
                if (!Directory.Exists(strNewFolder))
                    Directory.CreateDirectory(strNewFolder);

                foreach (BritezaGraphNode graphNodeNext in _graphNode.children)
                {
                    _RecursionDownloadFiles(graphNodeNext, strNewFolder, _waitHelper);
                }
            }
            else if (_graphNode.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                PdmDocumentRevRef doc = new PdmDocumentRevRef(_graphNode.entity);
                _waitHelper.ResetMsg(string.Format("下载文件 -> {0}...", _graphNode.entity.GetPropVal("name")));
                // A document's files go into the current directory. Its child nodes are downloaded
                // into that same directory, not a new subfolder.
                doc.DownLoadFileForDownload(_path, _waitHelper);
                foreach (BritezaGraphNode graphNodeNext in _graphNode.children)
                {
                    _RecursionDownloadFiles(graphNodeNext, _path, _waitHelper);
                }
            }
        }
        /// <summary>
        /// 在树上定位
        /// </summary>
        /// <param name="_lstSelectJnode"></param>
        public void LocationOnTree(IList<BritezaGraphNode> _lstSelectJnode)
        {
            try
            {
                // An empty selection does nothing. Two or more selected objects raise an error,
                // because only one object can be located at a time.
                if (_lstSelectJnode == null || _lstSelectJnode.Count == 0)
                    return;
                if (_lstSelectJnode.Count > 1)
                    throw new ITMException(emErrorCodeLevel.EMROID, "仅支持选择一个对象定位！");
                string strPath, strPathId, strError;
                // Asks for the folder paths where the object is shown. When none exist, the
                // object's general location is used instead, which can lead into the product
                // structure tree.
                var lstFolders = PdmLocationHelper.GetLocationForShow(new List< BritezaObject> {_lstSelectJnode[0].entity},false, false, out strPath, out strPathId, out strError);
                if (lstFolders.Count==0)
                {
                    BritezaGraphNode gNode = PdmLocationHelper.GetLocation(_lstSelectJnode[0].entity, null, true, true, false, true);
                    // A missing location, or a location with no children, means the object has no
                    // parent to locate through.
                    if(gNode==null|| gNode.children==null||gNode.children.Count<1)
                    {
                        throw new ITMException(emErrorCodeLevel.EMROID, "定位信息异常，文档为孤立对象或者也被删除");
                    }
                    BritezaGraphNode gNodeJie = null;
                    if (gNode.children!=null && gNode.children.Count >1)
                    {
                        // The loop has no break, so the last child whose "*reference" is "否" wins.
                        // For example, children marked 否, 是, 否 select the third. If none matches,
                        // gNode itself is used.
                        foreach(BritezaGraphNode gNodeNext in gNode.children)
                        {
                            if(gNodeNext.entity.GetPropVal("*reference").Equals("否"))
                            {
                                gNodeJie = gNodeNext;
                            }
                        }
                    }
                    if (gNodeJie==null)
                    {
                        gNodeJie = gNode;
                    }
                    // The path is stored in the static field before the product structure tree
                    // window is opened, so that window can pick it up.
                    PdmBaseParamInfo.m_lstNodeLocationPath = gNodeJie.GetAllNodes();

                    // Only a path ending at a product classification is handled here. Any other
                    // ending raises an error.
                    if (PdmBaseParamInfo.m_lstNodeLocationPath.Last().entity.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (BritezaBaseAppInfo.m_mainRibbonMgr != null)
                        {
                            (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("产品结构树");
                        }
                        else if (BritezaBaseAppInfo.m_mainRibbonApp != null)
                        {
                            (BritezaBaseAppInfo.m_mainRibbonApp as FormMainApp).TriggerFormUI("Design_窗口_产品结构树");
                        }
                        else
                        {
                            throw new ITMException(emErrorCodeLevel.EMPT, "无法定位，找不到ribbon信息!");
                        }

                    }
                    else
                    {
                        throw new ITMException(emErrorCodeLevel.EMNOTFIND, "定位信息异常！");
                    }


                    
                }
                else
                if (lstFolders.Count>0)
                {
                    // When several folder paths exist, only the first is used.
                    IList<BritezaGraphNode> lstPath = lstFolders[0].GetAllNodes();
                    // A path that does not end at a folder points into the product structure tree,
                    // and the user is told to search there instead.
                    if (!lstPath.Last().entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                    {
                        throw new ITMException(emErrorCodeLevel.EMPT, "此文件位于产品结构树下，请打开产品结构树重新搜索定位！");
                    }

                    try
                    {
                        this._LocationOnTree(lstPath);

                    }
                    catch(Exception ex)
                    {
                        // An error whose message contains "请刷新树重试" triggers one tree refresh with
                        // the false flag and one retry. A second failure, or any other error,
                        // reaches the outer catch.
                        if (ex.Message.Contains("请刷新树重试"))
                        {
                            m_frmPdmFolderTree.Refresh(false);
                            this._LocationOnTree(lstPath);
                        }
                        else
                        {
                            throw;
                        }
                    }
                    
                }

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }
        
        private void _LocationOnTree(IList<BritezaGraphNode> _lstNodePathChild2Parent)
        {
            // Rights are checked unless the "UnRightObjectVisible" parameter is 1. Only the type
            // of the first path element is examined.
            if (SysSystemParameterHelper.GetAppIntParameter("PDM", "UnRightObjectVisible") != 1)
            {
                BritezaObject folderDoc = null;
                BritezaObject folderPart = null;
                BritezaObject entityNode = null;
                // The first element's type decides which rights helper applies: document, part or
                // folder. Any other type skips the view check.
                if (_lstNodePathChild2Parent[0].entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    folderDoc = _lstNodePathChild2Parent[0].entity;
                }
                else if (_lstNodePathChild2Parent[0].entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                {
                    folderPart = _lstNodePathChild2Parent[0].entity;
                }
                else if (_lstNodePathChild2Parent[0].entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    entityNode = _lstNodePathChild2Parent[0].entity;
                }
                if (folderDoc != null)
                {
                    // A missing view right shows a message and returns without locating, rather
                    // than throwing.
                    if (!RightObjDocumentHelper.Base.CheckView(folderDoc, null))
                    {
                        BritezaFormMessage.Show(this, string.Format("没有对文档【{0}】的查看权限，无法定位！", new BritezaObjectRef(folderDoc).GetLabel()));
                        return;
                    }
                }
                else
                {
                    if (folderPart != null)
                    {
                        if (!RightObjPartHelper.Base.CheckView(folderPart, null))
                        {
                            BritezaFormMessage.Show(this, string.Format("没有对零件【{0}】的查看权限，无法定位！", new BritezaObjectRef(folderPart).GetLabel()));
                            return;
                        }
                    }
                    else
                    {
                        if (entityNode != null)
                        {
                            if (!RightObjFolderHelper.Base.CheckView(entityNode, null))
                            {
                                BritezaFormMessage.Show(this, string.Format("没有对文件夹【{0}】的查看权限，无法定位！", new BritezaObjectRef(entityNode).GetLabel()));
                                return;
                            }
                        }
                    }
                }
            }

            // The tree selects the folder path and returns the last node it selected. For a
            // document or a part, that node's folder data is used to select the item in the
            // association area.
            var lastNodeSelect= m_frmPdmFolderTree.LocationOnTree(_lstNodePathChild2Parent);
            if (_lstNodePathChild2Parent[0].entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                m_frmFolderAssociation.LocationDoc(lastNodeSelect.Tag as BritezaGraphNode, _lstNodePathChild2Parent);
            }
            if (_lstNodePathChild2Parent[0].entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                m_frmFolderAssociation.LocationPart(lastNodeSelect.Tag as BritezaGraphNode, _lstNodePathChild2Parent);
            }
        }
        /// <summary>
        /// 获取菜单参数
        /// （1）父文件夹关系树
        /// （2）文档关联子树
        /// </summary>
        /// <returns></returns>
        private object[] _GetMenuParamDocumentOrPart()
        {

            // The root wraps the selected folder. An entity id of 0, or no entity at all, counts
            // as "no folder open".
            BritezaGraph gFolder = new BritezaGraph();
            BritezaGraphNode nFolderParent = new BritezaGraphNode(this.m_frmPdmFolderTree.GetCurSelectData());
            if (nFolderParent == null || nFolderParent.entity == null || nFolderParent.entity.id == 0)
            {
                throw new ITMException(emErrorCodeLevel.EMPT, "未打开文件夹，无法执行操作！");
            }
            gFolder.roots.Add(nFolderParent);

            // Document commands need the active association form to be a document-area tree, and
            // that form is returned as the second parameter.
            Form frmChildFirst = this.m_frmFolderAssociation.GetCurForm();
            if (!(frmChildFirst is FormDocAreaTree))
            {
                throw new ITMException(emErrorCodeLevel.EMPT, "请选择文档树窗口进行操作！");
            }
            if (this.m_frmFolderAssociation.GetSelectItem() == null || this.m_frmFolderAssociation.GetSelectItem().Count == 0)
            {
                // With nothing selected, the result has the same two-element shape as with a
                // selection, so handlers can index [0] and [1] in both cases.
                return new object[] { gFolder, frmChildFirst };
            }
            BritezaObject entityTypeBak = null;
            foreach (BritezaGraphNode nodeRight in this.m_frmFolderAssociation.GetSelectItem())
            {
                if (entityTypeBak == null)
                {
                    // The first item's parent-link entity is the reference. Later items must have
                    // the same key string, compared ignoring case, so items from folder X and
                    // subfolder Y together raise an error.
                    entityTypeBak = nodeRight.GetParentObjLink().entity;

                }
                else if (!entityTypeBak.GetKeyString().Equals(nodeRight.GetParentObjLink().entity.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new ITMException(emErrorCodeLevel.EMPT, "请选择同级别文档/零件进行操作！");
                }
                // Each selected item is wrapped in a new graph node and added as a child of the
                // folder root.
                nFolderParent.AddChildNode(new BritezaGraphNode(nodeRight));

            }


            return new object[] { gFolder, frmChildFirst };


        }
        private object[] _GetMenuParamFolder()
        {

            // Unlike the document variant, this never throws for a missing selection. Both
            // branches return the graph built from the current selection together with the tree
            // control.
            BritezaGraph gTree = new BritezaGraph();
            BritezaGraphNode nTreeParent = new BritezaGraphNode(this.m_frmPdmFolderTree.GetCurSelectData());
            gTree.roots.Add(nTreeParent);

            if (nTreeParent == null || nTreeParent.entity == null || nTreeParent.entity.id == 0)
            {
                nTreeParent = new BritezaGraphNode();
                nTreeParent.entity = new BritezaObject();
                nTreeParent.entity.type = "PdmFolder";
                nTreeParent.entity.id = 0;
                return new object[] { gTree, this.m_frmPdmFolderTree };
            }
            else
            {
                return new object[] { gTree, this.m_frmPdmFolderTree };
            }
        }
        private void _RefreshRibbonFolder()
        {
            // Wraps the current selection in a one-element list, so _RefreshFolder updates its
            // tree node and reshows it in both right-hand panes.
            _RefreshFolder(new List<BritezaGraphNode> { this.m_frmPdmFolderTree.GetCurSelectData() });
        }
        private void _RefreshRibbonDoc(bool _bRefreshAll, bool _bReload)
        {
            // true reloads the whole current folder through RefreshCurNode. false refreshes only
            // the selected items, passing the reload flag on.
            if (_bRefreshAll)
            {
                this.m_frmFolderAssociation.RefreshCurNode(this.m_frmPdmFolderTree.GetCurSelectData());
            }
            else
            {
                _RefreshListDoc(this.m_frmPdmFolderTree.GetCurSelectNode(), this.m_frmFolderAssociation.GetSelectItem(), "", _bReload);
            }
        }

        /// <summary>
        /// 主窗体关闭时保存树缓存
        /// </summary>
        /// <param name="_formThis"></param>
        private void MainForm_Override_Closing(BritezaFormInUltralTab _formThis)
        {
            // Registered in _InitFolderTreeControl only when the tree has a cache manager.
            m_frmPdmFolderTree.SaveTreeCache();
        }

        private void _GetExpandStateFromTreeNodes(XmlDocument _xmlDocToSave, XmlElement _xmlNodeToInsert, TreeNodesCollection _nodesToGetState)
        {
            // Writes one XML element per expanded node that has children with non-empty text. The
            // element is named after the entity type and carries a KeyString attribute, then the
            // node's children are recursed into.
            for (int i = 0; i < _nodesToGetState.Count; i++)
            {
                string strNodeText = null;
                // Child texts are concatenated starting from null, which C# treats as empty. For
                // example, two children with empty text give "", and the node is skipped even if
                // it is expanded.
                for (int j = 0; j < _nodesToGetState[i].Nodes.Count; j++)
                {
                    strNodeText += _nodesToGetState[i].Nodes[j].Text;
                }

                // Collapsed nodes are omitted together with their subtrees. The Tag of each
                // written node is expected to be a graph node.
                if (_nodesToGetState[i].Expanded && !string.IsNullOrEmpty(strNodeText))
                {
                    BritezaGraphNode nodeTemp = _nodesToGetState[i].Tag as BritezaGraphNode;
                    XmlElement xmlChild = _xmlDocToSave.CreateElement(nodeTemp.entity.type);
                    xmlChild.SetAttribute("KeyString", nodeTemp.GetKeyString());
                    _GetExpandStateFromTreeNodes(_xmlDocToSave, xmlChild, _nodesToGetState[i].Nodes);
                    _xmlNodeToInsert.AppendChild(xmlChild);
                    xmlChild = null;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose and only when it was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFolderTree));
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.splitContainerAll = new System.Windows.Forms.SplitContainer();
            this.splitContainerRight = new System.Windows.Forms.SplitContainer();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelTopLeft = new System.Windows.Forms.Panel();
            this.ultraTextEditorPath = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.panelTopRight = new System.Windows.Forms.Panel();
            this.ultraTextEditorQuery = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAll)).BeginInit();
            this.splitContainerAll.Panel2.SuspendLayout();
            this.splitContainerAll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerRight)).BeginInit();
            this.splitContainerRight.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelTopLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorPath)).BeginInit();
            this.panelTopRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorQuery)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerAll
            // 
            this.splitContainerAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAll.Location = new System.Drawing.Point(0, 23);
            this.splitContainerAll.Name = "splitContainerAll";
            // 
            // splitContainerAll.Panel2
            // 
            this.splitContainerAll.Panel2.Controls.Add(this.splitContainerRight);
            this.splitContainerAll.Size = new System.Drawing.Size(480, 192);
            this.splitContainerAll.SplitterDistance = 72;
            this.splitContainerAll.TabIndex = 0;
            // 
            // splitContainerRight
            // 
            this.splitContainerRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerRight.Location = new System.Drawing.Point(0, 0);
            this.splitContainerRight.Name = "splitContainerRight";
            this.splitContainerRight.Size = new System.Drawing.Size(404, 192);
            this.splitContainerRight.SplitterDistance = 297;
            this.splitContainerRight.TabIndex = 0;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panelTopLeft);
            this.panelTop.Controls.Add(this.panelTopRight);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(480, 23);
            this.panelTop.TabIndex = 3;
            // 
            // panelTopLeft
            // 
            this.panelTopLeft.Controls.Add(this.ultraTextEditorPath);
            this.panelTopLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTopLeft.Location = new System.Drawing.Point(0, 0);
            this.panelTopLeft.Name = "panelTopLeft";
            this.panelTopLeft.Size = new System.Drawing.Size(281, 23);
            this.panelTopLeft.TabIndex = 1;
            // 
            // ultraTextEditorPath
            // 
            appearance2.BackColor = System.Drawing.SystemColors.Highlight;
            this.ultraTextEditorPath.Appearance = appearance2;
            this.ultraTextEditorPath.BackColor = System.Drawing.SystemColors.Highlight;
            this.ultraTextEditorPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTextEditorPath.Location = new System.Drawing.Point(0, 0);
            this.ultraTextEditorPath.Name = "ultraTextEditorPath";
            this.ultraTextEditorPath.ReadOnly = true;
            this.ultraTextEditorPath.Size = new System.Drawing.Size(281, 21);
            this.ultraTextEditorPath.TabIndex = 0;
            // 
            // panelTopRight
            // 
            this.panelTopRight.Controls.Add(this.ultraTextEditorQuery);
            this.panelTopRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelTopRight.Location = new System.Drawing.Point(281, 0);
            this.panelTopRight.Name = "panelTopRight";
            this.panelTopRight.Size = new System.Drawing.Size(199, 23);
            this.panelTopRight.TabIndex = 0;
            // 
            // ultraTextEditorQuery
            // 
            this.ultraTextEditorQuery.AccessibleDescription = "";
            appearance3.Image = ((object)(resources.GetObject("appearance2.Image")));
            editorButton1.Appearance = appearance3;
            editorButton1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.ButtonSoftFlat;
            this.ultraTextEditorQuery.ButtonsRight.Add(editorButton1);
            this.ultraTextEditorQuery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTextEditorQuery.Location = new System.Drawing.Point(0, 0);
            this.ultraTextEditorQuery.Name = "ultraTextEditorQuery";
            this.ultraTextEditorQuery.NullText = "搜索文档\"(当前文件夹)\"...";
            appearance5.ForeColor = System.Drawing.Color.Gray;
            this.ultraTextEditorQuery.NullTextAppearance = appearance5;
            this.ultraTextEditorQuery.Size = new System.Drawing.Size(199, 21);
            this.ultraTextEditorQuery.TabIndex = 0;
            this.ultraTextEditorQuery.Visible = false;
            // 
            // FormFolderTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 215);
            this.Controls.Add(this.splitContainerAll);
            this.Controls.Add(this.panelTop);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormFolderTree";
            this.Text = "文档结构树";
            this.Load += new System.EventHandler(this.FormFolderTree_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormFolderTree_KeyDown);
            this.splitContainerAll.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAll)).EndInit();
            this.splitContainerAll.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerRight)).EndInit();
            this.splitContainerRight.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTopLeft.ResumeLayout(false);
            this.panelTopLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorPath)).EndInit();
            this.panelTopRight.ResumeLayout(false);
            this.panelTopRight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorQuery)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainerAll;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelTopLeft;
        /// <summary>
        /// Read-only, highlighted path box. FolderTree_EventSelectChange writes "路径：" followed by
        /// the selected node's tree path into it.
        /// </summary>
        private UltraTextEditor ultraTextEditorPath;
        private System.Windows.Forms.Panel panelTopRight;
        private System.Windows.Forms.SplitContainer splitContainerRight;
        /// <summary>
        /// Search box with a right-hand button and grey placeholder text; InitializeComponent sets
        /// it invisible.
        /// </summary>
        private UltraTextEditor ultraTextEditorQuery;
    }
}
