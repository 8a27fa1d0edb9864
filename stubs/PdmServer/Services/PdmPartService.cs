// Stand-in server (replaces the PDM application server): parts, products and product classes (PdmWebDRPartMgr, PdmWebDRProductMgr, PdmWebDRProductClsMgr, BOM baselines of folders through PdmWebDRFolderMgr) and the EBOM import (merge/replace, preview).
namespace PdmServer
{
    public static class PdmPartService
    {
        const string PART = "PdmWebDRPartMgr", PRODUCT = "PdmWebDRProductMgr", FOLDER = "PdmWebDRFolderMgr";
        const int Merge = 0, Replace = 1, MergeNoDrawing = 2;   // emGraphMergeMode
        const int RefUpdate = 1;                                // emInputReferenceMode：0 只借用，1 借用并更新属性

        static readonly string[] s_sysProps = { "id", "objid", "extprops", "creator", "creationdate", "lastmodifier", "lastmodifydate" };

        static BObj Load(Ctx ctx, string type, long id) => ctx.Load(type, id) ?? throw new PdmException($"{ctx.Meta.Class(type).Display}不存在：[{id}]");

        static BObj Copy(BObj o) => new BObj(o.id, o.type) { properties = new Dictionary<string, string>(o.properties, StringComparer.OrdinalIgnoreCase) };

        // ---------------- EBOM 导入 ----------------

        /// <summary>按零件的比对规则（名称）找已有零件；规则属性都为空时不找</summary>
        static BObj MatchPart(Ctx ctx, BObj given)
        {
            var rule = ctx.Meta.Class("PlmPart").MatchRule;
            if (rule.Count == 0 || rule.All(p => string.IsNullOrEmpty(given.Get(p)))) return null;
            return ctx.Query("PlmPart", rule.Select(p => new BFilter { propName = p, propValue = given.Get(p) ?? "", op = "EQ" }).ToList(), null).FirstOrDefault();
        }

