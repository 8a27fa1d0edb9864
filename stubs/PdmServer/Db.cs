// Stand-in server (replaces the PDM application server): database creation, schema from the meta model, SQL Server helpers, seed data.
using System.Security.Cryptography;
using Npgsql;

namespace PdmServer
{
    public static class Db
    {
        /// <summary>库不存在就建（连 postgres 库），再建表、补列、建 SQL Server 风格的函数与运算符，最后种子数据。</summary>
        public static NpgsqlDataSource Open(string connStr, string dbName, Meta meta)
        {
            var csb = new NpgsqlConnectionStringBuilder(connStr);
            if (!string.IsNullOrEmpty(dbName)) csb.Database = dbName;
            string db = csb.Database;
            var admin = new NpgsqlConnectionStringBuilder(csb.ConnectionString) { Database = "postgres", Pooling = false };
            using (var conn = new NpgsqlConnection(admin.ConnectionString))
            {
                conn.Open();
                using var cmd = new NpgsqlCommand("select 1 from pg_database where datname = @n", conn);
                cmd.Parameters.AddWithValue("n", db);
                if (cmd.ExecuteScalar() == null)
                {
                    // 库名只能作标识符拼进语句：加引号并转义
                    using var create = new NpgsqlCommand("create database \"" + db.Replace("\"", "\"\"") + "\"", conn);
                    create.ExecuteNonQuery();
                }
            }
            var ds = NpgsqlDataSource.Create(csb.ConnectionString);
            using (var conn = ds.OpenConnection())
            {
                using var tx = conn.BeginTransaction();
                // 防止两个服务同时建同一个库的表
                Exec(conn, tx, "select pg_advisory_xact_lock(5180)");
                CreateSchema(conn, tx, meta);
                tx.Commit();
            }
            using (var ctx = new Ctx(ds, meta, "system"))
            {
                Seed(ctx);
                // 各 *Service 的默认数据：static void Seed(Ctx)
                foreach (var t in typeof(Db).Assembly.GetTypes().Where(t => t.Name.EndsWith("Service")))
                    t.GetMethod("Seed", new[] { typeof(Ctx) })?.Invoke(null, new object[] { ctx });
                ctx.Commit();
            }
            return ds;
        }

        static void Exec(NpgsqlConnection conn, NpgsqlTransaction tx, string sql)
        {
            using var cmd = new NpgsqlCommand(sql, conn, tx);
            cmd.ExecuteNonQuery();
        }

        static void CreateSchema(NpgsqlConnection conn, NpgsqlTransaction tx, Meta meta)
        {
            Exec(conn, tx, "create sequence if not exists pdm_objid_seq start 1000");
            foreach (var c in meta.Classes.Values.Where(o => !o.Abstract))
            {
                Exec(conn, tx, $"create table if not exists {c.Table} (objid bigint primary key, extprops jsonb)");
                foreach (var p in c.Props)
                    Exec(conn, tx, $"alter table {c.Table} add column if not exists {p.Column} {p.SqlType}");
            }
            foreach (var r in meta.Relations.Values)
            {
                Exec(conn, tx, $"create table if not exists {r.Table} (objid bigint primary key, a_objid bigint not null, b_objid bigint not null, extprops jsonb)");
                foreach (var p in r.Props)
                    Exec(conn, tx, $"alter table {r.Table} add column if not exists {p.Column} {p.SqlType}");
                Exec(conn, tx, $"create index if not exists {r.Table}_a on {r.Table} (a_objid)");
                Exec(conn, tx, $"create index if not exists {r.Table}_b on {r.Table} (b_objid)");
            }
            foreach (var t in meta.Tables)
            {
                Exec(conn, tx, $"create table if not exists {t.Name} ({string.Join(", ", t.Columns.Select(p => p.Column + " " + p.SqlType))})");
                foreach (var p in t.Columns)
                    Exec(conn, tx, $"alter table {t.Name} add column if not exists {p.Column} {p.SqlType}");
            }
            // SQL Server 写法：'a'+name 的字符串拼接、ISNULL、GETDATE、LEN
            Exec(conn, tx, "do $$ begin if not exists (select 1 from pg_operator where oprname = '+' and oprleft = 'text'::regtype and oprright = 'text'::regtype) then " +
                           "create operator + (leftarg = text, rightarg = text, function = textcat); end if; end $$");
            Exec(conn, tx, "create or replace function isnull(anyelement, anyelement) returns anyelement language sql immutable as 'select coalesce($1, $2)'");
            Exec(conn, tx, "create or replace function isnull(text, text) returns text language sql immutable as 'select coalesce($1, $2)'");
            Exec(conn, tx, "create or replace function getdate() returns timestamp language sql stable as 'select localtimestamp'");
            Exec(conn, tx, "create or replace function len(text) returns integer language sql immutable as 'select length(rtrim($1))'");
        }

        /// <summary>密码存哈希：pbkdf2$次数$盐$值</summary>
        public static string HashPassword(string pwd)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(16);
            byte[] hash = Rfc2898DeriveBytes.Pbkdf2(pwd ?? "", salt, 10000, HashAlgorithmName.SHA256, 32);
            return "pbkdf2$10000$" + Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(hash);
        }

        public static bool CheckPassword(string pwd, string stored)
        {
            var parts = (stored ?? "").Split('$');
            if (parts.Length != 4 || parts[0] != "pbkdf2") return false;
            byte[] salt = Convert.FromBase64String(parts[2]), want = Convert.FromBase64String(parts[3]);
            byte[] got = Rfc2898DeriveBytes.Pbkdf2(pwd ?? "", salt, int.Parse(parts[1]), HashAlgorithmName.SHA256, want.Length);
            return CryptographicOperations.FixedTimeEquals(got, want);
        }

        /// <summary>种子：管理员 admin/admin、系统管理员角色及其授权功能（对象全部权限、角色授权）。</summary>
        static void Seed(Ctx ctx)
        {
            var admin = ctx.Query("SysPerson", new List<BFilter> { new BFilter { propName = "name", propValue = "admin", op = "EQ" } }, null).FirstOrDefault();
            if (admin == null)
            {
                var p = new BObj(0, "SysPerson");
                p.Set("name", "admin"); p.Set("staffno", "admin"); p.Set("password", HashPassword("admin")); p.Set("State", "0");
                admin = ctx.Insert(p, false);
            }
            var role = ctx.Query("SysRole", new List<BFilter> { new BFilter { propName = "name", propValue = "系统管理员", op = "EQ" } }, null).FirstOrDefault();
            if (role == null)
            {
                var r = new BObj(0, "SysRole");
                r.Set("name", "系统管理员"); r.Set("description", "系统管理员角色");
                role = ctx.Insert(r, false);
                var rp = ctx.Meta.Relation("SysRolePerson");
                ctx.InsertLink(rp, role.id, admin.id, null);
                var rr = ctx.Meta.Relation("SysRoleRights");
                foreach (string module in new[] { "AuthoriseAllObjsRights", "AuthoriseRoleRights" })
                {
                    var f = new BObj(0, "SysRightsFunction");
                    f.Set("name", module); f.Set("AppDomain", "Sys"); f.Set("ModuleName", module); f.Set("EnableFlag", "1");
                    f = ctx.Insert(f, false);
                    ctx.InsertLink(rr, role.id, f.id, null);
                }
            }
        }
    }
}
