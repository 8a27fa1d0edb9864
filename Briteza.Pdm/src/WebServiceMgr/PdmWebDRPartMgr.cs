/*
 * Client wrappers for the part service. Each method forwards its arguments, in order, to the
 * same-named server method and returns the reply. List and path results go through PdmWebDRHelper,
 * which turns a null reply into an empty list and links node parents; single objects and void
 * calls use WebServiceHelper.Call directly. Most calls take a part id with a snapshot id that
 * picks the BOM version. A *currentSN read from PartGet or PartGetAssociationTempProp is the kind
 * of value passed back to PartGetSubPart or PartUpdateChild.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr.Service;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>
    /// 零件：文件夹 BOM、子零件、零件下的各类文档与挂文档、统计属性、被哪些产品使用、改子项。每个方法是一次同名的服务器调用。
    /// 快照 id 为 BOM 版本，0 为空版本（不属于任何版本的 BOM 关系）。
    /// </summary>
    public static class PdmWebDRPartMgr
    {
        /// <summary>
        /// Service name sent with every call in this class.
        /// </summary>
        const string SERVICE = "PdmWebDRPartMgr";

        /// <summary>文件夹在某 BOM 版本下的顶层零件（零件带 *snapshotid*、*currentSN、*SubPartCount）</summary>
        /// <param name="_objSnapshot">BOM 版本；null 时为文件夹的当前版本（没有时为空版本）</param>
        /// <param name="_bRecursive">子零件逐级展开</param>
        /// <param name="_bWithDocument">零件下带其文档</param>
        public static List<BritezaGraphNode> PartGet(BritezaObject _objFolder, BritezaObject _objSnapshot, bool _bRecursive, bool _bWithDocument)
        {
            // Folder and snapshot are both sent as whole objects; a null snapshot goes as null and
            // is resolved on the server.
            return PdmWebDRHelper.Nodes(SERVICE, "PartGet", _objFolder, _objSnapshot, _bRecursive, _bWithDocument);
        }

        /// <summary>零件在某 BOM 版本下的子零件</summary>
        public static List<BritezaGraphNode> PartGetSubPart(long _lPartId, long _lSnapshotId)
        {
            return PdmWebDRHelper.Nodes(SERVICE, "PartGetSubPart", _lPartId, _lSnapshotId);
        }

        /// <summary>零件下的文档（零件-文档关系不分 BOM 版本）；_strCategory 不空时只要该分类的</summary>
        public static List<BritezaGraphNode> PartGetDocument(long _lPartId, long _lSnapshotId = 0, string _strCategory = "")
        {
            // The snapshot defaults to 0, the empty version, and is still sent even though
            // part-document links are not versioned.
            return PdmWebDRHelper.Nodes(SERVICE, "PartGetDocument", _lPartId, _lSnapshotId, _strCategory);
        }

        /// <summary>
        /// Same shape as PartGetDocument but for drawings; the Capp and 3D variants below differ
        /// only in the server method.
        /// </summary>
        public static List<BritezaGraphNode> PartGetDrawing(long _lPartId, long _lSnapshotId = 0, string _strCategory = "")
        {
            return PdmWebDRHelper.Nodes(SERVICE, "PartGetDrawing", _lPartId, _lSnapshotId, _strCategory);
        }

        public static List<BritezaGraphNode> PartGetCappDocument(long _lPartId, long _lSnapshotId = 0, string _strCategory = "")
        {
            return PdmWebDRHelper.Nodes(SERVICE, "PartGetCappDocument", _lPartId, _lSnapshotId, _strCategory);
        }

        public static List<BritezaGraphNode> PartGet3DDocument(long _lPartId, long _lSnapshotId = 0, string _strCategory = "")
        {
            return PdmWebDRHelper.Nodes(SERVICE, "PartGet3DDocument", _lPartId, _lSnapshotId, _strCategory);
        }

        /// <summary>把文档挂到零件下（已挂的跳过）</summary>
        public static void PartAttachDocument(long _lPartId, long _lSnapshotId, IList<long> _lstDocId)
        {
            // The id list is sent whole; an empty list still makes a server call, because there is
            // no client-side guard.
            WebServiceHelper.Call(SERVICE, "PartAttachDocument", _lPartId, _lSnapshotId, _lstDocId);
        }

        public static void PartAttachDrawing(long _lPartId, long _lSnapshotId, IList<long> _lstDocId)
        {
            WebServiceHelper.Call(SERVICE, "PartAttachDrawing", _lPartId, _lSnapshotId, _lstDocId);
        }

        public static void PartAttachCappDocument(long _lPartId, long _lSnapshotId, IList<long> _lstDocId)
        {
            WebServiceHelper.Call(SERVICE, "PartAttachCappDocument", _lPartId, _lSnapshotId, _lstDocId);
        }

        public static void PartAttach3DDocument(long _lPartId, long _lSnapshotId, IList<long> _lstDocId)
        {
            WebServiceHelper.Call(SERVICE, "PartAttach3DDocument", _lPartId, _lSnapshotId, _lstDocId);
        }

        /// <summary>零件及其统计属性：各类文档数（同 FolderGetAssociationTempProp）、该版本中的 *SubPartCount、*currentSN</summary>
        public static BritezaObject PartGetAssociationTempProp(long _lPartId, long _lSnapshotId)
        {
            // Unlike the list methods, a null reply is returned as null.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "PartGetAssociationTempProp", _lPartId, _lSnapshotId);
        }

        /// <summary>零件被哪些产品使用：每条为 [BOM 版本(SysSnapshot，带 currentSN), 产品, 上级零件..., 零件]；节点的 relation 是到下一个节点的 BOM 关系</summary>
        public static IList<IList<BritezaGraphNode>> PartGetReferenceInfo(long _lPartId)
        {
            // Each path comes back as its own list; an empty reply yields an empty outer list.
            return PdmWebDRHelper.Paths(SERVICE, "PartGetReferenceInfo", _lPartId);
        }

        /// <summary>保存零件在某 BOM 版本中的子项：节点的 BOM 行（relation，如数量）与零件属性</summary>
        public static List<BritezaGraphNode> PartUpdateChild(long _lPartId, long _lSnapshotId, IList<BritezaGraphNode> _lstChild)
        {
            // Returns the children as the server sends them back, with parents linked by the
            // helper.
            return PdmWebDRHelper.Nodes(SERVICE, "PartUpdateChild", _lPartId, _lSnapshotId, _lstChild);
        }
    }
}
