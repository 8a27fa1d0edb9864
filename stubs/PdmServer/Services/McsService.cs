// Stand-in for the MCS coding system (an outside system): its codes (MCS_Code), match rules and code-query settings, served as McsWebCodeToolMgr.
using Newtonsoft.Json.Linq;

namespace PdmServer
{
    /// <summary>
    /// MCS 编码：MCS_Code{OBJID, name 编码, MDM_OBJID 主数据对象, CodeType_OBJID 编码类型}；
    /// 编码类型的主数据类取自配置 PDM/Integration/McsCodeTypeCfg.json（{"类型id"|"*": {"class": 类}}，客户端反写用同一份）。
    /// 匹配规则 MCS_CodeMatchRule{name, CodeType_OBJID（0 为任意类型）, CodeMapThirdProp 编码写入的属性, MatchProps "对象属性=主数据属性;..."}；
    /// 编码查询配置 MCS_CodeQueryCfg{name, CodeType_OBJID, RewriteProps "写入属性=编码属性;..."}。
    /// 编码对象：type "MCS_Code"，属性为主数据的属性加 britezaCode（编码）、MDM_OBJID、CodeType_OBJID。
    /// </summary>
    public static class McsService
    {
        const string CodeTypeCfgPath = "PDM/Integration/McsCodeTypeCfg.json";

        static List<BObj> Rows(Ctx ctx, string type, string sql, params (string, object)[] args)
        {
            var lst = new List<BObj>();
            using var cmd = ctx.Cmd(sql);
            foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                var o = new BObj(0, type);
                for (int i = 0; i < r.FieldCount; i++)
                {
                    string v = Ctx.FromDb(r.GetValue(i));
                    if (r.GetName(i) == "objid") o.id = v == null ? 0 : long.Parse(v);
                    else o.Set(r.GetName(i), v);
                }
                lst.Add(o);
            }
            return lst;
        }

        static BObj Named(BObj o, params string[] names)
        {
            // 列名是小写的：按表定义的写法给出属性名
            var res = new BObj(o.id, o.type);
            foreach (var n in names) res.Set(n, o.Get(n));
            return res;
        }

