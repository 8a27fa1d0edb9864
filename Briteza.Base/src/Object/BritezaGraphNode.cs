/*
 * Models one node of an object graph: an entity, its relation to the parent, child nodes and a
 * strategy code. The parent pointer lives only in memory. It is set by AddChildNode,
 * RecurseSetParent, CreateFromXmlNode and the deserialization callback, so a node whose children
 * were assigned directly has no parent links until RecurseSetParent runs. Traversals come in two
 * orders: pre-order including the node, and breadth-first excluding it. The type filters use
 * case-insensitive class matching. Equality and hashing follow the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Newtonsoft.Json;

namespace Briteza.Base.Object
{
    /// <summary>
    /// 图节点：对象(entity) + 与父节点的关系(relation) + 子节点 + 持久化策略(strategy，见 BritezaStrategyCodes)。
    /// JSON: {"entity": BritezaObject, "relation": BritezaLink|null, "children": [...], "strategy": int}
    /// nodeId/matchedNodeId（TryBatchDo 比对用的节点编号）只在非 0 时写出。
    /// </summary>
    public class BritezaGraphNode
    {
        /// <summary>浏览（查询）策略标志，可按位组合</summary>
        public static class BrowseStrategy
        {
            /// <summary>只取对象本身，不取关系</summary>
            public const int BROWSETREESTRATEGY_ONLY_OBJECT = 1;
            /// <summary>取对象的全部属性</summary>
            public const int BROWSETREESTRATEGY_ALL_PROPERTY = 2;
        }

        public BritezaObject entity;
        public BritezaLink relation;
        public List<BritezaGraphNode> children = new List<BritezaGraphNode>();
        public int strategy;
        /// <summary>节点编号（上传前由客户端编号，比对结果中 right.nodeId 指回上传的节点）</summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public long nodeId;
        /// <summary>与本节点合并的另一个上传节点的 nodeId</summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public long matchedNodeId;

        /// <summary>
        /// Private, so Json.NET does not write it, which keeps child-to-parent back references out
        /// of the JSON.
        /// </summary>
        private BritezaGraphNode m_nodeParent;

        public BritezaGraphNode()
        {
        }

        /// <summary>复制构造：复制 entity、relation、strategy 及节点编号；不带子节点和父节点</summary>
        public BritezaGraphNode(BritezaGraphNode _node)
        {
            // Entity and relation go through their copy constructors, so property edits on the
            // copy do not reach the source; children stays the field initializer's empty list.
            entity = _node.entity == null ? null : new BritezaObject(_node.entity);
            relation = _node.relation == null ? null : new BritezaLink(_node.relation);
            strategy = _node.strategy;
            nodeId = _node.nodeId;
            matchedNodeId = _node.matchedNodeId;
        }

        /// <summary>父节点（不写入 JSON；反序列化、AddChildNode、RecurseSetParent 时设置）</summary>
        public BritezaGraphNode GetParentObjLink() { return m_nodeParent; }
        public void SetParentObjLink(BritezaGraphNode _nodeParent) { m_nodeParent = _nodeParent; }

        public void AddChildNode(BritezaGraphNode _node)
        {
            if (children == null) children = new List<BritezaGraphNode>();
            children.Add(_node);
            // A previous parent is overwritten, but the child stays in that parent's children
            // list.
            _node.m_nodeParent = this;
        }

        /// <summary>递归设置所有子孙节点的父节点</summary>
        public void RecurseSetParent()
        {
            if (children == null) return;
            foreach (BritezaGraphNode node in children)
            {
                node.m_nodeParent = this;
                node.RecurseSetParent();
            }
        }

        /// <summary>本节点及全部子孙节点（先根深度优先）</summary>
        public IList<BritezaGraphNode> GetAllNodes()
        {
            List<BritezaGraphNode> lst = new List<BritezaGraphNode>();
            // Example: root R with children A and B, and C under A, gives R, A, C, B.
            _AddPreOrder(lst);
            return lst;
        }

        private void _AddPreOrder(List<BritezaGraphNode> _lst)
        {
            _lst.Add(this);
            if (children == null) return;
            foreach (BritezaGraphNode node in children)
                node._AddPreOrder(_lst);
        }

        /// <summary>全部子孙节点，不含本节点（逐层向下，广度优先）</summary>
        public IList<BritezaGraphNode> GetAllChildNodes()
        {
            List<BritezaGraphNode> lst = new List<BritezaGraphNode>();
            Queue<BritezaGraphNode> queue = new Queue<BritezaGraphNode>();
            // The queue is seeded with this node, and only children are added to the result, so
            // the node itself is left out; the same tree as above gives A, B, C.
            queue.Enqueue(this);
            while (queue.Count > 0)
            {
                BritezaGraphNode node = queue.Dequeue();
                if (node.children == null) continue;
                foreach (BritezaGraphNode child in node.children)
                {
                    lst.Add(child);
                    queue.Enqueue(child);
                }
            }
            return lst;
        }

        /// <summary>类名为 _strType 的全部子孙节点</summary>
        public IList<BritezaGraphNode> GetAllChildNodesByType(string _strType)
        {
            return GetAllChildNodes().Where(o => _IsType(o, _strType)).ToList();
        }

        /// <summary>类名为 _strType 的直接子节点（没有时为空表）</summary>
        public IList<BritezaGraphNode> GetChildByType(string _strType)
        {
            return (children ?? new List<BritezaGraphNode>()).Where(o => _IsType(o, _strType)).ToList();
        }

        /// <summary>类名为 _strType 的第一个直接子节点，没有时为 null</summary>
        public BritezaGraphNode GetChildByType_FirstOne(string _strType)
        {
            return (children ?? new List<BritezaGraphNode>()).FirstOrDefault(o => _IsType(o, _strType));
        }

        private static bool _IsType(BritezaGraphNode _node, string _strType)
        {
            // Nodes with a null entity never match; a null _strType matches entities whose type is
            // null.
            return _node.entity != null && string.Equals(_node.entity.type, _strType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>由 XML 元素构造：元素名为类名，属性为对象属性，子元素为子节点</summary>
        public void CreateFromXmlNode(XmlNode _xmlNode)
        {
            // Replaces any existing entity with a new one whose id is 0; relation and strategy are
            // left as they were.
            entity = new BritezaObject { type = _xmlNode.Name };
            if (_xmlNode.Attributes != null)
            {
                foreach (XmlAttribute attr in _xmlNode.Attributes)
                    entity.SetPropVal(attr.Name, attr.Value);
            }
            // Resetting children means a repeated call rebuilds the subtree instead of appending
            // to it.
            children = new List<BritezaGraphNode>();
            foreach (XmlNode xmlChild in _xmlNode.ChildNodes)
            {
                // Text, comment and other non-element children are skipped; only elements become
                // nodes.
                if (xmlChild.NodeType != XmlNodeType.Element) continue;
                BritezaGraphNode node = new BritezaGraphNode();
                node.CreateFromXmlNode(xmlChild);
                AddChildNode(node);
            }
        }

        /// <summary>节点键：对象键 "type.id"</summary>
        public string GetKeyString() { return entity == null ? "" : entity.GetKeyString(); }

        public string ToJson() { return JsonConvert.SerializeObject(this); }

        /// <summary>显示文本：对象的显示文本（name）</summary>
        public override string ToString() { return entity == null ? "" : entity.ToString(); }

        /// <summary>节点按 entity 比较（见 BritezaObject.Equals）；没有 entity 时只等于自身</summary>
        public override bool Equals(object _obj)
        {
            BritezaGraphNode other = _obj as BritezaGraphNode;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // For saved entities, nodes are equal when type and id match; for an entity with id 0,
            // only nodes holding that same entity instance are equal.
            return entity != null && entity.Equals(other.entity);
        }

        public override int GetHashCode()
        {
            // Matches Equals: the entity's hash, or the node's identity hash when there is no
            // entity, so equal nodes hash alike.
            return entity == null ? System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this) : entity.GetHashCode();
        }

        [OnDeserialized]
        private void _OnDeserialized(StreamingContext _context)
        {
            // Json.NET finishes each child, including this callback, before its parent, so each
            // level links its direct children and the whole tree ends up with parents set; roots
            // keep a null parent.
            if (children == null) children = new List<BritezaGraphNode>();
            foreach (BritezaGraphNode node in children)
                node.m_nodeParent = this;
        }
    }
}
