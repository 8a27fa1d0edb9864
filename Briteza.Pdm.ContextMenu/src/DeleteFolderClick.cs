/*
 * Deletes a folder together with its whole content tree. After the remove right and a
 * confirmation, the folder's content graph is loaded and its root receives the relation to any
 * parent folder. Document occurrences in that graph are counted per id. A recursive walk then
 * assigns delete or keep strategies and gathers recycle-bin records. The marked tree and the
 * records go out in one batch before the folder leaves the tree view.
 */
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 删除文件夹：连同其下的子文件夹与文档一起删除（删除的对象先记入回收站）。只在这些文件夹里的文档随之删除，
    /// 别处也在用（原位置或借用）的文档留下，只去掉与这些文件夹的关系。完成后从文件夹树上去掉该文件夹。
    /// </summary>
    public class DeleteFolderClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            BritezaGraphNode nodeFolder = _param.GetFolder();
            string strLabel = PdmContextMenuHelper.GetLabel(nodeFolder.entity);
            if (!PdmContextMenuHelper.GetRightBase("PdmFolder").CheckRemove(nodeFolder.entity, null))
            {
                throw new ITMException(emErrorCodeLevel.Warning, string.Format("您没有删除文件夹【{0}】的权限！", strLabel));
            }
            if (!PdmContextMenuHelper.Confirm(_param.m_form, string.Format("确定删除文件夹【{0}】及其下的全部子文件夹和文档？", strLabel)))
            {
                return emBritezaContextMenuItemDoneType.Cancel;
            }

            BritezaGraph graphFolder = new WebQueryMgr(null).QueryObjectGraph(null, nodeFolder.entity, PdmContextMenuHelper.FolderContentRelations, null, false);
            // Only the first root is used, because the query starts from this single folder.
            BritezaGraphNode nodeRoot = graphFolder.roots[0];
            // 上级文件夹及关系（回收站记录用；顶层文件夹没有）
            BritezaGraphNode nodeUp = new WebQueryMgr(null).QueryRelatedGraphNode(null, nodeFolder.entity, "PdmChildFolder").FirstOrDefault();
            nodeRoot.relation = nodeUp == null ? null : nodeUp.relation;

            // 文档在这些文件夹中的关系数；父关系都在这里的文档随之删除
            Dictionary<long, int> dicDocCount = nodeRoot.GetAllChildNodes().Where(o => PdmContextMenuHelper.IsDoc(o.entity.type))
                .GroupBy(o => o.entity.id).ToDictionary(o => o.Key, o => o.Count());
            HashSet<long> hsDocDelete = new HashSet<long>();
            List<BritezaGraphNode> lstRecycle = new List<BritezaGraphNode>();
            _SetDeleteStrategy(nodeUp, nodeRoot, dicDocCount, hsDocDelete, lstRecycle);

            BritezaGraph graph = new BritezaGraph();
            graph.roots.Add(nodeRoot);
            graph.roots.AddRange(lstRecycle);
            new WebPersistenceMgr(null).BatchDo(null, graph, true);

            _param.RefreshDeletedFolder();
            return emBritezaContextMenuItemDoneType.Done;
        }

        /// <summary>文件夹 68（删除对象及关系），文档 68 或 136（留下文档，关系随文件夹删除）；要删的对象收集回收站记录</summary>
        private void _SetDeleteStrategy(BritezaGraphNode _nodeParent, BritezaGraphNode _node, Dictionary<long, int> _dicDocCount,
            HashSet<long> _hsDocDelete, List<BritezaGraphNode> _lstRecycle)
        {
            bool bDelete = true;
            if (PdmContextMenuHelper.IsDoc(_node.entity.type))
            {
                // A document already chosen for deletion stays deleted at each later occurrence.
                // Otherwise it is deleted only when all its references lie inside this tree.
                bDelete = _hsDocDelete.Contains(_node.entity.id) || PdmContextMenuHelper.GetReferenceCount(_node) <= _dicDocCount[_node.entity.id];
            }
            _node.strategy = bDelete ? 68 : 136;
            // HashSet.Add returns false for a repeated id, so a document found in several folders
            // gets one recycle record. Every deleted folder gets its own record.
            if (bDelete && (!PdmContextMenuHelper.IsDoc(_node.entity.type) || _hsDocDelete.Add(_node.entity.id)))
            {
                _lstRecycle.AddRange(PdmContextMenuHelper.Recycle(_nodeParent, _node));
            }
            // Children are walked depth-first, each with the current node passed as its parent for
            // recycle records.
            foreach (BritezaGraphNode nodeChild in _node.children.ToList())
            {
                _SetDeleteStrategy(_node, nodeChild, _dicDocCount, _hsDocDelete, _lstRecycle);
            }
        }
    }
}
