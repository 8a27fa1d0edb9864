/*
 * Read-only queries on 3D document revisions. Most take a revision id and return either one
 * object, a node, a node list or a list of paths. Single nodes and node lists are built by
 * PdmWebDRHelper. The version queries and the download queries can be combined, e.g. resolve an
 * old id with Document3DGetCurRev before asking for its download set.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr.Service;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>
    /// 3D 文档（Pdm3DDocumentRev）：当前版本、前后版本、迭代、引用。每个方法是一次同名的服务器调用（服务 PdmWebDRDocument3DMgr）。
    /// 版本链：换版时新版本接替旧版本在文件夹、零件、文档层次中的位置，旧版本留在链上。
    /// </summary>
    public static class PdmWebDRDocument3DMgr
    {
        /// <summary>
        /// Service name sent with every query below.
        /// </summary>
        const string SERVICE = "PdmWebDRDocument3DMgr";

        /// <summary>任一版本 id -> 当前版本（含 lifestate：0 编制中、1 已检出、2 已发布、3 发布后检出；lock；RevChangeFlag）</summary>
        public static BritezaObject Document3DGetCurRev(long _lRevId)
        {
            // Any revision id on the chain works; the current one comes back, so an old id can be
            // resolved before other calls.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "Document3DGetCurRev", _lRevId);
        }

        /// <summary>版本的当前迭代（relation 为版本-迭代关系）；没有迭代时为 null</summary>
        public static BritezaGraphNode Document3DGetCurrentItr(long _lRevId)
        {
            // PdmWebDRHelper.Node returns one node; callers must handle null.
            return PdmWebDRHelper.Node(SERVICE, "Document3DGetCurrentItr", _lRevId);
        }

        /// <summary>之前的版本，最早的在前（relation 为换版关系）</summary>
        public static List<BritezaGraphNode> Document3DGetPrevRev(long _lRevId)
        {
            // Example: for the third revision, the result is the first revision, then the second.
            return PdmWebDRHelper.Nodes(SERVICE, "Document3DGetPrevRev", _lRevId);
        }

        /// <summary>之后的版本，紧后的在前</summary>
        public static List<BritezaGraphNode> Document3DGetPostRev(long _lRevId)
        {
            // Reverse order to Document3DGetPrevRev: the nearest later revision comes first.
            return PdmWebDRHelper.Nodes(SERVICE, "Document3DGetPostRev", _lRevId);
        }

        /// <summary>版本的全部迭代（按迭代号）；relation 的 CURRENTITR 为 YES 的是当前迭代</summary>
        public static List<BritezaGraphNode> Document3DGetAllItr(long _lRevId)
        {
            // Find the current iteration by reading CURRENTITR on each node's relation.
            return PdmWebDRHelper.Nodes(SERVICE, "Document3DGetAllItr", _lRevId);
        }

        /// <summary>引用该版本的父关系（文件夹、零件、父文档）数</summary>
        /// <param name="_bOnlyReference">只数借用的</param>
        public static int Document3DGetReferenceInfoCount(BritezaGraphNode _node, bool _bOnlyReference)
        {
            // Takes a node, not an id, unlike the other queries here; the count is a plain int
            // from WebServiceHelper.Call.
            return WebServiceHelper.Call<int>(SERVICE, "Document3DGetReferenceInfoCount", _node, _bOnlyReference);
        }

        /// <summary>各条引用路径：从顶层（文件夹、产品等）到该版本；节点的 relation 是它到下一个节点的关系（reference 为借用，LCREATIONDATE 为建立日期）</summary>
        public static IList<IList<BritezaGraphNode>> Document3DGetReferenceInfo(long _lRevId)
        {
            // PdmWebDRHelper.Paths returns one list per path, each ordered from the top level down
            // to this revision.
            return PdmWebDRHelper.Paths(SERVICE, "Document3DGetReferenceInfo", _lRevId);
        }

        /// <summary>3D 文档及其装配层次</summary>
        public static BritezaGraphNode Document3DGetHierarchy(long _lRevId)
        {
            // One root node carrying the assembly tree below it.
            return PdmWebDRHelper.Node(SERVICE, "Document3DGetHierarchy", _lRevId);
        }

        /// <summary>模型的图纸</summary>
        public static List<BritezaGraphNode> Document3DGetDrwByModel(long _lModelId)
        {
            // Takes a model id and returns its drawings as nodes.
            return PdmWebDRHelper.Nodes(SERVICE, "Document3DGetDrwByModel", _lModelId);
        }

        /// <summary>图纸的模型</summary>
        public static List<BritezaGraphNode> Document3DGetModelByDrw(long _lDrawingId)
        {
            // The reverse lookup of Document3DGetDrwByModel: takes a drawing id.
            return PdmWebDRHelper.Nodes(SERVICE, "Document3DGetModelByDrw", _lDrawingId);
        }

        /// <summary>下载 3D 文档要一起取的：文档、装配层次（逐级）与各模型的图纸</summary>
        public static BritezaGraphNode Document3DGetDocForDownload(long _lRevId)
        {
            // One call gathers everything a download needs.
            return PdmWebDRHelper.Node(SERVICE, "Document3DGetDocForDownload", _lRevId);
        }

        /// <summary>多个 3D 文档各自的 Document3DGetDocForDownload</summary>
        public static List<BritezaGraphNode> Document3DBatchGetDocForDownload(IList<long> _lstRevId)
        {
            // One result node per id in _lstRevId.
            return PdmWebDRHelper.Nodes(SERVICE, "Document3DBatchGetDocForDownload", _lstRevId);
        }
    }
}
