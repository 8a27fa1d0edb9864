/*
 * Holds an object graph as a list of roots and delegates whole-graph work to each root: linking
 * parents, flattening in pre-order, filtering by class, and writing JSON. Every method treats a
 * null roots list as empty, and deserialization replaces a null list with an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Briteza.Base.Object
{
    /// <summary>
    /// 对象图：若干根节点。JSON: {"roots": [BritezaGraphNode...]}
    /// </summary>
    public class BritezaGraph
    {
        public List<BritezaGraphNode> roots = new List<BritezaGraphNode>();

        /// <summary>各根节点递归设置父节点</summary>
        public void RecurseSetParent()
        {
            foreach (BritezaGraphNode node in roots ?? new List<BritezaGraphNode>())
            {
                // Roots get a null parent, so a root taken from another tree no longer reports
                // that tree's node as its parent.
                node.SetParentObjLink(null);
                node.RecurseSetParent();
            }
        }

        /// <summary>全部节点（逐个根节点，先根深度优先）</summary>
        public IList<BritezaGraphNode> GetAllNodes()
        {
            return (roots ?? new List<BritezaGraphNode>()).SelectMany(o => o.GetAllNodes()).ToList();
        }

        /// <summary>类名为 _strClass 的全部节点（不区分大小写）</summary>
        public IList<BritezaGraphNode> GetNodesByClass(string _strClass)
        {
            // Nodes without an entity never match.
            return GetAllNodes().Where(o => o.entity != null && string.Equals(o.entity.type, _strClass, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public string ToJson() { return JsonConvert.SerializeObject(this); }

        [OnDeserialized]
        private void _OnDeserialized(StreamingContext _context)
        {
            if (roots == null) roots = new List<BritezaGraphNode>();
        }
    }
}
