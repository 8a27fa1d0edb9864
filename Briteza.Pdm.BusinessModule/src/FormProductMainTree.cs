/*
 * Runs a product-structure tree window on top of FormObjectTreeMain. It overrides the base form's
 * hooks to build the initial tree from synthetic roots with id 0, fetch children, pick right-click
 * menus and per-type UI configuration keys, check view rights, and set up sorting and the on-disk
 * tree cache. The first ribbon parameter, read once through Param1, decides which roots appear,
 * how query results are located and which cache file name is used. Public task methods turn ribbon
 * parameters into a context-menu invoke on the tree or on the right-hand association tab, then
 * write an audit record. Locating a queried object either feeds its path to LocationObject here,
 * or stores it in the shared PdmBaseParamInfo.m_lstNodeLocationPath and opens a tree window
 * through the ribbon; RibbonClick later consumes and clears that path.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Global;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.CommonUI;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.EngineIntegration;
using Briteza.Pdm.DataHandler;
using Briteza.Base.Configuration;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.FormsEx;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 产品结构树
    /// </summary>
    public class FormProductMainTree : FormObjectTreeMain
    {
        #region 自定义联动

        /// <summary>
        /// 参数1
        /// </summary>
        private string m_strParam1 = null;

        /// <summary>
        /// 参数1
        /// </summary>
        private string Param1 
        {
            // Lazily caches the first entry of the base form's m_lstParam in m_strParam1. Once the
            // field is non-null it is returned unchanged, so later changes to m_lstParam are not
            // seen. A missing or empty list yields an empty string, so callers can call Equals on
            // the result without a null check.
            get
            {
                // The early return is what makes the value fixed after the first read; the cache
                // file name and the root layout both depend on it staying stable.
                if (this.m_strParam1 != null)
                {
                    return this.m_strParam1;
                }

                if (this.m_lstParam != null && this.m_lstParam.Count > 0)
                {
                    m_strParam1 = this.m_lstParam[0];
                }

                // Reached when m_lstParam is null or empty; storing string.Empty also marks the
                // value as resolved for later calls.
                if (m_strParam1 == null)
                {
                    m_strParam1 = string.Empty;
                }

                return m_strParam1;
            }
        }

        /// <summary>
        /// FormProductMainTree
        /// </summary>
        public FormProductMainTree()
        {
            // Only sets the form's size, caption and components container; tree data loads later
            // through the Virtual_ hooks that the base class calls.
            InitializeComponent();
        }

        /// <summary>
        /// 窗体内部的ribbon项是否允许显示
        /// 返回成功：允许显示
        /// 返回失败：不允许显示
        /// </summary>
        public override bool IsRibbonItemShow()
        {
            // Unconditionally allows the ribbon items that belong to this form to be shown.
            return true;
        }

        /// <summary>
        /// ribbon点击事件
        /// </summary>
        public override void RibbonClick()
        {
            // Consumes the location path that _LocationQueryObject (or other code) stored in the
            // static PdmBaseParamInfo.m_lstNodeLocationPath. Nodes of the four document-revision
            // types go to the document list and all others to the folder list. Each is inserted at
            // index 0, which reverses the stored order: a stored path A, B, Doc becomes folder
            // list B, A and document list Doc. The two lists are then passed to
            // base.LocationObject.
            try
            {
                // 根据Location获取对象结构路径
                if (PdmBaseParamInfo.m_lstNodeLocationPath != null)
                {
                    // 文档节点的路径
                    IList<BritezaGraphNode> lstNodeDocPath = new List<BritezaGraphNode>();
                    // 文件夹节点的路径
                    IList<BritezaGraphNode> lstNodeFolderPath = new List<BritezaGraphNode>();

                    // 文档类型的节点作为文档节点，其余作为文件夹节点
                    foreach (BritezaGraphNode jn in PdmBaseParamInfo.m_lstNodeLocationPath)
                    {
                        // The type match ignores case under the current culture, so
                        // "pdmdocumentrev" also counts as a document node.
                        if (jn.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                            jn.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase) ||
                            jn.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                            jn.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                        {
                            lstNodeDocPath.Insert(0, jn);
                        }
                        else
                        {
                            lstNodeFolderPath.Insert(0, jn);
                        }
                    }

                    // 定位对象
                    base.LocationObject(lstNodeFolderPath, lstNodeDocPath);
                }
            }
            catch (Exception ex)
            {
                // Any failure while locating is shown to the user as a message box instead of
                // propagating to the ribbon.
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // The shared path is cleared even after an exception, so a later ribbon click with
                // no new query does nothing instead of re-locating the old object.
                PdmBaseParamInfo.m_lstNodeLocationPath = null;
            }
        }

        /// <summary>
        /// 点击查询按钮
        /// </summary>
        public override void Query()
        {
            // Opens the query form non-modally, with this form as owner, limited to the listed
            // object types. When a tree node is selected, its BritezaGraphNode tag is passed so
            // the query can start from that node; otherwise the overload without a node is used.
            // Double-clicking a result in the query form calls _LocationQueryObject.
            try
            {
                // 选中结点
                UltraTreeNode utnodeCurSelect = this.GetTreeControl().GetCurSelectNode();
                // Assigned in both branches below, so it is never null when the event handler is
                // attached.
                FormQuery frmQuery;

                // 从当前选中结点开始查询对象，否则从根结点开始查询
                if (utnodeCurSelect != null)
                {
                    // 要加载对象的节点
                    BritezaGraphNode jnode = utnodeCurSelect.Tag as BritezaGraphNode;

                    // 通过查询界面定位节点
                    frmQuery = new FormQuery(
                        emQueryDoubleClickExe.LocationToObjectTreeMain, 
                        jnode, 
                        new string[] {
                            "PdmDocumentRev", 
                            "PdmCappDocumentRev", 
                            "Pdm3DDocumentRev", 
                            "PdmDrawingRev", 
                            "PdmFolder", 
                            "PlmProduct", 
                            "PlmProductClassification", 
                            "PlmPart",
                            "超链接"
                        });
                }
                else
                {
                    // 通过查询界面定位节点
                    frmQuery = new FormQuery(
                        emQueryDoubleClickExe.LocationToObjectTreeMain,
                        new string[] {
                            "PdmDocumentRev", 
                            "PdmCappDocumentRev", 
                            "Pdm3DDocumentRev", 
                            "PdmDrawingRev", 
                            "PdmFolder", 
                            "PlmProduct", 
                            "PlmProductClassification", 
                            "PlmPart",
                            "超链接"
                        });
                }
                // Each Query call creates a new FormQuery and subscribes a new handler, so
                // handlers do not pile up on one form instance.
                frmQuery.Briteza_EventDoubleClick += new FormQuery.DelegateDoubleClick(_LocationQueryObject);

                frmQuery.Show(this);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            // Re-reads the tree through the base class; exceptions are reported in a message box
            // rather than thrown to the caller.
            try
            {
                base.TreeRefresh();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 关闭所有打开的窗口
        /// </summary>
        public void CloseAllWin()
        {
            try
            {
                // Closes every tab page held by the base form, with errors shown as a message.
                base.CloseAllTabPage();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #region 产品结构任务接口

        /// <summary>
        /// 产品结构树的文件夹批量导入
        /// </summary>
        /// <param name="_lstParam"></param>
        public void ImportFolder(IList<string> _lstParam)
        {
            try
            {
                // The folder task methods from here to SetRightFolder all share one path: the
                // ribbon parameters go to _DoInvokeContextMenuItemClick_ObjectTree, which picks a
                // tree context-menu item for the current selection and runs it.
                _DoInvokeContextMenuItemClick_ObjectTree(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文件夹拆分
        /// </summary>
        /// <param name="_lstParam"></param>
        public void CreateFolder(IList<string> _lstParam)
        {
            try
            {
                // Same tree-menu route as ImportFolder; the actual action is decided by the menu
                // item name in the first ribbon parameter, not by this method's name.
                _DoInvokeContextMenuItemClick_ObjectTree(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文件夹删除
        /// </summary>
        /// <param name="_lstParam"></param>
        public void DeleteFolder(IList<string> _lstParam)
        {
            try
            {
                // Tree-menu route; a configuration error such as an empty parameter list surfaces
                // here as a message box.
                _DoInvokeContextMenuItemClick_ObjectTree(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文件夹甩干
        /// </summary>
        /// <param name="_lstParam"></param>
        public void ExtractFolder(IList<string> _lstParam)
        {
            try
            {
                // Tree-menu route, identical to the other folder task methods.
                _DoInvokeContextMenuItemClick_ObjectTree(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文件夹下载
        /// </summary>
        /// <param name="_lstParam"></param>
        public void DownloadFolder(IList<string> _lstParam)
        {
            try
            {
                // Tree-menu route, identical to the other folder task methods.
                _DoInvokeContextMenuItemClick_ObjectTree(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 文件夹的权限
        /// </summary>
        /// <param name="_lstParam"></param>
        public void SetRightFolder(IList<string> _lstParam)
        {
            try
            {
                // Tree-menu route, identical to the other folder task methods.
                _DoInvokeContextMenuItemClick_ObjectTree(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文档导入
        /// </summary>
        /// <param name="_lstParam"></param>
        public void ImportDocument(IList<string> _lstParam)
        {
            try
            {
                // The document task methods from here to StartTask all go through
                // _DoInvokeContextMenuItemClick_ObjectArea, which hands the menu item name and the
                // remaining parameters to the association tab on the right. When no tab control
                // exists, the resulting exception appears here as a message.
                _DoInvokeContextMenuItemClick_ObjectArea(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文档拼图
        /// </summary>
        /// <param name="_lstParam"></param>
        public void CutDocument(IList<string> _lstParam)
        {
            try
            {
                // Association-tab route, identical to ImportDocument.
                _DoInvokeContextMenuItemClick_ObjectArea(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文档引用
        /// </summary>
        /// <param name="_lstParam"></param>
        public void RefrenceDocument(IList<string> _lstParam)
        {
            try
            {
                // Association-tab route, identical to ImportDocument.
                _DoInvokeContextMenuItemClick_ObjectArea(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文档粘贴
        /// </summary>
        /// <param name="_lstParam"></param>
        public void PasteDocument(IList<string> _lstParam)
        {
            try
            {
                // Association-tab route, identical to ImportDocument.
                _DoInvokeContextMenuItemClick_ObjectArea(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文档删除
        /// </summary>
        /// <param name="_lstParam"></param>
        public void DeleteDocument(IList<string> _lstParam)
        {
            try
            {
                // Association-tab route, identical to ImportDocument.
                _DoInvokeContextMenuItemClick_ObjectArea(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文档下载
        /// </summary>
        /// <param name="_lstParam"></param>
        public void DownloadDocument(IList<string> _lstParam)
        {
            try
            {
                // Association-tab route, identical to ImportDocument.
                _DoInvokeContextMenuItemClick_ObjectArea(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文档检出
        /// </summary>
        /// <param name="_lstParam"></param>
        public void CheckOutDocument(IList<string> _lstParam)
        {
            try
            {
                // Association-tab route, identical to ImportDocument.
                _DoInvokeContextMenuItemClick_ObjectArea(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文档检入
        /// </summary>
        /// <param name="_lstParam"></param>
        public void CheckInDocument(IList<string> _lstParam)
        {
            try
            {
                // Association-tab route, identical to ImportDocument.
                _DoInvokeContextMenuItemClick_ObjectArea(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文档超链接
        /// </summary>
        /// <param name="_lstParam"></param>
        public void CreateLink(IList<string> _lstParam)
        {
            try
            {
                // Association-tab route, identical to ImportDocument.
                _DoInvokeContextMenuItemClick_ObjectArea(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 产品结构树的文档发送任务
        /// </summary>
        /// <param name="_lstParam"></param>
        public void StartTask(IList<string> _lstParam)
        {
            try
            {
                // Association-tab route, identical to ImportDocument.
                _DoInvokeContextMenuItemClick_ObjectArea(_lstParam);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion

        #endregion

        #region 重载Jrj_FormObjectMainTree

        /// <summary>
        /// 初始化对象树的数据
        /// 注意：不能异常
        /// </summary>
        /// <returns>对象树数据</returns>
        protected override BritezaGraph Virtual_InitObjectTreeData()
        {
            // 产品大类根节点名称
            string strPrdClsRootName = SysSystemParameterHelper.GetAppStringParameter("PDM", "RootProductClassificationCustomName");
            // A blank or whitespace system parameter falls back to the built-in root label.
            // Because of the branches below, only a null name means "no root", so a configured
            // empty string still produces a root with the default label.
            strPrdClsRootName = 
                string.IsNullOrWhiteSpace(strPrdClsRootName) ?
                "产品大类" : strPrdClsRootName;

            // 通用文档根节点名称
            string strRootFolderName = SysSystemParameterHelper.GetAppStringParameter("PDM", "RootFolderCustomName");
            // Same fallback rule as above, applied to the folder root name.
            strRootFolderName = 
                string.IsNullOrWhiteSpace(strRootFolderName) ?
                "通用文档" : strRootFolderName;

            // 初始显示级数
            int nMaxLevel = SingleProductTreeCfg.Instance.GetInitLevel();

            // 初始树不须显示的类型
            if (this.Param1.Equals("1"))
            {
                // 隐藏产品大类根节点
                strPrdClsRootName = null;
            }
            else if (!this.Param1.Equals("2"))
            {
                // 参数不为2时隐藏通用文档根节点
                strRootFolderName = null;
            }

            // Param1 picks the roots. "1" keeps only the folder root, "2" keeps both, and any
            // other value, including an empty parameter, keeps only the product-classification
            // root. For example, Param1 "" nulls the folder name, so the graph gets a single
            // PlmProductClassification root, expanded to the configured initial level.
            return _InitTreeDefaultGraph(
                strPrdClsRootName,
                strRootFolderName,
                nMaxLevel);
        }

        /// <summary>
        /// 查询树的子节点
        /// 注意：不能异常
        /// </summary>
        /// <param name="_nodeData">要查询子节点的对象</param>
        /// <returns>对象_nodeData包含子节点</returns>
        protected override BritezaGraphNode Virtual_QueryObjectTreeNodeDataWithChildren(BritezaGraphNode _nodeData)
        {
            // 树结点的孩子结点数据
            BritezaGraphNode jnodeRootWithChildren = new BritezaGraphNode(_nodeData);

            // 获取对象_nodeData的子节点
            IList<BritezaGraphNode> lstChild = PdmWebDRTreeMgr.TreeGetChildren(
                jnodeRootWithChildren.entity,
                SingleProductTreeCfg.Instance.GetExpandLevel());

            // The copy from new BritezaGraphNode(_nodeData) receives the children, up to the
            // configured expand depth, and is returned in place of the node passed in.
            foreach (BritezaGraphNode jn in lstChild)
            {
                jnodeRootWithChildren.AddChildNode(jn);
            }

            return jnodeRootWithChildren;
        }

        /// <summary>
        /// 决定当前产品结构树结点上右击显示的菜单，加载右键菜单
        /// 注意：不能异常
        /// </summary>
        /// <param name="_lstTreeNode">当前选中的节点集，若为null表示将要为空白处新建根节点右击菜单</param>
        /// <returns>右键菜单，返回null表示树结点上不显示右键菜单</returns>
        protected override BritezaContextMenuStrip Virtual_LoadTreeMenu(IList<UltraTreeNode> _lstTreeNode)
        {
            // 菜单类型判定
            string strContextMenuType = 
                _ValidateContextMenu_ObjectTree(_lstTreeNode);

            // 按钮联动定制
            if (string.IsNullOrEmpty(strContextMenuType))
            {
                // An empty menu type means no menu is shown, for example when several nodes are
                // selected and not all of them are parts.
                return null;
            }
            //  封装参数
            IList<object> lstParam = new List<object>();
            //  1、树控件
            lstParam.Add(this.GetTreeControl());
            //  2、节点集
            lstParam.Add(_lstTreeNode);
            //  3、当前操作页面
            lstParam.Add(this);
            // 菜单扩展，客户端额外扩展的菜单
            if (!string.IsNullOrEmpty(this.m_strMenuExtendName))
            {
                // With an extension name, the type key becomes type + "_" + extension, so the
                // loader looks up a separate menu definition rather than merging into the base
                // one. The list above is passed in a fixed order (tree control, node list, this
                // form), and menu actions receive it in that order.
                strContextMenuType = strContextMenuType + "_" + this.m_strMenuExtendName;
            }

            // 加载菜单
            return BritezaContextMenuStripHelper.GetInstance().LoadContextMenu(
                "PDM",
                strContextMenuType,
                lstParam,
                false);
        }

        /// <summary>
        /// 获取右边区域根UI的配置数据
        /// 注意：不能异常
        /// </summary>
        /// <param name="_nodeData">当前选中的树结点</param>
        /// <returns>界面配置数据，接口返回null，则使用默认设置</returns>
        protected override IList<BritezaObject> Virtual_GetObjectUICfg_Area(BritezaGraphNode _nodeData)
        {
            // 区域界面配置
            List<BritezaObject> lstObjectUICfg = new List<BritezaObject>();
 
            // Returning null makes the base form use its default layout; this covers no selection
            // and the synthetic id-0 roots built in _InitTreeDefaultGraph.
            if (_nodeData == null || _nodeData.entity.id == 0)
            {
                return null;
            }

            // 默认配置，UiRtTabPage/UiRps/UiRp
            lstObjectUICfg.AddRange(
                SingleFormUICfg.GetInstance().GetFrmCustomCfg("PDM_PrdTree_Area_Default"));

            // 特殊配置
            string strUiRts = "";
            // The type-specific key is appended after the shared "PDM_PrdTree_Area_Default"
            // entries. Folders are split by the FolderType property: "1" selects the Type1 key and
            // any other value selects the plain folder key. Types not listed here get only the
            // default entries.
            if (_nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                // 文件夹(根文件夹、产品文件夹、普通文件夹)
                if (_nodeData.entity.GetPropVal("FolderType").Equals("1"))
                {
                    // 产品文件夹
                    strUiRts = "PDM_PrdTree_Area_Folder_Type1";
                }
                else
                {
                    // 普通文件夹
                    strUiRts = "PDM_PrdTree_Area_Folder";
                }
            }
            else if (_nodeData.entity.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
            {
                // 产品大类
                strUiRts = "PDM_PrdTree_Area_ProductClassification";
            }
            else if (_nodeData.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
            {
                // 产品
                strUiRts = "PDM_PrdTree_Area_Product";
            }
            else if (_nodeData.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                // 零件
                strUiRts = "PDM_PrdTree_Area_Part";
            }
            else if (_nodeData.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                // 文档
                strUiRts = "PDM_PrdTree_Area_Document";
            }
            else if (_nodeData.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                // 图纸
                strUiRts = "PDM_PrdTree_Area_Drawing";
            }
            else if (_nodeData.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                // 工艺
                strUiRts = "PDM_PrdTree_Area_CappDocument";
            }
            else if (_nodeData.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                // 3D文档
                strUiRts = "PDM_PrdTree_Area_3DDocument";
            }
            // strUiRts stays empty for unlisted types, so nothing extra is added.
            if (!string.IsNullOrEmpty(strUiRts))
            {
                lstObjectUICfg.AddRange(SingleFormUICfg.GetInstance().GetFrmCustomCfg(strUiRts));
            }

            return lstObjectUICfg;
        }

        /// <summary>
        /// 获取详细属性页的配置数据
        /// 注意：不能异常
        /// </summary>
        /// <param name="_nodeData">当前选中的树结点</param>
        /// <returns>界面配置数据，接口返回null，则使用默认设置</returns>
        protected override IList<BritezaObject> Virtual_GetObjectUICfg_Prop(BritezaGraphNode _nodeData)
        {
            // 区域界面配置
            List<BritezaObject> lstObjectUICfg = new List<BritezaObject>();

            // Same null and id-0 rule as the area configuration: null hands control to the base
            // form's default property page.
            if (_nodeData == null || _nodeData.entity.id == 0)
            {
                return null;
            }

            // 默认配置，UiRtTabPage/UiRps/UiRp
            lstObjectUICfg.AddRange(
                SingleFormUICfg.GetInstance().GetFrmCustomCfg("PDM_PrdTree_Prop_Default"));

            // 特殊配置
            string strUiRts = "";
            // Mirrors Virtual_GetObjectUICfg_Area, but with the "PDM_PrdTree_Prop_" key family. A
            // folder with FolderType "1" gets "PDM_PrdTree_Prop_Folder_Type1" on top of the
            // default entries.
            if (_nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                // 文件夹(无法配置Id：0的文件夹的配置，因为对象配置界面判断Id的，无法判断文件夹特殊点)
                if (_nodeData.entity.GetPropVal("FolderType").Equals("1"))
                {
                    // 产品文件夹
                    strUiRts = "PDM_PrdTree_Prop_Folder_Type1";
                }
                else
                {
                    // 普通文件夹
                    strUiRts = "PDM_PrdTree_Prop_Folder";
                }
            }
            else if (_nodeData.entity.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
            {
                // 产品大类
                strUiRts = "PDM_PrdTree_Prop_ProductClassification";
            }
            else if (_nodeData.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
            {
                // 产品
                strUiRts = "PDM_PrdTree_Prop_Product";
            }
            else if (_nodeData.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                // 零件
                strUiRts = "PDM_PrdTree_Prop_Part";
            }
            else if (_nodeData.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                // 文档
                strUiRts = "PDM_PrdTree_Prop_Document";
            }
            else if (_nodeData.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                // 图纸
                strUiRts = "PDM_PrdTree_Prop_Drawing";
            }
            else if (_nodeData.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                // 工艺
                strUiRts = "PDM_PrdTree_Prop_CappDocument";
            }
            else if (_nodeData.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                // 3D文档
                strUiRts = "PDM_PrdTree_Prop_3DDocument";
            }
            // Unlisted types keep only the default property entries.
            if (!string.IsNullOrEmpty(strUiRts))
            {
                lstObjectUICfg.AddRange(SingleFormUICfg.GetInstance().GetFrmCustomCfg(strUiRts));
            }

            return lstObjectUICfg;
        }


        #region 加载设置

        /// <summary>
        /// 初始化缓存缺省设置
        /// 注意：不能异常
        /// </summary>
        /// <param name="_nMaxTreeNodeUICacheNum">结点UI最大缓存数</param>
        /// <param name="_nMaxObjectAreaUICacheNum">对象信息UI最大缓存条数</param>
        protected override void VirtualDefault_InitCacheUINum(
            out int _nMaxTreeNodeUICacheNum,
            out int _nMaxObjectAreaUICacheNum)
        {
            // 这里的设置影响缓存子窗口数量
            _nMaxTreeNodeUICacheNum = SingleProductTreeCfg.Instance.GetMaxTreeNodeUICacheNum();
            // Both cache limits come from the product tree configuration singleton; they bound how
            // many node UIs and object-area UIs the base form keeps alive.
            _nMaxObjectAreaUICacheNum = SingleProductTreeCfg.Instance.GetMaxObjectAreaUICacheNum();
        }

        /// <summary>
        /// BritezaUltraTreeSort_PdmPrdTree类来实现树的排序规则
        /// 注意：不能异常
        /// </summary>
        /// <param name="_sortTree">返回排序用的类</param>
        /// <param name="_strCacheFileNameWithoutExt">树缓存文件名</param>
        protected override void VirtualDefault_InitTreeEnvironment(out System.Collections.IComparer _sortTree, out string _strCacheFileNameWithoutExt)
        {
            // 树排序类
            _sortTree = new BritezaUltraTreeSort_PdmPrdTree();
            // 加载树时读取缓存的目录
            if (SysSystemParameterHelper.GetAppIntParameter("PDM", "ProductTree_CloseCache") != 1)
            {
                // The cache file name embeds Param1 and the login service address and folder.
                // Trees built with different root layouts or against different servers therefore
                // do not share a cache file. The concatenated string is passed to string.Format
                // with no arguments.
                _strCacheFileNameWithoutExt = string.Format(@"产品结构树_树结构缓存_[参数:" + Param1 + "]_[" + BritezaBaseLoginInfo.m_strServiceIP + "(" + BritezaBaseLoginInfo.m_strServiceFolder + ")]");
            }
            else
            {
                // A null name turns off tree caching; this branch is taken when the system
                // parameter ProductTree_CloseCache equals 1.
                _strCacheFileNameWithoutExt = null;
            }
        }

        /// <summary>
        /// 树缓存重载方法
        /// 注意：不能异常
        /// </summary>
        /// <param name="_tcCurrent">当前树，与本地缓存的树不一致</param>
        /// <returns>刷新后的树缓存</returns>
        protected override BritezaTreeCache VirtualDefault_TreeCacheReload(BritezaTreeCache _tcCurrent)
        {
            // A null cache has nothing to reload and is passed back as null.
            if (_tcCurrent == null)
            {
                return null;
            }

            // Each cached node has its nodeId zeroed and all entity properties removed. Where a
            // relation exists, its properties and both class types are cleared too. The entity and
            // relation objects themselves are kept, and they are passed to TreeCacheLoad to be
            // filled again.
            foreach (BritezaTreeCacheNode jnode in _tcCurrent.GetAllNodes())
            {
                jnode.data.nodeId = 0;
                if (jnode.data.entity != null)
                {
                    jnode.data.entity.DelAllProp();
                }
                if (jnode.data.relation != null)
                {
                    jnode.data.relation.DelAllProp();
                    jnode.data.relation.aClassType = "";
                    jnode.data.relation.bClassType = "";
                }
            }
            // The rebuilt cache comes from the server helper, not from the stripped copy that was
            // passed in.
            return PdmWebDRTreeMgr.TreeCacheLoad(_tcCurrent);
        }

        /// <summary>
        /// 加载树结点数据过程中，重新加载树结点数据
        /// 注意：不能异常
        /// </summary>
        /// <param name="_nodeData">需要刷新的树结点</param>
        /// <returns>刷新成功返回true，失败返回false</returns>
        protected override bool VirtualDefault_ReloadTreeDataWhenTriggerNewTabPage(BritezaGraphNode _nodeData)
        {
            // 获取树结点值
            BritezaObject objDataLast = null;
            // The node is refreshed in place. Folders and parts get extra association properties
            // merged in, other types with a non-zero id are reloaded whole, and synthetic id-0
            // nodes of other types are left as they are.
            if (_nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                // 文件夹
                objDataLast = PdmWebDRFolderMgr.FolderGetAssociationTempProp(_nodeData.entity.id);
            }
            else if (_nodeData.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                // 零件
                long lCurrentSN = 0;
                // TryParse leaves lCurrentSN at 0 when "*currentSN" is missing or not a number, so
                // the part query then runs with serial 0.
                long.TryParse(_nodeData.entity.GetPropVal("*currentSN"), out lCurrentSN);
                objDataLast = PdmWebDRPartMgr.PartGetAssociationTempProp(_nodeData.entity.id, lCurrentSN);
            }
            else if (_nodeData.entity.id != 0)
            {
                // 其他对象类型：不去查询孤立对象的信息
                WebPersistenceMgr wpMgr = new WebPersistenceMgr(null);
                // The loaded object replaces the entity reference, so code still holding the old
                // entity object does not see the refresh.
                _nodeData.entity =
                    wpMgr.Load<BritezaObject>(_nodeData.entity);
            }
            // 刷新节点属性信息
            if (objDataLast != null)
            {
                // Only the folder and part branches set objDataLast; their properties are merged
                // into the existing entity, with true passed as the second argument.
                _nodeData.entity.AppendProp(objDataLast.properties, true);
            }

            // 刷新树关系属性
            if (_nodeData.relation != null && _nodeData.relation.lId != 0)
            {
                // Relations with lId 0 are skipped, which covers root nodes and nodes without a
                // stored relation.
                WebPersistenceMgr wpMgr = new WebPersistenceMgr(null);
                _nodeData.relation = wpMgr.LoadRelation(_nodeData.relation);
            }

            // Returns true on every path that gets this far; failures can only show up as
            // exceptions from the calls above.
            return true;
        }
        #endregion

        #region 权限检查相关

        /// <summary>
        /// 默认的左树权限检查
        /// 注意：不能异常
        /// </summary>
        /// <param name="_treeNodeCurSelect">驱动事件的树结点</param>
        /// <param name="_strNoRightMsg">没有权限的时候给出错误提示</param>
        /// <returns>有权限返回true，没有权限返回false，阻断后续操作</returns>
        protected override bool VirtualDefault_CheckObjViewRight(
            UltraTreeNode _treeNodeCurSelect, 
            out string _strNoRightMsg)
        {
            // The ancestor list from the selected node up to the root is passed to the per-type
            // right helpers, so inherited rights can be judged.
            _strNoRightMsg = "";

            // 所有父节点
            IList<BritezaObject> lstParent = BritezaUltraTreeHelper.GetDataCur2Root(_treeNodeCurSelect);

            BritezaGraphNode jnode = _treeNodeCurSelect.Tag as BritezaGraphNode;
            // Synthetic roots with id 0 are always viewable.
            if (jnode.entity.id == 0)
            {
                return true;
            }
            // Only product classifications, products, parts and folders are checked; documents and
            // other types fall through to true. Each failed check fills _strNoRightMsg with the
            // object's display reference and returns false, which blocks the action that triggered
            // the check.
            if (jnode.entity.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
            {
                if (!RightObjProductClsHelper.Base.CheckView(jnode.entity, lstParent))
                {
                    _strNoRightMsg = string.Format(@"您没有当前产品大类【{0}】的查看权限！", new BritezaObjectRef(jnode.entity));
                    return false;
                }
            }
            else if (jnode.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
            {
                if (!RightObjProductHelper.Base.CheckView(jnode.entity, lstParent))
                {
                    _strNoRightMsg = string.Format(@"您没有当前产品【{0}】的查看权限！", new BritezaObjectRef(jnode.entity));
                    return false;
                }
            }
            else if (jnode.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                if (!RightObjPartHelper.Base.CheckView(jnode.entity, lstParent))
                {
                    _strNoRightMsg = string.Format(@"您没有当前零件【{0}】的查看权限！", new BritezaObjectRef(jnode.entity));
                    return false;
                }
            }
            else if (jnode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                // Folder view rights use the same ancestor list as the other types.
                if (!RightObjFolderHelper.Base.CheckView(jnode.entity, lstParent))
                {
                    _strNoRightMsg = string.Format(@"您没有当前文件夹【{0}】的查看权限！", new BritezaObjectRef(jnode.entity));
                    return false;
                }
            }

            // Types not checked above are allowed.
            return true;
        }
        #endregion

        #region 树结点双击
        /// <summary>
        /// 产品结构树主节点的双击事件
        /// 注意：不能异常
        /// </summary>
        /// <param name="_treeNode">选中节点</param>
        protected override void Virtual_ObjectTreeDoubleClick(UltraTreeNode _treeNode)
        {
            // 定制菜单判断逻辑
            IList<UltraTreeNode> lstTreeNode = new List<UltraTreeNode> { _treeNode };
            // 当前菜单列表
            BritezaContextMenuStrip cmMenu = m_frmObjectTree.On_Briteza_EventLoadMenu(lstTreeNode);

            // Double-click runs the menu's designated double-click item for that single node. When
            // no menu loads (a null type) or no DoubleItem is configured, nothing happens.
            if (cmMenu != null && cmMenu.DoubleItem != null)
            {
                cmMenu.DoubleItem.DoClickAction();
            }
        }
        #endregion
        #endregion

        #region 内部函数

        /// <summary>
        /// 加载的时候内部生成树结构
        /// </summary>
        /// <param name="_strPrdClsRootName"></param>
        /// <param name="_strRootFolderName"></param>
        /// <param name="_nMaxLevel"></param>
        /// <returns></returns>
        private BritezaGraph _InitTreeDefaultGraph(
            string _strPrdClsRootName,
            string _strRootFolderName,
            int _nMaxLevel)
        {
            // 产品大类根节点名称
            BritezaGraph jgraphTreeData = new BritezaGraph();
            // Each root is a synthetic object with id 0 whose "id" property is also set to "0".
            // Other code in this class relies on id 0 to spot roots: the UI configuration methods
            // return null for it, the right check allows it, and isOpenFolderTree looks for an
            // id-0 PdmFolder. The product-classification root is added before the folder root.
            if (_strPrdClsRootName != null)
            {
                BritezaGraphNode jnode = new BritezaGraphNode();
                jgraphTreeData.roots.Add(jnode);
                jnode.entity = new BritezaObject(0, "PlmProductClassification");
                jnode.entity.SetPropVal("name", _strPrdClsRootName);
                jnode.entity.SetPropVal("id", "0");
            }
            // A null name means this root is omitted; Virtual_InitObjectTreeData nulls names
            // according to Param1.
            if (_strRootFolderName != null)
            {
                BritezaGraphNode jnode = new BritezaGraphNode();
                jgraphTreeData.roots.Add(jnode);
                jnode.entity = new BritezaObject(0, "PdmFolder");
                jnode.entity.SetPropVal("name", _strRootFolderName);
                jnode.entity.SetPropVal("id", "0");
            }

            // The roots are copied into a separate list, and children are then attached by
            // iterating over that copy.
            IList<BritezaGraphNode> lstJnodeParents = new List<BritezaGraphNode>();
            foreach (BritezaGraphNode jnode in jgraphTreeData.roots)
            {
                lstJnodeParents.Add(jnode);
            }

            foreach (BritezaGraphNode jnodeParent in lstJnodeParents)
            {
                // Each root's children are fetched to _nMaxLevel levels in one server call. The
                // id-0 entity is passed as the parent, so the call goes out with a synthetic root
                // object.
                IList<BritezaGraphNode> lstChild = PdmWebDRTreeMgr.TreeGetChildren(
                    jnodeParent.entity,
                    _nMaxLevel);

                foreach (BritezaGraphNode jnodeChild in lstChild)
                {
                    jnodeParent.AddChildNode(jnodeChild);
                }
            }

            return jgraphTreeData;
        }

        /// <summary>
        /// 定位查询界面选中的对象
        /// </summary>
        /// <param name="_lstSelectJnode"></param>
        private void _LocationQueryObject(IList<BritezaGraphNode> _lstSelectJnode)
        {
            // Handles a double-click in the query form. Only a single selection is located. The
            // path is decided in this order: if the location search gives no path, or only a path
            // to the folder root that this product tree window cannot show, a fallback lookup
            // stores the path in the shared static and opens the document tree window. Parts are
            // shown in a part-reference dialog. Anything else is located in this tree using the
            // first result's path.
            try
            {
                // An empty or null selection returns silently; two or more selected objects raise
                // an exception that the catch below shows as a message.
                if (_lstSelectJnode == null || _lstSelectJnode.Count == 0)
                {
                    // 未选中
                    return;
                }
                else if (_lstSelectJnode.Count > 1)
                {
                    // 选中两个以上对象，不处理，提示用户
                    throw new ITMException(emErrorCodeLevel.Normal, "仅支持选择一个对象定位！");
                }

                // 选中的一个对象
                BritezaObject jo = _lstSelectJnode[0].entity;

                // 树上定位模式，是否根据产品大类定位，是否根据文件夹定位
                bool bDocument2PrdCls = !Param1.Equals("1");
                // Param1 sets the locate mode. "1" locates by folder only, "2" by both product
                // classification and folder, and any other value by product classification only.
                // This matches which roots Virtual_InitObjectTreeData creates for the same
                // parameter.
                bool bDocument2Folder = Param1.Equals("1") || Param1.Equals("2");

                // 通过“本地搜索”获取对象的定位信息
                string strDataLocation;
                string strProductClassCode;
                string strProductStructCode;
                // The "true" argument asks for composite nodes to be returned. Each returned
                // node's GetAllNodes gives one path from the object to its container chain.
                IList<BritezaGraphNode> lstPdmWebDocument2OrgTree = PdmLocationHelper.GetLocationForShow(
                    new List<BritezaObject> { jo }, 
                    false, false,
                    out strDataLocation, 
                    out strProductClassCode, 
                    out strProductStructCode, 
                    null,// 这里不使用路线前缀数据
                    true,// 强制返回组合节点 
                    bDocument2PrdCls,
                    bDocument2Folder);

                // The || short-circuits, so isOpenFolderTree only runs when the list is non-empty;
                // it reads element 0.
                if (lstPdmWebDocument2OrgTree.Count == 0 ||isOpenFolderTree(lstPdmWebDocument2OrgTree))
                {
                    // In the fallback branch only document revisions, folders and parts are
                    // accepted; for any other type no location is possible and the user gets an
                    // error.
                    if (!jo.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) &&
                        !jo.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) &&
                        !jo.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                    {
                        throw new ITMException(emErrorCodeLevel.Usual, "定位信息异常,可能是孤立对象或者已被删除！");
                    }

                    // Second lookup with a different flag set; the children of the returned node
                    // are the candidate locations.
                    BritezaGraphNode jgn = PdmLocationHelper.GetLocation(_lstSelectJnode[0].entity, null, false, false, false, true);
                    if (jgn == null || jgn.children == null || jgn.children.Count < 1)
                    {
                        // For a part with no location, a count over two part-link tables by the
                        // part id decides which message to show. A non-zero sum means links exist
                        // outside what the location lookup returned.
                        if (jo.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                        {
                            WebExecuteSqlMgr wesm = new WebExecuteSqlMgr(null);
                            // The id is formatted into the SQL text; it is a long converted with
                            // ToString.
                            string sql = string.Format(@"select Sum(num) counts from 
(select COUNT(1) num from QCP_PARTPARTLINK where A_OBJID = '{0}' or B_OBJID = '{0}'
UNION all
select COUNT(1) num  from QCP_PRODUCTPARTLINK where B_OBJID = '{0}')a", _lstSelectJnode[0].entity.id.ToString());
                            IList<BritezaObject> lst = wesm.ExecuteSql("PDM", sql);
                            // The count comes back as property "Counts" on the first row; no rows
                            // or a zero count falls through to the generic message.
                            if (lst.Count > 0 && lst[0].GetIntPropVal("Counts") > 0)
                            {
                                throw new ITMException(emErrorCodeLevel.Normal, "该零件在PDM中不存在关系，但其关系存在于快速工艺，因此无法在PDM中定位");
                            }
                        }
                        throw new ITMException(emErrorCodeLevel.Normal, "定位信息异常，对象为孤立对象或者已被删除");
                    }
                    BritezaGraphNode jgnTarget = null;
                    // With more than one candidate, the first child is the default, and the loop
                    // replaces it with every child whose "*reference" property equals "否". The
                    // last such child wins. For example, children X(是), Y(否), Z(否) give Z.
                    if (jgn.children != null && jgn.children.Count > 1)
                    {
                        jgnTarget = jgn.children.First();
                        foreach (var item in jgn.children)
                        {
                            // GetPropVal's result is compared with Equals directly, so this relies
                            // on GetPropVal returning non-null for a missing property.
                            if (item.entity.GetPropVal("*reference").Equals("否"))
                            {
                                jgnTarget = item;
                            }
                        }
                    }
                    // With exactly one child, jgnTarget is still null here, and jgn itself becomes
                    // the target; its own path then includes that child.
                    if (jgnTarget == null)
                    {
                        jgnTarget = jgn;
                    }
                    // The path is placed in the shared static for the tree window opened next;
                    // RibbonClick on that window reads and clears it.
                    PdmBaseParamInfo.m_lstNodeLocationPath = jgnTarget.GetAllNodes();

                    // Only a path ending in a folder is opened in the document tree window. The
                    // main ribbon manager is preferred over the app form, and if neither exists
                    // the locate fails with an error.
                    if (PdmBaseParamInfo.m_lstNodeLocationPath.Last().entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (BritezaBaseAppInfo.m_mainRibbonMgr != null)
                        {
                            (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("文档结构树");
                        }
                        else if (BritezaBaseAppInfo.m_mainRibbonApp != null)
                        {
                            (BritezaBaseAppInfo.m_mainRibbonApp as FormMainApp).TriggerFormUI("Design_窗口_文档结构树");
                        }
                        else
                        {
                            throw new ITMException(emErrorCodeLevel.Usual, "无法定位，找不到ribbon信息!");
                        }
                    }
                    else
                    {
                        throw new ITMException(emErrorCodeLevel.Usual, "定位信息异常,文档可能是孤立对象或者已被删除！");
                    }
                }
                else
                {
                    // In this branch the location search found a usable path. Parts are not walked
                    // into the tree: the product structure window is brought up, and then a modal
                    // part-reference dialog shows where the part is used.
                    if (jo.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // 定位产品结构树
                        if (BritezaBaseAppInfo.m_mainRibbonMgr != null)
                        {
                            (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("产品结构树");
                        } 
                        else if (BritezaBaseAppInfo.m_mainRibbonApp != null)
                        {
                            (BritezaBaseAppInfo.m_mainRibbonApp as FormMainApp).TriggerFormUI("Design_窗口_产品结构树");
                        }

                        // 定位产品结构的零件
                        FormObjectUIReference_Part frmUIPartRef = new FormObjectUIReference_Part(true, this);
                        // The dialog is given a bare node that wraps the selected entity, with no
                        // relation; the trailing null and empty arguments are passed unchanged.
                        frmUIPartRef.InitDataBeforeShow(
                            new BritezaGraphNode { entity = jo },
                            null,
                            null, "");
                        frmUIPartRef.TopLevel = true;
                        frmUIPartRef.TopMost = true;
                        frmUIPartRef.FormBorderStyle = FormBorderStyle.FixedSingle;
                        // ShowDialog blocks until the user closes the part dialog; TopMost keeps
                        // it above the main window in the meantime.
                        frmUIPartRef.ShowDialog();
                    }
                    else
                    {
                       // 调整为和查询界面一致，定位到第一条结果
                       IList<BritezaGraphNode> lstAllNode = lstPdmWebDocument2OrgTree[0].GetAllNodes();
                       // Only the first location result is used, as in the query form. Its node
                       // path is split at the first container-type node (folder, part, product or
                       // classification). Nodes before it are documents and everything from it on
                       // is a container. Both lists are built in reverse, so for path Doc, Folder,
                       // Cls the folder list is Cls, Folder and the document list is Doc.
                       IList<BritezaGraphNode> lstJnodeFolder = new List<BritezaGraphNode>();
                       IList<BritezaGraphNode> lstJnodeDoc = new List<BritezaGraphNode>();

                       bool bClsOrFolder = false;
                       foreach (BritezaGraphNode jn in lstAllNode)
                       {
                            // Once the first container has been seen, every later node goes to the
                            // folder list whatever its type.
                            if (bClsOrFolder)
                            {
                                lstJnodeFolder.Insert(0, jn);
                            }
                            else if (jn.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) || jn.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase)||
                                jn.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase) ||
                                jn.entity.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
                            {
                               bClsOrFolder = true;
                               lstJnodeFolder.Insert(0, jn);
                            }
                            else
                            {
                               lstJnodeDoc.Insert(0, jn);
                            }
                       }
                       // The base form expands the tree along the container list and then selects
                       // within the document list.
                       base.LocationObject(lstJnodeFolder, lstJnodeDoc);
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }


        private bool isOpenFolderTree(IList<BritezaGraphNode> _lstJnode)
        {
            // Decides whether the first location result points only at the folder root while the
            // configured product structure ribbon item hides that root. It returns true when the
            // last node is an id-0 PdmFolder and the item "Design_窗口_产品结构树" exists with neither
            // "1" nor "2" among its parameters. In that mode Virtual_InitObjectTreeData builds no
            // folder root, so the caller falls back to the document tree window. ContainsKey is
            // checked before the dictionary is indexed, so a missing item yields false.
            IList<BritezaGraphNode> lstAllNode = _lstJnode[0].GetAllNodes();
            //如果是根文件夹，打开的是Design_窗口_产品结构树，则强制更换
            if (lstAllNode.Last().entity.id == 0 &&
                 lstAllNode.Last().entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase)
                && SingleRibbonMgr.GetInstance().m_dicKeyRibbonItemData.ContainsKey("Design_窗口_产品结构树")
                && !SingleRibbonMgr.GetInstance().m_dicKeyRibbonItemData["Design_窗口_产品结构树"].m_lstParam.Contains("2")
                && !SingleRibbonMgr.GetInstance().m_dicKeyRibbonItemData["Design_窗口_产品结构树"].m_lstParam.Contains("1")
                 )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 主树右键菜单类型判定
        /// </summary>
        /// <param name="_lstTreeNode"></param>
        /// <returns></returns>
        private string _ValidateContextMenu_ObjectTree(IList<UltraTreeNode> _lstTreeNode)
        {
            // 菜单类型判定
            string strContextMenuType = "";
            // A null or empty node list maps to the "unselected" menu key;
            // _DoInvokeContextMenuItemClick_ObjectTree passes null when nothing is selected.
            if (_lstTreeNode == null || _lstTreeNode.Count == 0)
            {
                // 未选中对象
                strContextMenuType = "产品结构树_未选中";
            }
            else if (_lstTreeNode.Count > 1)
            {
                 // 选中多个零件
                if (_lstTreeNode.Select(o => o.Tag as BritezaGraphNode).Where(o => o.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase)).Count() == _lstTreeNode.Count)
                {
                    // The multi-select key is used only when every selected tag is a PlmPart. Any
                    // mix leaves the type empty, and Virtual_LoadTreeMenu then shows no menu.
                    strContextMenuType = "产品结构树_选中_零件_多选";
                }
            }
            else
            {
                // 获取当前节点
                BritezaGraphNode jnode = _lstTreeNode[0].Tag as BritezaGraphNode;
                // A single node maps to a key by entity type, with folders split by FolderType
                // "1". Any other type, such as a document revision, throws an exception.
                // Virtual_LoadTreeMenu is documented as not to throw and has no catch here.
                if (jnode.entity.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
                {
                    // 选中产品大类
                    strContextMenuType = "产品结构树_选中_产品大类";
                }
                else if (jnode.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
                {
                    // 选中产品
                    strContextMenuType = "产品结构树_选中_产品";
                }
                else if (jnode.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                {
                    // 选中零件
                    strContextMenuType = "产品结构树_选中_零件";
                }
                else if (jnode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    // 选中文件夹
                    if (jnode.entity.GetPropVal("FolderType").Equals("1"))
                    {
                        // 选中产品文件夹
                        strContextMenuType = "产品结构树_选中_产品文件夹";
                    }
                    else
                    {
                        // 选中普通文件夹
                        strContextMenuType = "产品结构树_选中_普通文件夹";
                    }
                }
                else
                {
                    // 内部错误
                    throw new ITMException(emErrorCodeLevel.Usual, "未预期不支持的右键菜单!");
                }
            }

            // Returns "" only for a multi-selection that is not all parts.
            return strContextMenuType;
        }

        /// <summary>
        /// 针对产品结构树的文件夹进行特殊处理，当正常通过树控件菜单处理 
        /// </summary>
        private void _DoInvokeContextMenuItemClick_ObjectTree(IList<string> _lstParam)
        {
            // ribbon配置参数
            string strMenuItemName;
            IList<string> lstPureParam;
            // The first ribbon parameter is the menu item specification; the rest are parsed but
            // unused in this method.
            _ExecuteRibbonButtonCfgParam(_lstParam, out strMenuItemName , out lstPureParam);

            // 未选中节点null、选中当前节点List<UltraTreeNode>
            List<UltraTreeNode> lstTreeNode = new List<UltraTreeNode>();
            // A null list, rather than an empty one, is passed when nothing is selected;
            // _ValidateContextMenu_ObjectTree treats both the same way.
            if (this.GetTreeControl().GetCurSelectNode() == null)
            {
                lstTreeNode = null;
            }
            else
            {
                lstTreeNode.Add(this.GetTreeControl().GetCurSelectNode());
            }
            
            // 菜单类型判定
            string strContextMenuType = _ValidateContextMenu_ObjectTree(lstTreeNode);

            // 单对象处理类型"退出:退出;编辑:编辑";多对象处理类型“* 申请变更;* 三三结构;编辑”
            if (strMenuItemName.Contains(":")) 
            {
                // 匹配菜单
                string strMatch = strContextMenuType + ":";
                // Multi-entry form "TypeA:Item1;TypeB:Item2": the entries are split on ";",
                // dropping empty ones, and the first entry whose prefix matches the current menu
                // type plus ":" is run. With menu type TypeB, "TypeB:Item2" runs Item2. If no
                // entry matches, nothing runs and no audit is written.
                foreach (string str in strMenuItemName.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).ToList())
                {
                    if (str.StartsWith(strMatch, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Replace removes every occurrence of the "Type:" prefix, not only the
                        // leading one.
                        string strInvokeMenuItem = str.Replace(strMatch, "");

                        // 实现按钮命令
                        BritezaContextMenuItemInvokeMgr jci = new BritezaContextMenuItemInvokeMgr(
                            strContextMenuType,
                            strInvokeMenuItem);
                        List<object> lstParam = new List<object>
                        {
                             this.GetTreeControl(),// 当前操作控件
                             new List<UltraTreeNode>{this.GetTreeControl().GetCurSelectNode()},     // 当前结点集
                             this// 当前操作页面
                        };
                        // The invoker receives the same three-item list layout as the menu loader:
                        // tree control, node list, this form.
                        jci.DoInvoke(lstParam);

                        // 创建审计信息
                        BritezaGraphNode jgn = this.GetTreeControl().GetCurSelectData();
                        // Audits the currently selected entity, or a synthetic id-0 PdmFolder when
                        // nothing is selected, under the invoked item's name.
                        AuditHelper.Audit(jgn == null ? new BritezaObject(0, "PdmFolder") : jgn.entity, strInvokeMenuItem, "");
                        // Returning here stops the loop at the first match, so only one menu item
                        // runs.
                        return;
                    }
                }
            }//单对象处理类型
            else
            {
                // Without a ":" the whole specification is taken as the item name and run against
                // whatever menu type the selection produced.
                string strInvokeMenuItem = strMenuItemName;

                // 实现按钮命令
                BritezaContextMenuItemInvokeMgr jci = new BritezaContextMenuItemInvokeMgr(
                    strContextMenuType,
                    strInvokeMenuItem);
                List<object> lstParam = new List<object>
                        {
                             this.GetTreeControl(),// 当前操作控件
                             new List<UltraTreeNode>{this.GetTreeControl().GetCurSelectNode()},     // 当前结点集
                             this// 当前操作页面
                        };
                jci.DoInvoke(lstParam);

                // 创建审计信息
                BritezaGraphNode jgn = this.GetTreeControl().GetCurSelectData();
                AuditHelper.Audit(jgn == null ? new BritezaObject(0, "PdmFolder") : jgn.entity, strInvokeMenuItem, "");
            }
        }

        /// <summary>
        /// 对象显示区域的右键菜单的传递
        /// </summary>
        /// <param name="_lstParam"></param>
        private void _DoInvokeContextMenuItemClick_ObjectArea(IList<string> _lstParam)
        {
            // Document tasks need the association tab control; without one the task fails with an
            // "unsupported" error.
            FormObjectAssociationTab frmAssoTab = this.GetTabControl();

            if (frmAssoTab != null)
            {
                // 右键菜单的定制，原本right_binding config.ini中配置TabControl右键按钮的左键为“关联当前对象”，右键为“关联新对象”
                // 这里强制定制较为简单
                string strMenuItemName;
                IList<string> lstPureParam;
                // The item name goes to the tab as its action, and the remaining ribbon parameters
                // are passed along as its arguments.
                _ExecuteRibbonButtonCfgParam(_lstParam, out strMenuItemName , out lstPureParam);

                // 通过对象额外扩展信息执行
                frmAssoTab.InvokeContextMenuItem(
                    this.GetTreeControl().GetCurSelectData(),
                    strMenuItemName,
                    lstPureParam);

                // 创建审计信息
                BritezaGraphNode jgn = this.GetTreeControl().GetCurSelectData();
                // As with the tree route, an empty selection is audited as a synthetic id-0
                // folder.
                AuditHelper.Audit(jgn == null ? new BritezaObject(0, "PdmFolder") : jgn.entity, strMenuItemName, "");
            }
            else
            {
                // This exception is caught and shown by the public task method that called in.
                throw new ITMException(emErrorCodeLevel.Usual, "当前操作不支持！");
            }
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="_lstParam"></param>
        /// <param name="_strMenuItemName"></param>
        /// <param name="_lstPureParam"></param>
        private void _ExecuteRibbonButtonCfgParam(
            IList<string> _lstParam,
            out string _strMenuItemName,
            out IList<string> _lstPureParam)
        {
            // The out values are set before validation, as the compiler requires for out
            // parameters assigned on every path.
            _strMenuItemName = "";
            _lstPureParam = new List<string> { };

            // A missing or empty parameter list is a configuration error in the ribbon settings
            // and raises a user-level exception.
            if (_lstParam == null || _lstParam.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Usual, "RibbonSetting配置文件中的参数[param1]未设置！");
            }
            // Full-width ";" and ":" are normalized to ASCII, and all spaces are removed. For
            // example "TypeA：Edit； TypeB：Exit" becomes "TypeA:Edit;TypeB:Exit", which the ";" and
            // ":" split in _DoInvokeContextMenuItemClick_ObjectTree depends on. Space removal also
            // affects spaces inside item names.
            _strMenuItemName = _lstParam[0].Replace("；", ";").Replace("：", ":").Replace(" ", "").ToString();
            // A specification that is blank once spaces are removed is rejected.
            if (string.IsNullOrWhiteSpace(_strMenuItemName))
            {
                throw new ITMException(emErrorCodeLevel.Usual, "RibbonSetting配置文件中的参数[param1]设置为空！");
            }

            // 去掉第一个参数，余下的给对象
            _lstPureParam = _lstParam.Skip(1).ToList();
        }
        #endregion

        #region System.Windows.Forms.Form 生成的代码

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Standard dispose: releases the components container only when disposing explicitly, then
        /// lets the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup: an 800×450 client area with font-based autoscaling; controls come
        /// from the base form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "FormProductTree";
        }
        #endregion

        #region 类

        /// <summary>
        /// Orders product-tree nodes: first by type rank (classification 1, product 2, folder 3,
        /// part 4, anything else 5), then by a configured sort property or the node text, ascending
        /// or descending as configured for the first node's type.
        /// </summary>
        public class BritezaUltraTreeSort_PdmPrdTree : IComparer
        {
            /// <summary>
            /// Lookups ignore case ordinally, so type names are matched regardless of case.
            /// </summary>
            private Dictionary<string, int> dctTypeMap = 
                new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) { 
                    {"PlmProductClassification", 1} ,
                    {"PlmProduct", 2} ,
                    {"PdmFolder", 3} ,
                    {"PlmPart", 4} 
                 };
            /// <summary>
            /// 
            /// </summary>
            /// <param name="obj1"></param>
            /// <param name="obj2"></param>
            /// <returns></returns>
            public int Compare(object obj1, object obj2)
            {
                UltraTreeNode tree1 = obj1 as UltraTreeNode;
                UltraTreeNode tree2 = obj2 as UltraTreeNode;
                // Non-tree-node arguments compare equal, leaving their relative order to the sort.
                if (tree1 == null || tree2 == null)
                {
                    return 0;
                }

                BritezaGraphNode jnode1 = tree1.Tag as BritezaGraphNode;
                BritezaGraphNode jnode2 = tree2.Tag as BritezaGraphNode;

                if (jnode1 != null && jnode2 != null)
                {
                    // 按对象类型排序：产品大类、产品、文件夹、零件、其他
                    int n1 = dctTypeMap.ContainsKey(jnode1.entity.type) ? dctTypeMap[jnode1.entity.type] : 5;
                    int n2 = dctTypeMap.ContainsKey(jnode2.entity.type) ? dctTypeMap[jnode2.entity.type] : 5;
                    // Rank difference decides across types; for example a product (2) against a
                    // part (4) gives -2, so the product sorts first.
                    if (n1 != n2)
                    {
                        return n1 - n2;
                    }

                    // Node text is the default sort key, used when no sort property is configured.
                    string str1 = tree1.Text;
                    string str2 = tree2.Text;

                    bool bIsOnRelation = false;
                    // The sort property and whether it lives on the relation are looked up from
                    // the first node only and then applied to both. bIsOnRelation is passed by ref
                    // and set by the configuration.
                    string strSortProp = SingleProductTreeCfg.Instance.GetSortProp(jnode1, ref bIsOnRelation);
                    if (!string.IsNullOrEmpty(strSortProp))
                    {
                        // 属性
                        if (bIsOnRelation)
                        {
                            // Relation-based sorting reads both nodes' relation objects directly.
                            str1 = jnode1.relation.GetPropVal(strSortProp);
                            str2 = jnode2.relation.GetPropVal(strSortProp);
                        }
                        else
                        {
                            str1 = jnode1.entity.GetPropVal(strSortProp);
                            str2 = jnode2.entity.GetPropVal(strSortProp);
                        }
                    }

                    // 动态排序
                    if (SingleProductTreeCfg.Instance.IsSortAsc(bIsOnRelation ? ((BritezaGraphNode)jnode1).relation.lType : ((BritezaGraphNode)jnode1).entity.type))
                    {
                        // The ascending flag is looked up by the relation type when sorting on
                        // relations, otherwise by the entity type; descending order is produced by
                        // swapping the arguments.
                        return SortHelper.Compare(str1, str2);
                    }
                    else
                    {
                        return SortHelper.Compare(str2, str1);
                    }
                }
                else
                {
                    // 动态排序
                    if (SingleProductTreeCfg.Instance.IsSortAsc(""))
                    {
                        // When either tag is not a BritezaGraphNode, the node text is compared
                        // using the ascending setting for the empty type key.
                        return SortHelper.Compare(tree1.Text, tree2.Text);
                    }
                    else
                    {
                        return SortHelper.Compare(tree2.Text, tree1.Text);
                    }
                }
            }
        }

        /// <summary>
        /// Same ordering as the product-tree comparer, except that a non-empty "*label" entity
        /// property replaces the node text as the default key. A configured sort property still
        /// takes priority over the label.
        /// </summary>
        public class BritezaUltraTreeSort_BomTree : IComparer
        {
            /// <summary>
            /// Same type ranks and case-insensitive lookup as the product-tree comparer.
            /// </summary>
            Dictionary<string, int> dctTypeMap = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
                 { {"PlmProductClassification", 1} ,
                     {"PlmProduct", 2} ,
                     {"PdmFolder", 3} ,
                     {"PlmPart", 4} };
        
            /// <summary>
            /// 
            /// </summary>
            /// <param name="obj1"></param>
            /// <param name="obj2"></param>
            /// <returns></returns>
            public int Compare(object obj1, object obj2)
            {
                UltraTreeNode tree1 = obj1 as UltraTreeNode;
                UltraTreeNode tree2 = obj2 as UltraTreeNode;
                // The displayed text is the starting key, replaced by "*label" below when that
                // property is set.
                string str1 = tree1.Text;
                string str2 = tree2.Text;
                if (tree1 == null || tree2 == null)
                {
                    return 0;
                }
                
                BritezaGraphNode jnode1 = new BritezaGraphNode((tree1.Tag as BritezaGraphNode));
                BritezaGraphNode jnode2 = new BritezaGraphNode((tree2.Tag as BritezaGraphNode));
                // The labels are read from copies built from each node's tag, through the
                // BritezaGraphNode copy constructor.
                string str3 = jnode1.entity.GetPropVal("*label");
                if (!string.IsNullOrEmpty(str3))
                {
                    str1 = str3;
                }
                string str4 = jnode2.entity.GetPropVal("*label");
                if(!string.IsNullOrEmpty(str4)){
                    str2 = str4;
                }
                if (jnode1 != null && jnode2 != null)
                {
                    // 按对象类型排序：产品大类、产品、文件夹、零件、其他
                    int n1 = dctTypeMap.ContainsKey(jnode1.entity.type) ? dctTypeMap[jnode1.entity.type] : 5;
                    int n2 = dctTypeMap.ContainsKey(jnode2.entity.type) ? dctTypeMap[jnode2.entity.type] : 5;
                    if (n1 != n2)
                    {
                        return n1 - n2;
                    }
                    // Within one type rank, the sort property is resolved from the first node, as
                    // in the product-tree comparer.
                    bool bIsOnRelation = false;
                    string strSortProp = SingleProductTreeCfg.Instance.GetSortProp(jnode1, ref bIsOnRelation);
                    if (!string.IsNullOrEmpty(strSortProp))
                    {
                        // 属性
                        if (bIsOnRelation)
                        {
                            str1 = jnode1.relation.GetPropVal(strSortProp);
                            str2 = jnode2.relation.GetPropVal(strSortProp);
                        }
                        else
                        {
                            str1 = jnode1.entity.GetPropVal(strSortProp);
                            str2 = jnode2.entity.GetPropVal(strSortProp);
                        }
                    }
                    // 动态排序
                    if (SingleProductTreeCfg.Instance.IsSortAsc(bIsOnRelation ? ((BritezaGraphNode)jnode1).relation.lType : ((BritezaGraphNode)jnode1).entity.type))
                    {
                        // The direction comes from the configuration for the first node's relation
                        // type or entity type.
                        return SortHelper.Compare(str1, str2);
                    }
                    else
                    {
                        return SortHelper.Compare(str2, str1);
                    }
                }
                else
                {
                    // 动态排序
                    if (SingleProductTreeCfg.Instance.IsSortAsc(""))
                    {
                        // This branch compares the label-or-text keys using the ascending setting
                        // for the empty type key.
                        return SortHelper.Compare(str1, str2);
                    }
                    else
                    {
                        return SortHelper.Compare(str2, str1);
                    }
                }
            }
        }
        #endregion
    }
}
