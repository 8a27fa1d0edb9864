/*
 * Context-menu action that builds a locator hyperlink for exactly one selected document; a
 * DocContextHelper bound to the calling form produces the link and puts it on the clipboard.
 */
using System.Collections.Generic;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>创建超链接：选中文档的定位超链接（jrjpdm 协议）由 DocContextHelper.HyperLink 生成并复制到剪贴板</summary>
    public class CreateDocumentHyperLinkClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            IList<BritezaGraphNode> lstDoc = _param.GetSelectedDocs();
            // A selection of zero or several documents raises a warning instead of picking one.
            if (lstDoc.Count != 1)
            {
                throw new ITMException(emErrorCodeLevel.Warning, "请选择一个文档生成超链接！");
            }
            new DocContextHelper(_param.m_form).HyperLink(lstDoc[0].entity);
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
