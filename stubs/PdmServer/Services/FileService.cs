// Stand-in server (replaces the PDM application server's file store): WebFileUpDownMgr — files kept by md5 in the database (SysFile rows point at them), chunked upload and download.
using System.Security.Cryptography;
using Npgsql;
using NpgsqlTypes;

namespace PdmServer
{
    public static class FileService
    {
        const string SERVICE = "WebFileUpDownMgr";

        /// <summary>文件内容表（按 md5 存一份）与上传中的分块暂存表</summary>
        public static void Seed(Ctx ctx)
        {
            foreach (string sql in new[]
            {
                "select pg_advisory_xact_lock(5181)",
                "create table if not exists pdm_filestore (md5 text primary key, filesize bigint not null, content bytea not null)",
                "create table if not exists pdm_fileupload (md5 text primary key, content bytea not null)",
            })
            {
                using var cmd = ctx.Cmd(sql);
                cmd.ExecuteNonQuery();
            }
        }

        public static string NormMd5(string md5) => (md5 ?? "").Trim().ToLowerInvariant();

        /// <summary>服务器上的位置（如 ..\AddinInstall\App\插件\Logo.png）统一成斜杠分隔</summary>
        static string NormLocation(string loc) => CommonService.NormPath(loc);

        static bool HasContent(Ctx ctx, string md5)
        {
            using var cmd = ctx.Cmd("select 1 from pdm_filestore where md5 = @m");
            cmd.Parameters.AddWithValue("m", md5);
            return cmd.ExecuteScalar() != null;
        }

        /// <summary>该 md5 的文件对象（不属于某个位置的优先）；没有时为 null</summary>
        public static BObj ByMd5(Ctx ctx, string md5)
        {
            md5 = NormMd5(md5);
            if (md5.Length == 0) return null;
            var lst = ctx.Query("SysFile", new List<BFilter> { new BFilter { propName = "md5", propValue = md5, op = "EQ" } }, null);
            return lst.FirstOrDefault(o => string.IsNullOrEmpty(o.Get("path"))) ?? lst.FirstOrDefault();
        }

        static BObj ByLocation(Ctx ctx, string location) =>
            ctx.Query("SysFile", new List<BFilter> { new BFilter { propName = "path", propValue = NormLocation(location), op = "EQ" } }, null).FirstOrDefault();

        /// <summary>接收一块：offset 为 0 时重新开始，否则必须接在已收到的内容之后；返回已收到的字节数</summary>
        static long UploadChunk(Ctx ctx, string md5, long offset, string base64)
        {
            md5 = NormMd5(md5);
            if (md5.Length == 0) throw new PdmException("上传文件缺少 md5");
            byte[] data = Convert.FromBase64String(base64 ?? "");
            if (offset == 0)
            {
                using var del = ctx.Cmd("delete from pdm_fileupload where md5 = @m");
                del.Parameters.AddWithValue("m", md5);
                del.ExecuteNonQuery();
                using var ins = ctx.Cmd("insert into pdm_fileupload (md5, content) values (@m, @c)");
                ins.Parameters.AddWithValue("m", md5);
                ins.Parameters.Add(new NpgsqlParameter("c", NpgsqlDbType.Bytea) { Value = data });
                ins.ExecuteNonQuery();
                return data.Length;
            }
            using (var len = ctx.Cmd("select length(content) from pdm_fileupload where md5 = @m"))
            {
                len.Parameters.AddWithValue("m", md5);
                object got = len.ExecuteScalar();
                if (got == null || Convert.ToInt64(got) != offset) throw new PdmException($"上传数据不连续：已收到 {got ?? 0} 字节，本块从 {offset} 开始");
            }
            using var app = ctx.Cmd("update pdm_fileupload set content = content || @c where md5 = @m");
            app.Parameters.AddWithValue("m", md5);
            app.Parameters.Add(new NpgsqlParameter("c", NpgsqlDbType.Bytea) { Value = data });
            app.ExecuteNonQuery();
            return offset + data.Length;
        }

