/*
 * Opens the BOM baseline window for the owner node's product; the dialog result is ignored and the
 * action always reports Done.
 */
using Briteza.Base.Global;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>BOM 版本：产品结构树中选中产品的 BOM 基线维护（新建、删除、设为当前、对比）窗口 FormProductBomVersion</summary>
    public class ProductBomVersionClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            using (FormProductBomVersion frm = new FormProductBomVersion(_param.m_nodeOwner.entity))
            {
                frm.ShowDialog(_param.m_form);
            }
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
