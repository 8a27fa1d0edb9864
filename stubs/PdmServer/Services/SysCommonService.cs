// Stand-in server (replaces the PDM application server): SysWebCommonModulesMgr — serial numbers per key (table SYS_FlowCode).
using System.Globalization;

namespace PdmServer
{
    public static class SysCommonService
    {
        /// <summary>
        /// 按键发下一个流水号：第一次为 start，以后每次加 step，超过 max（能解析为数字时）回到 start；
        /// 同一键的申请按顺序进行（事务级锁），返回左补 0 到 length 位的号码。
        /// </summary>
        public static string FlowCodeRequire(Ctx ctx, string key, long start, int length, long step, string max)
        {
            if (string.IsNullOrEmpty(key)) throw new PdmException("流水号的键为空");
            using (var lockCmd = ctx.Cmd("select pg_advisory_xact_lock(hashtext(@k))"))
            {
                lockCmd.Parameters.AddWithValue("k", key);
                lockCmd.ExecuteNonQuery();
            }
            object cur;
            using (var cmd = ctx.Cmd("select curvalue from sys_flowcode where flowkey = @k"))
            {
                cmd.Parameters.AddWithValue("k", key);
                cur = cmd.ExecuteScalar();
            }
            long next = cur == null || cur is DBNull ? start : (long)cur + (step == 0 ? 1 : step);
            if (long.TryParse(max, NumberStyles.Integer, CultureInfo.InvariantCulture, out long lMax) && next > lMax) next = start;
            using (var upd = ctx.Cmd(cur == null ? "insert into sys_flowcode (flowkey, curvalue) values (@k, @v)" : "update sys_flowcode set curvalue = @v where flowkey = @k"))
            {
                upd.Parameters.AddWithValue("k", key);
                upd.Parameters.AddWithValue("v", next);
                upd.ExecuteNonQuery();
            }
            return next.ToString(CultureInfo.InvariantCulture).PadLeft(Math.Max(0, length), '0');
        }

        public static void Register()
        {
            // FlowCodeRequire(key, start, length, step, max) -> "0001"
            Program.Reg("SysWebCommonModulesMgr", "FlowCodeRequire", c => FlowCodeRequire(c.Ctx, c.Str(0), c.Arg<long>(1), c.Arg<int>(2), c.Arg<long>(3), c.Str(4)));
        }
    }
}
