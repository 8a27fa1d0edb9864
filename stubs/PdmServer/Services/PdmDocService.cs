// Stand-in server (replaces the PDM application server): documents of the four kinds — revisions, iterations and their files, the revise chain, check-out/check-in (PdmWebDR*Mgr, PdmWebDR*LifeStateMgr), WebInsertObjectMgr, and the BatchDo hook that creates documents and runs the upload/lifecycle strategies.
namespace PdmServer
{
    /// <summary>一类文档：版本类、迭代类与它们的关系名（文档、图纸、工艺文档、3D 文档）</summary>
    public class DocKind
    {
        public readonly string Prefix, Rev, Itr, RevItr, ItrFile, Locker, Hierarchy, FolderRel, PartRel, Revise;

        DocKind(string prefix, string rev, string itr, string folderRel, string partRel)
        {
            Prefix = prefix; Rev = rev; Itr = itr; FolderRel = folderRel; PartRel = partRel;
            RevItr = rev + "Itr"; ItrFile = itr + "File"; Locker = rev + "Locker"; Hierarchy = rev + "Hierarchy"; Revise = rev + "Revise";
        }

        public static readonly DocKind[] All =
        {
            new DocKind("Document", "PdmDocumentRev", "PdmDocumentItr", "PdmFolderDocument", "PdmPartDocument"),
            new DocKind("Drawing", "PdmDrawingRev", "PdmDrawingItr", "PdmFolderDrawing", "PdmPartDrawing"),
            new DocKind("DocumentCapp", "PdmCappDocumentRev", "PdmCappDocumentItr", "PdmFolderCappDocument", "PdmPartCappDocument"),
            new DocKind("Document3D", "Pdm3DDocumentRev", "Pdm3DDocumentItr", "PdmFolder3DDocument", "PdmPart3DDocument"),
        };

        public const string ModelDrawing = "Pdm3DDocumentRevModelDrawing";

        public bool Is3D => Prefix == "Document3D";

        /// <summary>版本类名对应的文档类；不是文档版本时为 null</summary>
        public static DocKind Of(string revType) => All.FirstOrDefault(k => k.Rev.Equals(revType ?? "", StringComparison.OrdinalIgnoreCase));

        /// <summary>版本移到新版本时随之移动的关系：所在文件夹、零件、文档层次（3D 还有模型-图纸）</summary>
        public IEnumerable<string> StructureRels => Is3D ? new[] { FolderRel, PartRel, Hierarchy, ModelDrawing } : new[] { FolderRel, PartRel, Hierarchy };
    }

    public static class PdmDocService
    {
        // 生命周期状态 lifestate：0 编制中，1 已检出，2 已发布，3 发布后检出（检入时换版）
        const int Design = 0, CheckedOut = 1, Released = 2, CheckedOutReleased = 3;

        // 节点策略位（客户端 BritezaStrategyCodes 及其具名常量类）
        const int EntityStore = 0x001, EntitySave = 0x002, RelationCreate = 0x010, CreateOrReuse = 0x10000 | 0x011;
        const int EngardeRevise = 0x1000, EngardeSaveAs = 0x2000, ReleasedRevise = 0x4000, ReleasedSaveAs = 0x8000;
        const int Upgrade = 0x20000, Rever = 0x40000, Lateral = 0x80000;
        const int OpQueryOrCreate = 0x100000, OpCheckOut = 0x200000, OpUpdate = 0x400000, OpCheckIn = 0x800000;
        const int OpCreatePartRev = 0x1000000, OpCreateDocument = 0x2000000, OpCreateEPM = 0x4000000;
        const int DocStrategies = EngardeRevise | EngardeSaveAs | ReleasedRevise | ReleasedSaveAs | Upgrade | Rever | Lateral
                                | OpQueryOrCreate | OpCheckOut | OpUpdate | OpCheckIn | OpCreatePartRev | OpCreateDocument | OpCreateEPM;

        /// <summary>由服务器维护、不从客户端对象抄到版本上的属性</summary>
        static readonly string[] s_sysProps = { "id", "objid", "extprops", "revno", "itrno", "lifestate", "lock", "creator", "creationdate", "lastmodifier", "lastmodifydate", "md5", "filesize", "pdf_objid", "RevChangeFlag", "fullpath" };

        public static MetaRel Rel(Ctx ctx, string name) => ctx.Meta.Relation(name);

        public static bool IsYes(string v) => v != null && (v == "1" || v.Equals("yes", StringComparison.OrdinalIgnoreCase) || v.Equals("true", StringComparison.OrdinalIgnoreCase) || v == "是");

        public static long ToLong(string v) => long.TryParse(v, out long l) ? l : 0;

        static int State(BObj rev) => (int)ToLong(rev.Get("lifestate"));

        public static string Label(BObj o) => $"{o.Get("name")}（{o.type}[{o.id}]）";

        /// <summary>客户端对象中可写到版本上的属性（不含 * 临时属性与系统维护的属性）</summary>
        static Dictionary<string, string> UserProps(BObj o) =>
            (o?.properties ?? new Dictionary<string, string>()).Where(kv => !string.IsNullOrEmpty(kv.Key) && !kv.Key.StartsWith("*") && !s_sysProps.Contains(kv.Key, StringComparer.OrdinalIgnoreCase))
                .ToDictionary(kv => kv.Key, kv => kv.Value, StringComparer.OrdinalIgnoreCase);

