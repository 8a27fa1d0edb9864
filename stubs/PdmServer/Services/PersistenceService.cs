// Stand-in server (replaces the PDM application server): WebPersistenceMgr (store/update/remove/load, BatchDo by strategy codes, TryBatchDo diff).
namespace PdmServer
{
    public static class PersistenceService
    {
        // BritezaGraphNode.strategy 的位（与客户端 BritezaStrategyCodes 一致）
        const int EntityStore = 0x001, EntitySave = 0x002, EntityDelete = 0x004, EntityIgnore = 0x008;
        const int RelationCreate = 0x010, RelationUpdate = 0x020, RelationRemove = 0x040, RelationIgnore = 0x080;
        const int DeleteCascade = 0x400, CreateOrReuse = 0x10000;
        const int Known = 0xFF | DeleteCascade | CreateOrReuse;

        /// <summary>扩展（其他服务在 Register 中登记）：接管一个节点，如新建文档版本（带首个迭代与文件）和 0x1000 以上的文档生命周期/上传策略。
        /// 参数 (ctx, 节点, 父节点, 快照)；返回 true 表示该节点的对象与关系已处理，接着只处理其子节点；都返回 false 时按本服务的策略处理。</summary>
        public static readonly List<Func<Ctx, BNode, BNode, BObj, bool>> NodeHooks = new List<Func<Ctx, BNode, BNode, BObj, bool>>();

        static Dictionary<string, string> StarProps(BObj o) =>
            (o?.properties ?? new Dictionary<string, string>()).Where(kv => kv.Key.StartsWith("*")).ToDictionary(kv => kv.Key, kv => kv.Value);

        /// <summary>返回给客户端的对象：库中的最新值，加上客户端的临时（*）属性</summary>
        public static BObj Fresh(Ctx ctx, BObj given, BObj stored)
        {
            if (stored == null) return given;
            foreach (var kv in StarProps(given)) stored.properties[kv.Key] = kv.Value;
            return stored;
        }

        public static BObj Store(Ctx ctx, BObj o)
        {
            if (o == null) throw new PdmException("对象为空");
            // 带 id 且已存在时按更新处理；带 id 但不存在时沿用该 id 新建（配置行互换位置）
            var stored = o.id != 0 && ctx.Exists(o.type, o.id) ? ctx.Update(o) : ctx.Insert(o, true);
            return Fresh(ctx, o, stored);
        }

        /// <summary>关系两端：父节点与子节点谁在 A 端由元模型决定</summary>
        public static (long a, long b) Ends(Ctx ctx, MetaRel rel, BObj parent, BObj child, BLink given)
        {
            var meta = ctx.Meta;
            if (parent == null)
            {
                if (given.objIdA != 0 && given.objIdB == 0) return (given.objIdA, child.id);
                if (given.objIdB != 0 && given.objIdA == 0) return (child.id, given.objIdB);
                if (given.objIdA != 0 && given.objIdB != 0) return (given.objIdA, given.objIdB);
                throw new PdmException($"关系 {rel.Display} 缺少另一端对象");
            }
            if (meta.IsA(parent.type, rel.ClassA) && meta.IsA(child.type, rel.ClassB)) return (parent.id, child.id);
            if (meta.IsA(child.type, rel.ClassA) && meta.IsA(parent.type, rel.ClassB)) return (child.id, parent.id);
            throw new PdmException($"关系 {rel.Display}({rel.Name}) 不能连接 {parent.type} 与 {child.type}");
        }

        class BatchState
        {
            public BObj Snapshot;
            public List<(BNode node, BNode parent)> Deferred = new List<(BNode, BNode)>();
            public Dictionary<long, BNode> ByNodeId = new Dictionary<long, BNode>();
        }

