// Stand-in server (replaces the PDM application server): WebQueryMgr (objects by class and conditions, graphs by relation, related nodes by role).
using Newtonsoft.Json.Linq;

namespace PdmServer
{
    public static class QueryService
    {
        static List<MetaRel> Rels(Ctx ctx, IEnumerable<string> names) => (names ?? new List<string>()).Where(n => !string.IsNullOrEmpty(n)).Select(ctx.Meta.Relation).ToList();

        /// <summary>沿关系从 A 端向 B 端（reverse 时从 B 向 A）递归展开；同一路径上已出现的对象不再展开</summary>
        public static void Expand(Ctx ctx, BNode node, List<MetaRel> rels, BObj snapshot, bool reverse, HashSet<string> path)
        {
            string key = node.entity.type + ":" + node.entity.id;
            if (!path.Add(key)) return;
            foreach (var rel in rels)
            {
                string from = reverse ? rel.ClassB : rel.ClassA, to = reverse ? rel.ClassA : rel.ClassB;
                if (!ctx.Meta.IsA(node.entity.type, from)) continue;
                if (node.entity.id == 0)
                {
                    // 虚根（id 0）：该关系中没有父的顶层对象
                    if (!reverse)
                        foreach (var top in ctx.TopObjects(rel, snapshot))
                            node.children.Add(new BNode { entity = top });
                    continue;
                }
                var links = ctx.LinksOf(rel, node.entity.id, !reverse, snapshot);
                var objs = ctx.LoadMany(to, links.Select(l => reverse ? l.objIdA : l.objIdB)).ToDictionary(o => o.id);
                foreach (var l in links)
                {
                    if (!objs.TryGetValue(reverse ? l.objIdA : l.objIdB, out var o)) continue;
                    node.children.Add(new BNode { entity = o, relation = l });
                }
            }
            foreach (var child in node.children) Expand(ctx, child, rels, snapshot, reverse, path);
            path.Remove(key);
        }

        /// <summary>根节点：id 不为 0 时从库中取（不存在则报错），id 为 0 时原样作虚根</summary>
        static BNode Root(Ctx ctx, BObj obj)
        {
            if (obj == null) throw new PdmException("查询对象为空");
            if (obj.id == 0) return new BNode { entity = obj };
            var o = ctx.Load(obj.type, obj.id) ?? throw new PdmException($"对象不存在：{ctx.Meta.Class(obj.type).Display}[{obj.id}]");
            return new BNode { entity = o };
        }

        public static BGraph Graph(Ctx ctx, BObj snapshot, IEnumerable<BObj> roots, List<string> rels, bool reverse)
        {
            var g = new BGraph();
            var metaRels = Rels(ctx, rels);
            foreach (var r in roots)
            {
                var node = Root(ctx, r);
                Expand(ctx, node, metaRels, snapshot, reverse, new HashSet<string>());
                g.roots.Add(node);
            }
            return g;
        }

        /// <summary>按角色查相关对象：对象在该角色所在的一端，返回另一端的对象及关系；角色名也可以直接写关系名</summary>
        public static List<BNode> Related(Ctx ctx, BObj snapshot, BObj obj, string role, List<BFilter> filters, List<BOrder> orders)
        {
            if (obj == null) throw new PdmException("查询对象为空");
            var meta = ctx.Meta;
            var ends = new List<(MetaRel rel, bool fromA)>();
            foreach (var rel in meta.Relations.Values)
            {
                if (string.Equals(rel.RoleA, role, StringComparison.OrdinalIgnoreCase) && meta.IsA(obj.type, rel.ClassA)) ends.Add((rel, true));
                if (string.Equals(rel.RoleB, role, StringComparison.OrdinalIgnoreCase) && meta.IsA(obj.type, rel.ClassB)) ends.Add((rel, false));
            }
            if (ends.Count == 0 && meta.Relations.TryGetValue(role ?? "", out var byName))
            {
                if (meta.IsA(obj.type, byName.ClassA)) ends.Add((byName, true));
                else if (meta.IsA(obj.type, byName.ClassB)) ends.Add((byName, false));
            }
            if (ends.Count == 0) throw new PdmException($"类 {obj.type} 没有角色或关系：{role}");
            var res = new List<BNode>();
            if (obj.id == 0)
            {
                // 虚根（id 0）在父端：该关系中没有父的顶层对象（同 QueryObjectGraph 的虚根），不带关系
                foreach (var (rel, fromA) in ends.Where(e => e.fromA))
                {
                    var topIds = ctx.TopObjects(rel, snapshot).Select(o => o.id).ToArray();
                    if (topIds.Length > 0) res.AddRange(ctx.Query(rel.ClassB, filters, orders, topIds).Select(o => new BNode { entity = o }));
                }
                return res;
            }
            foreach (var (rel, fromA) in ends)
            {
                var links = ctx.LinksOf(rel, obj.id, fromA, snapshot);
                var ids = links.Select(l => fromA ? l.objIdB : l.objIdA).Distinct().ToList();
                if (ids.Count == 0) continue;
                var objs = new Dictionary<long, BObj>();
                foreach (var o in ctx.Query(fromA ? rel.ClassB : rel.ClassA, filters, orders, ids.ToArray())) objs[o.id] = o;
                // 有排序时按对象的顺序，否则按关系（indexno、建立先后）的顺序
                if (orders != null && orders.Count > 0)
                    foreach (var o in objs.Values) foreach (var l in links.Where(l => (fromA ? l.objIdB : l.objIdA) == o.id)) res.Add(new BNode { entity = o, relation = l });
                else
                    foreach (var l in links) if (objs.TryGetValue(fromA ? l.objIdB : l.objIdA, out var o)) res.Add(new BNode { entity = o, relation = l });
            }
            return res;
        }

