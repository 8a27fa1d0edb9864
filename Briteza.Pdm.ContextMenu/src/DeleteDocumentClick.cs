/*
 * Deletes the selected documents in two passes. The first pass checks the remove right, lock flag
 * and lifestate of every document, then asks for confirmation; nothing changes if any check fails
 * or the user cancels. The second pass chooses between delete and unlink for each document,
 * collects recycle-bin records, and sends everything in one batch before refreshing.
 */
using System.Collections.Generic;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 删除文档：删除的内容先记入回收站（RecycleBin）。只在这里的文档（只有这一个父关系）连同其关系删除（68）；
    /// 别处也在用（原位置或借用）的文档只去掉与这里的关系（72）。锁定、出库中的文档不能删除。完成后刷新界面。
    /// </summary>
    public class DeleteDocumentClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            IList<BritezaGraphNode> lstDoc = _param.GetSelectedDocs();
            foreach (BritezaGraphNode node in lstDoc)
            {
                string strLabel = PdmContextMenuHelper.GetLabel(node.entity);
                if (!PdmContextMenuHelper.GetRightBase(node.entity.type).CheckRemove(node.entity, null))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("您没有删除文档【{0}】的权限！", strLabel));
                }
                if (node.entity.GetBoolPropVal("lock"))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("文档【{0}】已锁定，不能删除！", strLabel));
                }
                if (node.entity.GetPropVal("lifestate") == "1")
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("文档【{0}】已出库，不能删除！", strLabel));
                }
            }
            if (!PdmContextMenuHelper.Confirm(_param.m_form, string.Format("确定删除选中的{0}个文档？", lstDoc.Count)))
            {
                return emBritezaContextMenuItemDoneType.Cancel;
            }

            BritezaGraph graph = new BritezaGraph();
            List<BritezaGraphNode> lstRecycle = new List<BritezaGraphNode>();
            foreach (BritezaGraphNode node in lstDoc)
            {
                // More than one reference means the document is used elsewhere, so only this link
                // goes. With exactly one reference, the document is deleted together with its
                // relation.
                bool bOnlyLink = PdmContextMenuHelper.GetReferenceCount(node) > 1;
                // Unlinking needs a relation that identifies this location. This check runs after
                // confirmation but before the batch, so a failure still sends nothing.
                if (bOnlyLink && (node.relation == null || (node.relation.lId == 0 && node.relation.objIdA == 0)))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("无法确定文档【{0}】所在的位置，不能删除！", PdmContextMenuHelper.GetLabel(node.entity)));
                }
                lstRecycle.AddRange(PdmContextMenuHelper.Recycle(_param.GetParentOf(node), node));
                // New nodes built from the entity and relation go into the graph instead of the
                // selected tree nodes, with strategy 72 for unlink and 68 for full delete.
                graph.roots.Add(new BritezaGraphNode
                {
                    entity = new BritezaObject(node.entity),
                    relation = node.relation == null ? null : new BritezaLink(node.relation),
                    strategy = bOnlyLink ? 72 : 68,
                });
            }
            // Recycle-bin records follow the document nodes in the same batch.
            graph.roots.AddRange(lstRecycle);
            new WebPersistenceMgr(null).BatchDo(null, graph, true);

            _param.RefreshAll();
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
