/*
 * Forwards create, update, delete and load requests, and whole-graph saves, to the
 * WebPersistenceMgr service. Arguments go in the order the server method expects, and the
 * deserialized reply is returned. The generic methods accept any type WebServiceHelper can
 * serialize and read the reply back into that same type.
 */
using System.Collections.Generic;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>
    /// 持久化服务：新建、更新、删除、读取对象，按节点策略批量保存图（BritezaStrategyCodes），以及只比对不保存的 TryBatchDo。
    /// 每个方法是一次同名的服务器调用。
    /// </summary>
    public class WebPersistenceMgr
    {
        const string SERVICE = "WebPersistenceMgr";

        /// <summary>回收站记录用的两种节点策略</summary>
        public enum DoActionType
        {
            /// <summary>0x081：新建对象，关系不处理</summary>
            INSERT = BritezaStrategyCodes.EntityStore | BritezaStrategyCodes.RelationIgnore,
            /// <summary>0x480：删除对象及其全部关系</summary>
            DELETE_CASADING = BritezaStrategyCodes.DeleteCascade | BritezaStrategyCodes.RelationIgnore,
        }

        BritezaObject m_objRole;

        public WebPersistenceMgr()
        {
        }

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebPersistenceMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        /// <summary>新建对象，返回保存后的对象（带 id）</summary>
        public T Store<T>(T _obj)
        {
            // The returned value is a new instance built from the server's reply, so read the id
            // from it and not from _obj.
            return WebServiceHelper.Call<T>(SERVICE, "Store", _obj);
        }

        /// <summary>
        /// Non-generic shortcut so callers need not name the type.
        /// </summary>
        public BritezaObject Store(BritezaObject _obj)
        {
            return Store<BritezaObject>(_obj);
        }

        /// <summary>更新对象给出的属性，返回更新后的对象</summary>
        public T Update<T>(T _obj)
        {
            return WebServiceHelper.Call<T>(SERVICE, "Update", _obj);
        }

        /// <summary>删除对象及其关系</summary>
        public void Remove<T>(T _obj)
        {
            // No result is read back; a server-side failure surfaces as ITMException.
            WebServiceHelper.Call(SERVICE, "Remove", _obj);
        }

        /// <summary>按 id、type 读取对象；不存在时为 null</summary>
        public T Load<T>(T _obj)
        {
            // A JSON null reply becomes default(T), which is null for reference types.
            return WebServiceHelper.Call<T>(SERVICE, "Load", _obj);
        }

        /// <summary>按 lId、lType 读取关系；不存在时为 null</summary>
        public BritezaLink LoadRelation(BritezaLink _link)
        {
            return WebServiceHelper.Call<BritezaLink>(SERVICE, "LoadRelation", _link);
        }

        /// <summary>按每个节点的 strategy 保存整张图（一个事务），返回保存后的图</summary>
        /// <param name="_objSnapshot">快照（BOM 版本），关系属于该快照；可为 null</param>
        public BritezaGraph BatchDo(BritezaObject _objSnapshot, BritezaGraph _graph, bool _bReturnGraph)
        {
            // The graph is serialized with reference-based cycle checking, so one object instance
            // may appear under several nodes without being taken for a cycle.
            return WebServiceHelper.Call<BritezaGraph>(SERVICE, "BatchDo", _objSnapshot, _graph, _bReturnGraph);
        }

        /// <summary>只比对不保存：上传图(right)与库中沿给定关系的数据(left)逐节点比对</summary>
        public BritezaGraphDiffResult TryBatchDo(BritezaObject _objSnapshot, BritezaGraph _graph, emTryBatchDoStrategy _strategy, IList<string> _lstRelation)
        {
            // The strategy is sent as its integer value.
            return WebServiceHelper.Call<BritezaGraphDiffResult>(SERVICE, "TryBatchDo", _objSnapshot, _graph, (int)_strategy, _lstRelation);
        }
    }
}
