/*
 * Check-in menu handler: passes lifestate 1, its error text and the CheckIn call to the shared
 * routine that handles each document.
 */
using Briteza.Base.Global;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>检入文档：选中的文档逐个由 DocContextHelper.CheckIn 检入（上传检出的本地文件成为新迭代）；只能检入未锁定、出库状态（1）的文档。完成后重新读取这些文档</summary>
    public class CheckinDocumentClick : BaseCheckInOutDocumentClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            return DoEachDoc(_param, "1", "选中的文档中，存在锁定或者非出库状态，无法执行入库", (helper, doc) => helper.CheckIn(doc));
        }
    }
}
