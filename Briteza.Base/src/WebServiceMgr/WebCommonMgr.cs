/*
 * Thin wrappers over WebServiceHelper: each method makes one server call of the same name on the
 * WebCommonMgr service and returns the deserialized result.
 */
using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>公共服务：服务器上按路径保存的配置文本，对象的比对规则</summary>
    public class WebCommonMgr
    {
        const string SERVICE = "WebCommonMgr";

        BritezaObject m_objRole;

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebCommonMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        /// <summary>读配置文本（如 "PDM/Default/FormSqlQuery/SqlQuery.json"）；没有时为 ""</summary>
        public string ConfigGet(string _strPath)
        {
            // If the server answers with a JSON null, Call<string> returns null, not "".
            return WebServiceHelper.Call<string>(SERVICE, "ConfigGet", _strPath);
        }

        /// <summary>保存配置文本（覆盖）</summary>
        public void ConfigSave(string _strPath, string _strText)
        {
            WebServiceHelper.Call(SERVICE, "ConfigSave", _strPath, _strText);
        }

        /// <summary>该对象的类判重、比对所用的属性名</summary>
        public IList<string> GetObjMatchRule(BritezaObject _obj)
        {
            // A null result likewise comes back as null rather than an empty list.
            return WebServiceHelper.Call<List<string>>(SERVICE, "GetObjMatchRule", _obj);
        }
    }
}
