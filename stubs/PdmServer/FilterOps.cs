// Stand-in server (replaces the PDM application server): query conditions (BritezaFilterItem) and orders turned into parameterised SQL.
using Npgsql;

namespace PdmServer
{
    public static class FilterOps
    {
        /// <summary>条件运算符：客户端枚举 emCONDITIONOP 的各种写法（名称或数值）-> 规范名</summary>
        static readonly Dictionary<string, string> s_names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["EQ"] = "EQ", ["EQUAL"] = "EQ", ["等于"] = "EQ", ["EQUTO"] = "EQ",
            ["NE"] = "NE", ["NOTEQUAL"] = "NE", ["NOTEQUTO"] = "NE", ["不等于"] = "NE",
            ["GT"] = "GT", ["MORETHAN"] = "GT", ["大于"] = "GT",
            ["GE"] = "GE", ["EQUORMORETHAN"] = "GE", ["大于等于"] = "GE",
            ["LT"] = "LT", ["LESSTHAN"] = "LT", ["小于"] = "LT",
            ["LE"] = "LE", ["EQUORLESSTHAN"] = "LE", ["小于等于"] = "LE",
            ["CONTAINS"] = "CONTAINS", ["LIKE"] = "CONTAINS", ["包含"] = "CONTAINS",
            ["NOTCONTAINS"] = "NOTCONTAINS", ["NOTLIKE"] = "NOTCONTAINS", ["不包含"] = "NOTCONTAINS",
            ["STARTWITH"] = "STARTWITH", ["开头包含"] = "STARTWITH",
            ["ENDWITH"] = "ENDWITH", ["结尾包含"] = "ENDWITH",
            ["BETWEEN"] = "BETWEEN", ["区间"] = "BETWEEN",
            ["IN"] = "IN", ["NOTIN"] = "NOTIN",
            ["ISNULL"] = "ISNULL", ["ISNOTNULL"] = "ISNOTNULL",
        };

        /// <summary>emCONDITIONOP 的数值（与客户端枚举一致）</summary>
        public static readonly string[] s_byValue = { "EQ", "NE", "GT", "LT", "GE", "LE", "BETWEEN", "CONTAINS", "NOTCONTAINS", "STARTWITH", "ENDWITH", "IN" };

        public static string Normalize(string op)
        {
            if (int.TryParse(op, out int n)) return n >= 0 && n < s_byValue.Length ? s_byValue[n] : throw new PdmException("不支持的查询条件运算符：" + op);
            if (s_names.TryGetValue(op.Trim(), out string v)) return v;
            throw new PdmException("不支持的查询条件运算符：" + op);
        }

        /// <summary>emCONDITIONLOGIC：AND/与 = 0，OR/或 = 1</summary>
        public static bool IsOr(string logic) => logic == "1" || logic.Equals("OR", StringComparison.OrdinalIgnoreCase) || logic == "或";

        /// <summary>属性 -> 列表达式；元模型外的属性取 extprops</summary>
        static string ColumnOf(List<MetaProp> props, string propName, NpgsqlCommand cmd, out MetaProp mp)
        {
            mp = null;
            if (propName.Equals("id", StringComparison.OrdinalIgnoreCase) || propName.Equals("objid", StringComparison.OrdinalIgnoreCase))
            {
                mp = new MetaProp { Name = "objid", Type = "long" };
                return "objid";
            }
            mp = props.FirstOrDefault(p => p.Name.Equals(propName, StringComparison.OrdinalIgnoreCase));
            if (mp != null) return mp.Column;
            return "(extprops->>" + Ctx.Param(cmd, propName) + ")";
        }

        static string One(List<MetaProp> props, BFilter f, NpgsqlCommand cmd)
        {
            string col = ColumnOf(props, f.propName, cmd, out MetaProp mp);
            bool num = mp != null && mp.Type != "text";
            string V(string v) => num ? Ctx.Param(cmd, Ctx.ToDb(mp, v)) : Ctx.Param(cmd, v ?? "");
            string T = num ? col : $"coalesce({col}, '')";
            string Like(string pattern) => Ctx.Param(cmd, pattern);
            string esc = (f.propValue ?? "").Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
            switch (f.op)
            {
                case "EQ": return num ? $"{col} = {V(f.propValue)}" : $"lower({T}) = lower({V(f.propValue)})";
                case "NE": return num ? $"{col} is distinct from {V(f.propValue)}" : $"lower({T}) <> lower({V(f.propValue)})";
                case "GT": return $"{T} > {V(f.propValue)}";
                case "GE": return $"{T} >= {V(f.propValue)}";
                case "LT": return $"{T} < {V(f.propValue)}";
                case "LE": return $"{T} <= {V(f.propValue)}";
                case "CONTAINS": return $"{col}::text ilike {Like("%" + esc + "%")}";
                case "NOTCONTAINS": return $"coalesce({col}::text, '') not ilike {Like("%" + esc + "%")}";
                case "STARTWITH": return $"{col}::text ilike {Like(esc + "%")}";
                case "ENDWITH": return $"{col}::text ilike {Like("%" + esc)}";
                case "BETWEEN": return $"{T} between {V(f.propValue)} and {V(f.propValue2)}";
                case "IN":
                case "NOTIN":
                    var items = (f.propValue ?? "").Split(new[] { ',', ';', '，', '；' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToList();
                    if (items.Count == 0) return f.op == "IN" ? "false" : "true";
                    string list = string.Join(", ", items.Select(V));
                    return f.op == "IN" ? $"{col} in ({list})" : $"({col} is null or {col} not in ({list}))";
                case "ISNULL": return num ? $"{col} is null" : $"coalesce({col}, '') = ''";
                case "ISNOTNULL": return num ? $"{col} is not null" : $"coalesce({col}, '') <> ''";
            }
            throw new PdmException("不支持的查询条件运算符：" + f.op);
        }

        /// <summary>条件按顺序用各自的 AND/OR 连接；无条件时返回 null</summary>
        public static string ToSql(List<MetaProp> props, List<BFilter> filters, NpgsqlCommand cmd)
        {
            if (filters == null || filters.Count == 0) return null;
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < filters.Count; i++)
            {
                if (i > 0) sb.Append(filters[i].or ? " or " : " and ");
                sb.Append('(').Append(One(props, filters[i], cmd)).Append(')');
            }
            return sb.ToString();
        }

        public static string OrderSql(List<MetaProp> props, List<BOrder> orders)
        {
            if (orders == null || orders.Count == 0) return null;
            var parts = new List<string>();
            foreach (var o in orders)
            {
                var mp = props.FirstOrDefault(p => p.Name.Equals(o.propName, StringComparison.OrdinalIgnoreCase));
                string col = o.propName.Equals("id", StringComparison.OrdinalIgnoreCase) || o.propName.Equals("objid", StringComparison.OrdinalIgnoreCase) ? "objid" : mp?.Column;
                if (col == null) throw new PdmException("排序属性未定义：" + o.propName);
                parts.Add(col + (o.desc ? " desc" : ""));
            }
            parts.Add("objid");
            return string.Join(", ", parts);
        }
    }
}
