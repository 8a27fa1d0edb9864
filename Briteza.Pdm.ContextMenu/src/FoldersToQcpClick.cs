/*
 * Opens the folder-to-product dialog on the selected folder's entity. The action reports Done
 * whatever the dialog result, and no view refresh follows.
 */
using Briteza.Base.Global;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>文件夹转产品：把文件夹勾选的子文件夹建为所选产品大类下的产品（FormFoldersToQcp）</summary>
    public class FoldersToQcpClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            using (FormFoldersToQcp frm = new FormFoldersToQcp(_param.GetFolder().entity))
            {
                frm.ShowDialog(_param.m_form);
            }
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
