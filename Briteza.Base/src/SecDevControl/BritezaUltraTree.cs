/*
 * BritezaUltraTree fills itself from a graph through BritezaUltraTreeHelper and, when check
 * linking is on, propagates a node's check state to its descendants and recomputes the state of
 * its ancestors. BritezaUltraTreeSortCommon compares nodes by their text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.DataHandler;
using Briteza.Base.Object;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 显示对象图的树：节点的 Tag 为 BritezaGraphNode；可设置勾选联动（勾选节点时子节点跟随，父节点按子节点汇总）
    /// </summary>
    public class BritezaUltraTree : UltraTree
    {
        /// <summary>
        /// Off by default, so check states do not propagate until SetCheckLink(true) is called.
        /// </summary>
        private bool m_bCheckLink;
        /// <summary>
        /// Setting CheckedState inside the handler raises AfterCheck again; this flag makes those
        /// nested calls return at once.
        /// </summary>
        private bool m_bChecking;

        public BritezaUltraTree()
        {
            AfterCheck += _AfterCheck;
        }

        /// <summary>勾选联动开关</summary>
        public void SetCheckLink(bool _bLink)
        {
            m_bCheckLink = _bLink;
        }

        /// <summary>清空后按图填充（每个图节点一个树节点）</summary>
        public void FillData(BritezaGraph _graph)
        {
            // Uses replace mode (no append) and leaves nodes collapsed.
            BritezaUltraTreeHelper.FillTree(_graph, this, false, false);
        }

        /// <summary>全部节点（先根深度优先）</summary>
        public IList<UltraTreeNode> GetAllNode()
        {
            return BritezaUltraTreeHelper.GetAllNode(this);
        }

        private void _AfterCheck(object sender, NodeEventArgs e)
        {
            if (!m_bCheckLink || m_bChecking)
            {
                return;
            }
            m_bChecking = true;
            try
            {
                CheckState state = e.TreeNode.CheckedState;
                // Every descendant except placeholder nodes takes the same state as the node that
                // was checked.
                foreach (UltraTreeNode node in BritezaUltraTreeHelper.GetAllChildNode(e.TreeNode))
                {
                    node.CheckedState = state;
                }
                for (UltraTreeNode parent = e.TreeNode.Parent; parent != null; parent = parent.Parent)
                {
                    // Ancestors are updated from the nearest one upward, so each level sees its
                    // children's new states. For example, children Checked and Unchecked give
                    // Indeterminate, all Checked give Checked, and all Unchecked give Unchecked.
                    bool bAll = true, bAny = false;
                    foreach (UltraTreeNode child in parent.Nodes)
                    {
                        bAll &= child.CheckedState == CheckState.Checked;
                        bAny |= child.CheckedState != CheckState.Unchecked;
                    }
                    parent.CheckedState = bAll ? CheckState.Checked : (bAny ? CheckState.Indeterminate : CheckState.Unchecked);
                }
            }
            finally
            {
                // Resetting the guard in finally keeps linking working after an exception.
                m_bChecking = false;
            }
        }
    }

    /// <summary>
    /// 树节点的默认排序：按显示文本，数字部分按数值比较（"文件2" 在 "文件10" 之前）
    /// </summary>
    public class BritezaUltraTreeSortCommon : IComparer
    {
        public int Compare(object _x, object _y)
        {
            UltraTreeNode x = _x as UltraTreeNode, y = _y as UltraTreeNode;
            // Values that are not tree nodes are compared by their string form.
            return SortHelper.Compare(x == null ? Convert.ToString(_x) : x.Text, y == null ? Convert.ToString(_y) : y.Text);
        }
    }
}
