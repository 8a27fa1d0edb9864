// Stand-in server (replaces the PDM application server's configuration module): WebObjectUICfgMgr, WebObjectPropCfgMgr, WebAssemblyConfigMgr, PdmWebCommonModuleMgr, PdmWebESignatureMgr, and the default configuration seed.
using System.Globalization;
using Newtonsoft.Json;

namespace PdmServer
{
    public static class ConfigService
    {
        // "保存到初始化"的出厂配置（服务器配置文件）；没有时用 ConfigDefaults
        const string FactoryUI = "PDM/FactorySetting/ObjectUICfg.json", FactoryProp = "PDM/FactorySetting/ObjectPropCfg.json", FactoryFileType = "PDM/FactorySetting/FileTypeCfg.json";
        static readonly string[] s_sysProps = { "creator", "creationdate", "lastmodifier", "lastmodifydate" };

        static List<BObj> All(Ctx ctx, string cls) => ctx.Query(cls, null, null);

        /// <summary>InnerName 含 "pdm_"（不分大小写）的行：初始化只动这些，用户自建的其他行保留</summary>
        static List<BObj> PdmRows(Ctx ctx, string cls) =>
            ctx.Query(cls, new List<BFilter> { new BFilter { propName = "InnerName", propValue = "pdm_", op = "CONTAINS" } }, null);

        /// <summary>行 -> 只含业务属性的新对象（去掉 id 与系统属性）</summary>
        static BObj Copy(BObj o)
        {
            var n = new BObj(0, o.type);
            foreach (var kv in o.properties ?? new Dictionary<string, string>())
                if (!kv.Key.StartsWith("*") && !s_sysProps.Contains(kv.Key, StringComparer.OrdinalIgnoreCase)) n.Set(kv.Key, kv.Value);
            return n;
        }

        static void SaveFactory(Ctx ctx, string path, IEnumerable<BObj> rows) =>
            CommonService.ConfigSave(ctx, path, JsonConvert.SerializeObject(rows.Select(o => Copy(o).properties)));

        static List<BObj> Factory(Ctx ctx, string path, string cls, Func<List<BObj>> builtIn)
        {
            string json = CommonService.ConfigGet(ctx, path);
            if (string.IsNullOrWhiteSpace(json)) return builtIn();
            return JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(json).Select(p =>
            {
                var o = new BObj(0, cls);
                foreach (var kv in p) o.Set(kv.Key, kv.Value);
                return o;
            }).ToList();
        }

        /// <summary>删掉 pdm_ 行，按出厂配置重建</summary>
        static int ResetPdmRows(Ctx ctx, string cls, string factoryPath, Func<List<BObj>> builtIn)
        {
            foreach (var o in PdmRows(ctx, cls)) ctx.Delete(cls, o.id);
            var rows = Factory(ctx, factoryPath, cls, builtIn);
            foreach (var o in rows) ctx.Insert(o, false);
            return rows.Count;
        }

        // ---------------- 文件类型 ----------------

        static string Exts(BObj fileType) => fileType.Get("FileExt") ?? "";

        /// <summary>
        /// 文件类型恢复为出厂配置：同名(Name)的行原地更新（id 不变，挂在它上面的提取规则仍有效），缺的新建，多余的删除；
        /// 指向已删文件类型的提取规则一并删除。
        /// </summary>
        static void FileTypeSoftInit(Ctx ctx)
        {
            var want = Factory(ctx, FactoryFileType, "SysFileTypeCfg", ConfigDefaults.FileTypes);
            var have = All(ctx, "SysFileTypeCfg");
            var used = new HashSet<long>();
            foreach (var w in want)
            {
                var old = have.FirstOrDefault(h => !used.Contains(h.id) && string.Equals(h.Get("Name"), w.Get("Name"), StringComparison.OrdinalIgnoreCase));
                if (old == null) { used.Add(ctx.Insert(w, false).id); continue; }
                used.Add(old.id);
                var upd = new BObj(old.id, "SysFileTypeCfg");
                foreach (var kv in w.properties) upd.Set(kv.Key, kv.Value);
                ctx.Update(upd);
            }
            foreach (var h in have.Where(h => !used.Contains(h.id))) ctx.Delete("SysFileTypeCfg", h.id);
            foreach (var e in All(ctx, "SysFileExtractCfg"))
                if (!long.TryParse(e.Get("FileTypeCfg_OBJID"), out long tid) || !used.Contains(tid)) ctx.Delete("SysFileExtractCfg", e.id);
        }

