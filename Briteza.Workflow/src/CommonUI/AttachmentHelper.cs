/*
 * Lists, attaches, detaches and downloads SysFile attachments of an object through WebQueryMgr,
 * WebPersistenceMgr and WebFileUpDownMgr. Attaching and detaching are both expressed as a one-root
 * BritezaGraph sent in a single BatchDo call. The owner node carries the attach strategy and each
 * uploaded file is a child linked by the given relation type. Detaching sends only the
 * attachment's entity and relation with the detach strategy. Downloads go by the file object's id
 * into a chosen folder or the cache folder.
 */
using System.Collections.Generic;
using System.IO;
using Briteza.Base.Configuration;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>附件：文件（SysFile）经某个关系挂在对象下，如任务评论的附件（SysTaskCommentAttachmentLink）</summary>
    public static class AttachmentHelper
    {
        /// <summary>对象在角色 _strRoleA 一端的附件：节点的 entity 为 SysFile，relation 为挂接关系</summary>
        public static IList<BritezaGraphNode> GetAttachment(BritezaObject _objOwner, string _strRoleA)
        {
            return new WebQueryMgr(null).QueryRelatedGraphNode(null, _objOwner, _strRoleA, null, null, false);
        }

        /// <summary>上传文件并经关系 _strRelation 挂到对象下</summary>
        public static void AddAttachmentFiles(BritezaObject _objOwner, string _strRelation, List<string> _listPathFile)
        {
            // A null or empty path list returns early, so no graph is sent and nothing is
            // uploaded.
            if (_listPathFile == null || _listPathFile.Count == 0)
            {
                return;
            }
            BritezaGraphNode root = new BritezaGraphNode { entity = _objOwner, strategy = InterfaceOperation.attach };
            foreach (string strPath in _listPathFile)
            {
                // Each file is uploaded before any link is saved. An exception here leaves the
                // loop before BatchDo, so no link from this call is persisted.
                BritezaObject objFile = FileUploadHelper.RawUpload(strPath, null);
                root.children.Add(new BritezaGraphNode
                {
                    entity = objFile,
                    strategy = emImportStrategy.EXPORTCHILDONLY,
                    relation = new BritezaLink { lType = _strRelation },
                });
            }
            BritezaGraph graph = new BritezaGraph();
            graph.roots.Add(root);
            // All files are linked to the owner in this one batch call.
            new WebPersistenceMgr(null).BatchDo(null, graph, false);
        }

        /// <summary>取下附件（去掉挂接关系，文件对象保留）</summary>
        public static void DeleteAttachment(BritezaGraphNode _gnodeAttachment)
        {
            BritezaGraph graph = new BritezaGraph();
            // Only the entity and relation of the given node are sent. Its children and strategy
            // are not reused.
            graph.roots.Add(new BritezaGraphNode { entity = _gnodeAttachment.entity, relation = _gnodeAttachment.relation, strategy = InterfaceOperation.detach });
            new WebPersistenceMgr(null).BatchDo(null, graph, false);
        }

        /// <summary>下载附件到文件夹（空时为缓存目录），返回文件全路径</summary>
        public static string DownloadAttachmentFile(BritezaObject _objAttachment, object _objReserve, string _strFolder)
        {
            // A null or empty folder falls back to the application's cache temp path.
            string strFolder = string.IsNullOrEmpty(_strFolder) ? SinglePathMgr.GetInstance().GetCacheTempPath_App() : _strFolder;
            // A directory separator is always appended before the folder is passed to the download
            // call.
            return new WebFileUpDownMgr().DownLoadFileBySysFileID(strFolder + Path.DirectorySeparatorChar, _objAttachment.id);
        }
    }
}
