namespace Briteza.Base.Global
{
    /// <summary>右键菜单项处理类（DoAction）被调用的方式</summary>
    public enum emBritezaContextMenuItemClickType
    {
        /// <summary>在右键菜单中点击（或代码按菜单项调用）</summary>
        ContextMenu = 0,
        /// <summary>双击对象时执行菜单的双击项</summary>
        DoubleClick = 1,
        /// <summary>按菜单名、菜单项名直接执行（BritezaContextMenuItemInvokeMgr）</summary>
        Invoke = 2,
    }

    /// <summary>右键菜单项处理类（DoAction）的执行结果</summary>
    public enum emBritezaContextMenuItemDoneType
    {
        /// <summary>未做任何操作</summary>
        None = 0,
        /// <summary>已完成</summary>
        Done = 1,
        /// <summary>用户取消</summary>
        Cancel = 2,
    }
}
