/*
 * Turns the loose parameter list a context-menu handler receives into one object holding the
 * calling form, the owner node, the selected nodes and, for the object tree, the clicked tree
 * node. Parse chooses a branch from the runtime type of the first parameter. Typed getters on top
 * of this state throw warning ITMExceptions when the owner or the selection does not fit. Refresh
 * methods dispatch on the form's type so the view shows the objects a handler has changed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonUI;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.BusinessModule;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 右键菜单处理类收到的参数：
    ///   [BritezaGraph, Form]：roots[0] 为上级对象（文件夹结构树中为选中的文件夹，文档区为所在文件夹），其子节点为选中项；
    ///                        历史窗体中选中项为版本，所选的迭代是它的子节点；没有上级（树根、未选中）时图为空。
    ///   [FormObjectTree, IList&lt;UltraTreeNode&gt;]：文件夹结构树及选中的节点（节点 Tag 为对象）。
    ///   [对象界面, IList&lt;UltraGridRow&gt; 或 IList&lt;BritezaGraphNode&gt;]：上级为界面的对象（文件夹或零件），选中项为行绑定的对象。
    /// 另有处理后刷新界面的方法。
    /// </summary>
    public class ContextMenuParam
    {
        /// <summary>调用的界面（可为 null）</summary>
        public Form m_form;
        /// <summary>上级对象；树根（id 0）或未选中时为 null 或 id 为 0</summary>
        public BritezaGraphNode m_nodeOwner;
        /// <summary>选中的对象（relation 为与上级的关系）</summary>
        public IList<BritezaGraphNode> m_lstSelected = new List<BritezaGraphNode>();
        /// <summary>文件夹结构树中选中的节点</summary>
        public UltraTreeNode m_treeNode;

        public static ContextMenuParam Parse(IList<object> _lstParam)
        {
            ContextMenuParam param = new ContextMenuParam();
            // Missing parameters become null instead of throwing, so a list holding only a graph
            // still parses, just without a form.
            object objFirst = _lstParam != null && _lstParam.Count > 0 ? _lstParam[0] : null;
            object objSecond = _lstParam != null && _lstParam.Count > 1 ? _lstParam[1] : null;
            if (objFirst is BritezaGraph)
            {
                BritezaGraph graph = (BritezaGraph)objFirst;
                param.m_form = objSecond as Form;
                // An empty graph leaves the owner null and the selection empty.
                BritezaGraphNode nodeRoot = graph.roots.Count > 0 ? graph.roots[0] : null;
                if (nodeRoot != null)
                {
                    // A root without an entity counts as no owner, but its children are still
                    // taken as the selection.
                    param.m_nodeOwner = nodeRoot.entity == null ? null : nodeRoot;
                    param._AddSelected(nodeRoot.children);
                }
            }
            else if (objFirst is FormObjectTree)
            {
                // This branch must come before the general Form test, because FormObjectTree is
                // assignable to Form. Only the first tree node is kept, its Tag becomes the owner,
                // and the selection stays empty.
                param.m_form = (FormObjectTree)objFirst;
                IList<UltraTreeNode> lstTreeNode = objSecond as IList<UltraTreeNode>;
                param.m_treeNode = lstTreeNode != null && lstTreeNode.Count > 0 ? lstTreeNode[0] : null;
                param.m_nodeOwner = param.m_treeNode == null ? null : param.m_treeNode.Tag as BritezaGraphNode;
            }
            else if (objFirst is Form)
            {
                param.m_form = (Form)objFirst;
                FormObjectUIBase frmPage = objFirst as FormObjectUIBase;
                // The owner is the page's own node data; any other form type has no owner.
                param.m_nodeOwner = frmPage == null ? null : frmPage.GetNodeData();
                if (objSecond is IList<UltraGridRow>)
                {
                    foreach (UltraGridRow row in (IList<UltraGridRow>)objSecond)
                    {
                        // Rows are read through the cell named 绑定对象; a row whose value there is
                        // not a graph node is skipped.
                        BritezaGraphNode node = row.Cells["绑定对象"].Value as BritezaGraphNode;
                        if (node != null)
                        {
                            param.m_lstSelected.Add(node);
                        }
                    }
                }
                else if (objSecond is IList<BritezaGraphNode>)
                {
                    param._AddSelected((IList<BritezaGraphNode>)objSecond);
                }
            }
            else
            {
                // Any other first parameter, including a null or empty list, is an error.
                throw new ITMException(emErrorCodeLevel.Error, "右键菜单参数不正确，请联系开发人员！");
            }
            return param;
        }

        /// <summary>
        /// Flattens entity-less grouping levels of any depth in child order. A node with an entity
        /// is added without looking at its children, so an iteration under a selected version is
        /// not added on its own.
        /// </summary>
        private void _AddSelected(IEnumerable<BritezaGraphNode> _lstNode)
        {
            foreach (BritezaGraphNode node in _lstNode)
            {
                // 没有对象的中间节点只是分组，取其下的选中项
                if (node.entity == null)
                {
                    _AddSelected(node.children);
                }
                else
                {
                    m_lstSelected.Add(node);
                }
            }
        }

        #region 取参数

        /// <summary>上级是否为树根（没有上级或 id 为 0）</summary>
        public bool IsTopFolder()
        {
            // Both no owner and id 0 count as the top, so the getters below reject the tree root
            // the same way as a missing owner.
            return m_nodeOwner == null || m_nodeOwner.entity.id == 0;
        }

        /// <summary>上级文件夹；不是文件夹或为树根时报错</summary>
        public BritezaGraphNode GetFolder()
        {
            return GetOwner("PdmFolder", "请选择文件夹进行操作！");
        }

        /// <summary>上级对象（文件夹、零件、产品）；不是该类或为树根时报 _strMsg</summary>
        public BritezaGraphNode GetOwner(string _strType, string _strMsg)
        {
            // The top check runs first, so a root owner reports _strMsg even when its type
            // matches.
            if (IsTopFolder() || !PdmContextMenuHelper.IsType(m_nodeOwner.entity, _strType))
            {
                throw new ITMException(emErrorCodeLevel.Warning, _strMsg);
            }
            return m_nodeOwner;
        }

        /// <summary>文档所在的文件夹或零件；都不是时报错</summary>
        public BritezaGraphNode GetDocOwner()
        {
            // Either a folder or a part is accepted as the owner of documents; the tree root is
            // rejected either way.
            if (IsTopFolder() || !(PdmContextMenuHelper.IsType(m_nodeOwner.entity, "PdmFolder") || PdmContextMenuHelper.IsType(m_nodeOwner.entity, "PlmPart")))
            {
                throw new ITMException(emErrorCodeLevel.Warning, "未打开文件夹，无法执行操作！");
            }
            return m_nodeOwner;
        }

        /// <summary>选中的文档（文档、图纸、工艺文档、3D 文档）；没有选中或选中了别的对象时报错</summary>
        public IList<BritezaGraphNode> GetSelectedDocs()
        {
            // All or nothing: one non-document among the selected items rejects them all, and so
            // does an empty selection, which the object-tree branch always produces.
            if (m_lstSelected.Count == 0 || m_lstSelected.Any(o => !PdmContextMenuHelper.IsDoc(o.entity.type)))
            {
                throw new ITMException(emErrorCodeLevel.Warning, "请选择文档进行操作！");
            }
            return m_lstSelected;
        }

        /// <summary>选中项的上级：图中记的父节点，没有时为上级对象</summary>
        public BritezaGraphNode GetParentOf(BritezaGraphNode _node)
        {
            // Prefers the parent linked in the graph; a missing link, or one that points to an
            // entity-less grouping node, falls back to the owner.
            BritezaGraphNode nodeParent = _node.GetParentObjLink();
            return nodeParent != null && nodeParent.entity != null ? nodeParent : m_nodeOwner;
        }

        /// <summary>是否新式界面（对象界面、文件夹结构树）：导入走上传流水线（FormUploadDocument）</summary>
        public bool IsObjectPage()
        {
            // Only these two form types count; the folder tree and the detail area do not.
            return m_form is FormObjectUIBase || m_form is FormObjectTree;
        }

        #endregion

        #region 刷新界面

        /// <summary>对象增删后重新加载界面（文件夹树刷新选中的文件夹，文档区、对象界面重新查询）</summary>
        public void RefreshAll()
        {
            // Passes the stored tree node, so the object tree refreshes the clicked node rather
            // than the whole tree.
            RefreshView(m_form, m_nodeOwner, m_treeNode);
        }

        /// <summary>重新加载界面；_nodeOwner 为界面所显示的文件夹（文档区用）</summary>
        public static void RefreshView(Form _form, BritezaGraphNode _nodeOwner, UltraTreeNode _treeNode = null)
        {
            // A closed or absent form is skipped, so a handler can call this after its form was
            // disposed without an error.
            if (_form == null || _form.IsDisposed)
            {
                return;
            }
            // Only the first matching type is refreshed; a folder detail area with no owner falls
            // through to the later type tests.
            if (_form is FormPdmFolderTree)
            {
                ((FormPdmFolderTree)_form).Refresh(true);
            }
            else if (_form is FormObjectTree)
            {
                FormObjectTree frmTree = (FormObjectTree)_form;
                // Without a clicked node, the whole tree refreshes from its root.
                frmTree.RefreshTreeNode(_treeNode ?? frmTree.GetRootNode());
            }
            else if (_form is FormFolderDetailArea && _nodeOwner != null)
            {
                ((FormFolderDetailArea)_form).RefreshShow(_nodeOwner);
            }
            else if (_form is FormObjectUIBase)
            {
                ((FormObjectUIBase)_form).RefreshShow();
            }
            else if (_form is FormObjectUIBaseEx)
            {
                ((FormObjectUIBaseEx)_form).RefreshShow();
            }
        }

        /// <summary>对象本身改了（出入库、启动流程）：重新读取界面中这些对象</summary>
        public void RefreshItems()
        {
            // With nothing selected or the form gone there is nothing to reread; form types other
            // than the two below, such as the trees, are not refreshed here.
            if (m_form == null || m_form.IsDisposed || m_lstSelected.Count == 0)
            {
                return;
            }
            if (m_form is FormFolderDetailArea)
            {
                ((FormFolderDetailArea)m_form).RefreshShowItemChanged(m_lstSelected, true);
            }
            else if (m_form is FormObjectUIBase)
            {
                // Each selected node is reloaded separately on the object page.
                foreach (BritezaGraphNode node in m_lstSelected)
                {
                    ((FormObjectUIBase)m_form).RefreshData_Reload(node);
                }
            }
        }

        /// <summary>文件夹删除后从树上去掉：文档结构树由其宿主关闭节点及相关页签，文件夹结构树重新读上级节点</summary>
        public void RefreshDeletedFolder()
        {
            // The folder tree window removes the deleted node itself; forms that are neither tree
            // type are left as they are.
            if (m_form is FormPdmFolderTree)
            {
                ((FormPdmFolderTree)m_form).CloseDeleteNode();
            }
            else if (m_form is FormObjectTree)
            {
                FormObjectTree frmTree = (FormObjectTree)m_form;
                // Refreshes the parent of the clicked node, or the root when that node is missing
                // or top-level, so the deleted folder disappears from its parent's children.
                frmTree.RefreshTreeNode(m_treeNode != null && m_treeNode.Parent != null ? m_treeNode.Parent : frmTree.GetRootNode());
            }
        }

        #endregion
    }
}
