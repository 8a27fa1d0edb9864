/*
 * One wrapper that asks the DRS integration service whether the current user may send to it,
 * returning the server's boolean.
 */
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>发图系统（DRS）集成的服务器端设置（服务 PdmWebIntegrationDrsCfg）</summary>
    public static class PdmWebIntegrationDrsCfg
    {
        const string SERVICE = "PdmWebIntegrationDrsCfg";

        /// <summary>当前用户能否下发到发图系统（角色有 PDM/DrsSend 模块权限）</summary>
        public static bool DrsSendRightCheck()
        {
            return WebServiceHelper.Call<bool>(SERVICE, "DrsSendRightCheck");
        }
    }
}
