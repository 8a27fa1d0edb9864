/*
 * Shows every place where the selected document, or the current folder when nothing is selected,
 * is filed, and jumps to the one the user picks. The picked path is completed down to the root
 * folder with id 0. It is then left in the static PdmBaseParamInfo.m_lstNodeLocationPath before
 * the document structure tree ribbon button is clicked, so the tree finds it when it opens. The
 * dialog closes from inside its own event handler.
 */
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 位置信息：FormLocationInfo 列出选中文档（或文件夹）所在的各个位置；选一个定位时，路径经 PdmBaseParamInfo.m_lstNodeLocationPath
    /// 交给文档结构树（其 RibbonClick 取走路径并定位），同产品结构树定位到文件夹时的做法。
    /// </summary>
    public class LocationInfoClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            // A non-empty selection wins: only its first document is looked up, and any others are
            // ignored. With no selection the owning folder is used.
            BritezaObject obj = _param.m_lstSelected.Count > 0 ? _param.GetSelectedDocs()[0].entity : _param.GetFolder().entity;
            using (FormLocationInfo frm = new FormLocationInfo())
            {
                frm.DoExternExe(obj);
                frm.Briteza_EventExternExe += (IList<BritezaGraphNode> _lstPath) =>
                {
                    // 位置链到顶层文件夹为止；文档结构树的路径还要到它的根（通用文档，PdmFolder 0）
                    List<BritezaGraphNode> lstPath = _lstPath.ToList();
                    // Example: the dialog returns [document, folder 12, folder 7]. The last id is
                    // 7, not 0, so a PdmFolder node with id 0 is appended. A path already ending
                    // at the root is left as it is.
                    if (lstPath.Last().entity.id != 0)
                    {
                        lstPath.Add(new BritezaGraphNode { entity = new BritezaObject(0, "PdmFolder") });
                    }
                    // This must be set before the ribbon click, because the tree's RibbonClick
                    // reads the path from this static field.
                    PdmBaseParamInfo.m_lstNodeLocationPath = lstPath;
                    (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("文档结构树");
                    // Closing here ends the modal ShowDialog below. Control then falls through to
                    // return Done.
                    frm.Close();
                };
                frm.ShowDialog(_param.m_form);
            }
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