        /// <summary>上传结束：校验 md5 与大小后入库，返回文件对象（location 不空时是该位置的文件对象，否则按 md5 共用一个）</summary>
        public static BObj UploadFinish(Ctx ctx, string md5, string name, long size, string location)
        {
            md5 = NormMd5(md5);
            if (!HasContent(ctx, md5))
            {
                byte[] content;
                using (var get = ctx.Cmd("select content from pdm_fileupload where md5 = @m"))
                {
                    get.Parameters.AddWithValue("m", md5);
                    content = get.ExecuteScalar() as byte[] ?? throw new PdmException($"文件内容未上传：{name}");
                }
                string real = Convert.ToHexString(MD5.HashData(content)).ToLowerInvariant();
                if (real != md5 || content.LongLength != size) throw new PdmException($"文件上传不完整：{name}（md5 {real}，{content.LongLength} 字节）");
                using var ins = ctx.Cmd("insert into pdm_filestore (md5, filesize, content) values (@m, @s, @c)");
                ins.Parameters.AddWithValue("m", md5);
                ins.Parameters.AddWithValue("s", size);
                ins.Parameters.Add(new NpgsqlParameter("c", NpgsqlDbType.Bytea) { Value = content });
                ins.ExecuteNonQuery();
            }
            using (var del = ctx.Cmd("delete from pdm_fileupload where md5 = @m"))
            {
                del.Parameters.AddWithValue("m", md5);
                del.ExecuteNonQuery();
            }
            var old = string.IsNullOrEmpty(location) ? ByMd5(ctx, md5) : ByLocation(ctx, location);
            var f = new BObj(old?.id ?? 0, "SysFile");
            f.Set("name", Path.GetFileName((name ?? "").Replace('\\', '/')));
            f.Set("md5", md5);
            f.Set("filesize", size.ToString());
            f.Set("Ext", Path.GetExtension(f.Get("name")).TrimStart('.'));
            if (!string.IsNullOrEmpty(location)) f.Set("path", NormLocation(location));
            // 按 md5 共用的文件对象已有时原样返回
            if (old != null && string.IsNullOrEmpty(location)) return old;
            return old != null ? ctx.Update(f) : ctx.Insert(f, false);
        }

        /// <summary>下载一块（base64）；超出文件末尾时为 ""</summary>
        static string DownloadChunk(Ctx ctx, long fileId, long offset, int count)
        {
            var f = ctx.Load("SysFile", fileId) ?? throw new PdmException($"文件对象不存在：SysFile[{fileId}]");
            using var cmd = ctx.Cmd("select substring(content from @o for @n) from pdm_filestore where md5 = @m");
            cmd.Parameters.AddWithValue("o", (int)(offset + 1));
            cmd.Parameters.AddWithValue("n", Math.Max(1, Math.Min(count, 4 << 20)));
            cmd.Parameters.AddWithValue("m", NormMd5(f.Get("md5")));
            var data = cmd.ExecuteScalar() as byte[] ?? throw new PdmException($"服务器上没有该文件的内容：{f.Get("name")}（md5 {f.Get("md5")}）");
            return Convert.ToBase64String(data);
        }

        public static void Register()
        {
            // FileExists(md5) -> 内容是否已在服务器上（是则客户端不再传内容，直接 UploadFinish）
            Program.Reg(SERVICE, "FileExists", c => HasContent(c.Ctx, NormMd5(c.Str(0))));
            // UploadChunk(md5, offset, base64) -> 已收到的字节数
            Program.Reg(SERVICE, "UploadChunk", c => UploadChunk(c.Ctx, c.Str(0), c.Arg<long>(1), c.Str(2)));
            // UploadFinish(md5, name, size, location) -> SysFile
            Program.Reg(SERVICE, "UploadFinish", c => UploadFinish(c.Ctx, c.Str(0), c.Str(1), c.Arg<long>(2), c.Str(3)));
            // DownloadChunk(sysFileId, offset, count) -> base64
            Program.Reg(SERVICE, "DownloadChunk", c => DownloadChunk(c.Ctx, c.Arg<long>(0), c.Arg<long>(1), c.Arg<int>(2)));
            // FileGetByLocation(location) -> 该位置的 SysFile 或 null
            Program.Reg(SERVICE, "FileGetByLocation", c => ByLocation(c.Ctx, c.Str(0)));
        }
    }
}