        public static DocKind KindOf(string type) => DocKind.Of(type) ?? throw new PdmException("不是文档版本：" + type);

        public static BObj LoadRev(Ctx ctx, DocKind k, long id) => ctx.Load(k.Rev, id) ?? throw new PdmException($"{ctx.Meta.Class(k.Rev).Display}不存在：[{id}]");

        // ---------------- 版本链 ----------------

        /// <summary>当前版本：沿换版关系走到最后一个版本</summary>
        public static BObj CurRev(Ctx ctx, DocKind k, long id)
        {
            var rel = Rel(ctx, k.Revise);
            var seen = new HashSet<long>();
            while (seen.Add(id))
            {
                var next = ctx.LinksOf(rel, id, true, null).LastOrDefault();
                if (next == null) break;
                id = next.objIdB;
            }
            return LoadRev(ctx, k, id);
        }

        /// <summary>之前的版本，从最早到紧前一个；relation 为换版关系</summary>
        public static List<BNode> PrevRevs(Ctx ctx, DocKind k, long id)
        {
            var rel = Rel(ctx, k.Revise);
            var res = new List<BNode>();
            var seen = new HashSet<long> { id };
            for (var l = ctx.LinksOf(rel, id, false, null).LastOrDefault(); l != null && seen.Add(l.objIdA); l = ctx.LinksOf(rel, l.objIdA, false, null).LastOrDefault())
                res.Insert(0, new BNode { entity = LoadRev(ctx, k, l.objIdA), relation = l });
            return res;
        }

        /// <summary>之后的版本，从紧后一个到最新</summary>
        public static List<BNode> PostRevs(Ctx ctx, DocKind k, long id)
        {
            var rel = Rel(ctx, k.Revise);
            var res = new List<BNode>();
            var seen = new HashSet<long> { id };
            for (var l = ctx.LinksOf(rel, id, true, null).LastOrDefault(); l != null && seen.Add(l.objIdB); l = ctx.LinksOf(rel, l.objIdB, true, null).LastOrDefault())
                res.Add(new BNode { entity = LoadRev(ctx, k, l.objIdB), relation = l });
            return res;
        }

        // ---------------- 迭代与文件 ----------------

        /// <summary>版本的全部迭代（按迭代号），relation 的 CURRENTITR 为 YES 的是当前迭代</summary>
        public static List<BNode> AllItr(Ctx ctx, DocKind k, long revId)
        {
            var links = ctx.LinksOf(Rel(ctx, k.RevItr), revId, true, null);
            var itrs = ctx.LoadMany(k.Itr, links.Select(l => l.objIdB)).ToDictionary(o => o.id);
            return links.Where(l => itrs.ContainsKey(l.objIdB)).Select(l => new BNode { entity = itrs[l.objIdB], relation = l })
                        .OrderBy(n => ToLong(n.entity.Get("itrno"))).ThenBy(n => n.entity.id).ToList();
        }

        /// <summary>当前迭代；没有标为当前的取迭代号最大的；没有迭代时为 null</summary>
        public static BNode CurItr(Ctx ctx, DocKind k, long revId)
        {
            var all = AllItr(ctx, k, revId);
            return all.LastOrDefault(n => IsYes(n.relation.Get("CURRENTITR"))) ?? all.LastOrDefault();
        }

        /// <summary>迭代的文件（SysFile）；没有时为 null</summary>
        public static BObj ItrFile(Ctx ctx, DocKind k, long itrId)
        {
            var l = ctx.LinksOf(Rel(ctx, k.ItrFile), itrId, true, null).FirstOrDefault();
            return l == null ? null : ctx.Load("SysFile", l.objIdB);
        }

        /// <summary>当前迭代文件的 md5；没有文件时为 ""</summary>
        public static string CurMd5(Ctx ctx, DocKind k, long revId)
        {
            var itr = CurItr(ctx, k, revId);
            if (itr == null) return "";
            return !string.IsNullOrEmpty(itr.entity.Get("md5")) ? itr.entity.Get("md5") : ItrFile(ctx, k, itr.entity.id)?.Get("md5") ?? "";
        }

