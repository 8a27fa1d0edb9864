/*
 * Wraps the tree service. TreeGetChildren fetches the child nodes of any tree object through
 * PdmWebDRHelper, and TreeCacheLoad sends a whole cache object and returns the server's reply.
 */
using System.Collections.Generic;
using Briteza.Base.CommonUI;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr.Service;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>产品结构树的数据（服务 PdmWebDRTreeMgr）</summary>
    public static class PdmWebDRTreeMgr
    {
        const string SERVICE = "PdmWebDRTreeMgr";

        /// <summary>结构树上对象的子节点：产品大类（id 0 为顶层）下的子大类与产品，产品下的文件夹与当前 BOM 的零件，
        /// 文件夹（id 0 为顶层）下的子文件夹与零件，零件下按其 *currentSN 版本的子零件；零件带 *currentSN</summary>
        /// <param name="_nLevels">展开的层数</param>
        public static List<BritezaGraphNode> TreeGetChildren(BritezaObject _obj, int _nLevels)
        {
            // The object is sent whole rather than by id, since which children apply depends on
            // its kind; _nLevels limits how deep the reply goes.
            return PdmWebDRHelper.Nodes(SERVICE, "TreeGetChildren", _obj, _nLevels);
        }

        /// <summary>树缓存的节点数据（对象与关系）从服务器重读，结构不变</summary>
        public static BritezaTreeCache TreeCacheLoad(BritezaTreeCache _treeCache)
        {
            // Returns whatever the server sends back, with no null fallback.
            return WebServiceHelper.Call<BritezaTreeCache>(SERVICE, "TreeCacheLoad", _treeCache);
        }
    }
}
