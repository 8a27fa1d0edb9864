/*
 * Builds and walks Infragistics trees whose nodes carry data in their Tag. _NewNode labels a node
 * with its object's BritezaObjectRef label, or with ToString for other data. For lazy loading,
 * AddChildNode can hang a placeholder child under a new node; TryFirstExpand removes it so the
 * caller can load the real children, and adding a real child also removes it. The traversals skip
 * placeholders. FillTree mirrors a graph by recursion, setting each child's parent link as it
 * goes.
 */
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 树节点的辅助方法。数据节点的 Tag 为数据（BritezaGraphNode 等），文本为数据的显示文本；
    /// 延迟加载的节点下挂一个占位子节点（无 Tag），首次展开时去掉（TryFirstExpand）
    /// </summary>
    public static class BritezaUltraTreeHelper
    {
        /// <summary>占位子节点的键</summary>
        public const string LazyNodeKey = "*BritezaLazyNode*";

        /// <summary>加根节点</summary>
        /// <param name="_bExpand">加上后展开</param>
        public static UltraTreeNode AddRootNode<T>(T _data, UltraTree _tree, bool _bExpand = false) where T : class
        {
            // Root nodes never get a placeholder.
            UltraTreeNode node = _NewNode(_data);
            _tree.Nodes.Add(node);
            if (_bExpand)
            {
                node.Expanded = true;
            }
            return node;
        }

        /// <summary>加子节点（父节点上的占位节点先去掉）</summary>
        /// <param name="_bLazyLoad">子节点的下级以后再加载：挂一个占位子节点，使其可展开</param>
        /// <param name="_bLinkData">同时把数据挂到父节点数据的 children 下</param>
        public static UltraTreeNode AddChildNode<T>(T _data, UltraTreeNode _nodeParent, bool _bLazyLoad, bool _bLinkData) where T : class
        {
            // The parent's placeholder is removed first so it does not stay beside the real child.
            _RemoveLazyNode(_nodeParent);
            UltraTreeNode node = _NewNode(_data);
            _nodeParent.Nodes.Add(node);
            if (_bLazyLoad)
            {
                // The placeholder has empty text and no Tag; _IsLazyNode recognises it by this key
                // together with the null Tag.
                node.Nodes.Add(new UltraTreeNode(LazyNodeKey, ""));
            }
            BritezaGraphNode nodeDataParent = _nodeParent.Tag as BritezaGraphNode;
            BritezaGraphNode nodeData = _data as BritezaGraphNode;
            // Data is linked only when both tags are graph nodes and the child is not already
            // among the parent's children, which avoids adding it twice.
            if (_bLinkData && nodeDataParent != null && nodeData != null && !nodeDataParent.children.Contains(nodeData))
            {
                nodeDataParent.AddChildNode(nodeData);
            }
            return node;
        }

        /// <summary>按图填树：每个图节点一个树节点（Tag 为图节点），返回根节点</summary>
        /// <param name="_bAppend">追加；否则先清空</param>
        /// <param name="_bExpandAll">填完后全部展开</param>
        public static IList<UltraTreeNode> FillTree(BritezaGraph _graph, UltraTree _tree, bool _bAppend, bool _bExpandAll)
        {
            // Holds only the roots added by this call, not roots already in the tree when
            // appending.
            List<UltraTreeNode> lstRoot = new List<UltraTreeNode>();
            _tree.BeginUpdate();
            try
            {
                if (!_bAppend)
                {
                    _tree.Nodes.Clear();
                }
                if (_graph != null && _graph.roots != null)
                {
                    foreach (BritezaGraphNode nodeData in _graph.roots)
                    {
                        UltraTreeNode node = AddRootNode(nodeData, _tree);
                        _FillChildren(node, nodeData);
                        lstRoot.Add(node);
                    }
                }
            }
            finally
            {
                _tree.EndUpdate();
            }
            if (_bExpandAll)
            {
                foreach (UltraTreeNode node in lstRoot)
                {
                    // Expansion runs after EndUpdate, over the new roots only.
                    node.ExpandAll();
                }
            }
            return lstRoot;
        }

        private static void _FillChildren(UltraTreeNode _node, BritezaGraphNode _nodeData)
        {
            if (_nodeData.children == null)
            {
                return;
            }
            foreach (BritezaGraphNode child in _nodeData.children)
            {
                // The parent link is set before the child's tree node is created.
                child.SetParentObjLink(_nodeData);
                // The data is already linked in the graph, so the child is added with neither lazy
                // loading nor data linking, and then its own children are filled.
                _FillChildren(AddChildNode(child, _node, false, false), child);
            }
        }

        /// <summary>树的全部数据节点（先根深度优先，不含占位节点）</summary>
        public static IList<UltraTreeNode> GetAllNode(UltraTree _tree)
        {
            List<UltraTreeNode> lst = new List<UltraTreeNode>();
            // Placeholders at root level are skipped as well.
            foreach (UltraTreeNode node in _tree.Nodes)
            {
                if (!_IsLazyNode(node))
                {
                    lst.Add(node);
                    lst.AddRange(GetAllChildNode(node));
                }
            }
            return lst;
        }

        /// <summary>节点的全部下级数据节点（先根深度优先，不含占位节点）</summary>
        public static IList<UltraTreeNode> GetAllChildNode(UltraTreeNode _node)
        {
            List<UltraTreeNode> lst = new List<UltraTreeNode>();
            // Returns an empty list for a null node or a node without children.
            if (_node == null || !_node.HasNodes)
            {
                return lst;
            }
            foreach (UltraTreeNode child in _node.Nodes)
            {
                if (!_IsLazyNode(child))
                {
                    lst.Add(child);
                    lst.AddRange(GetAllChildNode(child));
                }
            }
            return lst;
        }

        /// <summary>首次展开：节点下有占位节点时去掉它并返回 true（调用方随即加载下级）；否则 false</summary>
        public static bool TryFirstExpand(UltraTreeNode _node)
        {
            // Returns false for a null node or when no placeholder remains, so calls after the
            // first expansion do nothing.
            return _node != null && _RemoveLazyNode(_node);
        }

        /// <summary>从根到节点的显示文本路径，以 "\" 分隔</summary>
        public static string GetTreePath(UltraTreeNode _node)
        {
            // FullPath joins the node texts from the root down; a null node gives "".
            return _node == null ? "" : _node.FullPath;
        }

        /// <summary>从节点到根，各节点数据的对象（数据不是图节点或对象的节点跳过）</summary>
        public static IList<BritezaObject> GetDataCur2Root(UltraTreeNode _node)
        {
            List<BritezaObject> lst = new List<BritezaObject>();
            for (UltraTreeNode node = _node; node != null; node = node.Parent)
            {
                // A graph-node tag contributes its entity and a BritezaObject tag contributes
                // itself; other tags and null entities are skipped. The list runs from the given
                // node up to the root.
                BritezaObject obj = node.Tag is BritezaGraphNode ? ((BritezaGraphNode)node.Tag).entity : node.Tag as BritezaObject;
                if (obj != null)
                {
                    lst.Add(obj);
                }
            }
            return lst;
        }

        private static UltraTreeNode _NewNode(object _data)
        {
            BritezaGraphNode nodeData = _data as BritezaGraphNode;
            BritezaObject obj = nodeData != null ? nodeData.entity : _data as BritezaObject;
            // Objects are labelled through BritezaObjectRef; other data uses ToString, and null
            // data gets an empty label.
            string strText = obj != null ? new BritezaObjectRef(obj).GetLabel() : (_data == null ? "" : _data.ToString());
            return new UltraTreeNode { Text = strText, Tag = _data };
        }

        private static bool _IsLazyNode(UltraTreeNode _node)
        {
            // Both conditions are required, so a data node that happens to use the same key but
            // has a Tag is not treated as a placeholder.
            return _node.Tag == null && _node.Key == LazyNodeKey;
        }

        private static bool _RemoveLazyNode(UltraTreeNode _node)
        {
            if (!_node.HasNodes)
            {
                return false;
            }
            // Only the first placeholder found is removed.
            UltraTreeNode lazy = _node.Nodes.FirstOrDefault(_IsLazyNode);
            if (lazy == null)
            {
                return false;
            }
            lazy.Remove();
            return true;
        }
    }

    /// <summary>
    /// 带列树的辅助方法
    /// </summary>
    public static class BritezaUltraGridTreeHelper
    {
        /// <summary>全部节点（先根深度优先）</summary>
        public static IList<UltraTreeNode> GetAllNode(UltraTree _tree)
        {
            // Delegates to BritezaUltraTreeHelper, so placeholders are skipped here too.
            return BritezaUltraTreeHelper.GetAllNode(_tree);
        }
    }
}
