/*
 * Client wrapper for the server's assembly-configuration service. The role given to the
 * constructor is only stored, and the single operation is a parameterless remote call.
 */
using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>程序集配置（SysAssemblyConfig）服务</summary>
    public class WebAssemblyConfigMgr
    {
        const string SERVICE = "WebAssemblyConfigMgr";

        BritezaObject m_objRole;

        public WebAssemblyConfigMgr()
        {
        }

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebAssemblyConfigMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        /// <summary>删除全部程序集配置（及指向它们的多重关系配置），按默认配置重建</summary>
        public void AssemblyConfigInit()
        {
            // The server performs the delete-and-rebuild. Remote errors surface from
            // WebServiceHelper.Call.
            WebServiceHelper.Call(SERVICE, "AssemblyConfigInit");
        }
    }
}
