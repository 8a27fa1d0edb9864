/*
 * Holds process-wide static login state that other code reads and writes directly: server address
 * parts, token, credentials, and the logged-in user and current role objects.
 */
using Briteza.Base.Object;

namespace Briteza.Base.CommonDataInfo
{
    /// <summary>
    /// 当前登录信息：服务器地址（读自 ServerSetting.xml）和登录的用户、角色。
    /// </summary>
    public static class BritezaBaseLoginInfo
    {
        public static string m_strPreHttp = "http://";
        public static string m_strServiceIP = "";
        public static string m_strServiceFolder = "";
        public static string m_strToken = "";

        public static string m_strUser = "";
        public static string m_strPassWord = "";
        public static BritezaObject m_objLoginUser;
        public static BritezaObject m_objCurUseRole;

        // 登录人员的工号
        public static string m_bStaffno
        {
            // Before a login user object is set this yields an empty string; after that it is
            // whatever the user object returns for its staffno property.
            get { return m_objLoginUser == null ? "" : m_objLoginUser.GetPropVal("staffno"); }
        }
    }
}
