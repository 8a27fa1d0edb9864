using System.Collections.Generic;
using Briteza.Base.Global;
using Briteza.Base.SecDevControl;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 右键菜单处理类的基类。菜单项（Config\ContextMenuCfg.xml）与 PdmReflectHelper.ContextMenuClick（文档结构树的 Ribbon 按钮，
    /// 菜单与菜单项为 null）都按类名建实例并调用 DoAction；参数由 ContextMenuParam 解析：
    /// [对象图, 窗体]、[文件夹结构树, 选中的树节点]、[对象界面, 选中的表格行]。
    /// 处理类自己刷新交给它的界面（菜单不看返回值）。
    /// </summary>
    public abstract class BaseContextMenuClick
    {
        public emBritezaContextMenuItemDoneType DoAction(List<object> _lstParam, BritezaContextMenuStrip _menu, BritezaContextMenuItem _item,
            emBritezaContextMenuItemClickType _emClickType)
        {
            return _DoAction(ContextMenuParam.Parse(_lstParam));
        }

        protected abstract emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param);
    }
}