        /// <summary>"a=b;c=d" -> [(a,b),(c,d)]</summary>
        static List<(string left, string right)> Pairs(string s) =>
            (s ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                .Where(a => a[0].Trim().Length > 0).Select(a => (a[0].Trim(), (a.Length > 1 ? a[1] : a[0]).Trim())).ToList();

        /// <summary>编码类型的主数据类</summary>
        static string MasterClass(Ctx ctx, long codeType)
        {
            string text = CommonService.ConfigGet(ctx, CodeTypeCfgPath);
            var cfg = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
            string cls = (string)((cfg[codeType.ToString()] ?? cfg["*"]) as JObject)?["class"];
            if (string.IsNullOrEmpty(cls) || !ctx.Meta.Classes.ContainsKey(cls))
                throw new PdmException($"编码类型[{codeType}]没有配置主数据类（{CodeTypeCfgPath}）");
            return cls;
        }

        /// <summary>主数据对象的编码（codeType 为 0 时不限类型），每个编码带上主数据的属性</summary>
        static List<BObj> CodesOf(Ctx ctx, List<BObj> masters, long codeType)
        {
            if (masters.Count == 0) return new List<BObj>();
            var byId = masters.GroupBy(m => m.id).ToDictionary(g => g.Key, g => g.First());
            var codes = Rows(ctx, "MCS_Code", "select objid, name, mdm_objid, codetype_objid from mcs_code where mdm_objid = any(@ids) and (@t = 0 or codetype_objid = @t) order by name, objid",
                ("ids", byId.Keys.ToArray()), ("t", codeType));
            var res = new List<BObj>();
            foreach (var c in codes)
            {
                var o = new BObj(c.id, "MCS_Code");
                foreach (var kv in byId[long.Parse(c.Get("mdm_objid"))].properties) o.Set(kv.Key, kv.Value);
                o.Set("britezaCode", c.Get("name"));
                o.Set("MDM_OBJID", c.Get("mdm_objid"));
                o.Set("CodeType_OBJID", c.Get("codetype_objid"));
                res.Add(o);
            }
            return res;
        }

        static long TypeOf(BObj o) => long.TryParse(o?.Get("CodeType_OBJID"), out long t) ? t : 0;

        /// <summary>按规则匹配一个对象的编码：主数据中 MatchProps 各属性都与对象相同的，取其编码；对象的匹配属性有空值时不匹配</summary>
        public static List<BObj> MatchCodeSingle(Ctx ctx, BObj data, BObj rule)
        {
            if (data == null || rule == null) throw new PdmException("匹配的对象或规则为空");
            long codeType = TypeOf(rule);
            var pairs = Pairs(rule.Get("MatchProps"));
            if (pairs.Count == 0) pairs.Add(("name", "name"));
            var filters = new List<BFilter>();
            foreach (var (dataProp, masterProp) in pairs)
            {
                string v = data.Get(dataProp);
                if (string.IsNullOrEmpty(v)) return new List<BObj>();
                filters.Add(new BFilter { propName = masterProp, propValue = v, op = "EQ" });
            }
            return CodesOf(ctx, ctx.Query(MasterClass(ctx, codeType), filters, null), codeType);
        }

        /// <summary>某类型的编码，编码或主数据名称包含关键字的（关键字为空时全部）</summary>
        public static List<BObj> QueryCode(Ctx ctx, long codeType, string key)
        {
            var ids = Rows(ctx, "MCS_Code", "select objid, mdm_objid from mcs_code where (@t = 0 or codetype_objid = @t)", ("t", codeType))
                .Select(o => long.Parse(o.Get("mdm_objid"))).Distinct();
            var res = CodesOf(ctx, ctx.LoadMany(MasterClass(ctx, codeType), ids), codeType);
            if (string.IsNullOrEmpty(key)) return res;
            return res.Where(o => (o.Get("britezaCode") ?? "").Contains(key, StringComparison.OrdinalIgnoreCase)
                               || (o.Get("name") ?? "").Contains(key, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public static void Register()
        {
            // QueryCodeMatchRule() -> 匹配规则 [{name, CodeType_OBJID, CodeMapThirdProp, MatchProps}]
            Program.Reg("McsWebCodeToolMgr", "QueryCodeMatchRule", c =>
                Rows(c.Ctx, "MCS_CodeMatchRule", "select * from mcs_codematchrule order by objid")
                    .Select(o => Named(o, "name", "CodeType_OBJID", "CodeMapThirdProp", "MatchProps")).ToList());
            // MatchCodeSingle(obj, rule) -> 匹配到的编码对象（britezaCode 为编码）
            Program.Reg("McsWebCodeToolMgr", "MatchCodeSingle", c => MatchCodeSingle(c.Ctx, c.Arg<BObj>(0), c.Arg<BObj>(1)));
            // GetCodeQueryCfg(name) -> 编码查询配置 {name, CodeType_OBJID, RewriteProps}
            Program.Reg("McsWebCodeToolMgr", "GetCodeQueryCfg", c =>
                Rows(c.Ctx, "MCS_CodeQueryCfg", "select * from mcs_codequerycfg where name = @n order by objid", ("n", c.Str(0) ?? ""))
                    .Select(o => Named(o, "name", "CodeType_OBJID", "RewriteProps")).FirstOrDefault()
                ?? throw new PdmException($"MCS 没有编码查询配置：{c.Str(0)}"));
            // QueryCode(codeType, key) -> 编码对象
            Program.Reg("McsWebCodeToolMgr", "QueryCode", c => QueryCode(c.Ctx, c.Arg<long>(0), c.Str(1)));
        }

        /// <summary>默认规则：按名称匹配零件主数据，编码写入 britezaCode；"默认jrj编码匹配配置" 是客户端找不到规则时用的名称</summary>
        public static void Seed(Ctx ctx)
        {
            void Ins(string sql, params (string, object)[] args)
            {
                using var cmd = ctx.Cmd(sql);
                cmd.Parameters.AddWithValue("id", ctx.NewId());
                foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
                cmd.ExecuteNonQuery();
            }
            bool Empty(string table) { using var cmd = ctx.Cmd($"select count(*) from {table}"); return (long)cmd.ExecuteScalar() == 0; }
            if (Empty("mcs_codematchrule"))
                foreach (var name in new[] { "默认", "默认jrj编码匹配配置" })
                    Ins("insert into mcs_codematchrule (objid, name, codetype_objid, codemapthirdprop, matchprops) values (@id, @n, 0, 'britezaCode', 'name=name')", ("n", name));
            if (Empty("mcs_codequerycfg"))
                Ins("insert into mcs_codequerycfg (objid, name, codetype_objid, rewriteprops) values (@id, 'PartAddOrModify_SolidWorks', 0, @r)",
                    ("r", "britezaCode=britezaCode;name=name;Specification=Specification;material=material"));
        }
    }
}
