// Stand-in server (replaces the PDM application server's rights module): WebRightsFunctionMgr — rights catalog, object participants, role rights, CheckRight/CheckFunction.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace PdmServer
{
    /// <summary>
    /// 权限：
    /// - 角色权限：SysRole -SysRoleRights-> SysRightsFunction{AppDomain, ModuleName, FunctionSetName, FunctionName, ClassName, EnableFlag}；
    /// - 对象权限：对象的参与者 SysObjMgr{MgrOBJID, MgrOBJCLASSTYPE, RoleID, PersonID, ValidStartDate, ValidEndDate}（参与者拥有全部权限），
    ///   非参与者可用的功能 SysNonObjMgr{MgrOBJID, MgrOBJCLASSTYPE, ClassName, FunctionSetName, FunctionName, ModuleName, EnableFlag}；
    /// - 判定：持有 Sys/AuthoriseAllObjsRights 的角色成员（管理员）一律允许；对象、父对象、到根的路径上最近一个设了对象权限的对象决定对象权限；
    ///   路径上都没有设对象权限时按角色权限（类 + 功能）判定。
    /// </summary>
    public static class RightsService
    {
        /// <summary>权限目录中的一个功能集：app、module(domain)、功能集名、显示名、适用的类、功能(名, 显示名)</summary>
        class FuncSet
        {
            public string App, Module, Name, Display;
            public List<string> Classes = new List<string>();
            public List<(string name, string display)> Functions = new List<(string, string)>();
        }

        class ModuleRight
        {
            public string App, Module, Display;
        }

        static List<FuncSet> s_funcSets;
        static List<ModuleRight> s_moduleRights;

        /// <summary>从程序目录下的 MetaModel*.json 读权限目录（functionSets、moduleRights）</summary>
        static void LoadCatalog()
        {
            if (s_funcSets != null) return;
            var sets = new List<FuncSet>();
            var mods = new List<ModuleRight>();
            foreach (var f in Directory.GetFiles(AppContext.BaseDirectory, "MetaModel*.json").OrderBy(f => f, StringComparer.Ordinal))
            {
                var root = JObject.Parse(File.ReadAllText(f));
                foreach (JObject s in root["functionSets"] as JArray ?? new JArray())
                    sets.Add(new FuncSet
                    {
                        App = (string)s["app"], Module = (string)s["module"], Name = (string)s["name"], Display = (string)s["display"] ?? (string)s["name"],
                        Classes = s["classes"]?.ToObject<List<string>>() ?? new List<string>(),
                        Functions = (s["functions"] as JArray ?? new JArray()).OfType<JArray>().Select(a => ((string)a[0], a.Count > 1 ? (string)a[1] : (string)a[0])).ToList(),
                    });
                foreach (JObject m in root["moduleRights"] as JArray ?? new JArray())
                    mods.Add(new ModuleRight { App = (string)m["app"], Module = (string)m["module"], Display = (string)m["display"] ?? (string)m["module"] });
            }
            s_moduleRights = mods;
            s_funcSets = sets;
        }

        static bool Eq(string a, string b) => string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);

        public static bool IsTrue(string v)
        {
            v = (v ?? "").Trim();
            if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d != 0;
            return Eq(v, "true") || Eq(v, "yes") || Eq(v, "y") || v == "是";
        }

        /// <summary>MetaClass.functionSets：[{internalName, displayName, functionSet:[{internalName, displayName}]}]</summary>
        public static List<object> FunctionSetsOf(string cls)
        {
            LoadCatalog();
            return s_funcSets.Where(s => s.Classes.Any(c => Eq(c, cls))).Select(s => (object)new
            {
                internalName = s.Name, displayName = s.Display,
                functionSet = s.Functions.Select(fn => new { internalName = fn.name, displayName = fn.display }).ToList(),
            }).ToList();
        }

        /// <summary>权限目录：每个(类, 功能集, 功能)一条 {app, class, domain, funcset, func}，另有不分类的模块权限 {app, domain}</summary>
        public static List<BObj> RightsClassList()
        {
            LoadCatalog();
            var lst = new List<BObj>();
            foreach (var m in s_moduleRights)
            {
                var o = new BObj(0, "*SysRightsClass");
                o.Set("app", m.App); o.Set("class", ""); o.Set("domain", m.Module); o.Set("funcset", ""); o.Set("func", ""); o.Set("name", m.Display);
                lst.Add(o);
            }
            foreach (var s in s_funcSets)
                foreach (var cls in s.Classes)
                    foreach (var fn in s.Functions)
                    {
                        var o = new BObj(0, "*SysRightsClass");
                        o.Set("app", s.App); o.Set("class", cls); o.Set("domain", s.Module); o.Set("funcset", s.Name); o.Set("func", fn.name); o.Set("name", fn.display);
                        lst.Add(o);
                    }
            return lst;
        }

        // ---------------- 当前用户的角色与角色权限 ----------------

        static List<long> RoleIdsOf(Ctx ctx, long personId)
        {
            var rel = ctx.Meta.Relation("SysRolePerson");
            return ctx.LinksOf(rel, personId, false, null).Select(l => l.objIdA).Distinct().ToList();
        }

        /// <summary>角色的权限行（含未启用的）</summary>
        static List<BObj> RightsOfRoles(Ctx ctx, IEnumerable<long> roleIds)
        {
            var rel = ctx.Meta.Relation("SysRoleRights");
            var ids = roleIds.SelectMany(r => ctx.LinksOf(rel, r, true, null)).Select(l => l.objIdB);
            return ctx.LoadMany("SysRightsFunction", ids);
        }

        static bool IsAdmin(List<BObj> enabledRights) =>
            enabledRights.Any(r => Eq(r.Get("AppDomain"), "Sys") && Eq(r.Get("ModuleName"), "AuthoriseAllObjsRights"));

        static List<BObj> EnabledRightsOf(Ctx ctx, BObj user) =>
            user == null ? new List<BObj>() : RightsOfRoles(ctx, RoleIdsOf(ctx, user.id)).Where(r => IsTrue(r.Get("EnableFlag"))).ToList();

        // ---------------- 对象权限 ----------------

        /// <summary>沿这些关系向上找父对象（路径没给时用）</summary>
        static readonly string[] s_parentRels =
        {
            "PdmDocumentRevItr", "PdmDrawingRevItr", "PdmCappDocumentRevItr", "Pdm3DDocumentRevItr",
            "PdmFolderDocument", "PdmFolderDrawing", "PdmFolderCappDocument", "PdmFolder3DDocument", "PdmFolderPart",
            "PdmFolderHierarchy", "PdmProductFolderLink", "PlmProductClassProduct", "PlmProductClassHierarchy",
        };

        static BObj ParentOf(Ctx ctx, BObj o)
        {
            foreach (var name in s_parentRels)
            {
                if (!ctx.Meta.Relations.TryGetValue(name, out var rel) || !ctx.Meta.IsA(o.type, rel.ClassB)) continue;
                var l = ctx.LinksOf(rel, o.id, false, null).FirstOrDefault();
                if (l == null) continue;
                var p = ctx.Load(rel.ClassA, l.objIdA);
                if (p != null) return p;
            }
            return null;
        }

        /// <summary>判定链：对象本身、父对象、路径（没有路径时由库中的包含关系逐级向上），去重、去掉未保存的</summary>
        static List<BObj> Chain(Ctx ctx, BObj obj, BObj parent, List<BObj> path)
        {
            var chain = new List<BObj>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            void Add(BObj o) { if (o != null && o.id != 0 && !string.IsNullOrEmpty(o.type) && seen.Add(o.type + ":" + o.id)) chain.Add(o); }
            Add(obj); Add(parent);
            if (path != null && path.Count > 0) { foreach (var p in path) Add(p); return chain; }
            var cur = chain.LastOrDefault();
            for (int depth = 0; cur != null && depth < 64; depth++)
            {
                var p = ParentOf(ctx, cur);
                if (p == null || seen.Contains(p.type + ":" + p.id)) break;
                Add(p);
                cur = p;
            }
            return chain;
        }

        static List<BObj> MgrRows(Ctx ctx, string cls, BObj o) => ctx.Query(cls, new List<BFilter>
        {
            new BFilter { propName = "MgrOBJID", propValue = o.id.ToString(CultureInfo.InvariantCulture), op = "EQ" },
            new BFilter { propName = "MgrOBJCLASSTYPE", propValue = o.type, op = "EQ" },
        }, null);

        static bool InValidDate(BObj mgr)
        {
            DateTime now = DateTime.Now;
            string s = mgr.Get("ValidStartDate"), e = mgr.Get("ValidEndDate");
            if (!string.IsNullOrWhiteSpace(s) && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out var ds) && now < ds) return false;
            if (!string.IsNullOrWhiteSpace(e) && DateTime.TryParse(e, CultureInfo.InvariantCulture, DateTimeStyles.None, out var de) && now > de) return false;
            return true;
        }

        /// <summary>用户是否为参与者：按人员（PersonID）或按角色（无 PersonID 时 RoleID），且在有效期内</summary>
        static bool IsParticipant(BObj mgr, BObj user, List<long> roleIds)
        {
            if (!InValidDate(mgr)) return false;
            string pid = mgr.Get("PersonID");
            if (!string.IsNullOrEmpty(pid)) return pid == user.id.ToString(CultureInfo.InvariantCulture);
            return long.TryParse(mgr.Get("RoleID"), out long rid) && roleIds.Contains(rid);
        }

        static string FuncDisplay(Ctx ctx, string cls, string funcSet, string func)
        {
            LoadCatalog();
            string clsName = string.IsNullOrEmpty(cls) ? "" : ctx.Meta.Classes.TryGetValue(cls, out var mc) ? mc.Display : cls;
            var fn = s_funcSets.Where(s => Eq(s.Name, funcSet)).SelectMany(s => s.Functions).FirstOrDefault(f => Eq(f.name, func));
            return clsName + (fn.display ?? func);
        }

        /// <summary>对象操作权限</summary>
        public static bool CheckRight(Ctx ctx, BObj user, string app, string module, string funcSet, string func, BObj obj, BObj parent, List<BObj> path, out string msg)
        {
            msg = "";
            if (user == null) { msg = "未登录"; return false; }
            if (obj == null || string.IsNullOrEmpty(obj.type)) throw new PdmException("权限校验的对象为空");
            var roleIds = RoleIdsOf(ctx, user.id);
            var rights = RightsOfRoles(ctx, roleIds).Where(r => IsTrue(r.Get("EnableFlag"))).ToList();
            if (IsAdmin(rights)) return true;
            foreach (var o in Chain(ctx, obj, parent, path))
            {
                var mgrs = MgrRows(ctx, "SysObjMgr", o);
                var nonMgrs = MgrRows(ctx, "SysNonObjMgr", o);
                if (mgrs.Count == 0 && nonMgrs.Count == 0) continue;
                // 最近一个设了对象权限的对象：参与者全部允许，非参与者只允许勾选的功能
                if (mgrs.Any(m => IsParticipant(m, user, roleIds))) return true;
                if (nonMgrs.Any(n => IsTrue(n.Get("EnableFlag")) && Eq(n.Get("ClassName"), obj.type) && Eq(n.Get("FunctionSetName"), funcSet)
                                     && Eq(n.Get("FunctionName"), func) && (string.IsNullOrEmpty(n.Get("ModuleName")) || Eq(n.Get("ModuleName"), module))))
                    return true;
                msg = $"您不是[{o.Get("name") ?? ctx.Load(o.type, o.id)?.Get("name") ?? o.type}]的参与者，没有[{FuncDisplay(ctx, obj.type, funcSet, func)}]权限";
                return false;
            }
            if (rights.Any(r => Eq(r.Get("AppDomain"), app) && Eq(r.Get("ModuleName"), module) && Eq(r.Get("FunctionSetName"), funcSet)
                                && Eq(r.Get("FunctionName"), func) && Eq(r.Get("ClassName"), obj.type)))
                return true;
            msg = $"您所在的角色没有[{FuncDisplay(ctx, obj.type, funcSet, func)}]权限";
            return false;
        }

        /// <summary>功能权限：角色权限中有该 app/模块（功能集、功能给出时也要相同）且启用</summary>
        public static bool CheckFunction(Ctx ctx, BObj user, string app, string module, string funcSet, string func, out string msg)
        {
            msg = "";
            if (user == null) { msg = "未登录"; return false; }
            var rights = EnabledRightsOf(ctx, user);
            if (IsAdmin(rights)) return true;
            if (rights.Any(r => Eq(r.Get("AppDomain"), app) && Eq(r.Get("ModuleName"), module)
                                && (string.IsNullOrEmpty(funcSet) || Eq(r.Get("FunctionSetName"), funcSet))
                                && (string.IsNullOrEmpty(func) || Eq(r.Get("FunctionName"), func))))
                return true;
            LoadCatalog();
            string display = s_moduleRights.FirstOrDefault(m => Eq(m.App, app) && Eq(m.Module, module))?.Display ?? (app + "/" + module);
            msg = $"您所在的角色没有[{display}]权限";
            return false;
        }

        /// <summary>对象的参与者整体替换为给出的列表（按 RoleID+PersonID 识别，已有的保留，列表外的删除）</summary>
        public static void RefreshObjMgr(Ctx ctx, BObj target, List<BObj> mgrs)
        {
            if (target == null || target.id == 0) throw new PdmException("设置参与者的对象为空");
            string Key(BObj m) => (m.Get("RoleID") ?? "") + "|" + (m.Get("PersonID") ?? "");
            var old = MgrRows(ctx, "SysObjMgr", target);
            var keep = new HashSet<string>((mgrs ?? new List<BObj>()).Select(Key));
            foreach (var o in old.Where(o => !keep.Contains(Key(o)))) ctx.Delete("SysObjMgr", o.id);
            var have = new HashSet<string>(old.Where(o => keep.Contains(Key(o))).Select(Key));
            foreach (var m in mgrs ?? new List<BObj>())
            {
                if (!have.Add(Key(m)))
                {
                    // 已有的参与者：有效期按给出的更新
                    var o = old.FirstOrDefault(x => Key(x) == Key(m));
                    if (o == null) continue;
                    var upd = new BObj(o.id, "SysObjMgr");
                    upd.Set("ValidStartDate", m.Get("ValidStartDate") ?? ""); upd.Set("ValidEndDate", m.Get("ValidEndDate") ?? "");
                    ctx.Update(upd);
                    continue;
                }
                var n = new BObj(0, "SysObjMgr");
                foreach (var kv in m.properties ?? new Dictionary<string, string>()) if (!kv.Key.StartsWith("*")) n.Set(kv.Key, kv.Value);
                n.Set("MgrOBJID", target.id.ToString(CultureInfo.InvariantCulture));
                n.Set("MgrOBJCLASSTYPE", target.type);
                if (string.IsNullOrEmpty(n.Get("name"))) n.Set("name", target.Get("name") ?? "");
                ctx.Insert(n, false);
            }
        }

        /// <summary>
        /// 整理角色的权限行：同一(应用, 模块, 功能集, 功能, 类)只留一行（启用优先，其次最新）；
        /// 模块级权限（无类）随该模块是否有启用的类权限而启用/停用。返回整理后的权限行。
        /// </summary>
        public static List<BObj> RefreshRoleRights(Ctx ctx, BObj role)
        {
            if (role == null || role.id == 0) throw new PdmException("角色为空");
            var rel = ctx.Meta.Relation("SysRoleRights");
            var rights = RightsOfRoles(ctx, new[] { role.id });
            string Key(BObj r) => string.Join("|", new[] { "AppDomain", "ModuleName", "FunctionSetName", "FunctionName", "ClassName" }.Select(p => (r.Get(p) ?? "").ToLowerInvariant()));
            foreach (var g in rights.GroupBy(Key).Where(g => g.Count() > 1))
            {
                var best = g.OrderByDescending(r => IsTrue(r.Get("EnableFlag"))).ThenByDescending(r => r.id).First();
                foreach (var r in g.Where(r => r.id != best.id)) { ctx.Delete("SysRightsFunction", r.id); rights.Remove(r); }
            }
            foreach (var mod in rights.Where(r => string.IsNullOrEmpty(r.Get("ClassName")) && !Eq(r.Get("AppDomain"), "Sys")).ToList())
            {
                var classRights = rights.Where(r => !string.IsNullOrEmpty(r.Get("ClassName")) && Eq(r.Get("AppDomain"), mod.Get("AppDomain")) && Eq(r.Get("ModuleName"), mod.Get("ModuleName"))).ToList();
                if (classRights.Count == 0) continue;
                bool enable = classRights.Any(r => IsTrue(r.Get("EnableFlag")));
                if (enable == IsTrue(mod.Get("EnableFlag"))) continue;
                var upd = new BObj(mod.id, "SysRightsFunction");
                upd.Set("EnableFlag", enable ? "1" : "0");
                rights[rights.IndexOf(mod)] = ctx.Update(upd);
            }
            return rights;
        }

        static BObj Me(Call c) => c.Session?.User;

        public static void Register()
        {
            // GetRightsClassList(role|null) -> 权限目录 [{app, class, domain, funcset, func, name}]（与角色无关）
            Program.Reg("WebRightsFunctionMgr", "GetRightsClassList", c => RightsClassList());
            // RefreshObjMgr(target, [SysObjMgr...]) -> 替换对象的参与者
            Program.Reg("WebRightsFunctionMgr", "RefreshObjMgr", c => { RefreshObjMgr(c.Ctx, c.Arg<BObj>(0), c.Arg<List<BObj>>(1)); return null; });
            // RefreshRoleRights(role) -> 整理后的角色权限行
            Program.Reg("WebRightsFunctionMgr", "RefreshRoleRights", c => RefreshRoleRights(c.Ctx, c.Arg<BObj>(0)));
            // CheckRight(app, module, funcSet, func, obj, parent, [path]) -> {result, message}
            Program.Reg("WebRightsFunctionMgr", "CheckRight", c =>
            {
                bool ok = CheckRight(c.Ctx, Me(c), c.Str(0), c.Str(1), c.Str(2), c.Str(3), c.Arg<BObj>(4), c.Arg<BObj>(5), c.Arg<List<BObj>>(6), out string msg);
                return new { result = ok, message = msg };
            });
            // CheckFunction(app, module, funcSet, func) -> {result, message}
            Program.Reg("WebRightsFunctionMgr", "CheckFunction", c =>
            {
                bool ok = CheckFunction(c.Ctx, Me(c), c.Str(0), c.Str(1), c.Str(2), c.Str(3), out string msg);
                return new { result = ok, message = msg };
            });
        }
    }
}
