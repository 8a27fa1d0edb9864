/*
 * Two static checks of system-level rights. Each asks CheckRightHelper.CheckFunction about one
 * "Sys" function and returns its outcome, dropping the message reported through strResult.
 */
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Object;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    ///权限管理回设检查权限config
    /// </summary>
    public class PdmMgrRightHelper
    {
        /// <summary>
        /// 权限管理--对象管理
        /// </summary>
        /// <returns></returns>
        public static bool CheckObjMgr()
        {
            string strResult;
            if (!CheckRightHelper.CheckFunction("Sys", "AuthoriseAllObjsRights", "", "", out strResult))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 权限管理--角色白名单管理
        /// </summary>
        /// <returns></returns>
        public static bool CheckRoleMgr()
        {
            string strResult;
            // Same call as CheckObjMgr, naming AuthoriseRoleRights instead.
            if (!CheckRightHelper.CheckFunction("Sys", "AuthoriseRoleRights", "", "", out strResult))
            {
                return false;
            }
            return true;
        }

    }
}
