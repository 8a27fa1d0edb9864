// Stand-in server (replaces the PDM application server): WebExecuteSqlMgr.ExecuteSql runs the client's SQL Server-style SQL on PostgreSQL.
using System.Collections.Concurrent;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using Npgsql.Schema;

namespace PdmServer
{
    public static class ExecuteSqlService
    {
        static readonly ConcurrentDictionary<uint, string> s_tableNames = new ConcurrentDictionary<uint, string>();

        /// <summary>SQL Server 写法的小改写：[标识符] -> 标识符；SELECT TOP n ... -> ... LIMIT n。字符串字面量内不动。</summary>
        public static string Rewrite(string sql)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char ch = sql[i];
                if (ch == '\'')
                {
                    int j = i + 1;
                    while (j < sql.Length)
                    {
                        if (sql[j] == '\'' && j + 1 < sql.Length && sql[j + 1] == '\'') { j += 2; continue; }
                        if (sql[j] == '\'') break;
                        j++;
                    }
                    sb.Append(sql, i, Math.Min(j + 1, sql.Length) - i);
                    i = j;
                    continue;
                }
                // Only a bracketed name made of word or CJK characters loses its brackets. SQL
                // Server also accepts spaces and other characters inside brackets, and such names
                // keep their brackets here instead of becoming double-quoted PostgreSQL names.
                if (ch == '[')
                {
                    int j = sql.IndexOf(']', i + 1);
                    if (j > i && Regex.IsMatch(sql.Substring(i + 1, j - i - 1), @"^[\w\u4e00-\u9fa5]+$"))
                    {
                        sb.Append(sql, i + 1, j - i - 1);
                        i = j;
                        continue;
                    }
                }
                // SQL Server 的 LIKE 默认不分大小写
                if ((ch == 'l' || ch == 'L') && i + 4 <= sql.Length && string.Compare(sql, i, "like", 0, 4, StringComparison.OrdinalIgnoreCase) == 0
                    && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]) && sql[i - 1] != '_') && (i + 4 == sql.Length || !char.IsLetterOrDigit(sql[i + 4]) && sql[i + 4] != '_'))
                {
                    sb.Append("ilike");
                    i += 3;
                    continue;
                }
                sb.Append(ch);
            }
            string s = sb.ToString();
            // Only a TOP right after the leading SELECT becomes LIMIT. SQL Server also accepts TOP
            // in subqueries and TOP with PERCENT or WITH TIES, which this rewrite does not turn
            // into a PostgreSQL form.
            var top = Regex.Match(s, @"^\s*select\s+(distinct\s+)?top\s*\(?\s*(\d+)\s*\)?\s+", RegexOptions.IgnoreCase);
            if (top.Success)
                s = "select " + top.Groups[1].Value + s.Substring(top.Length).TrimEnd().TrimEnd(';') + " limit " + top.Groups[2].Value;
            return s;
        }

        /// <summary>PostgreSQL 给无名列起的名字（?column?、count、sum ...）在 SQL Server 里是空名：SQL 里该名字只以函数调用出现时视为无名</summary>
        static string ColumnName(string name, string sql)
        {
            if (name == "?column?") return "";
            bool asCall = Regex.IsMatch(sql, @"\b" + Regex.Escape(name) + @"\s*\(", RegexOptions.IgnoreCase);
            bool asName = Regex.IsMatch(sql, @"\b" + Regex.Escape(name) + @"\b(?!\s*\()", RegexOptions.IgnoreCase);
            return asCall && !asName ? "" : name;
        }

        static string TableName(Ctx ctx, uint oid)
        {
            if (oid == 0) return null;
            return s_tableNames.GetOrAdd(oid, o =>
            {
                using var cmd = ctx.Cmd("select relname from pg_class where oid = @o");
                cmd.Parameters.AddWithValue("o", NpgsqlTypes.NpgsqlDbType.Oid, o);
                return cmd.ExecuteScalar() as string;
            });
        }

        static string SingleClass(Ctx ctx, string sql)
        {
            var classes = Regex.Matches(sql, @"\b(?:from|join)\s+([A-Za-z_]\w*)", RegexOptions.IgnoreCase)
                .Select(m => ctx.Meta.ClassOfTable(m.Groups[1].Value)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            return classes.Count == 1 ? classes[0] : null;
        }

        /// <summary>执行 SQL，每行一个对象：列 -> 属性；objid 列 -> id，其所在表 -> 类型</summary>
        public static List<BObj> Execute(Ctx ctx, string sql)
        {
            if (string.IsNullOrWhiteSpace(sql)) throw new PdmException("SQL 语句为空");
            string pg = Rewrite(sql);
            var rows = new List<BObj>();
            using var cmd = ctx.Cmd(pg);
            using (var r = cmd.ExecuteReader())
            {
                do
                {
                    if (r.FieldCount == 0) continue;
                    var cols = r.GetColumnSchema();
                    var names = cols.Select(c => ColumnName(c.ColumnName, pg)).ToList();
                    int idCol = names.FindIndex(n => n.Equals("objid", StringComparison.OrdinalIgnoreCase));
                    uint oid = idCol >= 0 ? ((NpgsqlDbColumn)cols[idCol]).TableOID : 0;
                    var pending = new List<BObj>();
                    while (r.Read())
                    {
                        var o = new BObj(0, null);
                        for (int i = 0; i < r.FieldCount; i++)
                        {
                            if (o.properties.ContainsKey(names[i])) continue;
                            if (names[i] == "extprops")
                            {
                                // 元模型外的属性存在 extprops 里：并入行的属性
                                if (!r.IsDBNull(i))
                                    foreach (var kv in Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(r.GetValue(i).ToString()))
                                        o.properties.TryAdd(kv.Key, kv.Value);
                                continue;
                            }
                            o.properties[names[i]] = Ctx.FromDb(r.GetValue(i));
                        }
                        if (idCol >= 0 && long.TryParse(o.properties[names[idCol]], out long id)) o.id = id;
                        pending.Add(o);
                    }
                    rows.AddRange(pending);
                    if (oid != 0) pending.ForEach(o => o.type = "#" + oid);
                    // UNION 等集合运算的列不带来源表：FROM/JOIN 只引用一个类的表时，行是该类的对象
                    else if (idCol >= 0) pending.ForEach(o => o.type = SingleClass(ctx, pg));
                } while (r.NextResult());
            }
            // 读完结果后再查表名（同一连接不能并行两个读取器）
            foreach (var o in rows.Where(o => o.type != null && o.type.StartsWith("#")))
                o.type = ctx.Meta.ClassOfTable(TableName(ctx, uint.Parse(o.type.Substring(1))) ?? "") ?? "";
            foreach (var o in rows) o.type ??= "";
            return rows;
        }

        public static void Register()
        {
            // ExecuteSql(db, sql) -> 行对象列表（db 为应用名，如 "PDM"；只有一个库）
            Program.Reg("WebExecuteSqlMgr", "ExecuteSql", c => Execute(c.Ctx, c.Str(1)));
        }
    }
}
