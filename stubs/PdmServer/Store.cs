// Stand-in server (replaces the PDM application server): objects and links in PostgreSQL (one transaction per call).
using System.Globalization;
using Newtonsoft.Json;
using Npgsql;
using NpgsqlTypes;

namespace PdmServer
{
    /// <summary>一次调用的上下文：连接、事务、元模型、当前用户。标识符只取自元模型，值一律用参数。</summary>
    public class Ctx : IDisposable
    {
        public readonly NpgsqlConnection Conn;
        public readonly NpgsqlTransaction Tx;
        public readonly Meta Meta;
        public readonly string UserName;

        public Ctx(NpgsqlDataSource ds, Meta meta, string userName)
        {
            Conn = ds.OpenConnection();
            Tx = Conn.BeginTransaction();
            Meta = meta;
            UserName = userName;
        }

        public void Commit() => Tx.Commit();
        public void Dispose() { Tx.Dispose(); Conn.Dispose(); }

        public static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        public NpgsqlCommand Cmd(string sql)
        {
            return new NpgsqlCommand(sql, Conn, Tx);
        }

        /// <summary>加一个参数，返回参数名</summary>
        public static string Param(NpgsqlCommand cmd, object value)
        {
            string name = "p" + cmd.Parameters.Count;
            cmd.Parameters.Add(new NpgsqlParameter(name, value ?? DBNull.Value));
            return "@" + name;
        }

        public long NewId()
        {
            using var cmd = Cmd("select nextval('pdm_objid_seq')");
            return (long)cmd.ExecuteScalar();
        }

