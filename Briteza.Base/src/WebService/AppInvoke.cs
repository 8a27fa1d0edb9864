using Briteza.Base.WebServiceMgr;

namespace Briteza.Base.WebService
{
    /// <summary>
    /// 调用服务器上的 Web 模块（由程序集、类、方法指明的服务器端处理），参数为 WebParamCreator 生成的 JSON。
    /// </summary>
    public class AppInvoke
    {
        const string SERVICE = "AppInvoke";

        /// <summary>
        /// 调用，不取返回值；服务器出错时抛出 ITMException。
        /// </summary>
        public void VoidPOSTMiddleModel(string _strAssembly, string _strClass, string _strMethod, string _strPostData)
        {
            WebServiceHelper.Call(SERVICE, "VoidPOSTMiddleModel", _strAssembly, _strClass, _strMethod, _strPostData);
        }
    }
}
