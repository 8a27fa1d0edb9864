/*
 * Read-only version and reference queries for process documents, under the same rules as the 3D
 * and drawing clients. Revision ids go in; objects, nodes, node lists or paths come back through
 * WebServiceHelper.Call or PdmWebDRHelper.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr.Service;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>
    /// 工艺文档（PdmCappDocumentRev）：当前版本、前后版本、迭代、引用。每个方法是一次同名的服务器调用（服务 PdmWebDRDocumentCappMgr）。
    /// 版本链：换版时新版本接替旧版本在文件夹、零件、文档层次中的位置，旧版本留在链上。
    /// </summary>
    public static class PdmWebDRDocumentCappMgr
    {
        /// <summary>
        /// Service name shared by these queries.
        /// </summary>
        const string SERVICE = "PdmWebDRDocumentCappMgr";

        /// <summary>任一版本 id -> 当前版本（含 lifestate：0 编制中、1 已检出、2 已发布、3 发布后检出；lock；RevChangeFlag）</summary>
        public static BritezaObject DocumentCappGetCurRev(long _lRevId)
        {
            // Resolve an old revision id here before asking about its state.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "DocumentCappGetCurRev", _lRevId);
        }

        /// <summary>版本的当前迭代（relation 为版本-迭代关系）；没有迭代时为 null</summary>
        public static BritezaGraphNode DocumentCappGetCurrentItr(long _lRevId)
        {
            // Returns null when the revision has no iteration.
            return PdmWebDRHelper.Node(SERVICE, "DocumentCappGetCurrentItr", _lRevId);
        }

        /// <summary>之前的版本，最早的在前（relation 为换版关系）</summary>
        public static List<BritezaGraphNode> DocumentCappGetPrevRev(long _lRevId)
        {
            // Oldest revision first.
            return PdmWebDRHelper.Nodes(SERVICE, "DocumentCappGetPrevRev", _lRevId);
        }

        /// <summary>之后的版本，紧后的在前</summary>
        public static List<BritezaGraphNode> DocumentCappGetPostRev(long _lRevId)
        {
            // Nearest later revision first, reverse to DocumentCappGetPrevRev.
            return PdmWebDRHelper.Nodes(SERVICE, "DocumentCappGetPostRev", _lRevId);
        }

        /// <summary>版本的全部迭代（按迭代号）；relation 的 CURRENTITR 为 YES 的是当前迭代</summary>
        public static List<BritezaGraphNode> DocumentCappGetAllItr(long _lRevId)
        {
            // The current one is marked through CURRENTITR on the relation.
            return PdmWebDRHelper.Nodes(SERVICE, "DocumentCappGetAllItr", _lRevId);
        }

        /// <summary>引用该版本的父关系（文件夹、零件、父文档）数</summary>
        /// <param name="_bOnlyReference">只数借用的</param>
        public static int DocumentCappGetReferenceInfoCount(BritezaGraphNode _node, bool _bOnlyReference)
        {
            // Counts from a node, not an id; with _bOnlyReference true, only borrowed links count.
            return WebServiceHelper.Call<int>(SERVICE, "DocumentCappGetReferenceInfoCount", _node, _bOnlyReference);
        }

        /// <summary>各条引用路径：从顶层（文件夹、产品等）到该版本；节点的 relation 是它到下一个节点的关系（reference 为借用，LCREATIONDATE 为建立日期）</summary>
        public static IList<IList<BritezaGraphNode>> DocumentCappGetReferenceInfo(long _lRevId)
        {
            // Each inner list runs from the top level down to this revision.
            return PdmWebDRHelper.Paths(SERVICE, "DocumentCappGetReferenceInfo", _lRevId);
        }
    }
}
