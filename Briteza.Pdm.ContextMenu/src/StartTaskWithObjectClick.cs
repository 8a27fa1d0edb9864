/*
 * Starts a workflow with the single owner node (a part, product or folder) as its related object.
 * The action reports Done on OK and Cancel otherwise, and refreshes nothing.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Workflow.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 启动流程（产品结构树的零件、产品，文件夹结构树的文件夹）：以选中的零件、产品或文件夹为相关对象打开启动流程窗口 FormLaunchFlow。
    /// </summary>
    public class StartTaskWithObjectClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            using (FormLaunchFlow frm = new FormLaunchFlow(new List<BritezaObject> { _param.m_nodeOwner.entity }))
            {
                return frm.ShowDialog(_param.m_form) == DialogResult.OK ? emBritezaContextMenuItemDoneType.Done : emBritezaContextMenuItemDoneType.Cancel;
            }
        }
    }
}
