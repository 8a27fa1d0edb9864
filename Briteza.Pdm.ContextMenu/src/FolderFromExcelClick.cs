/*
 * Opens the Excel folder import dialog for the selected folder and refreshes the whole view
 * afterwards, whatever the dialog returns.
 */
using Briteza.Base.Global;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>从Excel导入文件夹：按 Excel 的层级、名称、描述在选中的文件夹下建立（或同步）子文件夹（FormFolderFormExcel）</summary>
    public class FolderFromExcelClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            using (FormFolderFormExcel frm = new FormFolderFormExcel(_param.GetFolder()))
            {
                frm.ShowDialog(_param.m_form);
            }
            // The refresh runs even after a cancel, and the action always reports Done.
            _param.RefreshAll();
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
