/*
 * Orders tree nodes by their Text through SortHelper.Compare. If either argument is null or is not
 * an UltraTreeNode, the two count as equal.
 */
using Infragistics.Win.UltraWinTree;
using Briteza.Base.DataHandler;
using System.Collections;

/// <summary>
/// 树节点按文本排序
/// </summary>
internal class BritezaUltraTreeSort : IComparer
{
    public int Compare(object obj1, object obj2)
    {
        var node1 = obj1 as UltraTreeNode;
        var node2 = obj2 as UltraTreeNode;
        if (node1 == null || node2 == null)
        {
            return 0;
        }
        return SortHelper.Compare(node1.Text, node2.Text);
    }
}
