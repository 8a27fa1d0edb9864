/*
 * Client wrapper for the object property-panel configuration service. Each method forwards to the
 * server method of the same name with no arguments, and the role given to the constructor is only
 * stored.
 */
using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>对象属性面板配置（SysObjectPropCfg）服务：初始化为出厂配置、把当前配置存为出厂配置</summary>
    public class WebObjectPropCfgMgr
    {
        const string SERVICE = "WebObjectPropCfgMgr";

        BritezaObject m_objRole;

        public WebObjectPropCfgMgr()
        {
        }

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebObjectPropCfgMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        /// <summary>删除 InnerName 含 "pdm_" 的属性配置，按出厂配置重建</summary>
        public void ObjectPropCfgInit()
        {
            // Call ObjectPropCfgUpdateFactorySetting first if the current settings should become
            // what this reset restores.
            WebServiceHelper.Call(SERVICE, "ObjectPropCfgInit");
        }

        /// <summary>当前 InnerName 含 "pdm_" 的属性配置存为出厂配置</summary>
        public void ObjectPropCfgUpdateFactorySetting()
        {
            WebServiceHelper.Call(SERVICE, "ObjectPropCfgUpdateFactorySetting");
        }
    }
}
