using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>检出文档：选中的文档逐个由 DocContextHelper.CheckOut 检出（选下载方式、下载、打开）；只能检出未锁定、设计状态（0）的文档。完成后重新读取这些文档</summary>
    public class CheckoutDocumentClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            IList<BritezaGraphNode> lstDoc = _param.GetSelectedDocs();
            if (lstDoc.Any(o => o.entity.GetBoolPropVal("lock") || o.entity.GetPropVal("lifestate") != "0"))
            {
                throw new ITMException(emErrorCodeLevel.Warning, "选中的文档中，存在锁定或者非设计状态，无法执行出库");
            }
            DocContextHelper helper = new DocContextHelper(_param.m_form);
            try
            {
                foreach (BritezaGraphNode node in lstDoc)
                {
                    helper.CheckOut(node.entity);
                }
            }
            finally
            {
                _param.RefreshItems();
            }
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
