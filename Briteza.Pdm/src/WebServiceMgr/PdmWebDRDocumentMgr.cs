/*
 * Queries on plain document revisions: version chain, iterations, references, and also content and
 * location. DocumentGet lists documents under a folder, part or parent document, and
 * DocumentGetLocation walks upward from one. Replies become objects, nodes or paths through
 * WebServiceHelper.Call or PdmWebDRHelper.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr.Service;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>
    /// 文档（PdmDocumentRev）：当前版本、前后版本、迭代、引用。每个方法是一次同名的服务器调用（服务 PdmWebDRDocumentMgr）。
    /// 版本链：换版时新版本接替旧版本在文件夹、零件、文档层次中的位置，旧版本留在链上。
    /// </summary>
    public static class PdmWebDRDocumentMgr
    {
        /// <summary>
        /// Service name used by all queries here.
        /// </summary>
        const string SERVICE = "PdmWebDRDocumentMgr";

        /// <summary>任一版本 id -> 当前版本（含 lifestate：0 编制中、1 已检出、2 已发布、3 发布后检出；lock；RevChangeFlag）</summary>
        public static BritezaObject DocumentGetCurRev(long _lRevId)
        {
            // Accepts any revision id on the chain and returns the current one.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "DocumentGetCurRev", _lRevId);
        }

        /// <summary>版本的当前迭代（relation 为版本-迭代关系）；没有迭代时为 null</summary>
        public static BritezaGraphNode DocumentGetCurrentItr(long _lRevId)
        {
            // Null when the revision has no iteration yet.
            return PdmWebDRHelper.Node(SERVICE, "DocumentGetCurrentItr", _lRevId);
        }

        /// <summary>之前的版本，最早的在前（relation 为换版关系）</summary>
        public static List<BritezaGraphNode> DocumentGetPrevRev(long _lRevId)
        {
            // Earliest revision first.
            return PdmWebDRHelper.Nodes(SERVICE, "DocumentGetPrevRev", _lRevId);
        }

        /// <summary>之后的版本，紧后的在前</summary>
        public static List<BritezaGraphNode> DocumentGetPostRev(long _lRevId)
        {
            // Nearest later revision first.
            return PdmWebDRHelper.Nodes(SERVICE, "DocumentGetPostRev", _lRevId);
        }

        /// <summary>版本的全部迭代（按迭代号）；relation 的 CURRENTITR 为 YES 的是当前迭代</summary>
        public static List<BritezaGraphNode> DocumentGetAllItr(long _lRevId)
        {
            // Ordered by iteration number; read CURRENTITR to find the current one.
            return PdmWebDRHelper.Nodes(SERVICE, "DocumentGetAllItr", _lRevId);
        }

        /// <summary>引用该版本的父关系（文件夹、零件、父文档）数</summary>
        /// <param name="_bOnlyReference">只数借用的</param>
        public static int DocumentGetReferenceInfoCount(BritezaGraphNode _node, bool _bOnlyReference)
        {
            // Takes a node instead of an id; returns a plain count.
            return WebServiceHelper.Call<int>(SERVICE, "DocumentGetReferenceInfoCount", _node, _bOnlyReference);
        }

        /// <summary>各条引用路径：从顶层（文件夹、产品等）到该版本；节点的 relation 是它到下一个节点的关系（reference 为借用，LCREATIONDATE 为建立日期）</summary>
        public static IList<IList<BritezaGraphNode>> DocumentGetReferenceInfo(long _lRevId)
        {
            // One list per reference path, top level first.
            return PdmWebDRHelper.Paths(SERVICE, "DocumentGetReferenceInfo", _lRevId);
        }

        /// <summary>文件夹、零件下的文档，或文档的子文档（relation 为所在关系，带 reference、reference_objid）</summary>
        /// <param name="_bRecursive">子文档逐级展开</param>
        public static List<BritezaGraphNode> DocumentGet(long _lOwnerId, string _strOwnerType, bool _bRecursive)
        {
            // _strOwnerType tells the server whether _lOwnerId is a folder, a part or a document.
            return PdmWebDRHelper.Nodes(SERVICE, "DocumentGet", _lOwnerId, _strOwnerType, _bRecursive);
        }

        /// <summary>重新读取文档版本</summary>
        public static List<BritezaObject> DocumentReload(IList<long> _lstRevId)
        {
            // A null reply becomes an empty list; pass the ids of revisions whose properties may
            // be stale.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "DocumentReload", _lstRevId) ?? new List<BritezaObject>();
        }

        /// <summary>3D 文档的模型-图纸关联：模型的图纸与图纸的模型；其他文档为空</summary>
        public static List<BritezaGraphNode> DocumentGet_DrawingModel(BritezaObject _objDoc, bool _bFlag)
        {
            // For documents that are not 3D the list is empty.
            return PdmWebDRHelper.Nodes(SERVICE, "DocumentGet_DrawingModel", _objDoc, _bFlag);
        }

        /// <summary>文档所在的位置：每条为 文档 -> 文件夹 -> ... -> 顶层文件夹，首节点带 *path（如 /设计/项目/a.doc）与 *reference（借用为 是）</summary>
        /// <param name="_bWithReference">也要借用（参照）关系所在的位置</param>
        public static List<BritezaGraphNode> DocumentGetLocation(long _lRevId, bool _bWithReference)
        {
            // With _bWithReference false, only owned placements are returned; true adds borrowed
            // ones.
            return PdmWebDRHelper.Nodes(SERVICE, "DocumentGetLocation", _lRevId, _bWithReference);
        }
    }
}