        /// <summary>给出的文件类型表存为出厂配置（每行要有名称与扩展名）</summary>
        static void FileTypeSaveInit(Ctx ctx, List<BObj> list)
        {
            if (list == null || list.Count == 0) throw new PdmException("没有要保存的文件类型");
            foreach (var o in list)
            {
                if (string.IsNullOrWhiteSpace(o.Get("Name")) || string.IsNullOrWhiteSpace(o.Get("FileExt")))
                    throw new PdmException("文件类型的名称与文件后缀不能为空");
                o.type = "SysFileTypeCfg";
            }
            SaveFactory(ctx, FactoryFileType, list);
        }

        /// <summary>按扩展名把默认提取规则挂到对应的文件类型上</summary>
        static void SeedExtractRules(Ctx ctx)
        {
            var types = All(ctx, "SysFileTypeCfg");
            foreach (var kv in ConfigDefaults.ExtractRules())
            {
                var t = types.FirstOrDefault(o => Exts(o).Split(';').Any(x => x.Trim().Equals(kv.Key, StringComparison.OrdinalIgnoreCase)));
                if (t == null) continue;
                foreach (var r in kv.Value)
                {
                    r.Set("FileTypeCfg_OBJID", t.id.ToString(CultureInfo.InvariantCulture));
                    ctx.Insert(r, false);
                }
            }
        }

        // ---------------- 程序集 ----------------

        /// <summary>程序集配置恢复为默认：删掉全部 SysAssemblyConfig（及指向它们的 SysMultiRelationConfig 行）后重建</summary>
        static void AssemblyConfigInit(Ctx ctx)
        {
            var old = All(ctx, "SysAssemblyConfig");
            var ids = new HashSet<string>(old.Select(o => o.id.ToString(CultureInfo.InvariantCulture)));
            foreach (var m in All(ctx, "SysMultiRelationConfig"))
                if (string.Equals(m.Get("b_type"), "SysAssemblyConfig", StringComparison.OrdinalIgnoreCase) && ids.Contains(m.Get("b_objid") ?? ""))
                    ctx.Delete("SysMultiRelationConfig", m.id);
            foreach (var o in old) ctx.Delete("SysAssemblyConfig", o.id);
            foreach (var o in ConfigDefaults.Assemblies()) ctx.Insert(o, false);
        }

        // ---------------- 插件 ----------------

        static int[] Ver(string v)
        {
            var p = (v ?? "").Split('.');
            return new[] { p.Length > 0 && int.TryParse(p[0], out int a) ? a : 0, p.Length > 1 && int.TryParse(p[1], out int b) ? b : 0 };
        }

        static BObj FindAddin(Ctx ctx, string app, string name) => ctx.Query("SysAddin", new List<BFilter>
        {
            new BFilter { propName = "app", propValue = app, op = "EQ" },
            new BFilter { propName = "name", propValue = name, op = "EQ" },
        }, null).FirstOrDefault();

