/*
 * Builds the addresses of the server's web pages from three static fields of BritezaBaseLoginInfo:
 * the protocol prefix, the host and the folder. Each result uses whatever those fields hold at the
 * moment of the call. Every method joins them as prefix + host + "/" + folder + a fixed page path.
 * No separator is added between prefix and host.
 */
using Briteza.Base.Global;
using Briteza.Base.CommonDataInfo;

namespace Briteza.Pdm.CommonDataInfo
{
    public class PdmAppUrlInfo
    {
        /// <summary>
        /// 获取web网址
        /// </summary>
        /// <returns></returns>
        public static string GetWebPdmUrl()
        {
            // An empty folder value still gets its surrounding slashes, giving a double slash
            // before "pdm".
            return BritezaBaseLoginInfo.m_strPreHttp + BritezaBaseLoginInfo.m_strServiceIP + "/" + BritezaBaseLoginInfo.m_strServiceFolder + "/pdm/login.html";
        }
        /// <summary>
        /// 获取web手机图片参照网址
        /// </summary>
        /// <returns></returns>
        public static string GetWebPdmPhotoUrl()
        {
            return BritezaBaseLoginInfo.m_strPreHttp + BritezaBaseLoginInfo.m_strServiceIP + "/" + BritezaBaseLoginInfo.m_strServiceFolder + "/pdm/phone.html";
        }

        /// <summary>
        /// 获取web-制造执行系统（MCS）网址
        /// </summary>
        /// <returns></returns>
        public static string GetWebMcsUrl()
        {
            // The "#/login" part is a URL fragment, so the server receives only the mcs/ path and
            // the page's own script handles the login route.
            return BritezaBaseLoginInfo.m_strPreHttp + BritezaBaseLoginInfo.m_strServiceIP + "/" + BritezaBaseLoginInfo.m_strServiceFolder + "/mcs/#/login";
        }

        /// <summary>
        /// 获取属性管理网址
        /// </summary>
        /// <returns></returns>
        public static string GetAppConfigUrl()
        {
            return BritezaBaseLoginInfo.m_strPreHttp + BritezaBaseLoginInfo.m_strServiceIP + "/" + BritezaBaseLoginInfo.m_strServiceFolder + "/appconfig/login.html";
        }
        /// <summary>
        /// 获取属性配置网址
        /// </summary>
        /// <returns></returns>
        public static string GetSignConfigUrl()
        {
            // Shares the appconfig folder with GetAppConfigUrl and differs only in the page name.
            return BritezaBaseLoginInfo.m_strPreHttp + BritezaBaseLoginInfo.m_strServiceIP + "/" + BritezaBaseLoginInfo.m_strServiceFolder + "/appconfig/sign.html";
        }
    }
}
