// Stand-in server (replaces the application server's DRS integration settings): PdmWebIntegrationDrsCfg, the right to send documents to the drawing release system.
namespace PdmServer
{
    public static class DrsService
    {
        public static void Register()
        {
            // DrsSendRightCheck() -> 当前用户的角色有 PDM/DrsSend 模块权限（或是管理员）时 true
            Program.Reg("PdmWebIntegrationDrsCfg", "DrsSendRightCheck", c => RightsService.CheckFunction(c.Ctx, c.Session?.User, "PDM", "DrsSend", null, null, out _));
        }
    }
}
