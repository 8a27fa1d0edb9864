/*
 * Client wrapper for the object UI-configuration service. Each method forwards to the same-named
 * server method. Reset and save-as-factory take no arguments, and delete passes the objects
 * through unchanged. The constructor role is only stored.
 */
using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>对象界面配置（SysObjectUICfg）服务：初始化为出厂配置、把当前配置存为出厂配置、删除</summary>
    public class WebObjectUICfgMgr
    {
        const string SERVICE = "WebObjectUICfgMgr";

        BritezaObject m_objRole;

        public WebObjectUICfgMgr()
        {
        }

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebObjectUICfgMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        /// <summary>删除 InnerName 含 "pdm_" 的界面配置，按出厂配置重建</summary>
        public void ObjectUICfgInit()
        {
            WebServiceHelper.Call(SERVICE, "ObjectUICfgInit");
        }

        /// <summary>当前 InnerName 含 "pdm_" 的界面配置存为出厂配置（之后"初始化"恢复成它）</summary>
        public void ObjectUICfgUpdateFactorySetting()
        {
            WebServiceHelper.Call(SERVICE, "ObjectUICfgUpdateFactorySetting");
        }

        /// <summary>删除这些界面配置</summary>
        public void ObjectUICfgDelete(List<BritezaObject> _lstObj)
        {
            // The list is passed to the call as given, with no filtering or check for an empty
            // list.
            WebServiceHelper.Call(SERVICE, "ObjectUICfgDelete", _lstObj);
        }
    }
}
