/*
 * Cut action: every selected document is validated first. The whole selection then goes onto the
 * clipboard marked as a cut, so a later paste moves it from its current location.
 */
using System.Collections.Generic;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.CommonDataInfo;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>剪切文档：选中的文档（连同所在位置）放入剪贴板 PdmClipboardEx，粘贴时从原位置移到目标文件夹或零件</summary>
    public class CutDocumentClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            IList<BritezaGraphNode> lstDoc = _param.GetSelectedDocs();
            // Every document is checked before the clipboard is set, so a single failing document
            // leaves the clipboard untouched.
            foreach (BritezaGraphNode node in lstDoc)
            {
                // A document needs a known location, meaning a relation with either a link id or a
                // parent-side id, because the paste removes it from there.
                if (node.relation == null || (node.relation.lId == 0 && node.relation.objIdA == 0))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("无法确定文档【{0}】所在的位置，不能剪切！", PdmContextMenuHelper.GetLabel(node.entity)));
                }
                if (!PdmContextMenuHelper.GetRightBase(node.entity.type).CheckCut(node.entity, null))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("您没有剪切文档【{0}】的权限！", PdmContextMenuHelper.GetLabel(node.entity)));
                }
            }
            PdmContextMenuHelper.SetClipboard(_param, lstDoc, emPdmClipboardHandleTypeEx.剪切);
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
