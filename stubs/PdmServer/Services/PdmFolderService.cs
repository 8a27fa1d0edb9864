// Stand-in server (replaces the PDM application server): folders (PdmWebDRFolderMgr), object locations and where-used paths, the product structure tree (PdmWebDRTreeMgr) and the batch document query (PdmWebDRDocAllMgr).
using Newtonsoft.Json.Linq;

namespace PdmServer
{
    /// <summary>对象在结构中的位置：沿父关系向上的反向树，及由它得到的位置链</summary>
    public static class PdmLocation
    {
        // 向上走的范围（按位）
        public const int ToFolder = 1, ToPart = 2, ToProduct = 4, OnlyOriginal = 8;

        /// <summary>向上走的关系：文档层次、文件夹层次、零件的 BOM（零件、文件夹、产品之下）、产品大类总是走；
        /// 文档到文件夹（ToFolder）、文档到零件（ToPart）、文件夹到产品（ToProduct）按范围</summary>
        static List<MetaRel> UpRels(Ctx ctx, int scope)
        {
            var names = new List<string> { "PdmFolderHierarchy", "PdmPartPartLink", "PdmFolderPart", "PdmProductPartLink", "PlmProductClassProduct", "PlmProductClassHierarchy" };
            foreach (var k in DocKind.All)
            {
                names.Add(k.Hierarchy);
                if ((scope & ToFolder) != 0) names.Add(k.FolderRel);
                if ((scope & ToPart) != 0) names.Add(k.PartRel);
            }
            if ((scope & ToProduct) != 0) names.Add("PdmProductFolderLink");
            return names.Select(ctx.Meta.Relation).ToList();
        }

        /// <summary>反向树：根为对象，子节点为父对象（relation 为父子间的关系，entity 带 *reference 是/否），逐级向上；同一父对象只出现一次</summary>
        public static BNode Tree(Ctx ctx, BObj obj, int scope)
        {
            var root = new BNode { entity = ctx.Load(obj.type, obj.id) ?? throw new PdmException($"对象不存在：{obj.type}[{obj.id}]") };
            QueryService.Expand(ctx, root, UpRels(ctx, scope), null, true, new HashSet<string>());
            void Tidy(BNode n)
            {
                var seen = new HashSet<string>();
                n.children = n.children.Where(c => (scope & OnlyOriginal) == 0 || !PdmDocService.IsYes(c.relation?.Get("reference")))
                                       .Where(c => seen.Add(c.entity.type + ":" + c.entity.id)).ToList();
                foreach (var c in n.children)
                {
                    c.entity.Set("*reference", PdmDocService.IsYes(c.relation?.Get("reference")) ? "是" : "否");
                    Tidy(c);
                }
            }
            Tidy(root);
            return root;
        }

        static bool IsTop(BObj o, int scope) =>
            o.type.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase) ? (scope & ToFolder) != 0
            : o.type.Equals("PlmProductClassification", StringComparison.OrdinalIgnoreCase) && (scope & ToProduct) != 0;

        /// <summary>位置链：对象 -> 父 -> ... -> 顶层（文件夹或产品大类）。首节点带 *path（"/顶层/.../对象"）、*reference（经借用关系时为 是）。
        /// _bWithReference 为 false 时不要经借用关系到达的位置</summary>
        public static List<BNode> Chains(Ctx ctx, BObj obj, int scope, bool withReference, bool anyTop = false)
        {
            var res = new List<BNode>();
            void Walk(BNode n, List<BNode> path)
            {
                path.Add(n);
                if (n.children.Count == 0)
                {
                    if (path.Count > 1 && (anyTop || IsTop(n.entity, scope)) && (withReference || path.Skip(1).All(p => p.entity.Get("*reference") != "是")))
                    {
                        BNode head = null, tail = null;
                        foreach (var p in path)
                        {
                            var copy = new BNode { entity = new BObj(p.entity.id, p.entity.type) { properties = new Dictionary<string, string>(p.entity.properties, StringComparer.OrdinalIgnoreCase) }, relation = p.relation };
                            if (head == null) head = copy; else tail.children.Add(copy);
                            tail = copy;
                        }
                        head.entity.Set("*path", "/" + string.Join("/", path.AsEnumerable().Reverse().Select(p => p.entity.Get("name"))));
                        head.entity.Set("*reference", path[1].entity.Get("*reference"));
                        res.Add(head);
                    }
                }
                foreach (var c in n.children) Walk(c, path);
                path.RemoveAt(path.Count - 1);
            }
            Walk(Tree(ctx, obj, scope), new List<BNode>());
            return res.OrderBy(n => n.entity.Get("*reference") == "是" ? 1 : 0).ToList();
        }

