/*
 * Resolves the MQTT host: the configured m_strMqttHost if set, otherwise the service address with
 * any trailing ":port" removed, falling back to loopback when nothing remains.
 */
using Briteza.Base.CommonDataInfo;

namespace Briteza.Workflow.CommonDataInfo
{
    /// <summary>流程部分的运行信息：报表编辑用的消息服务器（MQTT）地址</summary>
    public static class BritezaWorkflowAppInfo
    {
        /// <summary>消息服务器主机；为空时取应用服务器所在的主机</summary>
        public static string m_strMqttHost = "";

        public static string GetMqttHost()
        {
            if (!string.IsNullOrEmpty(m_strMqttHost))
            {
                return m_strMqttHost;
            }
            string strServer = BritezaBaseLoginInfo.m_strServiceIP ?? "";
            // For example, "appsrv:8080" gives "appsrv". A leading colon (index 0) is not treated
            // as a port separator, so the string is kept whole.
            int nColon = strServer.LastIndexOf(':');
            string strHost = nColon > 0 ? strServer.Substring(0, nColon) : strServer;
            return string.IsNullOrEmpty(strHost) ? "127.0.0.1" : strHost;
        }
    }
}
