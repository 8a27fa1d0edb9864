/*
 * Puts the selected documents on the clipboard as a borrow, but only after each one passes the
 * reference right check. Nothing is saved here; PasteDocumentClick later creates the borrow
 * relations.
 */
using System.Collections.Generic;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonDataInfo;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>借用文档：选中的文档放入剪贴板 PdmClipboardEx，粘贴时在目标文件夹或零件下建借用关系（文档本身不动，可多处粘贴）</summary>
    public class RefDocumentClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            IList<BritezaGraphNode> lstDoc = _param.GetSelectedDocs();
            // Every document is checked before the clipboard is touched, so one refused document
            // leaves the old clipboard content in place.
            foreach (BritezaGraphNode node in lstDoc)
            {
                if (!RightObjDocumentHelper.Documentation.CheckReference(node.entity, null))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("您没有借用文档【{0}】的权限！", PdmContextMenuHelper.GetLabel(node.entity)));
                }
            }
            PdmContextMenuHelper.SetClipboard(_param, lstDoc, emPdmClipboardHandleTypeEx.借用);
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