        /// <summary>新建插件版本：插件不存在时建立，存在时版本号必须更新；返回保存后的插件行</summary>
        static BObj AddinCreate(Ctx ctx, Dictionary<string, object> addin)
        {
            string S(string k) => addin != null && addin.TryGetValue(k, out object v) ? Convert.ToString(v, CultureInfo.InvariantCulture) ?? "" : "";
            string name = S("Name"), app = S("App"), ver = S("VersionNo"), desc = S("Description");
            if (string.IsNullOrWhiteSpace(name)) throw new PdmException("插件名称为空");
            if (!System.Text.RegularExpressions.Regex.IsMatch(ver, "^[0-9]+\\.[0-9]+$")) throw new PdmException("版本号格式不正确：" + ver);
            if (string.IsNullOrWhiteSpace(app)) app = "PDM";
            var old = FindAddin(ctx, app, name);
            if (old != null)
            {
                int[] a = Ver(old.Get("VersionNo")), b = Ver(ver);
                if (b[0] < a[0] || (b[0] == a[0] && b[1] <= a[1]))
                    throw new PdmException($"版本号需要比当前版本号[{old.Get("VersionNo")}]新，才可以创建！");
            }
            var o = new BObj(old?.id ?? 0, "SysAddin");
            o.Set("name", name); o.Set("app", app); o.Set("VersionNo", ver); o.Set("Description", desc);
            return old == null ? ctx.Insert(o, false) : ctx.Update(o);
        }

        /// <summary>删除插件记录及其在服务器上的文件（位置 ..\AddinInstall\{app}\{name}\... 的 SysFile）</summary>
        static void AddinDelete(Ctx ctx, string name, string app)
        {
            if (string.IsNullOrWhiteSpace(name)) return;
            if (string.IsNullOrWhiteSpace(app)) app = "PDM";
            var o = FindAddin(ctx, app, name);
            if (o != null) ctx.Delete("SysAddin", o.id);
            string prefix = CommonService.NormPath($"../AddinInstall/{app}/{name}") + "/";
            foreach (var f in ctx.Query("SysFile", new List<BFilter> { new BFilter { propName = "path", propValue = prefix, op = "STARTWITH" } }, null))
                ctx.Delete("SysFile", f.id);
        }

        // ---------------- 电子签名 ----------------

        /// <summary>
        /// 文档（版本或迭代）的签名记录：记在该对象上的，以及它的版本/迭代上的；每条带签名人的签名内容、字体与签名图片（SysPerson）
        /// </summary>
        static List<BObj> SignatureRead(Ctx ctx, long id, string type)
        {
            if (id == 0 || string.IsNullOrEmpty(type)) return new List<BObj>();
            var keys = new List<(long id, string type)> { (id, type) };
            foreach (var rel in ctx.Meta.Relations.Values.Where(r => r.Name.EndsWith("RevItr", StringComparison.OrdinalIgnoreCase)))
            {
                if (ctx.Meta.IsA(type, rel.ClassA)) keys.AddRange(ctx.LinksOf(rel, id, true, null).Select(l => (l.objIdB, rel.ClassB)));
                if (ctx.Meta.IsA(type, rel.ClassB)) keys.AddRange(ctx.LinksOf(rel, id, false, null).Select(l => (l.objIdA, rel.ClassA)));
            }
            var res = new List<BObj>();
            foreach (var (kid, ktype) in keys.Distinct())
                res.AddRange(ctx.Query("SysESignature", new List<BFilter>
                {
                    new BFilter { propName = "DocObjId", propValue = kid.ToString(CultureInfo.InvariantCulture), op = "EQ" },
                    new BFilter { propName = "DocObjType", propValue = ktype, op = "EQ" },
                }, new List<BOrder> { new BOrder { propName = "indexno" } }));
            var persons = ctx.LoadMany("SysPerson", res.Select(r => long.TryParse(r.Get("SignPersonId"), out long p) ? p : 0).Where(p => p != 0)).ToDictionary(p => p.id);
            foreach (var r in res)
            {
                if (!long.TryParse(r.Get("SignPersonId"), out long pid) || !persons.TryGetValue(pid, out var p)) continue;
                if (string.IsNullOrEmpty(r.Get("SignPerson"))) r.Set("SignPerson", p.Get("name"));
                foreach (var k in new[] { "signContent", "font", "signPicture", "staffno" }) r.Set(k, p.Get(k) ?? "");
            }
            return res;
        }

