/*
 * Edits the owning part in FormPartMgr. After OK it saves the edited object through
 * WebPersistenceMgr.Update, puts the saved object back onto the owner node and refreshes that node
 * and its parent tree node.
 */
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.BusinessModule;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>零件属性：产品结构树中选中零件的属性在 FormPartMgr 中编辑，确定后保存并刷新树</summary>
    public class PartAttributeClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            BritezaObject objPart;
            // GetOwner is given the type PlmPart together with the prompt message for a wrong
            // selection.
            using (FormPartMgr frm = new FormPartMgr(_param.GetOwner("PlmPart", "请选择零件进行操作！").entity))
            {
                if (frm.ShowDialog(_param.m_form) != DialogResult.OK)
                {
                    return emBritezaContextMenuItemDoneType.Cancel;
                }
                // The saved object returned by Update replaces the owner's entity, so the refresh
                // shows the values stored on the server.
                objPart = new WebPersistenceMgr(null).Update(frm.m_jobjCurObject);
            }
            _param.m_nodeOwner.entity = objPart;
            // With no tree node the parent argument is null.
            ContextMenuParam.RefreshView(_param.m_form, _param.m_nodeOwner, _param.m_treeNode == null ? null : _param.m_treeNode.Parent);
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