        public static void Register()
        {
            // QueryObject(className, filters, orders) -> 对象列表
            Program.Reg("WebQueryMgr", "QueryObject", c => c.Ctx.Query(c.Str(0), BFilter.Parse(c.Raw(1)), BOrder.Parse(c.Raw(2))));
            // QueryObjectGraph(snapshot, root, relationNames, fields, bool) -> 图：root 沿关系向下
            Program.Reg("WebQueryMgr", "QueryObjectGraph", c => Graph(c.Ctx, c.Arg<BObj>(0), new[] { c.Arg<BObj>(1) }, c.Arg<List<string>>(2), false));
            // QueryObjectsGraph(snapshot, roots, relationNames, fields, bool) -> 图：每个输入对象一个根
            Program.Reg("WebQueryMgr", "QueryObjectsGraph", c => Graph(c.Ctx, c.Arg<BObj>(0), c.Arg<List<BObj>>(1) ?? new List<BObj>(), c.Arg<List<string>>(2), false));
            // ReverseQueryObjectGraph(snapshot, obj, relationNames, fields, bool) -> 图：obj 为根，子节点是它的父对象（逐级向上）
            Program.Reg("WebQueryMgr", "ReverseQueryObjectGraph", c => Graph(c.Ctx, c.Arg<BObj>(0), new[] { c.Arg<BObj>(1) }, c.Arg<List<string>>(2), true));
            // QueryRelatedGraphNode(snapshot, obj, role, filters, orders, bool) -> 节点列表（entity + relation）
            Program.Reg("WebQueryMgr", "QueryRelatedGraphNode", c => Related(c.Ctx, c.Arg<BObj>(0), c.Arg<BObj>(1), c.Str(2), BFilter.Parse(c.Raw(3)), BOrder.Parse(c.Raw(4))));
            // QueryRelation(relationName, filters, orders) -> 关系列表（条件作用于关系属性）
            Program.Reg("WebQueryMgr", "QueryRelation", c =>
            {
                var rel = c.Ctx.Meta.Relation(c.Str(0));
                var props = rel.Props.Concat(new[] { new MetaProp { Name = "a_objid", Type = "long" }, new MetaProp { Name = "b_objid", Type = "long" } }).ToList();
                using var probe = c.Ctx.Cmd("");
                string where = FilterOps.ToSql(props, BFilter.Parse(c.Raw(1)), probe);
                string order = FilterOps.OrderSql(props, BOrder.Parse(c.Raw(2)));
                return c.Ctx.SelectLinks(rel, where, cmd => { foreach (Npgsql.NpgsqlParameter p in probe.Parameters) cmd.Parameters.Add(p.Clone()); }, order);
            });
            // MultiLoad(objs) -> 库中现有的对象（不存在的不返回）
            Program.Reg("WebQueryMgr", "MultiLoad", c =>
            {
                var res = new List<BObj>();
                foreach (var grp in (c.Arg<List<BObj>>(0) ?? new List<BObj>()).GroupBy(o => o.type, StringComparer.OrdinalIgnoreCase))
                    res.AddRange(c.Ctx.LoadMany(grp.Key, grp.Select(o => o.id)));
                return res;
            });
        }
    }
}
