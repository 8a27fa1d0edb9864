// Stand-in server (replaces the PDM application server): BOM baselines (WebSnapshotMgr, SysSnapshot) — current baseline, create, copy (upgrade), set current, remove; the BOM links of a baseline carry its id in snapshotid.
namespace PdmServer
{
    public static class SnapshotService
    {
        const string SERVICE = "WebSnapshotMgr";

        /// <summary>快照类型：文件夹 BOM 为 1，产品 BOM 为 11</summary>
        public static int TypeOf(BObj owner) => owner.type.Equals("PlmProduct", StringComparison.OrdinalIgnoreCase) ? 11 : 1;

        /// <summary>所属对象到顶层零件的 BOM 关系</summary>
        public static string TopRel(BObj owner) =>
            owner.type.Equals("PlmProduct", StringComparison.OrdinalIgnoreCase) ? "PdmProductPartLink"
            : owner.type.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase) ? "PdmFolderPart"
            : throw new PdmException("只有产品和文件夹有 BOM 版本：" + owner.type);

        static bool IsCurrent(BObj sn) => PdmDocService.IsYes(sn.Get("currentSN"));

        /// <summary>对象的全部快照（type 为 null 时不限类型），按建立先后</summary>
        public static List<BObj> All(Ctx ctx, BObj owner, int? type = null)
        {
            var f = new List<BFilter> { new BFilter { propName = "ownerid", propValue = owner.id.ToString(), op = "EQ" } };
            if (type != null) f.Add(new BFilter { propName = "type", propValue = type.ToString(), op = "EQ" });
            return ctx.Query("SysSnapshot", f, null).Where(o => string.IsNullOrEmpty(o.Get("ownertype")) || o.Get("ownertype").Equals(owner.type, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public static BObj Current(Ctx ctx, BObj owner, int? type = null) => All(ctx, owner, type).LastOrDefault(IsCurrent);

        /// <summary>对象当前看的 BOM：当前快照，没有时为空版本（id 0：不属于任何快照的关系）</summary>
        public static BObj ViewOf(Ctx ctx, BObj owner) => Current(ctx, owner) ?? new BObj(0, "SysSnapshot");

        /// <summary>快照 id -> 快照对象；0 为空版本</summary>
        public static BObj Resolve(Ctx ctx, long snId) => snId == 0 ? new BObj(0, "SysSnapshot") : ctx.Load("SysSnapshot", snId) ?? throw new PdmException($"BOM版本不存在：[{snId}]");

        /// <summary>快照中某 BOM 关系下的零件，带 *currentSN、*snapshotid*（快照 id）与 *SubPartCount</summary>
        public static List<BNode> Parts(Ctx ctx, string relName, long ownerId, BObj sn)
        {
            var lst = PdmFolderService.Nodes(ctx, relName, ownerId, true, sn);
            foreach (var n in lst)
            {
                n.entity.Set("*currentSN", sn.id.ToString());
                n.entity.Set("*snapshotid*", sn.id.ToString());
                n.entity.Set("*SubPartCount", PdmFolderService.Count(ctx, "PdmPartPartLink", n.entity.id, sn).ToString());
            }
            return lst;
        }

        /// <summary>快照中的 BOM：所属对象下的顶层零件，_bRecursive 时逐级展开子零件</summary>
        public static List<BNode> Bom(Ctx ctx, BObj owner, BObj sn, bool recursive)
        {
            var tops = Parts(ctx, TopRel(owner), owner.id, sn);
            void Down(BNode n, HashSet<long> path)
            {
                if (!path.Add(n.entity.id)) return;
                n.children.AddRange(Parts(ctx, "PdmPartPartLink", n.entity.id, sn));
                foreach (var c in n.children) Down(c, path);
                path.Remove(n.entity.id);
            }
            if (recursive) foreach (var n in tops) Down(n, new HashSet<long>());
            return tops;
        }

        static void SetCurrentFlag(Ctx ctx, BObj owner, long snId)
        {
            foreach (var o in All(ctx, owner, TypeOf(owner)))
            {
                bool cur = o.id == snId;
                if (IsCurrent(o) == cur) continue;
                var upd = new BObj(o.id, "SysSnapshot");
                upd.Set("currentSN", cur ? "1" : "0");
                ctx.Update(upd);
            }
        }

        /// <summary>置为当前版本（0：都不是当前，即空版本为当前）</summary>
        public static void SetCurrent(Ctx ctx, BObj owner, long snId)
        {
            if (snId != 0 && !All(ctx, owner).Any(o => o.id == snId)) throw new PdmException($"BOM版本[{snId}]不属于 {PdmDocService.Label(owner)}");
            SetCurrentFlag(ctx, owner, snId);
        }

        /// <summary>把一个版本的 BOM 关系抄到另一个版本（所属对象到顶层零件、零件到子零件）</summary>
        static void CopyBom(Ctx ctx, BObj owner, BObj from, BObj to)
        {
            var done = new HashSet<long>();
            void Copy(string relName, long parentId)
            {
                var rel = ctx.Meta.Relation(relName);
                foreach (var l in ctx.LinksOf(rel, parentId, true, from))
                {
                    var props = new Dictionary<string, string>(l.properties, StringComparer.OrdinalIgnoreCase);
                    props.Remove("creator"); props.Remove("creationdate");
                    props["snapshotid"] = to.id.ToString();
                    ctx.InsertLink(rel, l.objIdA, l.objIdB, props);
                    if (done.Add(l.objIdB)) Copy("PdmPartPartLink", l.objIdB);
                }
            }
            Copy(TopRel(owner), owner.id);
        }

        /// <summary>下一个版本名：A、B、…、Z、AA…（按已有版本名的最大序号）</summary>
        static string NextName(List<BObj> all)
        {
            static int ToNum(string s) => string.IsNullOrEmpty(s) || !s.All(ch => ch >= 'A' && ch <= 'Z') ? 0 : s.Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);
            static string ToCol(int n) { string s = ""; for (; n > 0; n = (n - 1) / 26) s = (char)('A' + (n - 1) % 26) + s; return s; }
            return ToCol(all.Select(o => ToNum((o.Get("name") ?? "").Trim().ToUpperInvariant())).DefaultIfEmpty(0).Max() + 1);
        }

        /// <summary>新建快照（属性 name、currentSN、type 等）；_objFrom 不为 null 时抄该版本的 BOM；currentSN 为 1 时其他版本不再是当前</summary>
        public static BObj Create(Ctx ctx, BObj owner, Dictionary<string, string> props, BObj from)
        {
            var sn = new BObj(0, "SysSnapshot");
            foreach (var kv in props ?? new Dictionary<string, string>()) sn.Set(kv.Key, kv.Value);
            if (string.IsNullOrEmpty(sn.Get("name"))) sn.Set("name", NextName(All(ctx, owner)));
            if (string.IsNullOrEmpty(sn.Get("type"))) sn.Set("type", TypeOf(owner).ToString());
            sn.Set("ownerid", owner.id.ToString());
            sn.Set("ownertype", owner.type);
            sn = ctx.Insert(sn, false);
            if (from != null) CopyBom(ctx, owner, from, sn);
            if (IsCurrent(sn)) SetCurrentFlag(ctx, owner, sn.id);
            return sn;
        }

        /// <summary>新增基线：从某版本（0 为空版本）复制 BOM 建新版本，_bSetCurrent 时置为当前</summary>
        public static BObj Upgrade(Ctx ctx, BObj owner, long fromId, bool setCurrent) =>
            Create(ctx, owner, new Dictionary<string, string> { ["currentSN"] = setCurrent ? "1" : "0" }, Resolve(ctx, fromId));

        /// <summary>删除快照及属于它的 BOM 关系；删的是当前版本时，最近建立的另一个版本成为当前</summary>
        public static void Remove(Ctx ctx, BObj owner, long snId)
        {
            if (snId == 0) throw new PdmException("空版本不能删除");
            var sn = All(ctx, owner).FirstOrDefault(o => o.id == snId) ?? throw new PdmException($"BOM版本[{snId}]不属于 {PdmDocService.Label(owner)}");
            foreach (var rel in ctx.Meta.Relations.Values.Where(r => r.Snapshot))
            {
                using var cmd = ctx.Cmd($"delete from {rel.Table} where snapshotid = @s");
                cmd.Parameters.AddWithValue("s", snId);
                cmd.ExecuteNonQuery();
            }
            ctx.Delete("SysSnapshot", snId);
            if (IsCurrent(sn))
            {
                var last = All(ctx, owner, TypeOf(owner)).LastOrDefault();
                if (last != null) SetCurrentFlag(ctx, owner, last.id);
            }
        }

        static BObj Owner(Ctx ctx, BObj o) => o == null ? throw new PdmException("对象为空") : ctx.Load(o.type, o.id) ?? throw new PdmException($"对象不存在：{o.type}[{o.id}]");

        public static void Register()
        {
            // GetCurrentSnapshot(类型, 对象) -> 当前快照或 null
            Program.Reg(SERVICE, "GetCurrentSnapshot", c => Current(c.Ctx, Owner(c.Ctx, c.Arg<BObj>(1)), c.Arg<int>(0)));
            // GetAllSnapshot(类型, 对象) -> 全部快照
            Program.Reg(SERVICE, "GetAllSnapshot", c => All(c.Ctx, Owner(c.Ctx, c.Arg<BObj>(1)), c.Arg<int>(0)));
            // CreateSnapshot(对象, 属性, 复制自哪个快照或 null) -> 新快照
            Program.Reg(SERVICE, "CreateSnapshot", c => Create(c.Ctx, Owner(c.Ctx, c.Arg<BObj>(0)), c.Arg<Dictionary<string, string>>(1), c.Arg<BObj>(2)));
            // RemoveSnapshot(对象, 快照)
            Program.Reg(SERVICE, "RemoveSnapshot", c => { Remove(c.Ctx, Owner(c.Ctx, c.Arg<BObj>(0)), (c.Arg<BObj>(1) ?? throw new PdmException("BOM版本为空")).id); return null; });
        }
    }
}
