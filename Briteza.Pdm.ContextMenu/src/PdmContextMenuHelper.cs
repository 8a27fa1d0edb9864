/*
 * Shared helpers for the context-menu actions. They map document types to relation names,
 * right-check objects and clipboard types, and they build recycle records, import filters and
 * download nodes. Every type comparison ignores case. The download helpers pair up:
 * CreateDownloadFileNode builds the file nodes for a graph, and ShowDownloader runs
 * FormCommonDownloader over it. For each file that is written, _AfterDownload writes the document
 * properties back and signs the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 右键菜单处理类共用的小函数：文档类与关系名、权限对象、回收站、下载、导入过滤。
    /// </summary>
    public static class PdmContextMenuHelper
    {
        /// <summary>删除时回收站记录的回收类型（服务器配置 &lt;app&gt;/Default/RecycleExtend.xml 中的扩展名）</summary>
        public const string RecycleExtend = "Recycle_Delete";

        /// <summary>文档版本类：文档、图纸、工艺文档、3D 文档</summary>
        public static readonly string[] DocTypes = { "PdmDocumentRev", "PdmDrawingRev", "PdmCappDocumentRev", "Pdm3DDocumentRev" };

        /// <summary>文件夹下的内容：子文件夹与各类文档</summary>
        public static readonly IList<string> FolderContentRelations = new List<string>
        {
            "PdmFolderHierarchy", "PdmFolderDocument", "PdmFolderDrawing", "PdmFolderCappDocument", "PdmFolder3DDocument"
        };

        /// <summary>
        /// Returns false for a null object instead of throwing.
        /// </summary>
        public static bool IsType(BritezaObject _obj, string _strType)
        {
            return _obj != null && string.Equals(_obj.type, _strType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns true only for the four revision types in DocTypes; iteration types and any other
        /// type give false.
        /// </summary>
        public static bool IsDoc(string _strType)
        {
            return DocTypes.Any(o => o.Equals(_strType, StringComparison.OrdinalIgnoreCase));
        }

        public static string GetLabel(BritezaObject _obj)
        {
            return new BritezaObjectRef(_obj).GetLabel();
        }

        /// <summary>文档挂在文件夹或零件下的关系名</summary>
        public static string GetDocRelation(string _strOwnerType, string _strDocType)
        {
            // The two arrays run parallel to DocTypes: the same index gives the folder relation or
            // the part relation for that document type.
            string[] arrFolder = { "PdmFolderDocument", "PdmFolderDrawing", "PdmFolderCappDocument", "PdmFolder3DDocument" };
            string[] arrPart = { "PdmPartDocument", "PdmPartDrawing", "PdmPartCappDocument", "PdmPart3DDocument" };
            // Example: owner "PlmPart" with document "pdmdrawingrev" matches index 1, which gives
            // "PdmPartDrawing".
            int index = Array.FindIndex(DocTypes, o => o.Equals(_strDocType, StringComparison.OrdinalIgnoreCase));
            if (index >= 0 && _strOwnerType.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase))
            {
                return arrFolder[index];
            }
            if (index >= 0 && _strOwnerType.Equals("PlmPart", StringComparison.OrdinalIgnoreCase))
            {
                return arrPart[index];
            }
            // Reached when the document type is not in DocTypes or the owner is neither a folder
            // nor a part.
            throw new ITMException(emErrorCodeLevel.Warning, string.Format("[{0}]下不能放[{1}]！", _strOwnerType, _strDocType));
        }

        /// <summary>对象基本权限（新建、删除、剪切、查看）的校验对象</summary>
        public static RightFunctionBase GetRightBase(string _strType)
        {
            // Lower-casing makes the match case-insensitive; any type not listed throws a warning
            // instead of returning null.
            switch (_strType.ToLowerInvariant())
            {
                case "pdmdocumentrev": return RightObjDocumentHelper.Base;
                case "pdmdrawingrev": return RightObjDrawingHelper.Base;
                case "pdmcappdocumentrev": return RightObjCappDocumentHelper.Base;
                case "pdm3ddocumentrev": return RightObj3DDocumentHelper.Base;
                case "plmpart": return RightObjPartHelper.Base;
                case "pdmfolder": return RightObjFolderHelper.Base;
            }
            throw new ITMException(emErrorCodeLevel.Warning, "[" + _strType + "]不是支持此操作的对象类型！");
        }

        /// <summary>剪贴板中的对象类型</summary>
        public static emPdmClipboardObjectTypeEx GetClipObjectType(string _strType)
        {
            switch (_strType.ToLowerInvariant())
            {
                case "pdmdocumentrev": return emPdmClipboardObjectTypeEx.文档;
                case "pdmdrawingrev": return emPdmClipboardObjectTypeEx.图纸;
                case "pdmcappdocumentrev": return emPdmClipboardObjectTypeEx.工艺文件;
                case "pdm3ddocumentrev": return emPdmClipboardObjectTypeEx.图纸3D;
            }
            // Types that are not documents map to 无 rather than throwing.
            return emPdmClipboardObjectTypeEx.无;
        }

        /// <summary>文档版本的父关系数（所在文件夹、零件、上级文档，含借用）</summary>
        public static int GetReferenceCount(BritezaGraphNode _nodeDoc)
        {
            switch (_nodeDoc.entity.type.ToLowerInvariant())
            {
                case "pdmdrawingrev": return PdmWebDRDrawingMgr.DrawingGetReferenceInfoCount(_nodeDoc, false);
                case "pdmcappdocumentrev": return PdmWebDRDocumentCappMgr.DocumentCappGetReferenceInfoCount(_nodeDoc, false);
                case "pdm3ddocumentrev": return PdmWebDRDocument3DMgr.Document3DGetReferenceInfoCount(_nodeDoc, false);
                // PdmDocumentRev and every type not listed above are counted as plain documents.
                default: return PdmWebDRDocumentMgr.DocumentGetReferenceInfoCount(_nodeDoc, false);
            }
        }

        /// <summary>
        /// 删除前的回收站记录（RecycleBin 按系统参数 Sys/EnableRecycleObject 与回收配置决定，未启用时为空表），
        /// 与删除放在同一批保存
        /// </summary>
        public static IList<BritezaGraphNode> Recycle(BritezaGraphNode _nodeParent, BritezaGraphNode _node)
        {
            // A null result is replaced by an empty list, so callers can always add the records to
            // their batch.
            return new RecycleBin(_nodeParent, _node, RecycleExtend, _node.entity.type).RecycleData() ?? new List<BritezaGraphNode>();
        }

        /// <summary>
        /// 剪切、借用：选中的文档（副本，带与上级的关系）放入剪贴板；父节点记为所在界面的上级对象，粘贴剪切的文档后据此刷新来源界面
        /// </summary>
        public static void SetClipboard(ContextMenuParam _param, IList<BritezaGraphNode> _lstDoc, emPdmClipboardHandleTypeEx _emHandle)
        {
            // Each entry gets the same parent, a new node built from the view's owner, or null
            // when there is no owner. PasteDocumentClick later reads this parent from the first
            // entry to refresh the source view.
            List<BritezaGraphNode> lstClip = new List<BritezaGraphNode>();
            foreach (BritezaGraphNode node in _lstDoc)
            {
                BritezaGraphNode nodeClip = new BritezaGraphNode(node);
                nodeClip.SetParentObjLink(_param.m_nodeOwner == null ? null : new BritezaGraphNode(_param.m_nodeOwner));
                lstClip.Add(nodeClip);
            }
            // The clipboard object type comes from the first document only, so the list must not
            // be empty.
            PdmClipboardEx.Instance.SetClipboard(lstClip, _param.m_form, _emHandle, GetClipObjectType(_lstDoc[0].entity.type));
        }

        public static bool Confirm(IWin32Window _owner, string _strMsg)
        {
            return BritezaFormMessage.Show(_owner, _strMsg, emMessageType.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// 导入用的过滤：Creo 文件只取最新版本（x.prt.3）。ImportFolder 对每个文件夹分别过滤，
        /// 每次调用用新的 FilterGetLatestCreo，各文件夹的同名文件互不影响
        /// </summary>
        public static FilterManager CreateImportFilter()
        {
            FilterManager filterMgr = new FilterManager();
            // The wrapper creates a new FilterGetLatestCreo on every Execute, so no state from one
            // call carries into the next.
            filterMgr.AddFilter(new FilterGetLatestCreoEachCall());
            return filterMgr;
        }

        private class FilterGetLatestCreoEachCall : IUploadFileFilter
        {
            public IList<string> Execute(IList<string> _lstStrPath)
            {
                return new FilterGetLatestCreo().Execute(_lstStrPath);
            }
        }

        #region 下载

        /// <summary>
        /// 通用下载器要下载的一个文件：文档版本（当前迭代的文件）或迭代（该迭代的文件）；
        /// 下载权限按文档版本（RightFunctionDocumentation.CheckDownload）；没有文件时为 null
        /// </summary>
        public static BritezaGraphNode CreateDownloadFileNode(BritezaObject _objDoc)
        {
            BritezaObject objFile;
            BritezaObject objRev;
            // For an iteration, the file is the iteration's current file. The right is checked
            // against its current revision, or the iteration itself when it has none.
            if (_objDoc.type.EndsWith("Itr", StringComparison.OrdinalIgnoreCase))
            {
                PdmDocumentItrRef refItr = new PdmDocumentItrRef(null, _objDoc, null);
                objFile = refItr.currentFile;
                objRev = refItr.currentRev ?? _objDoc;
            }
            else
            {
                objFile = new PdmDocumentRevRef(_objDoc).currentFile;
                objRev = _objDoc;
            }
            if (objFile == null)
            {
                return null;
            }
            // The node is typed "file" for the downloader; the real type stays in *RawType and the
            // file id in sysfile_objid.
            BritezaObject obj = new BritezaObject(_objDoc);
            obj.SetPropVal("*RawType", _objDoc.type);
            obj.SetPropVal("sysfile_objid", objFile.id.ToString());
            obj.SetPropVal("downloadfile_name", _objDoc.GetPropVal("name"));
            // The right is stored as the string "1" or "0" rather than checked here, so a file
            // without the right stays in the list.
            obj.SetPropVal("right_flag", RightObjDocumentHelper.Documentation.CheckDownload(objRev, null) ? "1" : "0");
            obj.type = "file";
            return new BritezaGraphNode { entity = obj };
        }

        /// <summary>用通用下载器下载图中的文件（文件夹节点成为子目录），每个文件下载后写回属性并签名</summary>
        public static DialogResult ShowDownloader(IWin32Window _owner, BritezaGraph _graph)
        {
            using (FormCommonDownloader frm = new FormCommonDownloader(_graph))
            {
                // The handler is attached before the modal dialog opens, so it sees every file
                // downloaded in this session.
                frm.Briteza_EventAfterDownload += _AfterDownload;
                return frm.ShowDialog(_owner);
            }
        }

        private static string _AfterDownload(string _strPathFile, BritezaObject _objRaw)
        {
            // An iteration is used as it is; a revision is mapped to its current iteration. When
            // neither gives one, the file is returned untouched.
            BritezaObject objItr = _objRaw.type.EndsWith("Itr", StringComparison.OrdinalIgnoreCase) ? _objRaw : new PdmDocumentRevRef(_objRaw).currentItr;
            if (objItr == null)
            {
                return _strPathFile;
            }
            //文档后处理：写回文档属性，再加签名
            PdmDocumentHelper.RewriteDoc(objItr, _strPathFile, PdmDocumentHelper.emDownloadType.下载);
            // The signature is added after the properties are written back.
            PdmDocumentHelper.SignatureDoc(objItr, _strPathFile, PdmDocumentHelper.emDownloadType.下载);
            return _strPathFile;
        }

        #endregion
    }
}
