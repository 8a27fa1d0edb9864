/*
 * Thin client wrappers for the folder service. Each public method forwards its arguments, in
 * order, to the server method of the same name under SERVICE and returns the reply. Node-list and
 * graph results go through PdmWebDRHelper, which turns a null list into an empty one and links
 * node parents. Object and void calls use WebServiceHelper.Call directly. BOM versions are handled
 * per folder: FolderUpgradeBOM creates one from an existing or empty version,
 * FolderSetCurrentSnapshot switches the current one, and FolderInputEBom imports into a chosen
 * version. No state is kept between calls.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr.Service;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>
    /// 文件夹：子文件夹、各类文档、位置、统计属性，及文件夹 BOM 的版本（快照）与 EBOM 导入。每个方法是一次同名的服务器调用。
    /// </summary>
    public static class PdmWebDRFolderMgr
    {
        /// <summary>
        /// Service name sent with every call; each server method name is passed as a literal
        /// matching the wrapper's name.
        /// </summary>
        const string SERVICE = "PdmWebDRFolderMgr";

        /// <summary>子文件夹（id 0 为顶层文件夹，即不在其他文件夹或产品下的）</summary>
        /// <param name="_bRecursive">逐级展开</param>
        public static List<BritezaGraphNode> FolderGet(long _lFolderId, bool _bRecursive)
        {
            // Both the id and the recursion flag go to the server, and 0 asks for the top level.
            return PdmWebDRHelper.Nodes(SERVICE, "FolderGet", _lFolderId, _bRecursive);
        }

        /// <summary>子文件夹，带 *SubFolderCount</summary>
        public static List<BritezaGraphNode> FolderGetSubFolder(long _lFolderId)
        {
            return PdmWebDRHelper.Nodes(SERVICE, "FolderGetSubFolder", _lFolderId);
        }

        /// <summary>保存文件夹的修改（如改名；同一父文件夹下不能重名），返回保存后的文件夹</summary>
        public static BritezaObject FolderUpdate(long _lParentFolderId, BritezaObject _objFolder)
        {
            // The parent folder id is sent along with the folder because name uniqueness is
            // checked within that parent.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "FolderUpdate", _lParentFolderId, _objFolder);
        }

        /// <summary>文件夹下的文档（relation 为文件夹-文档关系）；_strCategory 不空时只要该分类（Category）的</summary>
        public static List<BritezaGraphNode> FolderGetDocument(long _lFolderId, string _strCategory = "")
        {
            return PdmWebDRHelper.Nodes(SERVICE, "FolderGetDocument", _lFolderId, _strCategory);
        }

        /// <summary>文件夹下的图纸</summary>
        public static List<BritezaGraphNode> FolderGetDrawing(long _lFolderId, string _strCategory = "")
        {
            // Same argument shape as FolderGetDocument; this method and the Capp and 3D variants
            // below differ only in the server method.
            return PdmWebDRHelper.Nodes(SERVICE, "FolderGetDrawing", _lFolderId, _strCategory);
        }

        /// <summary>文件夹下的工艺文档</summary>
        public static List<BritezaGraphNode> FolderGetDocumentCapp(long _lFolderId, string _strCategory = "")
        {
            return PdmWebDRHelper.Nodes(SERVICE, "FolderGetDocumentCapp", _lFolderId, _strCategory);
        }

        /// <summary>文件夹下的 3D 文档</summary>
        public static List<BritezaGraphNode> FolderGetDocument3D(long _lFolderId, string _strCategory = "")
        {
            return PdmWebDRHelper.Nodes(SERVICE, "FolderGetDocument3D", _lFolderId, _strCategory);
        }

        /// <summary>文件夹所在的位置：每条为 文件夹 -> 父文件夹 -> ... -> 顶层，首节点带 *path</summary>
        public static List<BritezaGraphNode> FolderGetLocation(long _lFolderId)
        {
            return PdmWebDRHelper.Nodes(SERVICE, "FolderGetLocation", _lFolderId);
        }

        /// <summary>文件夹及其统计属性：*docnumall、*Doc_分类，*DrawingNumall、*Drawing_分类，*CappDocNumall、*CappDoc_分类，
        /// *3DDocNumall、*3DDoc_分类，*SubFolderCount，*SubPartCount（当前 BOM）</summary>
        public static BritezaObject FolderGetAssociationTempProp(long _lFolderId)
        {
            // A single object comes back with its computed counts as *-prefixed properties; a null
            // reply is passed through unchanged.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "FolderGetAssociationTempProp", _lFolderId);
        }

        /// <summary>文件夹的全部 BOM 版本</summary>
        public static List<BritezaObject> FolderGetAllSnapshot(BritezaObject _objFolder)
        {
            // A null reply becomes an empty list so callers can iterate without checking;
            // FolderGetCurSnapshot below has no such fallback.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "FolderGetAllSnapshot", _objFolder) ?? new List<BritezaObject>();
        }

        /// <summary>文件夹的当前 BOM 版本；没有时为 null</summary>
        public static BritezaObject FolderGetCurSnapshot(BritezaObject _objFolder)
        {
            // The whole folder object is sent, unlike the id-based version calls that follow.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "FolderGetCurSnapshot", _objFolder);
        }

        /// <summary>把某版本置为当前（0：空版本为当前）</summary>
        public static void FolderSetCurrentSnapshot(long _lFolderId, long _lSnapshotId)
        {
            // Returns nothing, so callers must reread the current snapshot to see the change.
            WebServiceHelper.Call(SERVICE, "FolderSetCurrentSnapshot", _lFolderId, _lSnapshotId);
        }

        /// <summary>新建 BOM 版本：复制 _lFromSnapshotId（0 为空版本）的 BOM，并置为当前；返回新版本</summary>
        public static BritezaObject FolderUpgradeBOM(long _lFolderId, long _lFromSnapshotId)
        {
            // The returned object is the new version, already made current on the server.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "FolderUpgradeBOM", _lFolderId, _lFromSnapshotId);
        }

        /// <summary>删除 BOM 版本及其 BOM 关系</summary>
        public static void FolderDeleteBOM(long _lFolderId, long _lSnapshotId)
        {
            WebServiceHelper.Call(SERVICE, "FolderDeleteBOM", _lFolderId, _lSnapshotId);
        }

        /// <summary>把提取的 BOM（顶层零件节点，子零件按 PdmPartPartLink）导入文件夹在某版本（0 为空版本）的 BOM：零件按比对规则借用已有的；
        /// 合并时保留原有 BOM 行，替换时涉及的父项原有的行先删除。返回结果图（根为文件夹，节点带 *InputAction：新增/借用/删除）</summary>
        public static BritezaGraph FolderInputEBom(long _lFolderId, long _lSnapshotId, IList<BritezaGraphNode> _lstTopNode, emGraphMergeMode _mode)
        {
            // The merge mode enum is sent as its int value, so its numbering must match the
            // server's; the returned graph has its parents linked by the helper.
            return PdmWebDRHelper.Graph(SERVICE, "FolderInputEBom", _lFolderId, _lSnapshotId, _lstTopNode, (int)_mode);
        }
    }
}