        /// <summary>给版本加一个迭代并设为当前；md5 不空时挂上该文件（文件须已上传）</summary>
        static BObj AddItr(Ctx ctx, DocKind k, BObj rev, long itrNo, string md5, BObj given, string description)
        {
            var cls = ctx.Meta.Class(k.Itr);
            var itr = new BObj(0, k.Itr);
            foreach (var kv in UserProps(given).Where(kv => cls.Prop(kv.Key) != null)) itr.Set(kv.Key, kv.Value);
            itr.Set("name", rev.Get("name"));
            itr.Set("Ext", rev.Get("Ext"));
            itr.Set("itrno", itrNo.ToString());
            if (description != null) itr.Set("description", description);
            BObj file = null;
            md5 = FileService.NormMd5(md5);
            if (md5.Length > 0)
            {
                file = FileService.ByMd5(ctx, md5) ?? throw new PdmException($"文件未上传到服务器：{rev.Get("name")}（md5 {md5}）");
                itr.Set("md5", md5);
                itr.Set("filesize", file.Get("filesize"));
            }
            itr = ctx.Insert(itr, false);
            var revItr = Rel(ctx, k.RevItr);
            foreach (var l in ctx.LinksOf(revItr, rev.id, true, null).Where(l => IsYes(l.Get("CURRENTITR"))))
                ctx.UpdateLink(revItr, l.lId, new Dictionary<string, string> { ["CURRENTITR"] = "NO" });
            ctx.InsertLink(revItr, rev.id, itr.id, new Dictionary<string, string> { ["CURRENTITR"] = "YES" });
            if (file != null) ctx.InsertLink(Rel(ctx, k.ItrFile), itr.id, file.id, null);
            return itr;
        }

        /// <summary>新建文档：版本号（未给出时为 1）、迭代号 1、编制中，带首个迭代及其文件（md5）</summary>
        public static BObj CreateDoc(Ctx ctx, DocKind k, BObj given)
        {
            var o = new BObj(0, k.Rev);
            foreach (var kv in UserProps(given)) o.Set(kv.Key, kv.Value);
            if (string.IsNullOrEmpty(o.Get("name"))) throw new PdmException("文档没有名称");
            o.Set("revno", ToLong(given.Get("revno")) > 0 ? given.Get("revno") : "1");
            o.Set("itrno", "1");
            o.Set("lifestate", Design.ToString());
            o.Set("lock", "0");
            if (string.IsNullOrEmpty(o.Get("Ext"))) o.Set("Ext", Path.GetExtension(o.Get("name")).TrimStart('.'));
            var rev = ctx.Insert(o, false);
            AddItr(ctx, k, rev, 1, given.Get("md5"), given, null);
            return ctx.Load(k.Rev, rev.id);
        }

        /// <summary>同一版本的新迭代（检入、编制中文档升版）：版本回到编制中，客户端给出的属性写到版本上</summary>
        public static BObj NewItr(Ctx ctx, DocKind k, BObj rev, string md5, BObj given, string description)
        {
            long no = AllItr(ctx, k, rev.id).Select(n => ToLong(n.entity.Get("itrno"))).DefaultIfEmpty(0).Max() + 1;
            AddItr(ctx, k, rev, no, md5, given, description);
            var upd = new BObj(rev.id, k.Rev);
            foreach (var kv in UserProps(given)) upd.Set(kv.Key, kv.Value);
            upd.Set("itrno", no.ToString());
            upd.Set("lifestate", Design.ToString());
            return ctx.Update(upd);
        }

        /// <summary>新版本（发布后的文档修订、换版检入）：抄原版本属性，版本号加一，首个迭代带新文件；
        /// 文件夹、零件、文档层次等关系移到新版本，原版本留在版本链上（已发布）</summary>
        public static BObj NewRev(Ctx ctx, DocKind k, BObj old, string md5, BObj given, string description)
        {
            if (FileService.NormMd5(md5).Length == 0) md5 = CurMd5(ctx, k, old.id);
            var o = new BObj(0, k.Rev);
            foreach (var kv in old.properties.Where(kv => !s_sysProps.Contains(kv.Key, StringComparer.OrdinalIgnoreCase) && !kv.Key.Equals("customRev", StringComparison.OrdinalIgnoreCase)))
                o.Set(kv.Key, kv.Value);
            foreach (var kv in UserProps(given)) o.Set(kv.Key, kv.Value);
            o.Set("revno", (ToLong(old.Get("revno")) + 1).ToString());
            o.Set("itrno", "1");
            o.Set("lifestate", Design.ToString());
            o.Set("lock", "0");
            var rev = ctx.Insert(o, false);
            AddItr(ctx, k, rev, 1, md5, given, description);
            ctx.InsertLink(Rel(ctx, k.Revise), old.id, rev.id, null);
            MoveLinks(ctx, k, old.id, rev.id);
            var upd = new BObj(old.id, k.Rev);
            upd.Set("lifestate", Released.ToString());
            ctx.Update(upd);
            return ctx.Load(k.Rev, rev.id);
        }

        /// <summary>把版本的结构关系（两端）与借用标记 reference_objid 从旧版本改到新版本</summary>
        static void MoveLinks(Ctx ctx, DocKind k, long oldId, long newId)
        {
            foreach (var rel in k.StructureRels.Select(n => Rel(ctx, n)))
            {
                foreach (string end in new[] { "a_objid", "b_objid" })
                {
                    if (!ctx.Meta.IsA(k.Rev, end == "a_objid" ? rel.ClassA : rel.ClassB)) continue;
                    using var cmd = ctx.Cmd($"update {rel.Table} set {end} = @n where {end} = @o");
                    cmd.Parameters.AddWithValue("n", newId);
                    cmd.Parameters.AddWithValue("o", oldId);
                    cmd.ExecuteNonQuery();
                }
                if (rel.Prop("reference_objid") == null) continue;
                using var refCmd = ctx.Cmd($"update {rel.Table} set reference_objid = @n where reference_objid = @o");
                refCmd.Parameters.AddWithValue("n", newId.ToString());
                refCmd.Parameters.AddWithValue("o", oldId.ToString());
                refCmd.ExecuteNonQuery();
            }
        }

