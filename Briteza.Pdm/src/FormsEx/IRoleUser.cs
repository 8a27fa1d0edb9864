using Infragistics.Win.UltraWinTree;

namespace Briteza.Pdm.FormsEx
{
    /// <summary>
    /// 人员、角色维护页签里的窗口（FormUser、FormRole）：显示内容，交出它对应的树节点。
    /// </summary>
    public interface IRoleUser
    {
        /// <summary>作为页签内容显示</summary>
        void ShowDetail();

        /// <summary>窗口对应的树节点（页签切换时选中它）</summary>
        UltraTreeNode GeTreeNode();
    }
}
