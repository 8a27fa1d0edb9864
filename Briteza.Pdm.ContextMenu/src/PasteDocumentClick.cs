/*
 * Pastes documents from the PdmClipboardEx clipboard under the current folder or part. First every
 * clipboard entry is checked: its relation name, the create right and whether the target already
 * holds it. Only then is a single graph built and saved with one BatchDo. For a cut, the graph
 * also detaches the old relations and the clipboard is emptied afterwards. Both the target view
 * and, when it differs, the source view are refreshed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonDataInfo;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 粘贴文档：把剪贴板 PdmClipboardEx 中剪切的文档移到目标文件夹或零件下（去掉原位置的关系，建新关系，借用标记随之保留），
    /// 或为借用的文档在目标下建借用关系（reference=1、reference_objid 为文档）。目标下已有的文档不能再粘贴；
    /// 剪切的粘贴一次后清空剪贴板。完成后刷新目标界面与剪切来源的界面。
    /// </summary>
    public class PasteDocumentClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            BritezaGraphNode nodeTarget = _param.GetDocOwner();
            PdmClipboardEx clip = PdmClipboardEx.Instance;
            IList<BritezaGraphNode> lstClip = clip.GetClipInfo();
            emPdmClipboardHandleTypeEx emHandle = clip.GetHandleType();
            // Only cut and borrow entries can be pasted; an empty clipboard or any other handling
            // type is rejected with a warning.
            if (lstClip == null || lstClip.Count == 0 || (emHandle != emPdmClipboardHandleTypeEx.剪切 && emHandle != emPdmClipboardHandleTypeEx.借用))
            {
                throw new ITMException(emErrorCodeLevel.Warning, "剪贴板中没有文档，请先剪切或借用文档！");
            }
            bool bCut = emHandle == emPdmClipboardHandleTypeEx.剪切;
            string strTarget = PdmContextMenuHelper.GetLabel(nodeTarget.entity);

            BritezaGraph graph = new BritezaGraph();
            // The target itself is only an attach anchor; every new relation hangs under it as a
            // child.
            BritezaGraphNode nodeAnchor = new BritezaGraphNode { entity = new BritezaObject(nodeTarget.entity), strategy = InterfaceOperation.attach };
            // The existing children of the target, keyed by relation name. Each relation is
            // queried from the server only once, however many clipboard documents use it.
            Dictionary<string, HashSet<long>> dicExist = new Dictionary<string, HashSet<long>>();
            foreach (BritezaGraphNode node in lstClip)
            {
                string strLabel = PdmContextMenuHelper.GetLabel(node.entity);
                // This throws when the document type cannot go under the target type.
                string strRelation = PdmContextMenuHelper.GetDocRelation(nodeTarget.entity.type, node.entity.type);
                // All checks run before any save. A failure on, say, the third document throws out
                // before BatchDo, so nothing from the paste is saved.
                if (!PdmContextMenuHelper.GetRightBase(node.entity.type).CheckCreate(nodeTarget.entity, null))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("您没有在【{0}】下放入文档【{1}】的权限！", strTarget, strLabel));
                }
                if (!dicExist.ContainsKey(strRelation))
                {
                    dicExist[strRelation] = new HashSet<long>(new WebQueryMgr(null).QueryRelatedGraphNode(null, nodeTarget.entity, strRelation).Select(o => o.entity.id));
                }
                if (dicExist[strRelation].Contains(node.entity.id))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("【{0}】下已有文档【{1}】！", strTarget, strLabel));
                }

                // 目标下建关系（对象不动：24）
                BritezaGraphNode nodeNew = new BritezaGraphNode { entity = new BritezaObject(node.entity), strategy = emImportStrategy.EXPORTCHILDONLY, relation = new BritezaLink { lType = strRelation } };
                if (bCut)
                {
                    // A cut document keeps its reference flags from the old relation, so a
                    // borrowed entry stays borrowed in its new place.
                    nodeNew.relation.SetPropVal("reference", node.relation.GetPropVal("reference"));
                    nodeNew.relation.SetPropVal("reference_objid", node.relation.GetPropVal("reference_objid"));
                    // 去掉原位置的关系（对象不动：72），按关系 id 删除
                    graph.roots.Add(new BritezaGraphNode { entity = new BritezaObject(node.entity), strategy = InterfaceOperation.detach, relation = new BritezaLink(node.relation) });
                }
                else
                {
                    // A borrow always marks the new relation as a reference and points
                    // reference_objid at the document's own id.
                    nodeNew.relation.SetPropVal("reference", "1");
                    nodeNew.relation.SetLongPropVal("reference_objid", node.entity.id);
                }
                nodeAnchor.AddChildNode(nodeNew);
            }
            // The anchor is added after any detach roots, so one batch carries both the removals
            // and the new relations.
            graph.roots.Add(nodeAnchor);
            new WebPersistenceMgr(null).BatchDo(null, graph, true);

            if (bCut)
            {
                // The source form and source parent are read before CleanClip empties the
                // clipboard. Every entry got the same parent in SetClipboard, so the first entry
                // stands for all of them.
                Form frmSource = clip.GetHandleForm();
                BritezaGraphNode nodeSource = lstClip[0].GetParentObjLink();
                clip.CleanClip();
                // The current form is refreshed by RefreshAll below anyway, so only a different
                // source form needs its own refresh.
                if (frmSource != _param.m_form)
                {
                    ContextMenuParam.RefreshView(frmSource, nodeSource);
                }
            }
            _param.RefreshAll();
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