        /// <summary>属性值（字符串）转成列类型的值</summary>
        public static object ToDb(MetaProp p, string v)
        {
            if (v == null) return DBNull.Value;
            switch (p.Type)
            {
                case "int":
                case "long":
                    if (string.IsNullOrWhiteSpace(v)) return DBNull.Value;
                    if (v.Equals("true", StringComparison.OrdinalIgnoreCase) || v.Equals("yes", StringComparison.OrdinalIgnoreCase)) v = "1";
                    if (v.Equals("false", StringComparison.OrdinalIgnoreCase) || v.Equals("no", StringComparison.OrdinalIgnoreCase)) v = "0";
                    if (!decimal.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal d)) throw new PdmException($"属性 {p.Name} 的值不是数字：{v}");
                    return p.Type == "int" ? (object)(int)d : (long)d;
                case "double":
                    if (string.IsNullOrWhiteSpace(v)) return DBNull.Value;
                    if (!double.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out double x)) throw new PdmException($"属性 {p.Name} 的值不是数字：{v}");
                    return x;
                default:
                    return v;
            }
        }

        public static string FromDb(object v)
        {
            switch (v)
            {
                case null: case DBNull: return null;
                case DateTime dt: return dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case double d: return d.ToString(CultureInfo.InvariantCulture);
                case float f: return f.ToString(CultureInfo.InvariantCulture);
                case decimal m: return m.ToString(CultureInfo.InvariantCulture);
                case bool b: return b ? "1" : "0";
                case IFormattable fm: return fm.ToString(null, CultureInfo.InvariantCulture);
                default: return v.ToString();
            }
        }

        /// <summary>把属性拆成元模型的列与 extprops（以 * 开头的是客户端临时属性，不存）</summary>
        static void SplitProps(List<MetaProp> metaProps, Dictionary<string, string> props, out List<(MetaProp, string)> cols, out Dictionary<string, string> ext)
        {
            cols = new List<(MetaProp, string)>();
            ext = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (props == null) return;
            foreach (var kv in props)
            {
                if (string.IsNullOrEmpty(kv.Key) || kv.Key.StartsWith("*")) continue;
                var mp = metaProps.FirstOrDefault(p => p.Name.Equals(kv.Key, StringComparison.OrdinalIgnoreCase));
                // 人员密码只存哈希
                if (mp != null && mp.Name == "password" && !string.IsNullOrEmpty(kv.Value) && !kv.Value.StartsWith("pbkdf2$")) cols.Add((mp, Db.HashPassword(kv.Value)));
                else if (mp != null) cols.Add((mp, kv.Value));
                else if (!kv.Key.Equals("objid", StringComparison.OrdinalIgnoreCase) && !kv.Key.Equals("extprops", StringComparison.OrdinalIgnoreCase)) ext[kv.Key] = kv.Value;
            }
        }

        static void ReadProps(NpgsqlDataReader r, List<MetaProp> metaProps, Dictionary<string, string> props, params string[] skip)
        {
            for (int i = 0; i < r.FieldCount; i++)
            {
                string col = r.GetName(i);
                if (skip.Contains(col)) continue;
                object v = r.GetValue(i);
                if (v is DBNull) continue;
                if (col == "extprops")
                {
                    var ext = JsonConvert.DeserializeObject<Dictionary<string, string>>(r.GetString(i));
                    foreach (var kv in ext) if (!props.ContainsKey(kv.Key)) props[kv.Key] = kv.Value;
                    continue;
                }
                var mp = metaProps.FirstOrDefault(p => p.Column == col);
                props[mp?.Name ?? col] = FromDb(v);
            }
        }

        // ---------------- 对象 ----------------

        public List<BObj> SelectObjs(MetaCls c, string where, Action<NpgsqlCommand> addParams, string orderBy = null)
        {
            var lst = new List<BObj>();
            using var cmd = Cmd($"select * from {c.Table}" + (where == null ? "" : " where " + where) + " order by " + (orderBy ?? "objid"));
            addParams?.Invoke(cmd);
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                var o = new BObj(r.GetInt64(r.GetOrdinal("objid")), c.Name);
                ReadProps(r, c.Props, o.properties, "objid");
                lst.Add(o);
            }
            return lst;
        }

        public BObj Load(string type, long id)
        {
            var c = Meta.Class(type);
            foreach (var cc in c.Abstract ? Meta.ConcreteOf(type).ToList() : new List<MetaCls> { c })
            {
                var o = SelectObjs(cc, "objid = @id", cmd => cmd.Parameters.AddWithValue("id", id)).FirstOrDefault();
                if (o != null) return o;
            }
            return null;
        }

        public List<BObj> LoadMany(string type, IEnumerable<long> ids)
        {
            var arr = ids.Distinct().ToArray();
            if (arr.Length == 0) return new List<BObj>();
            return Meta.ConcreteOf(type).SelectMany(c => SelectObjs(c, "objid = any(@ids)", cmd => cmd.Parameters.AddWithValue("ids", arr))).ToList();
        }

        public bool Exists(string type, long id) => id != 0 && Load(type, id) != null;

        /// <summary>新建对象；keepId 时沿用给出的 id（id 不为 0 且库中没有）</summary>
        public BObj Insert(BObj o, bool keepId)
        {
            var c = Meta.ConcreteClass(o.type);
            long id = keepId && o.id != 0 && !Exists(c.Name, o.id) ? o.id : NewId();
            SplitProps(c.Props, o.properties, out var cols, out var ext);
            if (c.Prop("creator") != null && !cols.Any(x => x.Item1.Name == "creator")) cols.Add((c.Prop("creator"), UserName));
            if (c.Prop("creationdate") != null && !cols.Any(x => x.Item1.Name == "creationdate")) cols.Add((c.Prop("creationdate"), Now()));
            using var cmd = Cmd("");
            var names = new List<string> { "objid", "extprops" };
            var vals = new List<string> { Param(cmd, id), Param(cmd, JsonConvert.SerializeObject(ext)) };
            cmd.Parameters[1].NpgsqlDbType = NpgsqlDbType.Jsonb;
            foreach (var (p, v) in cols) { names.Add(p.Column); vals.Add(Param(cmd, ToDb(p, v))); }
            cmd.CommandText = $"insert into {c.Table} ({string.Join(", ", names)}) values ({string.Join(", ", vals)})";
            cmd.ExecuteNonQuery();
            return Load(c.Name, id);
        }

        /// <summary>更新对象：只写给出的属性</summary>
        public BObj Update(BObj o)
        {
            var c = Meta.ConcreteClass(o.type);
            if (!Exists(c.Name, o.id)) throw new PdmException($"对象不存在：{c.Display}[{o.id}]");
            SplitProps(c.Props, o.properties, out var cols, out var ext);
            if (c.Prop("lastmodifier") != null) { cols.RemoveAll(x => x.Item1.Name == "lastmodifier"); cols.Add((c.Prop("lastmodifier"), UserName)); }
            if (c.Prop("lastmodifydate") != null) { cols.RemoveAll(x => x.Item1.Name == "lastmodifydate"); cols.Add((c.Prop("lastmodifydate"), Now())); }
            using var cmd = Cmd("");
            var sets = cols.Select(x => $"{x.Item1.Column} = {Param(cmd, ToDb(x.Item1, x.Item2))}").ToList();
            string pExt = Param(cmd, JsonConvert.SerializeObject(ext));
            cmd.Parameters[cmd.Parameters.Count - 1].NpgsqlDbType = NpgsqlDbType.Jsonb;
            sets.Add($"extprops = coalesce(extprops, '{{}}'::jsonb) || {pExt}");
            cmd.CommandText = $"update {c.Table} set {string.Join(", ", sets)} where objid = {Param(cmd, o.id)}";
            cmd.ExecuteNonQuery();
            return Load(c.Name, o.id);
        }

        /// <summary>删除对象及其全部关系</summary>
        public void Delete(string type, long id)
        {
            var c = Meta.ConcreteClass(type);
            foreach (var r in Meta.Relations.Values)
            {
                if (Meta.IsA(c.Name, r.ClassA)) Exec($"delete from {r.Table} where a_objid = @id", id);
                if (Meta.IsA(c.Name, r.ClassB)) Exec($"delete from {r.Table} where b_objid = @id", id);
            }
            Exec($"delete from {c.Table} where objid = @id", id);
        }

        int Exec(string sql, long id)
        {
            using var cmd = Cmd(sql);
            cmd.Parameters.AddWithValue("id", id);
            return cmd.ExecuteNonQuery();
        }

        /// <summary>按条件、排序查一个类（抽象类查其全部子类）</summary>
        public List<BObj> Query(string type, List<BFilter> filters, List<BOrder> orders, long[] onlyIds = null)
        {
            var res = new List<BObj>();
            foreach (var c in Meta.ConcreteOf(Meta.Class(type).Name))
            {
                using var probe = Cmd("");
                string where = FilterOps.ToSql(c.Props, filters, probe);
                if (onlyIds != null) where = $"objid = any({Param(probe, onlyIds)})" + (where == null ? "" : $" and ({where})");
                string order = FilterOps.OrderSql(c.Props, orders);
                res.AddRange(SelectObjs(c, where, cmd => { foreach (NpgsqlParameter p in probe.Parameters) cmd.Parameters.Add(p.Clone()); }, order));
            }
            return res;
        }

        // ---------------- 关系 ----------------

        BLink ReadLink(MetaRel rel, NpgsqlDataReader r)
        {
            var l = new BLink
            {
                lId = r.GetInt64(r.GetOrdinal("objid")), lType = rel.Name,
                objIdA = r.GetInt64(r.GetOrdinal("a_objid")), objIdB = r.GetInt64(r.GetOrdinal("b_objid")),
            };
            ReadProps(r, rel.Props, l.properties, "objid", "a_objid", "b_objid");
            l.aClassType = rel.ClassA;
            l.bClassType = rel.ClassB;
            return l;
        }

        public List<BLink> SelectLinks(MetaRel rel, string where, Action<NpgsqlCommand> addParams, string orderBy = null)
        {
            var lst = new List<BLink>();
            using var cmd = Cmd($"select * from {rel.Table}" + (where == null ? "" : " where " + where) + " order by " + (orderBy ?? "objid"));
            addParams?.Invoke(cmd);
            using var r = cmd.ExecuteReader();
            while (r.Read()) lst.Add(ReadLink(rel, r));
            // 端点的实际类型（A/B 端的类可能是抽象类）
            foreach (var l in lst)
            {
                if (Meta.Class(rel.ClassA).Abstract) l.aClassType = Load(rel.ClassA, l.objIdA)?.type ?? rel.ClassA;
                if (Meta.Class(rel.ClassB).Abstract) l.bClassType = Load(rel.ClassB, l.objIdB)?.type ?? rel.ClassB;
            }
            return lst;
        }

        public BLink LoadLink(MetaRel rel, long lId) => SelectLinks(rel, "objid = @id", c => c.Parameters.AddWithValue("id", lId)).FirstOrDefault();

        public BLink InsertLink(MetaRel rel, long a, long b, Dictionary<string, string> props)
        {
            long id = NewId();
            SplitProps(rel.Props, props, out var cols, out var ext);
            if (!cols.Any(x => x.Item1.Name == "creator")) cols.Add((rel.Prop("creator"), UserName));
            if (!cols.Any(x => x.Item1.Name == "creationdate")) cols.Add((rel.Prop("creationdate"), Now()));
            using var cmd = Cmd("");
            var names = new List<string> { "objid", "a_objid", "b_objid", "extprops" };
            var vals = new List<string> { Param(cmd, id), Param(cmd, a), Param(cmd, b), Param(cmd, JsonConvert.SerializeObject(ext)) };
            cmd.Parameters[3].NpgsqlDbType = NpgsqlDbType.Jsonb;
            foreach (var (p, v) in cols) { names.Add(p.Column); vals.Add(Param(cmd, ToDb(p, v))); }
            cmd.CommandText = $"insert into {rel.Table} ({string.Join(", ", names)}) values ({string.Join(", ", vals)})";
            cmd.ExecuteNonQuery();
            return LoadLink(rel, id);
        }

        public BLink UpdateLink(MetaRel rel, long lId, Dictionary<string, string> props)
        {
            if (LoadLink(rel, lId) == null) throw new PdmException($"关系不存在：{rel.Display}[{lId}]");
            SplitProps(rel.Props, props, out var cols, out var ext);
            using var cmd = Cmd("");
            var sets = cols.Select(x => $"{x.Item1.Column} = {Param(cmd, ToDb(x.Item1, x.Item2))}").ToList();
            string pExt = Param(cmd, JsonConvert.SerializeObject(ext));
            cmd.Parameters[cmd.Parameters.Count - 1].NpgsqlDbType = NpgsqlDbType.Jsonb;
            sets.Add($"extprops = coalesce(extprops, '{{}}'::jsonb) || {pExt}");
            cmd.CommandText = $"update {rel.Table} set {string.Join(", ", sets)} where objid = {Param(cmd, lId)}";
            cmd.ExecuteNonQuery();
            return LoadLink(rel, lId);
        }

        public void DeleteLink(MetaRel rel, long lId) => Exec($"delete from {rel.Table} where objid = @id", lId);

        public void DeleteLinks(MetaRel rel, long a, long b)
        {
            using var cmd = Cmd($"delete from {rel.Table} where a_objid = @a and b_objid = @b");
            cmd.Parameters.AddWithValue("a", a);
            cmd.Parameters.AddWithValue("b", b);
            cmd.ExecuteNonQuery();
        }

        /// <summary>快照条件：snapshot 为 null 时不限；id 为 0 时取不属于任何快照的关系；否则取该快照的关系</summary>
        static string SnapshotWhere(MetaRel rel, BObj snapshot, NpgsqlCommand cmd)
        {
            if (!rel.Snapshot || snapshot == null) return "";
            if (snapshot.id == 0) return " and coalesce(snapshotid, 0) = 0";
            return " and snapshotid = " + Param(cmd, snapshot.id);
        }

        /// <summary>从对象的一端查关系：fromA = 对象在 A 端（返回到 B 端的关系）</summary>
        public List<BLink> LinksOf(MetaRel rel, long id, bool fromA, BObj snapshot)
        {
            using var probe = Cmd("");
            string cond = (fromA ? "a_objid = " : "b_objid = ") + Param(probe, id) + SnapshotWhere(rel, snapshot, probe);
            return SelectLinks(rel, cond, cmd => { foreach (NpgsqlParameter p in probe.Parameters) cmd.Parameters.Add(p.Clone()); },
                               rel.Prop("indexno") != null ? "indexno, objid" : null);
        }

        /// <summary>某类中没有作为 B 端出现在该关系里的对象（从 id 为 0 的虚根展开时的顶层对象）</summary>
        public List<BObj> TopObjects(MetaRel rel, BObj snapshot)
        {
            var res = new List<BObj>();
            foreach (var c in Meta.ConcreteOf(rel.ClassB))
            {
                using var probe = Cmd("");
                string where = $"objid not in (select b_objid from {rel.Table} where true{SnapshotWhere(rel, snapshot, probe)})";
                res.AddRange(SelectObjs(c, where, cmd => { foreach (NpgsqlParameter p in probe.Parameters) cmd.Parameters.Add(p.Clone()); }));
            }
            return res;
        }
    }
}
