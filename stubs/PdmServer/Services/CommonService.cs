// Stand-in server (replaces the PDM application server): WebCommonMgr (server-side config files, match rules).
using System.Text.RegularExpressions;

namespace PdmServer
{
    public static class CommonService
    {
        /// <summary>配置文件路径统一：反斜杠变斜杠、连续斜杠合一、去首尾斜杠；不区分大小写</summary>
        public static string NormPath(string path) => Regex.Replace((path ?? "").Replace('\\', '/'), "/{2,}", "/").Trim('/', ' ');

        public static BObj FindConfig(Ctx ctx, string path) =>
            ctx.Query("SysConfigFile", new List<BFilter> { new BFilter { propName = "path", propValue = NormPath(path), op = "EQ" } }, null).FirstOrDefault();

        public static string ConfigGet(Ctx ctx, string path) => FindConfig(ctx, path)?.Get("content") ?? "";

        public static void ConfigSave(Ctx ctx, string path, string text)
        {
            if (NormPath(path).Length == 0) throw new PdmException("配置文件路径为空");
            var cfg = FindConfig(ctx, path);
            var o = new BObj(cfg?.id ?? 0, "SysConfigFile");
            o.Set("path", NormPath(path));
            o.Set("content", text ?? "");
            if (cfg == null) ctx.Insert(o, false); else ctx.Update(o);
        }

        public static void Register()
        {
            // ConfigGet(path) -> 文本（没有时为 ""）
            Program.Reg("WebCommonMgr", "ConfigGet", c => ConfigGet(c.Ctx, c.Str(0)));
            // ConfigSave(path, text)
            Program.Reg("WebCommonMgr", "ConfigSave", c => { ConfigSave(c.Ctx, c.Str(0), c.Str(1)); return null; });
            // GetObjMatchRule(obj) -> 该类判重/比对用的属性名列表
            Program.Reg("WebCommonMgr", "GetObjMatchRule", c =>
            {
                var o = c.Arg<BObj>(0) ?? throw new PdmException("对象为空");
                return c.Ctx.Meta.Class(o.type).MatchRule;
            });
        }
    }
}
