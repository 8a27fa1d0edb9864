/*
 * Forwards read-only queries to the WebQueryMgr service. Each method puts its parameters, in
 * declaration order, into the positional JSON array that WebServiceHelper posts, then deserializes
 * the result into a list or graph. Optional filter, order and field lists left at null are still
 * sent as JSON null in their slot, so the server always receives the full argument count.
 */
using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>
    /// 查询服务：按类与条件查对象、沿关系查图（正向、反向、多根）、按角色查相关节点、查关系、批量读取。
    /// 每个方法是一次同名的服务器调用；_objSnapshot 为快照（BOM 版本），可为 null。
    /// </summary>
    public class WebQueryMgr
    {
        const string SERVICE = "WebQueryMgr";

        BritezaObject m_objRole;

        public WebQueryMgr()
        {
        }

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebQueryMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        /// <summary>按条件、排序查一个类的对象</summary>
        public IList<T> QueryObject<T>(string _strClass, IList<BritezaFilterItem> _lstFilter = null, IList<BritezaOrderItem> _lstOrder = null)
        {
            // T only controls how the returned rows are deserialized; the server sees just the
            // class name, filters and order.
            return WebServiceHelper.Call<List<T>>(SERVICE, "QueryObject", _strClass, _lstFilter, _lstOrder);
        }

        /// <summary>以 _objRoot 为根，沿给定关系逐级向下展开（id 为 0 的根展开为顶层对象）</summary>
        public BritezaGraph QueryObjectGraph(BritezaObject _objSnapshot, BritezaObject _objRoot, IList<string> _lstRelation,
            IList<BritezaFieldItem> _lstField = null, bool _bFlag = false)
        {
            // _bFlag is forwarded unchanged; this class does not interpret it.
            return WebServiceHelper.Call<BritezaGraph>(SERVICE, "QueryObjectGraph", _objSnapshot, _objRoot, _lstRelation, _lstField, _bFlag);
        }

        /// <summary>每个输入对象一个根，沿给定关系逐级向下展开</summary>
        public BritezaGraph QueryObjectsGraph(BritezaObject _objSnapshot, IList<BritezaObject> _lstRoot, IList<string> _lstRelation,
            IList<BritezaFieldItem> _lstField = null, bool _bFlag = false)
        {
            // Same argument layout as QueryObjectGraph, except that the root slot holds a list.
            return WebServiceHelper.Call<BritezaGraph>(SERVICE, "QueryObjectsGraph", _objSnapshot, _lstRoot, _lstRelation, _lstField, _bFlag);
        }

        /// <summary>以 _obj 为根，子节点是它沿给定关系的父对象，逐级向上</summary>
        public BritezaGraph ReverseQueryObjectGraph(BritezaObject _objSnapshot, BritezaObject _obj, IList<string> _lstRelation,
            IList<BritezaFieldItem> _lstField = null, bool _bFlag = false)
        {
            return WebServiceHelper.Call<BritezaGraph>(SERVICE, "ReverseQueryObjectGraph", _objSnapshot, _obj, _lstRelation, _lstField, _bFlag);
        }

        /// <summary>对象在 _strRole 一端时另一端的对象（entity）及关系（relation）</summary>
        public IList<BritezaGraphNode> QueryRelatedGraphNode(BritezaObject _objSnapshot, BritezaObject _obj, string _strRole,
            IList<BritezaFilterItem> _lstFilter = null, IList<BritezaOrderItem> _lstOrder = null, bool _bFlag = false)
        {
            // _strRole names the end of the relation that _obj is on. Filters and order are
            // forwarded as in QueryObject.
            return WebServiceHelper.Call<List<BritezaGraphNode>>(SERVICE, "QueryRelatedGraphNode", _objSnapshot, _obj, _strRole, _lstFilter, _lstOrder, _bFlag);
        }

        /// <summary>某关系的全部（满足条件的）关系</summary>
        public IList<T> QueryRelation<T>(string _strRelation, IList<BritezaFilterItem> _lstFilter, IList<BritezaOrderItem> _lstOrder)
        {
            // Unlike QueryObject, the filter and order lists have no defaults and must be passed,
            // even if null.
            return WebServiceHelper.Call<List<T>>(SERVICE, "QueryRelation", _strRelation, _lstFilter, _lstOrder);
        }

        /// <summary>按 id、type 批量读取；库中没有的不返回</summary>
        public IList<BritezaObject> MultiLoad(IList<BritezaObject> _lstObj)
        {
            // Missing objects are dropped, so the result can be shorter than _lstObj. Match
            // results by id and type, not by index.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "MultiLoad", _lstObj);
        }
    }
}
