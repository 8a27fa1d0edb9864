namespace Briteza.Base.WebServiceMgr
{
    /// <summary>
    /// 系统公共模块服务。
    /// </summary>
    public static class SysWebCommonModulesMgr
    {
        const string SERVICE = "SysWebCommonModulesMgr";

        /// <summary>
        /// 向服务器申请流水号：按 _strKey 计数，从 _nStart 起每次加 _nStep，超过 _strMax 后回到 _nStart；
        /// 返回左补 0 到 _nLength 位的号码（如 "0001"）。同一键的号码由服务器保证不重复发放。
        /// </summary>
        public static string FlowCodeRequire(string _strKey, int _nStart, int _nLength, int _nStep, string _strMax)
        {
            return WebServiceHelper.Call<string>(SERVICE, "FlowCodeRequire", _strKey, _nStart, _nLength, _nStep, _strMax);
        }
    }
}