        /// <summary>顶层文件夹（不在其他文件夹或产品之下）的链上再挂文档结构树的根（id 为 0 的 PdmFolder 通用文档，FolderGet(0) 的父），
        /// 客户端的定位路径从该根开始</summary>
        public static List<BNode> UnderRoot(Ctx ctx, List<BNode> chains)
        {
            foreach (var chain in chains)
            {
                var top = chain;
                while (top.children.Count > 0) top = top.children[0];
                if (top.entity.type.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase) && top.entity.id != 0
                    && new[] { "PdmFolderHierarchy", "PdmProductFolderLink" }.All(r => ctx.LinksOf(ctx.Meta.Relation(r), top.entity.id, false, null).Count == 0))
                {
                    var root = new BNode { entity = new BObj(0, "PdmFolder") };
                    root.entity.Set("name", "通用文档");
                    top.children.Add(root);
                }
            }
            return chains;
        }

        /// <summary>文档的引用路径：每条从顶层（文件夹、产品等）到文档，经零件的只到零件为止（零件在产品中的位置由 PartGetReferenceInfo 另查）；
        /// 节点的 relation 是它到下一个节点的关系（带 LCREATIONDATE 建立日期）</summary>
        public static List<List<BNode>> ReferenceInfo(Ctx ctx, BObj doc)
        {
            var res = new List<List<BNode>>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var chain in Chains(ctx, doc, ToFolder | ToPart | ToProduct, true, true))
            {
                var lst = new List<BNode>();
                for (var n = chain; n != null; n = n.children.FirstOrDefault()) lst.Insert(0, n);
                int part = lst.FindLastIndex(lst.Count - 2, n => n.entity.type.Equals("PlmPart", StringComparison.OrdinalIgnoreCase));
                if (part > 0) lst = lst.Skip(part).ToList();
                if (!seen.Add(string.Join("^", lst.Select(n => n.entity.type + "." + n.entity.id)))) continue;
                // 反向树里父节点的 relation 就是它与下一级（更靠近文档的）对象的关系
                foreach (var n in lst)
                {
                    n.children = new List<BNode>();
                    if (n.relation != null) n.relation.properties["LCREATIONDATE"] = n.relation.Get("creationdate");
                }
                lst.Last().relation = null;
                res.Add(lst);
            }
            return res;
        }
    }

    public static class PdmFolderService
    {
        const string SERVICE = "PdmWebDRFolderMgr";

        static readonly (string prefix, string all, string cat)[] s_docCount =
        {
            ("Document", "*docnumall", "*Doc_"), ("Drawing", "*DrawingNumall", "*Drawing_"), ("DocumentCapp", "*CappDocNumall", "*CappDoc_"), ("Document3D", "*3DDocNumall", "*3DDoc_"),
        };

        public static MetaRel Rel(Ctx ctx, string n) => ctx.Meta.Relation(n);

        /// <summary>某关系中从 id 一端到另一端的节点（entity + relation）</summary>
        public static List<BNode> Nodes(Ctx ctx, string relName, long id, bool fromA, BObj snapshot = null, List<BFilter> filters = null)
        {
            var rel = Rel(ctx, relName);
            var links = ctx.LinksOf(rel, id, fromA, snapshot);
            var ids = links.Select(l => fromA ? l.objIdB : l.objIdA).Distinct().ToArray();
            if (ids.Length == 0) return new List<BNode>();
            var objs = ctx.Query(fromA ? rel.ClassB : rel.ClassA, filters, null, ids).ToDictionary(o => o.id);
            return links.Where(l => objs.ContainsKey(fromA ? l.objIdB : l.objIdA)).Select(l => new BNode { entity = objs[fromA ? l.objIdB : l.objIdA], relation = l }).ToList();
        }

        public static int Count(Ctx ctx, string relName, long id, BObj snapshot = null) => ctx.LinksOf(Rel(ctx, relName), id, true, snapshot).Count;

        /// <summary>顶层文件夹：不在其他文件夹或产品之下的</summary>
        public static List<BNode> TopFolders(Ctx ctx)
        {
            var cls = ctx.Meta.Class("PdmFolder");
            string where = $"objid not in (select b_objid from {Rel(ctx, "PdmFolderHierarchy").Table}) and objid not in (select b_objid from {Rel(ctx, "PdmProductFolderLink").Table})";
            return ctx.SelectObjs(cls, where, null).Select(o => new BNode { entity = o }).ToList();
        }

        /// <summary>子文件夹（id 为 0 时为顶层文件夹），带 *SubFolderCount</summary>
        public static List<BNode> SubFolders(Ctx ctx, long id)
        {
            var lst = id == 0 ? TopFolders(ctx) : Nodes(ctx, "PdmFolderHierarchy", id, true);
            foreach (var n in lst) n.entity.Set("*SubFolderCount", Count(ctx, "PdmFolderHierarchy", n.entity.id).ToString());
            return lst;
        }

        /// <summary>文件夹或零件下各类文档的数目：*docnumall、*Doc_分类 等（文档、图纸、工艺、3D 各一组）</summary>
        public static void SetDocCounts(Ctx ctx, BObj owner)
        {
            foreach (var (prefix, all, cat) in s_docCount)
            {
                var k = DocKind.All.First(o => o.Prefix == prefix);
                var docs = Nodes(ctx, owner.type.Equals("PlmPart", StringComparison.OrdinalIgnoreCase) ? k.PartRel : k.FolderRel, owner.id, true);
                owner.Set(all, docs.Count.ToString());
                foreach (var g in docs.GroupBy(n => n.entity.Get("Category") ?? "").Where(g => g.Key.Length > 0))
                    owner.Set(cat + g.Key, g.Count().ToString());
            }
        }

        /// <summary>文件夹下本类文档；_strCategory 不空时只要该分类的</summary>
        public static List<BNode> Docs(Ctx ctx, string relName, long ownerId, string category) =>
            Nodes(ctx, relName, ownerId, true, null, string.IsNullOrEmpty(category) ? null : new List<BFilter> { new BFilter { propName = "Category", propValue = category, op = "EQ" } });

        static BObj Folder(Ctx ctx, long id) => ctx.Load("PdmFolder", id) ?? throw new PdmException($"文件夹不存在：[{id}]");

        /// <summary>子文件夹；_bRecursive 时逐级展开</summary>
        static List<BNode> FolderGet(Ctx ctx, long id, bool recursive)
        {
            var lst = SubFolders(ctx, id);
            if (recursive)
                foreach (var n in lst) QueryService.Expand(ctx, n, new List<MetaRel> { Rel(ctx, "PdmFolderHierarchy") }, null, false, new HashSet<string>());
            return lst;
        }

        /// <summary>改文件夹（如改名）：同一父文件夹下不能重名，返回保存后的文件夹</summary>
        static BObj FolderUpdate(Ctx ctx, long parentId, BObj folder)
        {
            if (folder == null || folder.id == 0) throw new PdmException("文件夹为空");
            string name = (folder.Get("name") ?? "").Trim();
            if (name.Length == 0) throw new PdmException("文件夹名称不能为空");
            var siblings = parentId == 0 ? TopFolders(ctx) : Nodes(ctx, "PdmFolderHierarchy", parentId, true);
            if (siblings.Any(n => n.entity.id != folder.id && string.Equals((n.entity.Get("name") ?? "").Trim(), name, StringComparison.OrdinalIgnoreCase)))
                throw new PdmException($"同一文件夹下已有同名文件夹：{name}");
            var upd = new BObj(folder.id, "PdmFolder") { properties = folder.properties.Where(kv => !kv.Key.StartsWith("*")).ToDictionary(kv => kv.Key, kv => kv.Value, StringComparer.OrdinalIgnoreCase) };
            return PersistenceService.Fresh(ctx, folder, ctx.Update(upd));
        }

        // ---------------- 产品结构树 ----------------

        /// <summary>结构树中对象的子节点：产品大类（id 0 为顶层大类）下的子大类与产品，产品下的文件夹与零件（当前 BOM），
        /// 文件夹（id 0 为顶层文件夹）下的子文件夹与零件，零件下的子零件（按其 *currentSN 的 BOM）；零件带 *currentSN。_nLevels 为展开层数</summary>
        public static List<BNode> TreeChildren(Ctx ctx, BObj obj, int levels)
        {
            var res = new List<BNode>();
            string t = obj.type ?? "";
            if (t.Equals("PlmProductClassification", StringComparison.OrdinalIgnoreCase))
            {
                if (obj.id == 0)
                    res.AddRange(ctx.TopObjects(Rel(ctx, "PlmProductClassHierarchy"), null).Select(o => new BNode { entity = o }));
                else
                {
                    res.AddRange(Nodes(ctx, "PlmProductClassHierarchy", obj.id, true));
                    res.AddRange(Nodes(ctx, "PlmProductClassProduct", obj.id, true));
                }
            }
            else if (t.Equals("PlmProduct", StringComparison.OrdinalIgnoreCase))
            {
                res.AddRange(Nodes(ctx, "PdmProductFolderLink", obj.id, true));
                res.AddRange(SnapshotService.Parts(ctx, "PdmProductPartLink", obj.id, SnapshotService.ViewOf(ctx, obj)));
            }
            else if (t.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase))
            {
                res.AddRange(SubFolders(ctx, obj.id));
                if (obj.id != 0) res.AddRange(SnapshotService.Parts(ctx, "PdmFolderPart", obj.id, SnapshotService.ViewOf(ctx, obj)));
            }
            else if (t.Equals("PlmPart", StringComparison.OrdinalIgnoreCase))
                res.AddRange(SnapshotService.Parts(ctx, "PdmPartPartLink", obj.id, new BObj(PdmDocService.ToLong(obj.Get("*currentSN")), "SysSnapshot")));
            if (levels > 1)
                foreach (var n in res) n.children.AddRange(TreeChildren(ctx, n.entity, levels - 1));
            return res;
        }

        /// <summary>树缓存重新加载：缓存中每个图节点（带 entity 的 JSON 对象）的对象与关系从库中重读，结构不变；零件的 *currentSN 取自其 BOM 关系</summary>
        static JToken TreeCacheLoad(Ctx ctx, JToken cache)
        {
            void Walk(JToken t)
            {
                if (t is JObject o && o["entity"] is JObject e && e["type"] != null)
                {
                    var ent = e.ToObject<BObj>(Program.Json);
                    var fresh = ent.id != 0 ? ctx.Load(ent.type, ent.id) : null;
                    BLink rel = o["relation"] is JObject r && r["lType"]?.Type == JTokenType.String && (long?)r["lId"] > 0
                              ? ctx.LoadLink(ctx.Meta.Relation((string)r["lType"]), (long)r["lId"]) : null;
                    if (fresh != null)
                    {
                        foreach (var kv in ent.properties.Where(kv => kv.Key.StartsWith("*"))) fresh.properties[kv.Key] = kv.Value;
                        if (rel != null && rel.Get("snapshotid") != null && fresh.type.Equals("PlmPart", StringComparison.OrdinalIgnoreCase)) fresh.Set("*currentSN", rel.Get("snapshotid"));
                        o["entity"] = JObject.FromObject(fresh, Program.Json);
                    }
                    if (rel != null) o["relation"] = JObject.FromObject(rel, Program.Json);
                }
                foreach (var c in t.Children().ToList()) Walk(c);
            }
            Walk(cache);
            return cache;
        }

        // ---------------- 批量查询 ----------------

        /// <summary>按 Excel 各行查文档：每个配置项 {ExcelColName, MatchProp, OP} 给出一个条件（值为空的不参与），
        /// 每行返回找到的当前版本（带 *ExcelRow），找不到时返回 id 为 0 的该行对象；顺序与输入一致</summary>
        static List<BObj> DocAllMultiQuery(Ctx ctx, List<BObj> rows, List<BObj> cfg, string className)
        {
            var k = PdmDocService.KindOf(className);
            var res = new List<BObj>();
            foreach (var row in rows ?? new List<BObj>())
            {
                var filters = (cfg ?? new List<BObj>()).Where(i => !string.IsNullOrEmpty(row.Get(i.Get("ExcelColName"))))
                    .Select(i => new BFilter { propName = i.Get("MatchProp"), propValue = row.Get(i.Get("ExcelColName")), op = FilterOps.Normalize(i.Get("OP") ?? "EQ") }).ToList();
                BObj found = null;
                if (filters.Count > 0)
                    found = ctx.Query(k.Rev, filters, null).Select(o => PdmDocService.CurRev(ctx, k, o.id)).FirstOrDefault();
                if (found == null)
                {
                    found = new BObj(0, k.Rev);
                    foreach (var kv in row.properties) found.Set(kv.Key, kv.Value);
                }
                found.Set("*ExcelRow", row.Get("*ExcelRow"));
                res.Add(found);
            }
            return res;
        }

        public static void Register()
        {
            // FolderGet(文件夹 id（0 为顶层）, 逐级) -> 子文件夹
            Program.Reg(SERVICE, "FolderGet", c => FolderGet(c.Ctx, c.Arg<long>(0), c.Arg<bool>(1)));
            // FolderGetSubFolder(文件夹 id) -> 子文件夹（带 *SubFolderCount）
            Program.Reg(SERVICE, "FolderGetSubFolder", c => SubFolders(c.Ctx, c.Arg<long>(0)));
            // FolderUpdate(父文件夹 id, 文件夹) -> 保存后的文件夹
            Program.Reg(SERVICE, "FolderUpdate", c => FolderUpdate(c.Ctx, c.Arg<long>(0), c.Arg<BObj>(1)));
            // FolderGetDocument / FolderGetDrawing / FolderGetDocumentCapp / FolderGetDocument3D(文件夹 id, 分类) -> 文件夹下该类文档
            foreach (var k in DocKind.All)
                Program.Reg(SERVICE, "FolderGet" + (k.Prefix == "Drawing" ? "Drawing" : k.Prefix), c => Docs(c.Ctx, k.FolderRel, c.Arg<long>(0), c.Str(1)));
            // FolderGetLocation(文件夹 id) -> 位置链（文件夹 -> ... -> 顶层），首节点带 *path
            Program.Reg(SERVICE, "FolderGetLocation", c => PdmLocation.Chains(c.Ctx, Folder(c.Ctx, c.Arg<long>(0)), PdmLocation.ToFolder | PdmLocation.ToProduct, true, true));
            // FolderGetAssociationTempProp(文件夹 id) -> 文件夹及其统计属性（各类文档数、子文件夹数、当前 BOM 的零件数）
            Program.Reg(SERVICE, "FolderGetAssociationTempProp", c =>
            {
                var f = Folder(c.Ctx, c.Arg<long>(0));
                SetDocCounts(c.Ctx, f);
                f.Set("*SubFolderCount", Count(c.Ctx, "PdmFolderHierarchy", f.id).ToString());
                f.Set("*SubPartCount", Count(c.Ctx, "PdmFolderPart", f.id, SnapshotService.ViewOf(c.Ctx, f)).ToString());
                return f;
            });
            // TreeGetChildren(对象, 层数) -> 结构树子节点
            Program.Reg("PdmWebDRTreeMgr", "TreeGetChildren", c => TreeChildren(c.Ctx, c.Arg<BObj>(0) ?? throw new PdmException("对象为空"), c.Arg<int>(1)));
            // TreeCacheLoad(树缓存) -> 同一缓存，节点数据从库中重读
            Program.Reg("PdmWebDRTreeMgr", "TreeCacheLoad", c => TreeCacheLoad(c.Ctx, c.Raw(0)));
            // DocAllMultiQuery(Excel 行, 配置项, 文档类) -> 每行一个结果
            Program.Reg("PdmWebDRDocAllMgr", "DocAllMultiQuery", c => DocAllMultiQuery(c.Ctx, c.Arg<List<BObj>>(0), c.Arg<List<BObj>>(1), c.Str(2)));
            // DocAllGetLocation(对象, 范围位, 含借用位置, 只要树) -> 到达任何顶层的位置链列表（顶层文件夹之上为根 通用文档），或（只要树时）反向树（客户端 PdmLocationHelper 用）
            Program.Reg("PdmWebDRDocAllMgr", "DocAllGetLocation", c =>
            {
                var o = c.Arg<BObj>(0) ?? throw new PdmException("对象为空");
                int scope = c.Arg<int>(1);
                return c.Arg<bool>(3) ? (object)new List<BNode> { PdmLocation.Tree(c.Ctx, o, scope) } : PdmLocation.UnderRoot(c.Ctx, PdmLocation.Chains(c.Ctx, o, scope, c.Arg<bool>(2), true));
            });
        }
    }
}
