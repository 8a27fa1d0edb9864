/*
 * Edits the description of one iteration selected in a document history window. The selection must
 * be a single revision node with exactly one child iteration that has a relation. The iteration is
 * reloaded by its id and the relation's class type and shown in the description dialog. The view
 * refreshes only when the dialog returns OK.
 */
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 编辑描述：历史版本中选中的迭代在 FormObjectDocEditDescription 中编辑描述并保存，再刷新历史。
    /// 历史窗体为显示把迭代的类型和版本号改成了版本的，这里按版本与迭代的关系读回迭代本身交给窗体。
    /// </summary>
    public class EditDocDescriptionClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            // 历史窗体交来的图：上级 -> 版本 -> 选中的迭代（选中版本行时版本下没有迭代）
            BritezaGraphNode nodeRev = _param.m_lstSelected.Count == 1 ? _param.m_lstSelected[0] : null;
            // A selected revision row has no child iteration, so this is null and the warning
            // below fires.
            BritezaGraphNode nodeItr = nodeRev != null && nodeRev.children != null && nodeRev.children.Count == 1 ? nodeRev.children[0] : null;
            if (nodeItr == null || nodeItr.relation == null)
            {
                throw new ITMException(emErrorCodeLevel.Warning, "请选择一个迭代编辑描述！");
            }
            BritezaObject objItr = new WebPersistenceMgr(null).Load(new BritezaObject(nodeItr.entity.id, nodeItr.relation.bClassType));
            using (FormObjectDocEditDescription frm = new FormObjectDocEditDescription(objItr))
            {
                if (frm.ShowDialog(_param.m_form) != DialogResult.OK)
                {
                    return emBritezaContextMenuItemDoneType.Cancel;
                }
            }
            _param.RefreshAll();
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
