/*
 * Single wrapper that sends a list of objects, ids included, to the insert service and returns the
 * created objects.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>按给出的 id 重新建立对象（回收站还原，服务 WebInsertObjectMgr）</summary>
    public static class WebInsertObjectMgr
    {
        const string SERVICE = "WebInsertObjectMgr";

        /// <summary>按各对象给出的 id 建立对象（已存在的报错），返回建立后的对象</summary>
        public static List<BritezaObject> InsertObject(IList<BritezaObject> _lstObj)
        {
            // Unlike most wrappers here, a null reply is returned as null, not as an empty list.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "InsertObject", _lstObj);
        }
    }
}