        // ---------------- 检出与检入 ----------------

        static BLink LockerLink(Ctx ctx, DocKind k, long revId) => ctx.LinksOf(Rel(ctx, k.Locker), revId, true, null).FirstOrDefault();

        static string LockerName(Ctx ctx, BLink l) => l == null ? "" : ctx.Load("SysPerson", l.objIdB)?.Get("name") ?? l.objIdB.ToString();

        /// <summary>检出：编制中 -> 已检出，已发布 -> 发布后检出；建立检出人关系（检出路径、日期、原因）</summary>
        static List<BNode> Checkout(Ctx ctx, BObj user, List<BObj> docs)
        {
            var res = new List<BNode>();
            foreach (var d in docs ?? new List<BObj>())
            {
                var k = KindOf(d.type);
                var rev = LoadRev(ctx, k, d.id);
                if (IsYes(rev.Get("lock"))) throw new PdmException("文档已锁定，不能检出：" + Label(rev));
                if (CurRev(ctx, k, rev.id).id != rev.id) throw new PdmException("只能检出当前版本：" + Label(rev));
                int st = State(rev);
                if (st != Design && st != Released) throw new PdmException($"文档已被 {LockerName(ctx, LockerLink(ctx, k, rev.id))} 检出：{Label(rev)}");
                var props = new Dictionary<string, string> { ["path"] = d.Get("*CheckoutPathFile*") ?? "", ["checkoutdate"] = Ctx.Now(), ["reason"] = d.Get("*CheckoutReason*") ?? "" };
                var link = ctx.InsertLink(Rel(ctx, k.Locker), rev.id, user.id, props);
                var upd = new BObj(rev.id, k.Rev);
                upd.Set("lifestate", (st == Design ? CheckedOut : CheckedOutReleased).ToString());
                res.Add(new BNode { entity = PersistenceService.Fresh(ctx, d, ctx.Update(upd)), relation = link });
            }
            return res;
        }

        /// <summary>检出中的版本及其检出关系；只有检出人本人可以取消或检入</summary>
        static (DocKind, BObj, BLink) CheckedOutRev(Ctx ctx, BObj user, BObj d)
        {
            var k = KindOf(d.type);
            var rev = LoadRev(ctx, k, d.id);
            int st = State(rev);
            var link = LockerLink(ctx, k, rev.id);
            if (st != CheckedOut && st != CheckedOutReleased || link == null) throw new PdmException("文档未检出：" + Label(rev));
            if (link.objIdB != user.id) throw new PdmException($"文档由 {LockerName(ctx, link)} 检出，只有检出人可以操作：{Label(rev)}");
            return (k, rev, link);
        }

        /// <summary>取消检出：已检出 -> 编制中，发布后检出 -> 已发布</summary>
        static List<BObj> CancelCheckout(Ctx ctx, BObj user, List<BObj> docs)
        {
            var res = new List<BObj>();
            foreach (var d in docs ?? new List<BObj>())
            {
                var (k, rev, link) = CheckedOutRev(ctx, user, d);
                ctx.DeleteLink(Rel(ctx, k.Locker), link.lId);
                var upd = new BObj(rev.id, k.Rev);
                upd.Set("lifestate", (State(rev) == CheckedOut ? Design : Released).ToString());
                res.Add(PersistenceService.Fresh(ctx, d, ctx.Update(upd)));
            }
            return res;
        }

        /// <summary>检入：对象带已上传文件的 md5。已检出的成为同一版本的新迭代，发布后检出的成为新版本；说明写到新迭代</summary>
        static List<BObj> Checkin(Ctx ctx, BObj user, List<BObj> docs, string reason)
        {
            var res = new List<BObj>();
            foreach (var d in docs ?? new List<BObj>())
            {
                var (k, rev, link) = CheckedOutRev(ctx, user, d);
                if (FileService.NormMd5(d.Get("md5")).Length == 0) throw new PdmException("检入的文档没有上传文件：" + Label(rev));
                ctx.DeleteLink(Rel(ctx, k.Locker), link.lId);
                var stored = State(rev) == CheckedOut ? NewItr(ctx, k, rev, d.Get("md5"), d, reason) : NewRev(ctx, k, rev, d.Get("md5"), d, reason);
                res.Add(PersistenceService.Fresh(ctx, d, stored));
            }
            return res;
        }

        /// <summary>检出的本地文件：检出路径（文件夹）+ 文档名；未检出时为 ""</summary>
        static string CheckoutPathFile(Ctx ctx, BObj d)
        {
            var k = KindOf(d.type);
            var rev = LoadRev(ctx, k, d.id);
            string dir = LockerLink(ctx, k, rev.id)?.Get("path") ?? "";
            if (dir.Length == 0) return "";
            char sep = dir.Contains('\\') ? '\\' : '/';
            return dir.TrimEnd('\\', '/') + sep + rev.Get("name");
        }