        static Dictionary<string, string> LinkProps(MetaRel rel, BLink given, BObj snapshot)
        {
            var props = new Dictionary<string, string>(given?.properties ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
            if (rel.Snapshot && snapshot != null && snapshot.id != 0 && string.IsNullOrEmpty(props.GetValueOrDefault("snapshotid")))
                props["snapshotid"] = snapshot.id.ToString();
            return props;
        }

        static BLink FindLink(Ctx ctx, MetaRel rel, long a, long b, BObj snapshot) =>
            ctx.LinksOf(rel, a, true, rel.Snapshot ? snapshot ?? new BObj(0, "SysSnapshot") : null).FirstOrDefault(l => l.objIdB == b);

        /// <summary>建立关系；两端之间已有同类关系时只更新其属性</summary>
        public static BLink Link(Ctx ctx, MetaRel rel, long a, long b, BLink given, BObj snapshot)
        {
            var props = LinkProps(rel, given, snapshot);
            var old = FindLink(ctx, rel, a, b, snapshot);
            return old != null ? ctx.UpdateLink(rel, old.lId, props) : ctx.InsertLink(rel, a, b, props);
        }

        static void Do(Ctx ctx, BNode node, BNode parent, BatchState st)
        {
            if (node?.entity == null) throw new PdmException("图节点没有对象");
            int s = node.strategy;
            if (node.nodeId != 0) st.ByNodeId[node.nodeId] = node;
            var given = node.entity;
            // 策略 0 且指向另一个上传节点或已存对象：只建立关系（最后处理）
            if (s == 0 && parent != null && (node.matchedNodeId != 0 || !string.IsNullOrEmpty(node.relation?.Get("reference_objid"))))
            {
                st.Deferred.Add((node, parent));
                return;
            }
            if (NodeHooks.Any(h => h(ctx, node, parent, st.Snapshot)))
            {
                foreach (var child in node.children ?? new List<BNode>()) Do(ctx, child, node, st);
                return;
            }
            if ((s & ~Known) != 0) throw new PdmException($"不支持的保存策略：{s}（{node.entity.type}[{node.entity.id}]）");
            MetaRel rel = node.relation != null && !string.IsNullOrEmpty(node.relation.lType) ? ctx.Meta.Relation(node.relation.lType) : null;
            bool deleted = false;
            if ((s & DeleteCascade) != 0 || (s & EntityDelete) != 0)
            {
                if (given.id != 0 && ctx.Exists(given.type, given.id)) ctx.Delete(given.type, given.id);
                deleted = true;
            }
            else if ((s & CreateOrReuse) == CreateOrReuse)
            {
                BObj found = given.id != 0 ? ctx.Load(given.type, given.id) : null;
                if (found == null && parent != null && rel != null)
                {
                    // 父节点下同一关系中按比对规则找同名（等）对象
                    var rule = ctx.Meta.Class(given.type).MatchRule;
                    bool fromA = ctx.Meta.IsA(parent.entity.type, rel.ClassA);
                    var ids = ctx.LinksOf(rel, parent.entity.id, fromA, st.Snapshot).Select(l => fromA ? l.objIdB : l.objIdA).ToList();
                    found = ctx.LoadMany(given.type, ids).FirstOrDefault(o => o.type.Equals(given.type, StringComparison.OrdinalIgnoreCase) && rule.Count > 0 &&
                                                                              rule.All(p => string.Equals(o.Get(p) ?? "", given.Get(p) ?? "", StringComparison.OrdinalIgnoreCase)));
                }
                node.entity = Fresh(ctx, given, found ?? ctx.Insert(given, false));
            }
            else
            {
                switch (s & 0xF)
                {
                    case EntityStore: node.entity = Fresh(ctx, given, ctx.Insert(given, true)); break;
                    case EntitySave: node.entity = Store(ctx, given); break;
                    case EntityIgnore:
                    case 0:
                        if (given.id != 0) node.entity = Fresh(ctx, given, ctx.Load(given.type, given.id));
                        break;
                    default: throw new PdmException($"不支持的保存策略：{s}");
                }
            }
            if (rel != null && (parent != null || node.relation.objIdA != 0 || node.relation.objIdB != 0))
            {
                var (a, b) = Ends(ctx, rel, parent?.entity, node.entity, node.relation);
                if ((s & RelationRemove) != 0 || deleted)
                {
                    if (!deleted) { if (node.relation.lId != 0) ctx.DeleteLink(rel, node.relation.lId); else ctx.DeleteLinks(rel, a, b); }
                }
                else if ((s & RelationCreate) != 0 || (s & CreateOrReuse) == CreateOrReuse)
                    node.relation = Link(ctx, rel, a, b, node.relation, st.Snapshot);
                else if ((s & RelationUpdate) != 0)
                    node.relation = node.relation.lId != 0 ? ctx.UpdateLink(rel, node.relation.lId, LinkProps(rel, node.relation, st.Snapshot)) : Link(ctx, rel, a, b, node.relation, st.Snapshot);
                else if (node.relation.lId != 0)
                    node.relation = ctx.LoadLink(rel, node.relation.lId) ?? node.relation;
            }
            foreach (var child in node.children ?? new List<BNode>()) Do(ctx, child, node, st);
        }

        /// <summary>BatchDo：按每个节点的策略保存整张图（一个事务），返回保存后的图</summary>
        public static BGraph BatchDo(Ctx ctx, BObj snapshot, BGraph g)
        {
            if (g == null) throw new PdmException("图为空");
            var st = new BatchState { Snapshot = snapshot };
            foreach (var root in g.roots ?? new List<BNode>()) Do(ctx, root, null, st);
            // 只作参照的节点：与它参照的上传节点（matchedNodeId）或已存对象（reference_objid）建立关系
            foreach (var (node, parent) in st.Deferred)
            {
                BObj target = node.matchedNodeId != 0 && st.ByNodeId.TryGetValue(node.matchedNodeId, out var m) ? m.entity
                            : long.TryParse(node.relation?.Get("reference_objid"), out long rid) ? ctx.Load(node.entity.type, rid) : null;
                if (target == null || target.id == 0) throw new PdmException($"参照的对象不存在：{node.entity.type}[{node.matchedNodeId}]");
                node.entity = Fresh(ctx, node.entity, ctx.Load(target.type, target.id));
                if (node.relation != null && !string.IsNullOrEmpty(node.relation.lType))
                {
                    var rel = ctx.Meta.Relation(node.relation.lType);
                    var (a, b) = Ends(ctx, rel, parent.entity, node.entity, node.relation);
                    node.relation = Link(ctx, rel, a, b, node.relation, snapshot);
                }
                foreach (var child in node.children ?? new List<BNode>()) Do(ctx, child, node, st);
            }
            return g;
        }

        // ---------------- TryBatchDo ----------------

        // emTryBatchDoStrategy
        const int eTryEqual = 1, CompareAll = 2, ExactMatch = 3, ImportUpdateMerge = 4, POST_WAY = 5;

        static int ParseTryStrategy(string v)
        {
            if (int.TryParse(v, out int n)) return n;
            return (v ?? "").ToUpperInvariant() switch
            {
                "ETRYEQUAL" => eTryEqual, "COMPAREALL" => CompareAll, "EXACTMATCH" => ExactMatch, "IMPORTUPDATEMERGE" => ImportUpdateMerge, "POST_WAY" => POST_WAY,
                _ => throw new PdmException("不支持的比对方式：" + v),
            };
        }

        class DiffState
        {
            public List<MetaRel> Rels;
            public int Strategy;
            public BObj Snapshot;
            public Dictionary<string, long> FirstNodeByKey = new Dictionary<string, long>();
        }

        static string Key(Ctx ctx, BObj o, bool unique)
        {
            var c = ctx.Meta.Class(o.type);
            var rule = unique && c.UniqueRule.Count > 0 ? c.UniqueRule : c.MatchRule;
            if (rule.Count == 0) return null;
            var vals = rule.Select(p => (o.Get(p) ?? "").Trim().ToLowerInvariant()).ToList();
            return vals.All(v => v.Length == 0) ? null : c.Name.ToLowerInvariant() + "|" + string.Join("|", vals);
        }

        /// <summary>两个属性包中，给出的（非 *）属性是否都相等</summary>
        static bool SameProps(Dictionary<string, string> given, Dictionary<string, string> stored, params string[] skip)
        {
            foreach (var kv in given ?? new Dictionary<string, string>())
            {
                if (kv.Key.StartsWith("*") || skip.Contains(kv.Key, StringComparer.OrdinalIgnoreCase)) continue;
                string s = stored != null && stored.TryGetValue(kv.Key, out var v) ? v : null;
                if (!string.Equals(s ?? "", kv.Value ?? "", StringComparison.Ordinal)) return false;
            }
            return true;
        }

        static readonly string[] s_sysProps = { "creator", "creationdate", "lastmodifier", "lastmodifydate" };

        /// <summary>图外已存的同一对象：按类的唯一规则（ExactMatch 时再要求给出的属性都相等）</summary>
        static BObj MatchedObj(Ctx ctx, BObj o, DiffState st)
        {
            var c = ctx.Meta.Class(o.type);
            if (c.UniqueRule.Count == 0 || c.UniqueRule.All(p => string.IsNullOrEmpty(o.Get(p)))) return null;
            var filters = c.UniqueRule.Select(p => new BFilter { propName = p, propValue = o.Get(p) ?? "", op = "EQ" }).ToList();
            return ctx.Query(c.Name, filters, null).FirstOrDefault(x => x.id != o.id && (st.Strategy != ExactMatch || SameProps(o.properties, x.properties, s_sysProps)));
        }

        static List<BNode> StoredChildren(Ctx ctx, BObj o, DiffState st)
        {
            var node = new BNode { entity = o };
            var rels = st.Rels.Where(r => ctx.Meta.IsA(o.type, r.ClassA)).ToList();
            if (o.id == 0)
            {
                foreach (var rel in rels) foreach (var top in ctx.TopObjects(rel, st.Snapshot)) node.children.Add(new BNode { entity = top });
                return node.children;
            }
            foreach (var rel in rels)
            {
                var links = ctx.LinksOf(rel, o.id, true, st.Snapshot);
                var objs = ctx.LoadMany(rel.ClassB, links.Select(l => l.objIdB)).ToDictionary(x => x.id);
                foreach (var l in links) if (objs.TryGetValue(l.objIdB, out var x)) node.children.Add(new BNode { entity = x, relation = l });
            }
            return node.children;
        }

        static BDiff Diff(Ctx ctx, BNode right, BNode left, DiffState st, bool isRoot = false)
        {
            var d = new BDiff { left = left, right = right };
            if (right == null) return d;
            if (left != null)
            {
                int change = SameProps(right.entity.properties, left.entity.properties, s_sysProps) ? 0 : 1;
                if (right.relation != null && left.relation != null && !SameProps(right.relation.properties, left.relation.properties, s_sysProps)) change |= 2;
                d.change = change;
            }
            else
            {
                string key = Key(ctx, right.entity, true);
                if (key != null)
                {
                    if (st.FirstNodeByKey.TryGetValue(key, out long first) && first != right.nodeId) d.matchedNode = first;
                    else if (!st.FirstNodeByKey.ContainsKey(key)) st.FirstNodeByKey[key] = right.nodeId;
                }
                if (d.matchedNode == 0) d.matchedObj = MatchedObj(ctx, right.entity, st);
            }
            // 子节点：与库中该对象沿给定关系的子对象逐一配对
            BObj stored = left?.entity ?? (right.entity.id != 0 ? ctx.Load(right.entity.type, right.entity.id) : null);
            // 图的根 id 为 0 时是虚根：库中对应的是顶层对象；新节点（id 0）在库中没有子对象
            var lefts = stored != null || (isRoot && right.entity.id == 0) ? StoredChildren(ctx, stored ?? right.entity, st) : new List<BNode>();
            var used = new HashSet<BNode>();
            foreach (var rc in right.children ?? new List<BNode>())
            {
                if (rc?.entity == null) continue;
                if (rc.relation != null && !string.IsNullOrEmpty(rc.relation.lType) && !st.Rels.Any(r => r.Name.Equals(rc.relation.lType, StringComparison.OrdinalIgnoreCase)))
                {
                    d.nextDiffResult.Add(Diff(ctx, rc, null, st));
                    continue;
                }
                string rk = Key(ctx, rc.entity, false);
                BNode lc = lefts.FirstOrDefault(l => !used.Contains(l) && rc.entity.id != 0 && l.entity.id == rc.entity.id && l.entity.type.Equals(rc.entity.type, StringComparison.OrdinalIgnoreCase))
                        ?? lefts.FirstOrDefault(l => !used.Contains(l) && rk != null && l.entity.type.Equals(rc.entity.type, StringComparison.OrdinalIgnoreCase)
                                                     && (rc.relation == null || l.relation == null || l.relation.lType.Equals(rc.relation.lType, StringComparison.OrdinalIgnoreCase))
                                                     && Key(ctx, l.entity, false) == rk
                                                     && (st.Strategy != ExactMatch || SameProps(rc.entity.properties, l.entity.properties, s_sysProps)));
                if (lc != null) used.Add(lc);
                d.nextDiffResult.Add(Diff(ctx, rc, lc, st));
            }
            foreach (var lc in lefts.Where(l => !used.Contains(l))) d.nextDiffResult.Add(new BDiff { left = lc });
            return d;
        }

        /// <summary>TryBatchDo：只比对不保存。right = 传入图，left = 库中沿给定关系的数据</summary>
        public static BDiff TryBatchDo(Ctx ctx, BObj snapshot, BGraph g, string strategy, List<string> relTypes)
        {
            if (g?.roots == null || g.roots.Count == 0) throw new PdmException("图为空");
            var all = new List<BNode>();
            void Collect(BNode n) { if (n == null) return; all.Add(n); foreach (var c in n.children ?? new List<BNode>()) Collect(c); }
            g.roots.ForEach(Collect);
            var rels = relTypes != null && relTypes.Count > 0 ? relTypes.Select(ctx.Meta.Relation).ToList()
                     : all.Where(n => n.relation != null && !string.IsNullOrEmpty(n.relation.lType)).Select(n => ctx.Meta.Relation(n.relation.lType)).Distinct().ToList();
            var st = new DiffState { Rels = rels, Strategy = ParseTryStrategy(strategy), Snapshot = snapshot };
            BNode LeftRoot(BNode r)
            {
                if (r.entity.id == 0) return null;
                var o = ctx.Load(r.entity.type, r.entity.id);
                return o == null ? null : new BNode { entity = o };
            }
            if (g.roots.Count == 1) return Diff(ctx, g.roots[0], LeftRoot(g.roots[0]), st, true);
            var top = new BDiff();
            foreach (var r in g.roots) top.nextDiffResult.Add(Diff(ctx, r, LeftRoot(r), st, true));
            return top;
        }

        public static void Register()
        {
            // Store(obj) -> 保存后的对象（带 id）
            Program.Reg("WebPersistenceMgr", "Store", c => Store(c.Ctx, c.Arg<BObj>(0)));
            // Update(obj) -> 更新后的对象（只写给出的属性）
            Program.Reg("WebPersistenceMgr", "Update", c =>
            {
                var o = c.Arg<BObj>(0) ?? throw new PdmException("对象为空");
                return Fresh(c.Ctx, o, c.Ctx.Update(o));
            });
            // Remove(obj)：删除对象及其全部关系
            Program.Reg("WebPersistenceMgr", "Remove", c =>
            {
                var o = c.Arg<BObj>(0) ?? throw new PdmException("对象为空");
                if (!c.Ctx.Exists(o.type, o.id)) throw new PdmException($"对象不存在：{c.Ctx.Meta.Class(o.type).Display}[{o.id}]");
                c.Ctx.Delete(o.type, o.id);
                return null;
            });
            // Load(obj{id,type}) -> 库中的对象，不存在时为 null
            Program.Reg("WebPersistenceMgr", "Load", c =>
            {
                var o = c.Arg<BObj>(0) ?? throw new PdmException("对象为空");
                return o.id == 0 ? null : c.Ctx.Load(o.type, o.id);
            });
            // LoadRelation(link{lId,lType}) -> 库中的关系，不存在时为 null
            Program.Reg("WebPersistenceMgr", "LoadRelation", c =>
            {
                var l = c.Arg<BLink>(0) ?? throw new PdmException("关系为空");
                return c.Ctx.LoadLink(c.Ctx.Meta.Relation(l.lType), l.lId);
            });
            // BatchDo(snapshot, graph, bool) -> 保存后的图
            Program.Reg("WebPersistenceMgr", "BatchDo", c => BatchDo(c.Ctx, c.Arg<BObj>(0), c.Arg<BGraph>(1)));
            // TryBatchDo(snapshot, graph, emTryBatchDoStrategy, relationNames) -> 比对结果
            Program.Reg("WebPersistenceMgr", "TryBatchDo", c => TryBatchDo(c.Ctx, c.Arg<BObj>(0), c.Arg<BGraph>(1), c.Str(2), c.Arg<List<string>>(3)));
        }
    }
}
