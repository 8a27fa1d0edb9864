/*
 * Sends a database name and an SQL text to the server in one call and gets the rows back as
 * objects.
 */
using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>在服务器数据库上执行 SQL：每行一个对象，列为属性，objid 列为 id，其所在表的类为 type</summary>
    public class WebExecuteSqlMgr
    {
        const string SERVICE = "WebExecuteSqlMgr";

        BritezaObject m_objRole;

        public WebExecuteSqlMgr()
        {
        }

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebExecuteSqlMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        /// <param name="_strDb">数据源（应用名，如 "PDM"）</param>
        public IList<BritezaObject> ExecuteSql(string _strDb, string _strSql)
        {
            // Both strings go unchanged into the positional argument array. A null result gives
            // null, not an empty list.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "ExecuteSql", _strDb, _strSql);
        }
    }
}