        /// <summary>版本的父关系（文件夹、零件、父文档），原件（非借用）在前</summary>
        public static List<BLink> ParentLinks(Ctx ctx, DocKind k, long revId) =>
            new[] { k.FolderRel, k.PartRel, k.Hierarchy }.SelectMany(n => ctx.LinksOf(Rel(ctx, n), revId, false, null))
                .OrderBy(l => IsYes(l.Get("reference")) ? 1 : 0).ToList();

        /// <summary>当前用户检出的文档：带 *path（检出路径）、md5（检出时当前迭代的文件）；父文档也被本人检出的挂在它下面，
        /// 其余的 relation 为到父对象（文件夹、零件或父文档）的关系</summary>
        static List<BNode> CurrentUserCheckout(Ctx ctx, BObj user, DocKind k)
        {
            var links = ctx.LinksOf(Rel(ctx, k.Locker), user.id, false, null);
            var nodes = new Dictionary<long, BNode>();
            foreach (var rev in ctx.LoadMany(k.Rev, links.Select(l => l.objIdA)))
            {
                rev.Set("*path", links.First(l => l.objIdA == rev.id).Get("path"));
                rev.Set("md5", CurMd5(ctx, k, rev.id));
                nodes[rev.id] = new BNode { entity = rev };
            }
            var tops = new List<BNode>();
            foreach (var n in nodes.Values)
            {
                var parents = ParentLinks(ctx, k, n.entity.id);
                var inBatch = parents.FirstOrDefault(l => l.lType.Equals(k.Hierarchy, StringComparison.OrdinalIgnoreCase) && nodes.ContainsKey(l.objIdA) && l.objIdA != n.entity.id);
                n.relation = inBatch ?? parents.FirstOrDefault();
                if (inBatch != null) nodes[inBatch.objIdA].children.Add(n); else tops.Add(n);
            }
            return tops;
        }

        /// <summary>检出前的检查：刷新文档属性，不能检出的（锁定、已检出、非当前版本）标 *NotAllowed 及原因</summary>
        static List<BNode> ValidateCheckout(Ctx ctx, List<BNode> nodes)
        {
            void Check(BNode n)
            {
                var k = DocKind.Of(n.entity?.type);
                if (k != null && n.entity.id != 0)
                {
                    var rev = LoadRev(ctx, k, n.entity.id);
                    foreach (var kv in rev.properties) n.entity.Set(kv.Key, kv.Value);
                    string why = IsYes(rev.Get("lock")) ? "已锁定"
                               : State(rev) != Design && State(rev) != Released ? $"已被 {LockerName(ctx, LockerLink(ctx, k, rev.id))} 检出"
                               : CurRev(ctx, k, rev.id).id != rev.id ? "不是当前版本" : "";
                    n.entity.Set("*NotAllowed", why.Length > 0 ? "1" : "0");
                    n.entity.Set("*NotAllowedReason", why);
                }
                foreach (var c in n.children ?? new List<BNode>()) Check(c);
            }
            foreach (var n in nodes ?? new List<BNode>()) Check(n);
            return nodes;
        }

        /// <summary>引用该版本的父关系数（文件夹、零件、父文档）；_bOnlyReference 时只数借用的</summary>
        static int ReferenceCount(Ctx ctx, BObj doc, bool onlyReference)
        {
            if (doc == null) throw new PdmException("对象为空");
            return ParentLinks(ctx, KindOf(doc.type), doc.id).Count(l => !onlyReference || IsYes(l.Get("reference")));
        }

        // ---------------- 查询 ----------------

        static List<BNode> Nodes(Ctx ctx, MetaRel rel, long id, bool fromA, string type)
        {
            var links = ctx.LinksOf(rel, id, fromA, null);
            var objs = ctx.LoadMany(type, links.Select(l => fromA ? l.objIdB : l.objIdA)).ToDictionary(o => o.id);
            return links.Where(l => objs.ContainsKey(fromA ? l.objIdB : l.objIdA)).Select(l => new BNode { entity = objs[fromA ? l.objIdB : l.objIdA], relation = l }).ToList();
        }

        /// <summary>文件夹、零件下的文档（本类），或文档的子文档（按文档自己的层次关系）；_bRecursive 时子文档逐级展开</summary>
        static List<BNode> DocGet(Ctx ctx, DocKind k, long ownerId, string ownerType, bool recursive)
        {
            var ownerKind = DocKind.Of(ownerType);
            string relName = ownerKind != null ? ownerKind.Hierarchy
                           : ctx.Meta.IsA(ownerType, "PdmFolder") ? k.FolderRel
                           : ctx.Meta.IsA(ownerType, "PlmPart") ? k.PartRel
                           : throw new PdmException("不能在该类对象下取文档：" + ownerType);
            if (ctx.Load(ownerType, ownerId) == null) throw new PdmException($"对象不存在：{ownerType}[{ownerId}]");
            var rel = Rel(ctx, relName);
            var res = Nodes(ctx, rel, ownerId, true, rel.ClassB);
            if (recursive)
                foreach (var n in res)
                    QueryService.Expand(ctx, n, new List<MetaRel> { Rel(ctx, KindOf(n.entity.type).Hierarchy) }, null, false, new HashSet<string> { ownerType + ":" + ownerId });
            return res;
        }

