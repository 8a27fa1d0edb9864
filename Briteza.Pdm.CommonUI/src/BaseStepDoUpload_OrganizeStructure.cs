/*
 * Builds the first graph of the upload chain from the dialog's tree. A single root is made from
 * the upload target and marked to be neither saved nor re-linked. Below it goes a new node for
 * each checked or partly checked tree node, recursively. Each new node gets the relation that
 * _GetRelation returns for its parent's type and its own type, and a strategy chosen by whether
 * its "fullpath" names an existing local file. The incoming graph is ignored, so this step must
 * run first in the chain.
 */
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 组织结构步骤：把上传对话框树中勾选（含部分勾选）的本地文件夹和文件，挂到上传目标节点下组成待上传的图。
    /// 树节点的 Tag 是 BritezaGraphNode（见 BaseImportFolder/BaseImportDoc）；父子之间的关系由 _GetRelation 给出。
    /// 传入的图不使用：本步骤总是第一个执行。
    /// </summary>
    public abstract class BaseStepDoUpload_OrganizeStructure : BaseStepDoUpload
    {
        /// <summary>
        /// The anchor everything is hung under. A null target, or one with a null entity or a zero
        /// id, is rejected only when the step runs, not in the constructor.
        /// </summary>
        protected BritezaGraphNode m_jnodeTarget;
        protected UltraTree m_tree;

        /// <summary>
        /// The base step's type argument is the target entity's type, or "" when the target or its
        /// entity is null, so construction does not fail on a missing target.
        /// </summary>
        public BaseStepDoUpload_OrganizeStructure(BritezaGraphNode _jnodeTarget, UltraTree _tree, BritezaForm _frm)
            : base(_frm, _jnodeTarget == null || _jnodeTarget.entity == null ? "" : _jnodeTarget.entity.type, "", null, null, "", "")
        {
            m_jnodeTarget = _jnodeTarget;
            m_tree = _tree;
        }

        /// <summary>父类型下挂子类型时使用的关系；父类型为空时返回 null</summary>
        protected abstract BritezaLink _GetRelation(string _strTypeParent, string _strTypeChild);

        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            if (m_jnodeTarget == null || m_jnodeTarget.entity == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, "未指定上传的目标！");
            }
            if (m_jnodeTarget.entity.id == 0)
            {
                // 树的虚根（如“通用文档”）不是库中的对象，不能挂文档
                throw new ITMException(emErrorCodeLevel.Warning, "请选择一个具体的文件夹或零件作为上传的目标！");
            }
            BritezaGraphNode jnodeRoot = new BritezaGraphNode { entity = new BritezaObject(m_jnodeTarget.entity) };
            // 目标对象已存在：只作为挂载的锚点
            jnodeRoot.strategy = BritezaStrategyCodes.EntityIgnore | BritezaStrategyCodes.RelationIgnore;
            if (m_tree != null)
            {
                foreach (UltraTreeNode tnode in m_tree.Nodes)
                {
                    // Passing jnodeRoot lets top-level tree nodes take their relation from the
                    // target's type.
                    BritezaGraphNode jnode = _TreeNode2GraphNode(tnode, jnodeRoot);
                    if (jnode != null)
                    {
                        jnodeRoot.AddChildNode(jnode);
                    }
                }
            }
            // Nothing checked, or only tags that are not graph nodes, ends the chain with an
            // informational message instead of passing on an empty graph.
            if (jnodeRoot.children.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Information, "需要勾选上传的对象！");
            }
            return new BritezaGraph { roots = { jnodeRoot } };
        }

        private BritezaGraphNode _TreeNode2GraphNode(UltraTreeNode _tnode, BritezaGraphNode _jnodeParent)
        {
            BritezaGraphNode jnodeTag = _tnode.Tag as BritezaGraphNode;
            // Partly checked nodes pass this test, so a folder with only some children checked is
            // kept. An unchecked node is dropped together with its whole subtree, even if some of
            // its children are checked.
            if (_tnode.CheckedState == CheckState.Unchecked || jnodeTag == null || jnodeTag.entity == null)
            {
                return null;
            }
            BritezaGraphNode jnode = new BritezaGraphNode { entity = new BritezaObject(jnodeTag.entity) };
            string strPath = jnode.entity.GetPropVal("fullpath");
            jnode.relation = _GetRelation(_jnodeParent.entity.type, jnode.entity.type);
            // File.Exists returns false for directories and for a null or empty path, so anything
            // that is not an existing file takes the folder branch.
            if (System.IO.File.Exists(strPath))
            {
                // 本地文件：新建文档（合并策略步骤按服务器上的情况再定）
                jnode.entity.SetPropVal("*fullpath*", strPath);
                jnode.strategy = emBritezaCRUDStrategy.Create;
            }
            else
            {
                // 本地文件夹：目标下已有同名的沿用，否则新建
                jnode.strategy = emBritezaCRUDStrategy.CreateOrReuse;
            }
            foreach (UltraTreeNode tchild in _tnode.Nodes)
            {
                BritezaGraphNode jchild = _TreeNode2GraphNode(tchild, jnode);
                if (jchild != null)
                {
                    jnode.AddChildNode(jchild);
                }
            }
            return jnode;
        }
    }
}
