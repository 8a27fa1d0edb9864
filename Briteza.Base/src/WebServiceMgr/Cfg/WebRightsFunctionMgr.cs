/*
 * Client wrapper for the rights service. List and update operations return or pass objects
 * directly. The two checks return a JSON result that _Result splits into a boolean and a message.
 * The constructor role is only stored, and calls that need a role take it as an argument.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Newtonsoft.Json.Linq;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>
    /// 权限服务：权限目录、对象的参与者、角色权限，以及对象操作权限与功能权限的校验（按当前登录用户）。
    /// </summary>
    public class WebRightsFunctionMgr
    {
        const string SERVICE = "WebRightsFunctionMgr";

        BritezaObject m_objRole;

        public WebRightsFunctionMgr()
        {
        }

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebRightsFunctionMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        /// <summary>权限目录：每项 {app, class, domain, funcset, func, name}；class 为空的是模块（功能）权限</summary>
        /// <param name="_objRole">角色（目录与角色无关，可为 null）</param>
        public IList<BritezaObject> GetRightsClassList(BritezaObject _objRole)
        {
            // The reply is deserialised into a List of objects and returned through the IList
            // interface.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetRightsClassList", _objRole);
        }

        /// <summary>对象的参与者（SysObjMgr）整体替换为给出的列表</summary>
        public void RefreshObjMgr(BritezaObject _objTarget, IList<BritezaObject> _lstObjMgr)
        {
            WebServiceHelper.Call(SERVICE, "RefreshObjMgr", _objTarget, _lstObjMgr);
        }

        /// <summary>整理角色的权限行（去重；模块权限随该模块的类权限启用/停用），返回整理后的权限行</summary>
        public IList<BritezaObject> RefreshRoleRights(BritezaObject _objRole)
        {
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "RefreshRoleRights", _objRole);
        }

        /// <summary>当前用户对对象的操作权限（_objParent：新建时的父对象；_lstPath：当前到根的路径，可为 null）</summary>
        public bool CheckRight(string _strApp, string _strModule, string _strFuncSet, string _strFunc,
            BritezaObject _obj, BritezaObject _objParent, IList<BritezaObject> _lstPath, out string _strMsg)
        {
            // The target, the parent and the path are all sent as given. The server decides what
            // the null parent and path mean.
            return _Result(WebServiceHelper.Call(SERVICE, "CheckRight", _strApp, _strModule, _strFuncSet, _strFunc, _obj, _objParent, _lstPath), out _strMsg);
        }

        /// <summary>当前用户的功能权限（功能集、功能为空时只看应用与模块）</summary>
        public bool CheckFunction(string _strApp, string _strModule, string _strFuncSet, string _strFunc, out string _strMsg)
        {
            return _Result(WebServiceHelper.Call(SERVICE, "CheckFunction", _strApp, _strModule, _strFuncSet, _strFunc), out _strMsg);
        }

        /// <summary>
        /// Expects a reply shaped like {"result": bool, "message": string}. A missing or null
        /// message becomes "", while "result" must be present for the cast.
        /// </summary>
        static bool _Result(JToken _result, out string _strMsg)
        {
            _strMsg = (string)_result["message"] ?? "";
            return (bool)_result["result"];
        }
    }
}