        /// <summary>3D 文档的模型-图纸关系：模型的图纸与图纸的模型（两个方向）；其他文档没有</summary>
        static List<BNode> DrawingModel(Ctx ctx, BObj doc)
        {
            if (doc == null) throw new PdmException("对象为空");
            var k = KindOf(doc.type);
            if (!k.Is3D) return new List<BNode>();
            var rel = Rel(ctx, DocKind.ModelDrawing);
            return Nodes(ctx, rel, doc.id, true, k.Rev).Concat(Nodes(ctx, rel, doc.id, false, k.Rev)).ToList();
        }

        /// <summary>3D 文档及其下载时需要的关联：装配层次逐级展开，各模型的图纸</summary>
        static BNode DocForDownload(Ctx ctx, DocKind k, long id)
        {
            var root = new BNode { entity = LoadRev(ctx, k, id) };
            QueryService.Expand(ctx, root, new List<MetaRel> { Rel(ctx, k.Hierarchy), Rel(ctx, DocKind.ModelDrawing) }, null, false, new HashSet<string>());
            return root;
        }

        // ---------------- BatchDo 扩展 ----------------

        /// <summary>同一父对象下按比对规则（名称）已有的文档</summary>
        static BObj FindUnder(Ctx ctx, DocKind k, BNode parent, MetaRel rel, BObj snapshot, BObj given)
        {
            if (parent?.entity == null || rel == null || parent.entity.id == 0) return null;
            bool fromA = ctx.Meta.IsA(parent.entity.type, rel.ClassA);
            var rule = ctx.Meta.Class(k.Rev).MatchRule;
            var ids = ctx.LinksOf(rel, parent.entity.id, fromA, snapshot).Select(l => fromA ? l.objIdB : l.objIdA);
            return ctx.LoadMany(k.Rev, ids).FirstOrDefault(o => rule.Count > 0 && rule.All(p => string.Equals(o.Get(p) ?? "", given.Get(p) ?? "", StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>系统中按唯一规则（名称）已有文档的当前版本</summary>
        static BObj FindExisting(Ctx ctx, DocKind k, BObj given)
        {
            if (given.id != 0 && ctx.Exists(k.Rev, given.id)) return CurRev(ctx, k, given.id);
            var rule = ctx.Meta.Class(k.Rev).UniqueRule;
            if (rule.Count == 0 || rule.Any(p => string.IsNullOrEmpty(given.Get(p)))) return null;
            var found = ctx.Query(k.Rev, rule.Select(p => new BFilter { propName = p, propValue = given.Get(p), op = "EQ" }).ToList(), null).FirstOrDefault();
            return found == null ? null : CurRev(ctx, k, found.id);
        }

        /// <summary>已有文档接收新文件：文件未变只更新属性；编制中出新迭代，已发布出新版本，本人检出中的按检入处理</summary>
        static BObj Renew(Ctx ctx, DocKind k, BObj rev, BObj given)
        {
            string md5 = FileService.NormMd5(given.Get("md5"));
            if (md5.Length == 0 || md5 == FileService.NormMd5(CurMd5(ctx, k, rev.id)))
            {
                var upd = new BObj(rev.id, k.Rev);
                foreach (var kv in UserProps(given)) upd.Set(kv.Key, kv.Value);
                return ctx.Update(upd);
            }
            if (IsYes(rev.Get("lock"))) throw new PdmException("文档已锁定：" + Label(rev));
            int st = State(rev);
            if (st == CheckedOut || st == CheckedOutReleased)
            {
                var link = LockerLink(ctx, k, rev.id);
                if (link == null || LockerName(ctx, link) != ctx.UserName) throw new PdmException($"文档已被 {LockerName(ctx, link)} 检出：{Label(rev)}");
                ctx.DeleteLink(Rel(ctx, k.Locker), link.lId);
            }
            return st == Design || st == CheckedOut ? NewItr(ctx, k, rev, md5, given, null) : NewRev(ctx, k, rev, md5, given, null);
        }

        /// <summary>升版/修订的对象：给出 id 的现有文档的当前版本，须处于要求的状态且未锁定</summary>
        static BObj Existing(Ctx ctx, DocKind k, BObj given, int state, string op)
        {
            if (given.id == 0) throw new PdmException($"{op}需要已有的文档：{given.Get("name")}");
            var rev = CurRev(ctx, k, given.id);
            if (IsYes(rev.Get("lock"))) throw new PdmException($"文档已锁定，不能{op}：{Label(rev)}");
            if (State(rev) != state) throw new PdmException($"文档状态不能{op}：{Label(rev)}（状态 {rev.Get("lifestate")}）");
            return rev;
        }

        /// <summary>
        /// 接管文档版本节点：新建（0x001、0x002 且无 id、0x10011 找不到同名时）带首个迭代与文件；
        /// 0x1000/0x2000/0x20000 编制中文档出新迭代，0x4000/0x8000/0x40000 已发布文档出新版本（0x2000、0x8000 不建与父节点的关系）；
        /// 0x80000 新建；0x100000 起的提取建模策略：按名称找已有文档（找不到则新建），检入/更新时有新文件即出新迭代或新版本。
        /// </summary>
        static bool Hook(Ctx ctx, BNode node, BNode parent, BObj snapshot)
        {
            var k = DocKind.Of(node.entity.type);
            if (k == null) return false;
            int s = node.strategy;
            var given = node.entity;
            MetaRel rel = !string.IsNullOrEmpty(node.relation?.lType) ? Rel(ctx, node.relation.lType) : null;
            long givenId = given.id;
            BObj doc;
            bool link = true;
            if ((s & DocStrategies) == 0)
            {
                bool reuse = (s & CreateOrReuse) == CreateOrReuse;
                bool create = reuse || (s & 0xF) == EntityStore || (s & 0xF) == EntitySave && (given.id == 0 || !ctx.Exists(k.Rev, given.id));
                if (!create) return false;
                doc = reuse ? (given.id != 0 ? ctx.Load(k.Rev, given.id) : null) ?? FindUnder(ctx, k, parent, rel, snapshot, given) ?? CreateDoc(ctx, k, given)
                            : CreateDoc(ctx, k, given);
                link = reuse || (s & RelationCreate) != 0;
            }
            else if ((s & (EngardeRevise | EngardeSaveAs | Upgrade)) != 0)
            {
                doc = NewItr(ctx, k, Existing(ctx, k, given, Design, "升版"), given.Get("md5"), given, null);
                link = (s & EngardeSaveAs) == 0;
            }
            else if ((s & (ReleasedRevise | ReleasedSaveAs | Rever)) != 0)
            {
                doc = NewRev(ctx, k, Existing(ctx, k, given, Released, "修订"), given.Get("md5"), given, null);
                link = (s & ReleasedSaveAs) == 0;
            }
            else if ((s & (Lateral | OpCreatePartRev | OpCreateDocument | OpCreateEPM)) != 0)
                doc = CreateDoc(ctx, k, given);
            else
            {
                var found = (s & OpQueryOrCreate) != 0 ? FindExisting(ctx, k, given) : given.id != 0 ? ctx.Load(k.Rev, given.id) : null;
                doc = found == null ? CreateDoc(ctx, k, given) : (s & (OpCheckIn | OpUpdate)) != 0 ? Renew(ctx, k, found, given) : found;
            }
            node.entity = PersistenceService.Fresh(ctx, given, doc);
            if (link && rel != null && (parent != null || node.relation.objIdA != 0 || node.relation.objIdB != 0))
            {
                if (givenId != 0 && givenId != doc.id && node.relation.Get("reference_objid") == givenId.ToString())
                    node.relation.properties["reference_objid"] = doc.id.ToString();
                var (a, b) = PersistenceService.Ends(ctx, rel, parent?.entity, node.entity, node.relation);
                node.relation = PersistenceService.Link(ctx, rel, a, b, node.relation, snapshot);
            }
            return true;
        }

        // ---------------- 接口 ----------------

        public static void Register()
        {
            PersistenceService.NodeHooks.Add(Hook);
            foreach (var k in DocKind.All)
            {
                string svc = "PdmWebDR" + k.Prefix + "Mgr", p = k.Prefix;
                // XGetCurRev(任一版本 id) -> 当前版本
                Program.Reg(svc, p + "GetCurRev", c => CurRev(c.Ctx, k, c.Arg<long>(0)));
                // XGetCurrentItr(版本 id) -> 当前迭代节点（relation 为版本-迭代关系），没有迭代时为 null
                Program.Reg(svc, p + "GetCurrentItr", c => CurItr(c.Ctx, k, c.Arg<long>(0)));
                // XGetPrevRev(版本 id) -> 之前的版本（最早的在前）；XGetPostRev -> 之后的版本
                Program.Reg(svc, p + "GetPrevRev", c => PrevRevs(c.Ctx, k, c.Arg<long>(0)));
                Program.Reg(svc, p + "GetPostRev", c => PostRevs(c.Ctx, k, c.Arg<long>(0)));
                // XGetAllItr(版本 id) -> 全部迭代（relation.CURRENTITR = YES 为当前）
                Program.Reg(svc, p + "GetAllItr", c => AllItr(c.Ctx, k, c.Arg<long>(0)));
                // XGetReferenceInfoCount(节点, 只数借用) -> 父关系数
                Program.Reg(svc, p + "GetReferenceInfoCount", c => ReferenceCount(c.Ctx, c.Arg<BNode>(0)?.entity, c.Arg<bool>(1)));
                // XGetReferenceInfo(版本 id) -> 各条引用路径（顶层在前，文档在最后；每个节点的 relation 是到下一个节点的关系）
                Program.Reg(svc, p + "GetReferenceInfo", c => PdmLocation.ReferenceInfo(c.Ctx, LoadRev(c.Ctx, k, c.Arg<long>(0))));
                // XGetLocation(版本 id, 含借用位置) -> 位置链（文档 -> ... -> 顶层），首节点带 *path、*reference
                Program.Reg(svc, p + "GetLocation", c => PdmLocation.Chains(c.Ctx, LoadRev(c.Ctx, k, c.Arg<long>(0)), PdmLocation.ToFolder, c.Arg<bool>(1)));
                // XGet(所属对象 id, 所属对象类型, 逐级) -> 文件夹/零件下本类文档，或文档的子文档
                Program.Reg(svc, p + "Get", c => DocGet(c.Ctx, k, c.Arg<long>(0), c.Str(1), c.Arg<bool>(2)));
                // XReload(版本 id 列表) -> 库中的版本
                Program.Reg(svc, p + "Reload", c => c.Ctx.LoadMany(k.Rev, c.Arg<List<long>>(0) ?? new List<long>()));
                // XGet_DrawingModel(对象, bool) -> 3D 模型的图纸与图纸的模型
                Program.Reg(svc, p + "Get_DrawingModel", c => DrawingModel(c.Ctx, c.Arg<BObj>(0)));

                string ls = "PdmWebDR" + k.Prefix + "LifeStateMgr";
                // XCheckout_Design(版本列表，带 *CheckoutPathFile*、*CheckoutReason*) -> 节点列表（entity 为检出后的版本，relation 为检出人关系）
                Program.Reg(ls, p + "Checkout_Design", c => Checkout(c.Ctx, c.Session.User, c.Arg<List<BObj>>(0)));
                // XCancelCheckout_Design / _Release(版本列表) -> 取消后的版本（按当前状态回到编制中或已发布）
                Program.Reg(ls, p + "CancelCheckout_Design", c => CancelCheckout(c.Ctx, c.Session.User, c.Arg<List<BObj>>(0)));
                Program.Reg(ls, p + "CancelCheckout_Release", c => CancelCheckout(c.Ctx, c.Session.User, c.Arg<List<BObj>>(0)));
                // XCheckin_Design / XCheckinRev_Design(版本列表带 md5, 说明) -> 检入后的版本（新迭代或新版本）
                Program.Reg(ls, p + "Checkin_Design", c => Checkin(c.Ctx, c.Session.User, c.Arg<List<BObj>>(0), c.Str(1)));
                Program.Reg(ls, p + "CheckinRev_Design", c => Checkin(c.Ctx, c.Session.User, c.Arg<List<BObj>>(0), c.Str(1)));
                // XGetCheckoutPathFile(版本) -> 检出的本地文件全路径，未检出时为 ""
                Program.Reg(ls, p + "GetCheckoutPathFile", c => CheckoutPathFile(c.Ctx, c.Arg<BObj>(0)));
                // XGetCurrentUserCheckout() -> 当前用户检出的本类文档
                Program.Reg(ls, p + "GetCurrentUserCheckout", c => CurrentUserCheckout(c.Ctx, c.Session.User, k));
                // XValidateCheckout(节点列表) -> 同一列表，刷新属性并标 *NotAllowed
                Program.Reg(ls, p + "ValidateCheckout", c => ValidateCheckout(c.Ctx, c.Arg<List<BNode>>(0)));
            }
            var k3 = DocKind.All.First(o => o.Is3D);
            // Document3DGetHierarchy(id) -> 3D 文档及其装配层次
            Program.Reg("PdmWebDRDocument3DMgr", "Document3DGetHierarchy", c =>
            {
                var root = new BNode { entity = LoadRev(c.Ctx, k3, c.Arg<long>(0)) };
                QueryService.Expand(c.Ctx, root, new List<MetaRel> { Rel(c.Ctx, k3.Hierarchy) }, null, false, new HashSet<string>());
                return root;
            });
            // Document3DGetDrwByModel(模型 id) -> 图纸；Document3DGetModelByDrw(图纸 id) -> 模型
            Program.Reg("PdmWebDRDocument3DMgr", "Document3DGetDrwByModel", c => Nodes(c.Ctx, Rel(c.Ctx, DocKind.ModelDrawing), c.Arg<long>(0), true, k3.Rev));
            Program.Reg("PdmWebDRDocument3DMgr", "Document3DGetModelByDrw", c => Nodes(c.Ctx, Rel(c.Ctx, DocKind.ModelDrawing), c.Arg<long>(0), false, k3.Rev));
            // Document3DGetDocForDownload(id) -> 文档及装配层次、各模型的图纸；Document3DBatchGetDocForDownload(id 列表) -> 每个一棵
            Program.Reg("PdmWebDRDocument3DMgr", "Document3DGetDocForDownload", c => DocForDownload(c.Ctx, k3, c.Arg<long>(0)));
            Program.Reg("PdmWebDRDocument3DMgr", "Document3DBatchGetDocForDownload", c => (c.Arg<List<long>>(0) ?? new List<long>()).Select(id => DocForDownload(c.Ctx, k3, id)).ToList());
            // InsertObject(对象列表) -> 按给出的 id 重新建立的对象（回收站还原）
            Program.Reg("WebInsertObjectMgr", "InsertObject", c =>
            {
                var res = new List<BObj>();
                foreach (var o in c.Arg<List<BObj>>(0) ?? new List<BObj>())
                {
                    if (o.id == 0) throw new PdmException("还原的对象没有 id：" + o.type);
                    if (c.Ctx.Exists(o.type, o.id)) throw new PdmException($"对象已存在，不能还原：{o.type}[{o.id}]");
                    res.Add(c.Ctx.Insert(o, true));
                }
                return res;
            });
        }
    }
}
