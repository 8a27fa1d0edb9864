using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>检入文档：选中的文档逐个由 DocContextHelper.CheckIn 检入（上传检出的本地文件成为新迭代）；只能检入未锁定、出库状态（1）的文档。完成后重新读取这些文档</summary>
    public class CheckinDocumentClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            IList<BritezaGraphNode> lstDoc = _param.GetSelectedDocs();
            if (lstDoc.Any(o => o.entity.GetBoolPropVal("lock") || o.entity.GetPropVal("lifestate") != "1"))
            {
                throw new ITMException(emErrorCodeLevel.Warning, "选中的文档中，存在锁定或者非出库状态，无法执行入库");
            }
            DocContextHelper helper = new DocContextHelper(_param.m_form);
            try
            {
                foreach (BritezaGraphNode node in lstDoc)
                {
                    helper.CheckIn(node.entity);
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
