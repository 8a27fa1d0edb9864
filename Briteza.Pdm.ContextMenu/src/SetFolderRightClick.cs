/*
 * Opens the rights window for the current folder, but only for users with object-right management.
 * The window does its own saving, so no refresh follows.
 */
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.BusinessModule;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>文件夹权限：在权限管理窗口 FormRightManagement 中设文件夹的参与者及其权限（窗口自己保存）；要有对象权限管理的权限</summary>
    public class SetFolderRightClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            // The folder is fetched before the right check, so a missing folder is reported first.
            BritezaGraphNode nodeFolder = _param.GetFolder();
            if (!PdmMgrRightHelper.CheckObjMgr())
            {
                throw new ITMException(emErrorCodeLevel.Warning, "您没有【对象权限管理】的权限！");
            }
            using (FormRightManagement frm = new FormRightManagement(new BritezaGraphNode(nodeFolder)))
            {
                frm.ShowDialog(_param.m_form);
            }
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
