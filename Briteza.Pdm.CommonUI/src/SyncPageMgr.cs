/*
 * Synchronises server folders with local directories, as listed in an XML file under the
 * application's default path. SyncPageMgr creates one SyncObj_Folder for each SyncObj element and
 * copies every attribute onto a configuration object. Each sync object produces a server tree and
 * a local tree. MergeHelper.MergeFolder combines them into one tree whose nodes are marked server,
 * local, same or diff and carry a local path. DownloadSingle and UploadSingle read only those two
 * properties, so they need a tree produced by MergeFolder. Download creates missing folders and
 * fetches documents; upload sends local files through the upload factory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.ObjectRef;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 文件夹同步配置：程序目录 Config\SyncPage.xml，格式
    /// &lt;SyncPage&gt;&lt;SyncObj FolderID="PDM 文件夹 id" LocalPath="本地目录" DocType="PdmDocumentRev" AutoDownload="1" AutoUpload="0"/&gt;...&lt;/SyncPage&gt;
    /// （属性名不区分大小写；DocType 缺省为 PdmDocumentRev）。程序启动时下载 AutoDownload 的，退出时上传 AutoUpload 的。
    /// </summary>
    public static class SyncPageMgr
    {
        public const string FileName = "SyncPage.xml";

        public static string GetCfgFilePath()
        {
            return Path.Combine(SinglePathMgr.GetInstance().GetDefaultPath_App(), FileName);
        }

        /// <summary>全部同步对象</summary>
        public static IList<AbstractSyncObj> GetAllSyncObj(BritezaForm _frm)
        {
            List<AbstractSyncObj> lst = new List<AbstractSyncObj>();
            string strFile = GetCfgFilePath();
            // No file means no sync objects, so both automatic lists below are empty too.
            if (!File.Exists(strFile))
            {
                return lst;
            }
            XmlDocument doc = new XmlDocument();
            // A malformed file throws XmlException straight from Load; it is not wrapped.
            doc.Load(strFile);
            foreach (XmlNode xn in doc.DocumentElement.ChildNodes)
            {
                if (xn.NodeType != XmlNodeType.Element || !xn.Name.Equals("SyncObj", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                // Each attribute is stored under its own name with id 0, so FolderID, LocalPath,
                // DocType and the Auto flags are read later through GetPropVal.
                BritezaObject cfg = new BritezaObject(0, "SyncObj");
                foreach (XmlAttribute attr in xn.Attributes)
                {
                    cfg.SetPropVal(attr.Name, attr.Value);
                }
                // Every matching element becomes a folder sync; no other AbstractSyncObj kind is
                // created here.
                lst.Add(new SyncObj_Folder(_frm, cfg));
            }
            return lst;
        }

        /// <summary>启动时要自动下载的同步对象</summary>
        public static IList<AbstractSyncObj> GetAutoDownloadSyncObj(BritezaForm _frm)
        {
            // Each call reads and parses the file again, so the download and upload lists come
            // from separate reads.
            return GetAllSyncObj(_frm).Where(o => o.NeedAutoDownload()).ToList();
        }

        /// <summary>退出时要自动上传的同步对象</summary>
        public static IList<AbstractSyncObj> GetAutoUploadSyncObj(BritezaForm _frm)
        {
            return GetAllSyncObj(_frm).Where(o => o.NeedAutoUpload()).ToList();
        }
    }

    /// <summary>
    /// 一个同步对象：服务器上的一个位置与本地一个目录。两边各取成一棵树（文件夹节点、文档节点，文档带 md5，
    /// 本地节点带 fullpath），由 MergeHelper 合并后下载或上传。
    /// </summary>
    public abstract class AbstractSyncObj
    {
        /// <summary>合并树节点的同步状态属性：server 只在服务器、local 只在本地、same 两边相同、diff 两边不同</summary>
        public const string SyncStateProp = "*SyncState*";
        /// <summary>合并树节点对应的本地路径</summary>
        public const string LocalPathProp = "*LocalPath*";

        protected BritezaForm m_frm;
        protected BritezaObject m_cfg;

        protected AbstractSyncObj(BritezaForm _frm, BritezaObject _cfg)
        {
            m_frm = _frm;
            m_cfg = _cfg;
        }

        /// <summary>
        /// Read from the configuration on each access; MergeFolder uses it as the root path of the
        /// merged tree, and upload lists its top-level entries.
        /// </summary>
        public string LocalPath { get { return m_cfg.GetPropVal("LocalPath"); } }

        public bool NeedAutoDownload() { return m_cfg.GetBoolPropVal("AutoDownload"); }
        public bool NeedAutoUpload() { return m_cfg.GetBoolPropVal("AutoUpload"); }

        public abstract BritezaGraphNode GetFolderFromServer();
        public abstract BritezaGraphNode GetFolderFromLocal();
        /// <summary>按合并树把服务器上有、本地没有或不同的文件下载到本地；失败时返回 false 并给出信息</summary>
        public abstract bool DownloadSingle(BritezaGraphNode _jnodeMerged, ref string _strMsg);
        /// <summary>按合并树把本地有、服务器上没有或不同的文件上传；失败时返回 false 并给出信息</summary>
        public abstract bool UploadSingle(BritezaGraphNode _jnodeMerged, ref string _strMsg);
    }

    /// <summary>
    /// 文件夹同步：PDM 文件夹（FolderID）及其子文件夹中的一类文档（DocType）与本地目录（LocalPath）
    /// </summary>
    public class SyncObj_Folder : AbstractSyncObj
    {
        public SyncObj_Folder(BritezaForm _frm, BritezaObject _cfg)
            : base(_frm, _cfg)
        {
        }

        string DocType
        {
            get { return string.IsNullOrEmpty(m_cfg.GetPropVal("DocType")) ? "PdmDocumentRev" : m_cfg.GetPropVal("DocType"); }
        }

        BritezaObject Folder
        {
            // A new object is built on each access, holding only the FolderID id and the folder
            // type, which is all the query and ToString use.
            get { return new BritezaObject(m_cfg.GetLongPropVal("FolderID"), "PdmFolder"); }
        }

        string DocRelation
        {
            get
            {
                // Maps the document kind to the folder relation to expand. For example, a DocType
                // of kind Drawing uses PdmFolderDrawing, and any kind not listed uses
                // PdmFolderDocument.
                switch (AbstractFactory_Upload.GetDocKind(DocType))
                {
                    case "Drawing": return "PdmFolderDrawing";
                    case "DocumentCapp": return "PdmFolderCappDocument";
                    case "Document3D": return "PdmFolder3DDocument";
                    default: return "PdmFolderDocument";
                }
            }
        }

        public override BritezaGraphNode GetFolderFromServer()
        {
            // Queries the folder expanded through the folder hierarchy relation and the document
            // relation, so the result holds subfolders and documents of the configured type.
            BritezaGraph graph = new WebQueryMgr(null).QueryObjectGraph(null, Folder, new List<string> { "PdmFolderHierarchy", DocRelation }, null, false);
            // An empty result or an entity-less root means the folder id did not resolve;
            // returning an empty tree instead would make every local file merge as local-only.
            if (graph == null || graph.roots.Count == 0 || graph.roots[0].entity == null)
            {
                throw new ITMException(emErrorCodeLevel.Warning, string.Format("同步的文件夹不存在：{0}", Folder.GetKeyString()));
            }
            foreach (BritezaGraphNode jnode in graph.GetNodesByClass(DocType))
            {
                // Copies each document's MD5 into an md5 property, the same name the local scan
                // fills, because MergeHelper compares only that property.
                jnode.entity.SetPropVal("md5", new PdmDocumentRevRef(jnode.entity).MD5);
            }
            return graph.roots[0];
        }

        public override BritezaGraphNode GetFolderFromLocal()
        {
            if (!Directory.Exists(LocalPath))
            {
                // A missing local directory is created, so on a first run the local tree is empty
                // and every server item merges as server-only.
                Directory.CreateDirectory(LocalPath);
            }
            return _LocalNode(LocalPath);
        }

        BritezaGraphNode _LocalNode(string _strDir)
        {
            // Local nodes have id 0 and a fullpath; folders are PdmFolder, and every file,
            // whatever its extension, becomes a node of the configured DocType.
            BritezaGraphNode jnode = new BritezaGraphNode { entity = new BritezaObject(0, "PdmFolder") };
            // Trimming a trailing separator keeps GetFileName from returning an empty name, e.g.
            // D:\Sync\ gives Sync.
            jnode.entity.SetPropVal("name", Path.GetFileName(_strDir.TrimEnd('\\', '/')));
            jnode.entity.SetPropVal("fullpath", _strDir);
            // Subfolders are added before files, and each level recurses; every file is hashed, so
            // the scan reads the full contents of the directory tree.
            foreach (string strSub in Directory.GetDirectories(_strDir))
            {
                jnode.AddChildNode(_LocalNode(strSub));
            }
            foreach (string strFile in Directory.GetFiles(_strDir))
            {
                BritezaGraphNode jdoc = new BritezaGraphNode { entity = new BritezaObject(0, DocType) };
                jdoc.entity.SetPropVal("name", Path.GetFileName(strFile));
                jdoc.entity.SetPropVal("fullpath", strFile);
                jdoc.entity.SetPropVal("md5", CommonFunction.GetMD5HashFromFile(strFile));
                jnode.AddChildNode(jdoc);
            }
            return jnode;
        }

        public override bool DownloadSingle(BritezaGraphNode _jnodeMerged, ref string _strMsg)
        {
            List<string> lstErr = new List<string>();
            _Download(_jnodeMerged, lstErr);
            // Each failed document adds one line, and the lines are joined with CRLF; success
            // means no line was added, so one failure does not stop the other downloads.
            _strMsg = string.Join("\r\n", lstErr);
            return lstErr.Count == 0;
        }

        void _Download(BritezaGraphNode _jnode, List<string> _lstErr)
        {
            string strState = _jnode.entity.GetPropVal(SyncStateProp);
            string strLocal = _jnode.entity.GetPropVal(LocalPathProp);
            if (_jnode.entity.type.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase))
            {
                // A folder is created on disk unless it is local-only, and then its children are
                // visited; documents under a local-only folder are local themselves and are
                // skipped below.
                if (strState != "local" && !Directory.Exists(strLocal))
                {
                    Directory.CreateDirectory(strLocal);
                }
                foreach (BritezaGraphNode jchild in _jnode.children)
                {
                    _Download(jchild, _lstErr);
                }
                return;
            }
            // Only server-only and differing documents are fetched; same and local documents are
            // left untouched.
            if (strState != "server" && strState != "diff")
            {
                return;
            }
            try
            {
                // The target is the directory of the node's local path, which for server-only
                // items MergeHelper built from the server name.
                new PdmDocumentRevRef(_jnode.entity).GetFile(Path.GetDirectoryName(strLocal));
            }
            catch (Exception ex)
            {
                // Errors are recorded per document with its label and are not rethrown.
                _lstErr.Add(string.Format("{0}：{1}", new BritezaObjectRef(_jnode.entity).GetLabel(), ex.Message));
            }
        }

        /// <summary>
        /// Builds a skip set from the local paths of all non-folder nodes whose state is neither
        /// local nor diff, that is same and server-only, compared without case. Then it loads the
        /// top-level entries of LocalPath into an upload factory bound to a new tree, checks every
        /// file node not in the skip set, and runs the upload. It returns true without uploading
        /// when no file ends up checked. When the upload throws, only the exception message is
        /// reported.
        /// </summary>
        public override bool UploadSingle(BritezaGraphNode _jnodeMerged, ref string _strMsg)
        {
            // 只上传本地有、服务器没有或内容不同的文件：树中勾掉相同的
            HashSet<string> hsSkip = new HashSet<string>(new BritezaGraph { roots = { _jnodeMerged } }.GetAllNodes()
                .Where(o => !o.entity.type.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase) && o.entity.GetPropVal(SyncStateProp) != "local" && o.entity.GetPropVal(SyncStateProp) != "diff")
                .Select(o => o.entity.GetPropVal(LocalPathProp)), StringComparer.OrdinalIgnoreCase);
            // The top-level subdirectories and files of LocalPath, directories first, seed the
            // factory.
            List<string> lstTop = Directory.GetDirectories(LocalPath).Concat(Directory.GetFiles(LocalPath)).ToList();
            // The tree is created just for this call and is not added to any form here; its check
            // states are set below, before DoUpload.
            UltraTree tree = new UltraTree();
            Factory_Upload factory = new Factory_Upload(m_frm, "", new BritezaGraphNode { entity = Folder }, tree);
            factory.SetFolderAndDocType(DocType);
            factory.LoadLocalPaths(lstTop, null);
            bool bAny = false;
            foreach (UltraTreeNode tnode in _AllNodes(tree.Nodes))
            {
                BritezaGraphNode jnode = tnode.Tag as BritezaGraphNode;
                // Only nodes tagged with a graph node whose fullpath is an existing file are
                // changed; the other nodes keep the check state the factory gave them.
                if (jnode != null && File.Exists(jnode.entity.GetPropVal("fullpath")))
                {
                    bool bSkip = hsSkip.Contains(jnode.entity.GetPropVal("fullpath"));
                    tnode.CheckedState = bSkip ? CheckState.Unchecked : CheckState.Checked;
                    // Becomes true as soon as one file is left checked.
                    bAny |= !bSkip;
                }
            }
            if (!bAny)
            {
                return true;
            }
            try
            {
                // One exception aborts the whole upload and yields a single message, unlike
                // download, which collects one line per document.
                factory.DoUpload(null, new Dictionary<string, object>());
                return true;
            }
            catch (Exception ex)
            {
                _strMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Depth-first pre-order: each node is yielded before its children, at every level.
        /// </summary>
        static IEnumerable<UltraTreeNode> _AllNodes(TreeNodesCollection _nodes)
        {
            foreach (UltraTreeNode tnode in _nodes)
            {
                yield return tnode;
                foreach (UltraTreeNode tchild in _AllNodes(tnode.Nodes))
                {
                    yield return tchild;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("[{0} ⇔ {1}]", Folder.GetKeyString(), LocalPath);
        }
    }

    /// <summary>
    /// 合并服务器与本地两棵树：同一父节点下同类型同名（不区分大小写）的为同一项；
    /// 合并节点的对象取服务器的（没有时取本地的），带 *SyncState* 与 *LocalPath*（服务器独有的项为其应在的本地路径）
    /// </summary>
    public static class MergeHelper
    {
        public static BritezaGraphNode MergeFolder(AbstractSyncObj _syncObj, BritezaGraphNode _jnodeServer, BritezaGraphNode _jnodeLocal)
        {
            // The root's local path is LocalPath, and every child path is derived from it.
            return _Merge(_jnodeServer, _jnodeLocal, _syncObj.LocalPath);
        }

        static BritezaGraphNode _Merge(BritezaGraphNode _jnodeServer, BritezaGraphNode _jnodeLocal, string _strLocalPath)
        {
            // The merged entity comes from the server node when there is one, otherwise from the
            // local node; the relation is taken only from the server side.
            BritezaGraphNode jnode = new BritezaGraphNode { entity = new BritezaObject((_jnodeServer ?? _jnodeLocal).entity), relation = _jnodeServer == null ? null : _jnodeServer.relation };
            // No server node gives local, no local node gives server, and when both exist the md5
            // values are compared ignoring case to give same or diff.
            string strState = _jnodeServer == null ? "local" : _jnodeLocal == null ? "server"
                : string.Equals(_jnodeServer.entity.GetPropVal("md5"), _jnodeLocal.entity.GetPropVal("md5"), StringComparison.OrdinalIgnoreCase) ? "same" : "diff";
            jnode.entity.SetPropVal(AbstractSyncObj.SyncStateProp, strState);
            jnode.entity.SetPropVal(AbstractSyncObj.LocalPathProp, _strLocalPath);

            // Server children are used directly. The local children are put into a separate list,
            // so matched ones can be removed without changing the local tree.
            List<BritezaGraphNode> lstServer = _jnodeServer == null ? new List<BritezaGraphNode>() : _jnodeServer.children;
            List<BritezaGraphNode> lstLocal = _jnodeLocal == null ? new List<BritezaGraphNode>() : _jnodeLocal.children.ToList();
            foreach (BritezaGraphNode jserver in lstServer)
            {
                // Linear search for each server child; when two local items share a key, the
                // second stays unmatched and merges as local-only.
                BritezaGraphNode jlocal = lstLocal.FirstOrDefault(o => _Key(o) == _Key(jserver));
                if (jlocal != null)
                {
                    lstLocal.Remove(jlocal);
                }
                // Server and matched items get the parent path plus the server name, e.g. D:\Sync
                // and Drawings give D:\Sync\Drawings, even when the local name differs in case.
                jnode.AddChildNode(_Merge(jserver, jlocal, Path.Combine(_strLocalPath, jserver.entity.GetPropVal("name"))));
            }
            foreach (BritezaGraphNode jlocal in lstLocal)
            {
                // Unmatched local items keep their real fullpath as their local path.
                jnode.AddChildNode(_Merge(null, jlocal, jlocal.entity.GetPropVal("fullpath")));
            }
            return jnode;
        }

        static string _Key(BritezaGraphNode _jnode)
        {
            bool bFolder = _jnode.entity.type.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase);
            // The prefix keeps a folder and a file with the same name from matching. Names are
            // lower-cased with the invariant culture, so A.dwg matches a.DWG.
            return (bFolder ? "F|" : "D|") + _jnode.entity.GetPropVal("name").ToLowerInvariant();
        }
    }
}
