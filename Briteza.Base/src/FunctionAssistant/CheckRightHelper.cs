using System.Collections.Generic;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Base.FunctionAssistant
{
    /// <summary>
    /// 权限检查：每次都由服务器按存储的权限判定当前登录用户（以当前角色调用）。
    /// </summary>
    public static class CheckRightHelper
    {
        /// <summary>
        /// 对象操作权限。
        /// </summary>
        /// <param name="_strApp">应用，如 PDM</param>
        /// <param name="_strModule">模块，如 FolderMgr</param>
        /// <param name="_strFuncSet">功能集，如 Documentation</param>
        /// <param name="_strFunc">功能，如 Release</param>
        /// <param name="_obj">操作的对象</param>
        /// <param name="_objParent">新建时的父对象，否则为 null</param>
        /// <param name="_lstPath">对象（或父对象）到根的路径，可为 null</param>
        /// <param name="_strMsg">没有权限时的说明</param>
        public static bool CheckRight(string _strApp, string _strModule, string _strFuncSet, string _strFunc,
            BritezaObject _obj, BritezaObject _objParent, IList<BritezaObject> _lstPath, out string _strMsg)
        {
            return new WebRightsFunctionMgr(BritezaBaseLoginInfo.m_objCurUseRole)
                .CheckRight(_strApp, _strModule, _strFuncSet, _strFunc, _obj, _objParent, _lstPath, out _strMsg);
        }

        /// <summary>
        /// 功能权限（功能集、功能为空时只看应用与模块）。
        /// </summary>
        public static bool CheckFunction(string _strApp, string _strModule, string _strFuncSet, string _strFunc, out string _strMsg)
        {
            return new WebRightsFunctionMgr(BritezaBaseLoginInfo.m_objCurUseRole)
                .CheckFunction(_strApp, _strModule, _strFuncSet, _strFunc, out _strMsg);
        }
    }
}
