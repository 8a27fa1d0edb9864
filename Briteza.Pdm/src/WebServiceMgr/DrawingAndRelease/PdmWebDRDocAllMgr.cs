/*
 * Client-side wrappers for queries on any kind of document. Each one forwards its arguments to the
 * server service named by SERVICE, under an operation name given as a string, and returns the
 * reply.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr.Service;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr.DrawingAndRelease
{
    /// <summary>各类文档共用的查询（服务 PdmWebDRDocAllMgr）</summary>
    public static class PdmWebDRDocAllMgr
    {
        /// <summary>
        /// Service name sent with every call in this class; operation names are passed alongside
        /// it.
        /// </summary>
        const string SERVICE = "PdmWebDRDocAllMgr";

        /// <summary>按 Excel 各行查文档：配置项 {ExcelColName, MatchProp, OP} 各给出一个条件（该列为空的不参与）；
        /// 每行返回找到的当前版本，找不到时为 id 0 的该行对象；顺序与输入一致，带 *ExcelRow</summary>
        public static List<BritezaObject> DocAllMultiQuery(IList<BritezaObject> _lstRow, IList<BritezaObject> _lstCfgItem, string _strClassName)
        {
            // A null reply becomes an empty list, so callers can loop over the result without a
            // null check.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "DocAllMultiQuery", _lstRow, _lstCfgItem, _strClassName) ?? new List<BritezaObject>();
        }

        /// <summary>对象的位置（PdmLocationHelper 用）：_bTreeOnly 时为一个反向树（根为对象，子节点为父对象，逐级向上），否则为位置链列表</summary>
        /// <param name="_nScope">向上走的范围：1 文档到文件夹，2 文档到零件，4 文件夹到产品，8 不走借用关系（文档层次、文件夹层次、零件 BOM、产品大类总是走）</param>
        internal static List<BritezaGraphNode> DocAllGetLocation(BritezaObject _obj, int _nScope, bool _bWithReference, bool _bTreeOnly)
        {
            // PdmWebDRHelper.Nodes turns the reply into graph nodes. The method is internal, so
            // only this assembly can call it.
            return PdmWebDRHelper.Nodes(SERVICE, "DocAllGetLocation", _obj, _nScope, _bWithReference, _bTreeOnly);
        }
    }
}
