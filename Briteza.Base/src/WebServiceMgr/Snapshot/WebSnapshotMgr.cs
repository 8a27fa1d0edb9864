using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>
    /// BOM 版本（快照 SysSnapshot）服务：对象（产品、文件夹）的当前版本、全部版本，新建、删除版本。
    /// 属于某版本的 BOM 关系带该版本的 id（snapshotid）；查询时把版本对象作为 snapshot 传给 WebQueryMgr。
    /// </summary>
    public class WebSnapshotMgr
    {
        const string SERVICE = "WebSnapshotMgr";

        BritezaObject m_objRole;

        public WebSnapshotMgr()
        {
        }

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebSnapshotMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        /// <summary>对象的当前版本（currentSN 为 1）；没有时为 null</summary>
        /// <param name="_nType">快照类型：产品 BOM 为 11，文件夹 BOM 为 1</param>
        public BritezaObject GetCurrentSnapshot(short _nType, BritezaObject _obj)
        {
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "GetCurrentSnapshot", _nType, _obj);
        }

        /// <summary>对象的全部版本（按建立先后）</summary>
        public IList<BritezaObject> GetAllSnapshot(short _nType, BritezaObject _obj)
        {
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetAllSnapshot", _nType, _obj);
        }

        /// <summary>新建版本，返回版本对象</summary>
        /// <param name="_dicProp">版本属性：name、currentSN（"1" 时其他版本不再是当前）、type 等</param>
        /// <param name="_objSnapshotFrom">从该版本复制 BOM（id 0 为空版本）；null 时新版本没有 BOM</param>
        public BritezaObject CreateSnapshot(BritezaObject _obj, Dictionary<string, string> _dicProp, BritezaObject _objSnapshotFrom)
        {
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "CreateSnapshot", _obj, _dicProp, _objSnapshotFrom);
        }

        /// <summary>删除版本及属于它的 BOM 关系；删的是当前版本时最近建立的另一个版本成为当前</summary>
        public void RemoveSnapshot(BritezaObject _obj, BritezaObject _objSnapshot)
        {
            WebServiceHelper.Call(SERVICE, "RemoveSnapshot", _obj, _objSnapshot);
        }
    }
}