        public static void Register()
        {
            // ObjectUICfgInit() -> 重建的行数；ObjectUICfgUpdateFactorySetting() -> 保存的行数；ObjectUICfgDelete([SysObjectUICfg...])
            Program.Reg("WebObjectUICfgMgr", "ObjectUICfgInit", c => ResetPdmRows(c.Ctx, "SysObjectUICfg", FactoryUI, ConfigDefaults.ObjectUI));
            Program.Reg("WebObjectUICfgMgr", "ObjectUICfgUpdateFactorySetting", c => { var r = PdmRows(c.Ctx, "SysObjectUICfg"); SaveFactory(c.Ctx, FactoryUI, r); return r.Count; });
            Program.Reg("WebObjectUICfgMgr", "ObjectUICfgDelete", c =>
            {
                foreach (var o in c.Arg<List<BObj>>(0) ?? new List<BObj>())
                    if (o.id != 0 && c.Ctx.Exists("SysObjectUICfg", o.id)) c.Ctx.Delete("SysObjectUICfg", o.id);
                return null;
            });
            // ObjectPropCfgInit() / ObjectPropCfgUpdateFactorySetting()
            Program.Reg("WebObjectPropCfgMgr", "ObjectPropCfgInit", c => ResetPdmRows(c.Ctx, "SysObjectPropCfg", FactoryProp, ConfigDefaults.ObjectProp));
            Program.Reg("WebObjectPropCfgMgr", "ObjectPropCfgUpdateFactorySetting", c => { var r = PdmRows(c.Ctx, "SysObjectPropCfg"); SaveFactory(c.Ctx, FactoryProp, r); return r.Count; });
            // AssemblyConfigInit()
            Program.Reg("WebAssemblyConfigMgr", "AssemblyConfigInit", c => { AssemblyConfigInit(c.Ctx); return null; });
            // FileTypeSoftInit() / FileTypeSaveInit([SysFileTypeCfg...]) / AddinCreate({Name, App, VersionNo, Description}) -> SysAddin / AddinDelete(name, app)
            Program.Reg("PdmWebCommonModuleMgr", "FileTypeSoftInit", c => { FileTypeSoftInit(c.Ctx); return null; });
            Program.Reg("PdmWebCommonModuleMgr", "FileTypeSaveInit", c => { FileTypeSaveInit(c.Ctx, c.Arg<List<BObj>>(0)); return null; });
            Program.Reg("PdmWebCommonModuleMgr", "AddinCreate", c => AddinCreate(c.Ctx, c.Arg<Dictionary<string, object>>(0)));
            Program.Reg("PdmWebCommonModuleMgr", "AddinDelete", c => { AddinDelete(c.Ctx, c.Str(0), c.Str(1)); return null; });
            // SignatureRead(id, type) -> [SysESignature + 签名人的 signContent/font/signPicture/staffno]
            Program.Reg("PdmWebESignatureMgr", "SignatureRead", c => SignatureRead(c.Ctx, c.Arg<long>(0), c.Str(1)));
        }

        /// <summary>空库的默认配置：对象界面、属性面板、文件类型及提取规则、程序集、服务器配置文件（已有的不动）</summary>
        public static void Seed(Ctx ctx)
        {
            if (PdmRows(ctx, "SysObjectUICfg").Count == 0) foreach (var o in ConfigDefaults.ObjectUI()) ctx.Insert(o, false);
            if (PdmRows(ctx, "SysObjectPropCfg").Count == 0) foreach (var o in ConfigDefaults.ObjectProp()) ctx.Insert(o, false);
            if (All(ctx, "SysFileTypeCfg").Count == 0) foreach (var o in ConfigDefaults.FileTypes()) ctx.Insert(o, false);
            if (All(ctx, "SysFileExtractCfg").Count == 0) SeedExtractRules(ctx);
            if (All(ctx, "SysAssemblyConfig").Count == 0) foreach (var o in ConfigDefaults.Assemblies()) ctx.Insert(o, false);
            foreach (var kv in ConfigDefaults.ConfigFiles())
                if (CommonService.FindConfig(ctx, kv.Key) == null) CommonService.ConfigSave(ctx, kv.Key, kv.Value);
        }
    }
}
