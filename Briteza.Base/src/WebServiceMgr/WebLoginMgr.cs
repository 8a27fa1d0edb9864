/*
 * Signs in with one server call and copies the reply into the static BritezaBaseLoginInfo.
 * WebServiceHelper reads that class for the X-Token header of every later call.
 */
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>登录的结果：令牌、登录的人员、其角色。JSON: {"token", "user", "roles"}</summary>
    public class WebLoginResult
    {
        public string token;
        public BritezaObject user;
        public List<BritezaObject> roles = new List<BritezaObject>();
    }

    /// <summary>登录：服务器校验用户名与密码，成功后令牌、用户、当前角色记入 BritezaBaseLoginInfo</summary>
    public static class WebLoginMgr
    {
        public static WebLoginResult Login(string _strUser, string _strPwd)
        {
            // If the server rejects the login, ITMException is thrown here and none of the login
            // fields below are changed.
            WebLoginResult result = WebServiceHelper.Call<WebLoginResult>("Login", "Login", _strUser, _strPwd);
            BritezaBaseLoginInfo.m_strToken = result.token;
            BritezaBaseLoginInfo.m_strUser = _strUser;
            BritezaBaseLoginInfo.m_strPassWord = _strPwd;
            BritezaBaseLoginInfo.m_objLoginUser = result.user;
            // Only the first returned role becomes current; an empty or null list leaves no
            // current role.
            BritezaBaseLoginInfo.m_objCurUseRole = result.roles == null ? null : result.roles.FirstOrDefault();
            return result;
        }
    }
}