        /// <summary>
        /// 把提取的 BOM（零件节点树，顶层挂在所属对象下）导入到所属对象在某快照中的 BOM：零件按比对规则借用已有的（_nRefMode 为 1 时更新其属性），
        /// 没有的新建；合并时已有的 BOM 行更新属性、没有的新增，其余保留；替换时所涉及的父项原有的 BOM 行先删掉。
        /// _bAttach 时零件节点上的 *docCount*、*docID*i、*docType*i 所指文档挂到零件下。结果图的根为所属对象，
        /// 节点 entity 带 *InputAction（新增/借用/更新），替换掉的行以 *InputAction=删除 列出；_bPreview 时只演算不保存（新零件 id 为 0）。
        /// </summary>
        static BGraph InputEBom(Ctx ctx, BObj owner, BObj sn, List<BNode> nodes, int mode, int refMode, bool attach, bool preview)
        {
            const string savepoint = "ebom_preview";
            if (preview) ctx.Tx.Save(savepoint);
            var root = new BNode { entity = owner };
            var created = new HashSet<long>();
            var cleared = new HashSet<string>();
            var partCache = new Dictionary<string, BObj>(StringComparer.OrdinalIgnoreCase);

            BObj Part(BObj given)
            {
                string key = string.Join("|", ctx.Meta.Class("PlmPart").MatchRule.Select(p => (given.Get(p) ?? "").Trim().ToLowerInvariant()));
                if (given.id == 0 && key.Trim('|').Length > 0 && partCache.TryGetValue(key, out var cached)) return cached;
                var found = given.id != 0 ? ctx.Load("PlmPart", given.id) : MatchPart(ctx, given);
                BObj part;
                if (found == null)
                {
                    var o = new BObj(0, "PlmPart") { properties = given.properties.Where(kv => !s_sysProps.Contains(kv.Key, StringComparer.OrdinalIgnoreCase)).ToDictionary(kv => kv.Key, kv => kv.Value, StringComparer.OrdinalIgnoreCase) };
                    part = ctx.Insert(o, false);
                    created.Add(part.id);
                    part.Set("*InputAction", "新增");
                }
                else if (refMode == RefUpdate && !created.Contains(found.id))
                {
                    var upd = new BObj(found.id, "PlmPart");
                    foreach (var kv in given.properties.Where(kv => !kv.Key.StartsWith("*") && !s_sysProps.Contains(kv.Key, StringComparer.OrdinalIgnoreCase))) upd.Set(kv.Key, kv.Value);
                    part = ctx.Update(upd);
                    part.Set("*InputAction", "更新");
                }
                else
                {
                    part = found;
                    part.Set("*InputAction", created.Contains(found.id) ? "新增" : "借用");
                }
                foreach (var kv in given.properties.Where(kv => kv.Key.StartsWith("*") && !kv.Key.Equals("*InputAction", StringComparison.OrdinalIgnoreCase))) part.properties[kv.Key] = kv.Value;
                if (given.id == 0 && key.Trim('|').Length > 0) partCache[key] = part;
                return part;
            }

            void Attach(BObj part, BObj given)
            {
                for (long i = 1; i <= PdmDocService.ToLong(given.Get("*docCount*")); i++)
                {
                    var k = DocKind.Of(given.Get("*docType*" + i));
                    long docId = PdmDocService.ToLong(given.Get("*docID*" + i));
                    if (k == null || docId == 0 || !ctx.Exists(k.Rev, docId)) continue;
                    var rel = ctx.Meta.Relation(k.PartRel);
                    if (!ctx.LinksOf(rel, part.id, true, null).Any(l => l.objIdB == docId)) ctx.InsertLink(rel, part.id, docId, null);
                }
            }

            void Import(BNode parentOut, string relName, List<BNode> children, HashSet<long> path)
            {
                var rel = ctx.Meta.Relation(relName);
                long parentId = parentOut.entity.id;
                if (mode == Replace && cleared.Add(relName + ":" + parentId))
                {
                    foreach (var l in ctx.LinksOf(rel, parentId, true, sn))
                    {
                        ctx.DeleteLink(rel, l.lId);
                        var gone = ctx.Load("PlmPart", l.objIdB);
                        if (gone == null) continue;
                        gone.Set("*InputAction", "删除");
                        parentOut.children.Add(new BNode { entity = gone, relation = l });
                    }
                }
                foreach (var n in children ?? new List<BNode>())
                {
                    if (n?.entity == null || !n.entity.type.Equals("PlmPart", StringComparison.OrdinalIgnoreCase)) continue;
                    var part = Part(n.entity);
                    if (path.Contains(part.id)) throw new PdmException($"BOM 中零件循环引用：{part.Get("name")}");
                    var props = new Dictionary<string, string>(n.relation?.properties ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
                    props.Remove("creator"); props.Remove("creationdate"); props.Remove("snapshotid");
                    if (sn.id != 0) props["snapshotid"] = sn.id.ToString();
                    var old = mode == Replace ? null : ctx.LinksOf(rel, parentId, true, sn).FirstOrDefault(l => l.objIdB == part.id);
                    var link = old != null ? ctx.UpdateLink(rel, old.lId, props) : ctx.InsertLink(rel, parentId, part.id, props);
                    if (attach && mode != MergeNoDrawing) Attach(part, n.entity);
                    // 零件的 *InputAction 写在本结果节点上（同一零件在多处出现时各自一份）
                    parentOut.children.RemoveAll(c => c.entity.id == part.id && c.entity.Get("*InputAction") == "删除");
                    var outNode = new BNode { entity = Copy(part), relation = link };
                    parentOut.children.Add(outNode);
                    path.Add(part.id);
                    Import(outNode, "PdmPartPartLink", n.children, path);
                    path.Remove(part.id);
                }
            }

            Import(root, SnapshotService.TopRel(owner), nodes, new HashSet<long>());
            var g = new BGraph { roots = { root } };
            if (preview)
            {
                ctx.Tx.Rollback(savepoint);
                void Reset(BNode n) { if (created.Contains(n.entity.id)) n.entity.id = 0; if (n.relation != null && n.entity.Get("*InputAction") != "删除") n.relation.lId = 0; n.children.ForEach(Reset); }
                root.children.ForEach(Reset);
            }
            return g;
        }

        // ---------------- 零件 ----------------

        /// <summary>把文档挂到零件下（已挂的跳过）</summary>
        static void Attach(Ctx ctx, DocKind k, long partId, List<long> docIds)
        {
            Load(ctx, "PlmPart", partId);
            var rel = ctx.Meta.Relation(k.PartRel);
            var have = ctx.LinksOf(rel, partId, true, null).Select(l => l.objIdB).ToHashSet();
            foreach (long id in (docIds ?? new List<long>()).Distinct())
            {
                PdmDocService.LoadRev(ctx, k, id);
                if (have.Add(id)) ctx.InsertLink(rel, partId, id, null);
            }
        }

        /// <summary>零件被哪些产品用：每条为 [快照, 产品, 上级零件..., 零件]，节点的 relation 是到下一个节点的 BOM 关系；快照带 currentSN</summary>
        static List<List<BNode>> PartReferenceInfo(Ctx ctx, long partId)
        {
            var part = Load(ctx, "PlmPart", partId);
            var res = new List<List<BNode>>();
            var pp = ctx.Meta.Relation("PdmPartPartLink");
            var prod = ctx.Meta.Relation("PdmProductPartLink");
            var snaps = new Dictionary<string, BObj>();
            BObj Snap(long snId, BObj product)
            {
                string key = snId == 0 ? "0:" + product.id : snId.ToString();
                if (snaps.TryGetValue(key, out var s)) return s;
                s = snId == 0 ? new BObj(0, "SysSnapshot") : ctx.Load("SysSnapshot", snId) ?? new BObj(snId, "SysSnapshot");
                if (snId == 0)
                {
                    s.Set("name", "空版本");
                    s.Set("currentSN", SnapshotService.Current(ctx, product) == null ? "1" : "0");
                }
                return snaps[key] = s;
            }
            void Up(BNode lower, long snId, List<BNode> chain)
            {
                foreach (var l in ctx.SelectLinks(prod, "b_objid = @b and coalesce(snapshotid, 0) = @s", c => { c.Parameters.AddWithValue("b", lower.entity.id); c.Parameters.AddWithValue("s", snId); }))
                {
                    var product = ctx.Load("PlmProduct", l.objIdA);
                    if (product == null) continue;
                    var lst = new List<BNode> { new BNode { entity = Copy(Snap(snId, product)) }, new BNode { entity = product, relation = l } };
                    lst.AddRange(chain.Select(n => new BNode { entity = n.entity, relation = n.relation }));
                    res.Add(lst);
                }
                foreach (var l in ctx.SelectLinks(pp, "b_objid = @b and coalesce(snapshotid, 0) = @s", c => { c.Parameters.AddWithValue("b", lower.entity.id); c.Parameters.AddWithValue("s", snId); }))
                {
                    if (chain.Any(n => n.entity.id == l.objIdA)) continue;
                    var parentPart = ctx.Load("PlmPart", l.objIdA);
                    if (parentPart == null) continue;
                    var pn = new BNode { entity = parentPart, relation = l };
                    chain.Insert(0, pn);
                    Up(pn, snId, chain);
                    chain.RemoveAt(0);
                }
            }
            var snIds = ctx.SelectLinks(pp, "b_objid = @b", c => c.Parameters.AddWithValue("b", partId)).Select(l => PdmDocService.ToLong(l.Get("snapshotid")))
                .Concat(ctx.SelectLinks(prod, "b_objid = @b", c => c.Parameters.AddWithValue("b", partId)).Select(l => PdmDocService.ToLong(l.Get("snapshotid")))).Distinct();
            foreach (long snId in snIds)
                Up(new BNode { entity = part }, snId, new List<BNode> { new BNode { entity = part } });
            return res;
        }

        /// <summary>零件的统计属性：各类文档数、该 BOM 版本中的子零件数，*currentSN</summary>
        static BObj PartTempProp(Ctx ctx, long partId, long snId)
        {
            var part = Load(ctx, "PlmPart", partId);
            PdmFolderService.SetDocCounts(ctx, part);
            part.Set("*currentSN", snId.ToString());
            part.Set("*SubPartCount", PdmFolderService.Count(ctx, "PdmPartPartLink", partId, SnapshotService.Resolve(ctx, snId)).ToString());
            return part;
        }

        /// <summary>改零件在某 BOM 版本中的子项：节点的关系（BOM 行，如数量）与零件属性按给出的值保存</summary>
        static List<BNode> PartUpdateChild(Ctx ctx, long partId, long snId, List<BNode> nodes)
        {
            Load(ctx, "PlmPart", partId);
            var rel = ctx.Meta.Relation("PdmPartPartLink");
            var sn = SnapshotService.Resolve(ctx, snId);
            foreach (var n in nodes ?? new List<BNode>())
            {
                if (n?.entity == null || n.entity.id == 0) continue;
                var upd = new BObj(n.entity.id, n.entity.type) { properties = n.entity.properties.Where(kv => !kv.Key.StartsWith("*") && !s_sysProps.Contains(kv.Key, StringComparer.OrdinalIgnoreCase)).ToDictionary(kv => kv.Key, kv => kv.Value, StringComparer.OrdinalIgnoreCase) };
                n.entity = PersistenceService.Fresh(ctx, n.entity, ctx.Update(upd));
                var link = n.relation != null && n.relation.lId != 0 ? ctx.LoadLink(rel, n.relation.lId) : ctx.LinksOf(rel, partId, true, sn).FirstOrDefault(l => l.objIdB == n.entity.id);
                if (link == null || link.objIdA != partId) throw new PdmException($"{n.entity.Get("name")} 不是该零件在此 BOM 版本中的子项");
                var props = new Dictionary<string, string>(n.relation?.properties ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
                props.Remove("creator"); props.Remove("creationdate"); props.Remove("snapshotid");
                n.relation = ctx.UpdateLink(rel, link.lId, props);
            }
            return nodes;
        }

        // ---------------- 产品与产品大类 ----------------

        static List<BNode> SubClsAndProduct(Ctx ctx, long clsId)
        {
            var res = clsId == 0 ? ctx.TopObjects(ctx.Meta.Relation("PlmProductClassHierarchy"), null).Select(o => new BNode { entity = o }).ToList()
                                 : PdmFolderService.Nodes(ctx, "PlmProductClassHierarchy", clsId, true);
            foreach (var n in res)
            {
                n.entity.Set("*SubPrdClsCount", PdmFolderService.Count(ctx, "PlmProductClassHierarchy", n.entity.id).ToString());
                n.entity.Set("*SubProductCount", PdmFolderService.Count(ctx, "PlmProductClassProduct", n.entity.id).ToString());
            }
            if (clsId != 0) res.AddRange(PdmFolderService.Nodes(ctx, "PlmProductClassProduct", clsId, true));
            return res;
        }

        static List<BNode> SubPartAndFolder(Ctx ctx, long productId)
        {
            var product = Load(ctx, "PlmProduct", productId);
            var res = SnapshotService.Parts(ctx, "PdmProductPartLink", productId, SnapshotService.ViewOf(ctx, product));
            foreach (var n in PdmFolderService.Nodes(ctx, "PdmProductFolderLink", productId, true))
            {
                n.entity.Set("*SubFolderCount", PdmFolderService.Count(ctx, "PdmFolderHierarchy", n.entity.id).ToString());
                res.Add(n);
            }
            return res;
        }

        /// <summary>产品在某 BOM 版本（0 为空版本）下的 BOM 图：根为产品，子零件逐级展开</summary>
        static BGraph ProductBom(Ctx ctx, long productId, long snId)
        {
            var product = Load(ctx, "PlmProduct", productId);
            var root = new BNode { entity = product };
            root.children.AddRange(SnapshotService.Bom(ctx, product, SnapshotService.Resolve(ctx, snId), true));
            return new BGraph { roots = { root } };
        }

        public static void Register()
        {
            // PartGet(文件夹, 快照（null 为当前版本）, 逐级, 带文档) -> 文件夹 BOM 的顶层零件
            Program.Reg(PART, "PartGet", c =>
            {
                var owner = c.Arg<BObj>(0) ?? throw new PdmException("对象为空");
                owner = Load(c.Ctx, owner.type, owner.id);
                var sn = c.Arg<BObj>(1) ?? SnapshotService.ViewOf(c.Ctx, owner);
                var tops = SnapshotService.Bom(c.Ctx, owner, sn, c.Arg<bool>(2));
                if (c.Arg<bool>(3))
                {
                    void Docs(BNode n) { n.children.ForEach(Docs); foreach (var k in DocKind.All) n.children.AddRange(PdmFolderService.Docs(c.Ctx, k.PartRel, n.entity.id, null)); }
                    tops.ForEach(Docs);
                }
                return tops;
            });
            // PartGetSubPart(零件 id, 快照 id（0 为空版本）) -> 子零件
            Program.Reg(PART, "PartGetSubPart", c => SnapshotService.Parts(c.Ctx, "PdmPartPartLink", Load(c.Ctx, "PlmPart", c.Arg<long>(0)).id, SnapshotService.Resolve(c.Ctx, c.Arg<long>(1))));
            foreach (var k in DocKind.All)
            {
                string name = k.Prefix switch { "Document" => "Document", "Drawing" => "Drawing", "DocumentCapp" => "CappDocument", _ => "3DDocument" };
                // PartGetDocument / Drawing / CappDocument / 3DDocument(零件 id, 快照 id, 分类) -> 零件下该类文档（文档关系不分快照）
                Program.Reg(PART, "PartGet" + name, c => PdmFolderService.Docs(c.Ctx, k.PartRel, Load(c.Ctx, "PlmPart", c.Arg<long>(0)).id, c.Str(2)));
                // PartAttachDocument / ...(零件 id, 快照 id, 文档 id 列表)
                Program.Reg(PART, "PartAttach" + name, c => { Attach(c.Ctx, k, c.Arg<long>(0), c.Arg<List<long>>(2)); return null; });
            }
            // PartGetAssociationTempProp(零件 id, 快照 id) -> 零件及统计属性
            Program.Reg(PART, "PartGetAssociationTempProp", c => PartTempProp(c.Ctx, c.Arg<long>(0), c.Arg<long>(1)));
            // PartGetReferenceInfo(零件 id) -> [快照, 产品, ..., 零件] 列表
            Program.Reg(PART, "PartGetReferenceInfo", c => PartReferenceInfo(c.Ctx, c.Arg<long>(0)));
            // PartUpdateChild(零件 id, 快照 id, 子项节点) -> 保存后的节点
            Program.Reg(PART, "PartUpdateChild", c => PartUpdateChild(c.Ctx, c.Arg<long>(0), c.Arg<long>(1), c.Arg<List<BNode>>(2)));

            // ProductGetAllSnapshot(产品 id) -> 产品 BOM 版本
            Program.Reg(PRODUCT, "ProductGetAllSnapshot", c => SnapshotService.All(c.Ctx, Load(c.Ctx, "PlmProduct", c.Arg<long>(0)), 11));
            // ProductGetBom(产品 id, 快照 id) -> BOM 图
            Program.Reg(PRODUCT, "ProductGetBom", c => ProductBom(c.Ctx, c.Arg<long>(0), c.Arg<long>(1)));
            // ProductGetSubPartAndFolder(产品 id) -> 当前 BOM 的顶层零件与产品文件夹
            Program.Reg(PRODUCT, "ProductGetSubPartAndFolder", c => SubPartAndFolder(c.Ctx, c.Arg<long>(0)));
            // ProductUpgradeBOM(产品 id, 从哪个版本（0 为空版本）, 置为当前) -> 新版本
            Program.Reg(PRODUCT, "ProductUpgradeBOM", c => SnapshotService.Upgrade(c.Ctx, Load(c.Ctx, "PlmProduct", c.Arg<long>(0)), c.Arg<long>(1), c.Arg<bool>(2)));
            // ProductInputEBom(产品 id, 快照 id（0 为空版本）, 顶层零件节点, 合并方式) -> 结果图
            Program.Reg(PRODUCT, "ProductInputEBom", c => InputEBom(c.Ctx, Load(c.Ctx, "PlmProduct", c.Arg<long>(0)), SnapshotService.Resolve(c.Ctx, c.Arg<long>(1)), c.Arg<List<BNode>>(2), c.Arg<int>(3), 0, false, false));
            // ProductInputEBomEx / ProductInputEBomPreview(产品 id, 顶层零件节点, 挂图纸, 合并方式, 借用方式) -> 结果图（导入到当前 BOM；预览不保存）
            foreach (var (method, preview) in new[] { ("ProductInputEBomEx", false), ("ProductInputEBomPreview", true) })
                Program.Reg(PRODUCT, method, c =>
                {
                    var product = Load(c.Ctx, "PlmProduct", c.Arg<long>(0));
                    return InputEBom(c.Ctx, product, SnapshotService.ViewOf(c.Ctx, product), c.Arg<List<BNode>>(1), c.Arg<int>(3), c.Arg<int>(4), c.Arg<bool>(2), preview);
                });
            // ProductClsGetSubProductClsAndProduct(产品大类 id，0 为顶层) -> 子大类（带子项数）与产品
            Program.Reg("PdmWebDRProductClsMgr", "ProductClsGetSubProductClsAndProduct", c => SubClsAndProduct(c.Ctx, c.Arg<long>(0)));

            // 文件夹 BOM 版本
            // FolderGetAllSnapshot(文件夹) / FolderGetCurSnapshot(文件夹) -> 快照列表 / 当前快照或 null
            Program.Reg(FOLDER, "FolderGetAllSnapshot", c => { var f = c.Arg<BObj>(0) ?? throw new PdmException("文件夹为空"); return SnapshotService.All(c.Ctx, Load(c.Ctx, "PdmFolder", f.id), 1); });
            Program.Reg(FOLDER, "FolderGetCurSnapshot", c => { var f = c.Arg<BObj>(0) ?? throw new PdmException("文件夹为空"); return SnapshotService.Current(c.Ctx, Load(c.Ctx, "PdmFolder", f.id), 1); });
            // FolderSetCurrentSnapshot(文件夹 id, 快照 id)
            Program.Reg(FOLDER, "FolderSetCurrentSnapshot", c => { SnapshotService.SetCurrent(c.Ctx, Load(c.Ctx, "PdmFolder", c.Arg<long>(0)), c.Arg<long>(1)); return null; });
            // FolderUpgradeBOM(文件夹 id, 从哪个版本（0 为空版本）) -> 新的当前版本
            Program.Reg(FOLDER, "FolderUpgradeBOM", c => SnapshotService.Upgrade(c.Ctx, Load(c.Ctx, "PdmFolder", c.Arg<long>(0)), c.Arg<long>(1), true));
            // FolderDeleteBOM(文件夹 id, 快照 id)
            Program.Reg(FOLDER, "FolderDeleteBOM", c => { SnapshotService.Remove(c.Ctx, Load(c.Ctx, "PdmFolder", c.Arg<long>(0)), c.Arg<long>(1)); return null; });
            // FolderInputEBom(文件夹 id, 快照 id（0 为空版本）, 顶层零件节点, 合并方式) -> 结果图
            Program.Reg(FOLDER, "FolderInputEBom", c => InputEBom(c.Ctx, Load(c.Ctx, "PdmFolder", c.Arg<long>(0)), SnapshotService.Resolve(c.Ctx, c.Arg<long>(1)), c.Arg<List<BNode>>(2), c.Arg<int>(3), 0, false, false));
        }
    }
}
