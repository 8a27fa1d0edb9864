/*
 * Saves a tree's loaded nodes, with their expanded and selected flags, to a JSON file and rebuilds
 * the tree from that file. GetTreeCache walks the UltraTree recursively into BritezaTreeCacheNode
 * records, and SaveTreeCache writes them. LoadCacheData reads them back and returns null for a
 * missing, unreadable or empty file. FillTree_ByCache then rebuilds the tree nodes and the graph
 * node children together. Nodes saved without children get a lazy placeholder when IsExpandable
 * allows, so they still load on demand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Briteza.Base.Configuration;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinTree;
using Newtonsoft.Json;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 树缓存的一个节点：节点数据（对象和与父节点的关系，不带子节点）、是否展开、是否选中，以及已读出的子节点。
    /// JSON: {"data": BritezaGraphNode, "expanded": bool, "selected": bool, "children": [...]}
    /// </summary>
    public class BritezaTreeCacheNode
    {
        /// <summary>
        /// Child links come from the children list below; FillTree_ByCache resets this node's own
        /// children before attaching them.
        /// </summary>
        public BritezaGraphNode data;
        public bool expanded;
        public bool selected;
        public List<BritezaTreeCacheNode> children = new List<BritezaTreeCacheNode>();
    }

    /// <summary>
    /// 树缓存：关闭树时记下的树结构，下次打开时直接建树。JSON: {"roots": [BritezaTreeCacheNode...]}
    /// </summary>
    public class BritezaTreeCache
    {
        public List<BritezaTreeCacheNode> roots = new List<BritezaTreeCacheNode>();

        /// <summary>全部节点（先根深度优先）</summary>
        public IList<BritezaTreeCacheNode> GetAllNodes()
        {
            List<BritezaTreeCacheNode> lst = new List<BritezaTreeCacheNode>();
            // Roots are pushed in reverse so they pop in order; e.g. roots A and B, with A holding
            // A1 and A2, yield A, A1, A2, B.
            Stack<BritezaTreeCacheNode> stack = new Stack<BritezaTreeCacheNode>(Enumerable.Reverse(roots ?? new List<BritezaTreeCacheNode>()));
            while (stack.Count > 0)
            {
                BritezaTreeCacheNode node = stack.Pop();
                lst.Add(node);
                // Children are pushed in reverse too, so a node's first child is visited right
                // after it.
                foreach (BritezaTreeCacheNode child in Enumerable.Reverse(node.children ?? new List<BritezaTreeCacheNode>()))
                {
                    stack.Push(child);
                }
            }
            return lst;
        }
    }

    /// <summary>
    /// 树缓存文件：程序缓存目录下 TreeCache\&lt;名称&gt;.json（名称里文件名不允许的字符换成 _）。
    /// 保存树上已读出的节点（Tag 为 BritezaGraphNode）及其展开、选中状态；读回时按缓存建树，
    /// 缓存里没有子节点的节点仍按需读取。
    /// </summary>
    public class ObjectTreeCacheMgr
    {
        private UltraTree m_tree;
        private string m_strFile;

        public ObjectTreeCacheMgr(UltraTree _tree, string _strCacheFileNameWithoutExt)
        {
            m_tree = _tree;
            string strName = _strCacheFileNameWithoutExt;
            // Both the system's invalid characters and a fixed set are replaced, e.g. "Tree:Doc/1"
            // becomes "Tree_Doc_1.json".
            foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }))
            {
                strName = strName.Replace(c, '_');
            }
            m_strFile = Path.Combine(SinglePathMgr.GetInstance().GetCachePath_App(), "TreeCache", strName + ".json");
        }

        public string GetCacheFile()
        {
            return m_strFile;
        }

        /// <summary>读缓存文件；没有或读不出时返回 null</summary>
        public BritezaTreeCache LoadCacheData()
        {
            if (!File.Exists(m_strFile))
            {
                return null;
            }
            try
            {
                BritezaTreeCache cache = JsonConvert.DeserializeObject<BritezaTreeCache>(File.ReadAllText(m_strFile, Encoding.UTF8));
                // An empty roots list counts as no cache, the same as a parse failure.
                return cache == null || cache.roots == null || cache.roots.Count == 0 ? null : cache;
            }
            catch (Exception)
            {
                // 缓存坏了就当没有，树从后台重新读
                return null;
            }
        }

        /// <summary>按缓存建树：缓存里带子节点的节点直接建出子节点，其余节点按需读取</summary>
        public void FillTree_ByCache(BritezaTreeCache _cache)
        {
            m_tree.BeginUpdate();
            try
            {
                m_tree.Nodes.Clear();
                List<UltraTreeNode> lstExpand = new List<UltraTreeNode>();
                UltraTreeNode nodeSelect = null;
                // Roots without an entity are skipped, as are such children in _AddChildren and
                // _HasChildren.
                foreach (BritezaTreeCacheNode cacheRoot in _cache.roots.Where(o => o.data != null && o.data.entity != null))
                {
                    // The graph node's children are reset so its child links come only from the
                    // cache, through AddChildNode.
                    cacheRoot.data.children = new List<BritezaGraphNode>();
                    UltraTreeNode tn = BritezaUltraTreeHelper.AddRootNode(cacheRoot.data, m_tree, false);
                    if (_HasChildren(cacheRoot))
                    {
                        _AddChildren(tn, cacheRoot, lstExpand, ref nodeSelect);
                    }
                    else
                    {
                        // A root with no cached children gets a placeholder only if it may have
                        // children, so it can still be expanded and loaded.
                        if (IsExpandable(cacheRoot.data))
                        {
                            FormObjectTree.AddLazyNode(tn);
                        }
                        if (cacheRoot.selected)
                        {
                            nodeSelect = tn;
                        }
                    }
                }
                // Expansion waits until every node exists. The list is filled after each node's
                // children are added, so children come before their parents.
                foreach (UltraTreeNode tn in lstExpand)
                {
                    tn.Expanded = true;
                }
                // When several cached nodes are marked selected, the last one in pre-order wins,
                // because each overwrites nodeSelect.
                if (nodeSelect != null)
                {
                    // 只恢复选中状态，不触发选中事件（宿主此时可能还没建好）
                    m_tree.SelectedNodes.AddRange(new[] { nodeSelect }, true);
                    nodeSelect.BringIntoView();
                }
            }
            finally
            {
                m_tree.EndUpdate();
            }
        }

        private void _AddChildren(UltraTreeNode _nodeTree, BritezaTreeCacheNode _cacheNode, List<UltraTreeNode> _lstExpand, ref UltraTreeNode _nodeSelect)
        {
            // Set before recursing, so a selected descendant visited later overrides it.
            if (_cacheNode.selected)
            {
                _nodeSelect = _nodeTree;
            }
            // 缓存里有子节点的节点直接建出子节点，不再按需读取；没有的挂占位节点
            foreach (BritezaTreeCacheNode cacheChild in (_cacheNode.children ?? new List<BritezaTreeCacheNode>()).Where(o => o.data != null && o.data.entity != null))
            {
                cacheChild.data.children = new List<BritezaGraphNode>();
                // Keeps the data graph in step with the tree: each rebuilt child is also attached
                // to its parent's graph node.
                _cacheNode.data.AddChildNode(cacheChild.data);
                bool bHasChild = _HasChildren(cacheChild);
                // The third argument is true only when the child has no cached children and can be
                // expanded.
                UltraTreeNode tnChild = BritezaUltraTreeHelper.AddChildNode(cacheChild.data, _nodeTree, !bHasChild && IsExpandable(cacheChild.data), false);
                _AddChildren(tnChild, cacheChild, _lstExpand, ref _nodeSelect);
            }
            if (_cacheNode.expanded)
            {
                _lstExpand.Add(_nodeTree);
            }
        }

        private static bool _HasChildren(BritezaTreeCacheNode _cacheNode)
        {
            return _cacheNode.children != null && _cacheNode.children.Any(o => o.data != null && o.data.entity != null);
        }

        /// <summary>对象属性 "*ExistSub" 为否的节点不能展开，没有这个属性的算能展开</summary>
        internal static bool IsExpandable(BritezaGraphNode _node)
        {
            // A null entity gives false, a missing property gives true, and otherwise the
            // property's value decides.
            return _node.entity != null && (!_node.entity.IsPropDefine("*ExistSub") || _node.entity.GetBoolPropVal("*ExistSub"));
        }

        /// <summary>当前树存为缓存</summary>
        public BritezaTreeCache GetTreeCache()
        {
            BritezaTreeCache cache = new BritezaTreeCache();
            foreach (UltraTreeNode tn in m_tree.Nodes)
            {
                BritezaTreeCacheNode node = _ToCacheNode(tn);
                if (node != null)
                {
                    cache.roots.Add(node);
                }
            }
            return cache;
        }

        private BritezaTreeCacheNode _ToCacheNode(UltraTreeNode _nodeTree)
        {
            // Tree nodes whose Tag is not a BritezaGraphNode with an entity are left out, together
            // with everything under them.
            BritezaGraphNode data = _nodeTree.Tag as BritezaGraphNode;
            if (data == null || data.entity == null)
            {
                return null;
            }
            // The cache holds new BritezaGraphNode(data) instead of the Tag object; the flags come
            // from the tree node as it is now.
            BritezaTreeCacheNode node = new BritezaTreeCacheNode
            {
                data = new BritezaGraphNode(data),
                expanded = _nodeTree.Expanded,
                selected = _nodeTree.Selected,
            };
            foreach (UltraTreeNode tnChild in _nodeTree.Nodes)
            {
                BritezaTreeCacheNode child = _ToCacheNode(tnChild);
                if (child != null)
                {
                    node.children.Add(child);
                }
            }
            return node;
        }

        /// <summary>把当前树写入缓存文件</summary>
        public void SaveTreeCache()
        {
            BritezaTreeCache cache = GetTreeCache();
            // The TreeCache folder is created on the first save, and IO errors are not caught
            // here. The file is UTF-8 without BOM, which LoadCacheData reads back as UTF-8.
            Directory.CreateDirectory(Path.GetDirectoryName(m_strFile));
            File.WriteAllText(m_strFile, JsonConvert.SerializeObject(cache), new UTF8Encoding(false));
        }
    }
}
