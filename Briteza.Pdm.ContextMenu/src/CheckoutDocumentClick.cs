/*
 * Check-out menu handler: passes lifestate 0, its error text and the CheckOut call to the shared
 * routine that handles each document.
 */
using Briteza.Base.Global;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>检出文档：选中的文档逐个由 DocContextHelper.CheckOut 检出（选下载方式、下载、打开）；只能检出未锁定、设计状态（0）的文档。完成后重新读取这些文档</summary>
    public class CheckoutDocumentClick : BaseCheckInOutDocumentClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            return DoEachDoc(_param, "0", "选中的文档中，存在锁定或者非设计状态，无法执行出库", (helper, doc) => helper.CheckOut(doc));
        }
    }
}
