/*
 * Populates and drives a folder tree. It builds a placeholder root folder, loads child folders
 * level by level through the web query service, and then chooses the context menu and the property
 * and area UI configurations for the selected node. The root's display name comes from a system
 * parameter with a fixed fallback. The preload depth and the cache sizes come from singleton
 * configuration objects. Only nodes whose entity type is PdmFolder are expanded, using the
 * PdmParentFolder relation; every other type expands to nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Pdm.BusinessModule
{
    public class FormFolderMainTree : Briteza.Base.CommonUI.FormObjectTreeMain
    {
        private System.ComponentModel.IContainer components;

        public FormFolderMainTree()
        {
            InitializeComponent();
        }
        protected override Base.Object.BritezaGraph Virtual_InitObjectTreeData()
        {
            // A blank or whitespace-only RootFolderCustomName parameter falls back to the default
            // name on the next line.
            string _strPrdClsRootName = Base.FunctionAssistant.SysSystemParameterHelper.GetAppStringParameter("PDM", "RootFolderCustomName");
            _strPrdClsRootName = (string.IsNullOrWhiteSpace(_strPrdClsRootName) ? "通用文档" : _strPrdClsRootName);
            // Sets how many levels below the root are loaded up front. A value of 0 leaves just
            // the root.
            int nMaxLevel = Base.Global.SingletonBase<Briteza.Pdm.Configuration.SingleFolderTreeCfg>.Instance.GetInitLevel();
            return _InitTreeDefaultGraph(_strPrdClsRootName, nMaxLevel);
        }

        protected override Base.Object.BritezaGraphNode Virtual_QueryObjectTreeNodeDataWithChildren(Base.Object.BritezaGraphNode _nodeData)
        {
            // Returns a new node that wraps _nodeData and carries the fetched children; _nodeData
            // itself is not changed. Callers copy the children where they need them, as
            // _InitTreeDefaultGraph does.
            Base.Object.BritezaGraphNode jraParentGraphNode = new Base.Object.BritezaGraphNode(_nodeData);
            Base.WebServiceMgr.WebQueryMgr webQueryMgr = new Base.WebServiceMgr.WebQueryMgr(null);
            
            // The type check ignores case under the current culture. Parts and document revisions
            // fall through and come back with no children.
            if (_nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                IList<Base.Object.BritezaGraphNode> lstChildren = webQueryMgr.QueryRelatedGraphNode(null, _nodeData.entity,
                    "PdmParentFolder", null, null, false);
                foreach (Base.Object.BritezaGraphNode jjga in lstChildren)
                {
                    jraParentGraphNode.AddChildNode(jjga);
                }
            }
            return jraParentGraphNode;
        }
        protected override Briteza.Base.SecDevControl.BritezaContextMenuStrip Virtual_LoadTreeMenu(
            IList<UltraTreeNode> _lstTreeNode)
        {
            // With more than one node selected, null is returned before any menu key is chosen, so
            // there is no menu.
            if (_lstTreeNode.Count > 1)
            {
                return null;
            }
            string _strUsedKeyPointName = ""; 
            // An empty list means the click landed on nothing selected, and the unselected-tree
            // menu key is used. Otherwise exactly one node remains.
            if (_lstTreeNode.Count == 0) // 鼠标右键选择了未在树中选择的对象
            {
                _strUsedKeyPointName = "文件夹结构树_未选中";
            }
            else 
            {
                // Assumes every tree node's Tag holds a BritezaGraphNode; any other Tag gives
                // null and fails on the next line.
                Base.Object.BritezaGraphNode _jnodeParentFolder = _lstTreeNode[0].Tag as Base.Object.BritezaGraphNode;
                // For a single selected node, an ordinary folder (FolderType other than "1") gets
                // the folder menu. A product folder or any non-folder type throws instead of
                // returning a menu.
                if (_jnodeParentFolder.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_jnodeParentFolder.entity.GetPropVal("FolderType").Equals("1"))  //产品文件夹
                    {
                        throw new Exception("未预期不支持的右键菜单!产品文件夹");
                    }
                    else
                    {
                        _strUsedKeyPointName = "文件夹结构树_选中_普通文件夹";
                    }                    
                }
                else
                    throw new Exception("未预期不支持的右键菜单!");
            }
            // The invocation parameters are positional: the tree control first, then the selected
            // node list. They are passed with the chosen key to the shared PDM menu loader.
            IList<Object> lstInvokeParam = new List<Object>();
            lstInvokeParam.Add(GetTreeControl());
            lstInvokeParam.Add(_lstTreeNode);
            return Briteza.Base.SecDevControl.BritezaContextMenuStripHelper.GetInstance().LoadContextMenu("PDM", _strUsedKeyPointName, lstInvokeParam, false);
        }

        // 显示左侧 区域（右下角）的对象 UI 
        protected override IList<Base.Object.BritezaObject> Virtual_GetObjectUICfg_Area(Base.Object.BritezaGraphNode _nodeData)
        {
            // Nodes with id 0, such as the root built in _InitTreeDefaultGraph, get no
            // configuration and return null. Otherwise the default area configs come first, and
            // ordinary folders add the folder configs after them.
            if (_nodeData == null || _nodeData.entity.id == 0)
                return null;
            IList<Base.Object.BritezaObject> lstCfgs = new List<Base.Object.BritezaObject>();
            (lstCfgs as List<Base.Object.BritezaObject>).AddRange(
                Configuration.SingleFormUICfg.GetInstance().GetFrmCustomCfg("PDM_FolderTree_Area_Default"));

            if (_nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                //文件夹
                if (!_nodeData.entity.GetPropVal("FolderType").Equals("1"))
                    (lstCfgs as List<Base.Object.BritezaObject>).AddRange(
                        Configuration.SingleFormUICfg.GetInstance().GetFrmCustomCfg("PDM_FolderTree_Area_Folder"));
            }
            return lstCfgs;
        }

        // 显示左侧 属性（右上角）的对象 UI 
        protected override IList<Base.Object.BritezaObject> Virtual_GetObjectUICfg_Prop(Base.Object.BritezaGraphNode _nodeData)
        {
            // Follows the same pattern for the property panel: defaults first, then at most one
            // type-specific set. For example, a PdmDrawingRev node gets Prop_Default plus
            // Prop_Drawing. A product folder (FolderType "1") or any unlisted type gets the
            // defaults only.
            if (_nodeData == null || _nodeData.entity.id == 0)
                return null;
            IList<Base.Object.BritezaObject> lstCfgs = new List<Base.Object.BritezaObject>();
            (lstCfgs as List<Base.Object.BritezaObject>).AddRange(
                Configuration.SingleFormUICfg.GetInstance().GetFrmCustomCfg("PDM_FolderTree_Prop_Default"));

            if (_nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                //文件夹
                if (!_nodeData.entity.GetPropVal("FolderType").Equals("1"))
                    (lstCfgs as List<Base.Object.BritezaObject>).AddRange(
                        Configuration.SingleFormUICfg.GetInstance().GetFrmCustomCfg("PDM_FolderTree_Prop_Folder"));
            }
            else if (_nodeData.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                (lstCfgs as List<Base.Object.BritezaObject>).AddRange(
                    Configuration.SingleFormUICfg.GetInstance().GetFrmCustomCfg("PDM_FolderTree_Prop_Part"));
            }
            else if (_nodeData.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                (lstCfgs as List<Base.Object.BritezaObject>).AddRange(
                    Configuration.SingleFormUICfg.GetInstance().GetFrmCustomCfg("PDM_FolderTree_Prop_Document"));

            }
            else if (_nodeData.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                (lstCfgs as List<Base.Object.BritezaObject>).AddRange(
                    Configuration.SingleFormUICfg.GetInstance().GetFrmCustomCfg("PDM_FolderTree_Prop_Drawing"));
            }
            else if (_nodeData.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                (lstCfgs as List<Base.Object.BritezaObject>).AddRange(
                    Configuration.SingleFormUICfg.GetInstance().GetFrmCustomCfg("PDM_FolderTree_Prop_CappDocument"));
            }
            else if (_nodeData.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                (lstCfgs as List<Base.Object.BritezaObject>).AddRange(
                    Configuration.SingleFormUICfg.GetInstance().GetFrmCustomCfg("PDM_FolderTree_Prop_3DDocument"));
            }
            return lstCfgs;
        }

        // 文件夹的对象页签名中的文档数（如 文档[2]）取自这些统计属性，同 FormProductMainTree
        protected override bool VirtualDefault_ReloadTreeDataWhenTriggerNewTabPage(Base.Object.BritezaGraphNode _nodeData)
        {
            // Only real folders with a non-zero id get their statistics reloaded before the new
            // tab opens. The method returns true in every case.
            if (_nodeData.entity.id != 0 && _nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                _nodeData.entity.AppendProp(WebServiceMgr.PdmWebDRFolderMgr.FolderGetAssociationTempProp(_nodeData.entity.id).properties, true);
            return true;
        }

        protected override void VirtualDefault_InitCacheUINum(out int _nMaxTreeNodeUICacheNum, out int _nMaxObjectAreaUICacheNum)
        {
            // Both cache limits are read from the product tree configuration singleton, not from
            // the folder tree configuration used for the preload depth.
            _nMaxTreeNodeUICacheNum = Base.Global.SingletonBase<Briteza.Pdm.Configuration.SingleProductTreeCfg>.Instance.GetMaxTreeNodeUICacheNum();
            _nMaxObjectAreaUICacheNum = Base.Global.SingletonBase<Briteza.Pdm.Configuration.SingleProductTreeCfg>.Instance.GetMaxObjectAreaUICacheNum();
        }

        /// <summary>
        /// Preloads the tree breadth-first: each pass expands every node of the previous level and
        /// collects their children as the next level. With _nMaxLevel 2, the root's child folders
        /// are loaded in pass one and their child folders in pass two. Deeper folders are not
        /// loaded here.
        /// </summary>
        private Base.Object.BritezaGraph _InitTreeDefaultGraph(string _strPrdClsRootName, int _nMaxLevel)
        {
            Base.Object.BritezaGraph jgraph = new Base.Object.BritezaGraph();

            #region // 加载根节点数据

            Base.Object.BritezaGraphNode jga = new Base.Object.BritezaGraphNode();
            jgraph.roots.Add(jga);
            // The root is a placeholder PdmFolder whose constructor gets 0 and whose id property
            // is "0". Its type is what lets Virtual_QueryObjectTreeNodeDataWithChildren expand it.
            jga.entity = new Base.Object.BritezaObject(0, "PdmFolder");
            jga.entity.SetPropVal("name", _strPrdClsRootName);
            jga.entity.SetPropVal("id", "0");
#endregion

            #region // 根据需要的层级加载树

            IList<Base.Object.BritezaGraphNode> lstLastLevelNodes = new List<Base.Object.BritezaGraphNode>();
            lstLastLevelNodes.Add(jga);
            for (int i = 0; i < _nMaxLevel; i++) // 从第二层开始
            {
                IList<Base.Object.BritezaGraphNode> lstCurrentLevelNodes = new List<Base.Object.BritezaGraphNode>(); // 当前层的节点
                foreach (Base.Object.BritezaGraphNode jga_temp in lstLastLevelNodes)
                {
                    Base.Object.BritezaGraphNode jgraNode = Virtual_QueryObjectTreeNodeDataWithChildren(jga_temp);
                    IList<Base.Object.BritezaGraphNode> lsts = jgraNode.children;
                    foreach (Base.Object.BritezaGraphNode jga_child_temp in lsts)
                    {
                        // The query returns children under a separate wrapper node, so they are
                        // attached here to the node that is actually in the graph. They are also
                        // queued for the next pass.
                        jga_temp.AddChildNode(jga_child_temp);
                        lstCurrentLevelNodes.Add(jga_child_temp);
                    }
                }
                lstLastLevelNodes = lstCurrentLevelNodes;
            }
            #endregion

            return jgraph;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(779, 498);
            this.Name = "FormFolderMainTree";
            this.Text = "FormFolderMainTree";
            this.ResumeLayout(false);
        }
    }

}
