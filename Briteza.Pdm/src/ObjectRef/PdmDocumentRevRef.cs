/*
 * Wraps a document revision and lazily fetches its current iteration and that iteration's file
 * from the server, caching both until a check-in clears them. Every download goes through
 * _Download, which saves the file under the revision's name in the given folder. It reports
 * progress to a WaitHelper passed in by the caller, or else to one it builds on the window from
 * SetFormAssign. Check-out, cancel and check-in send the revision to PdmDocKindCall and append the
 * first returned entity's properties to the revision, so later reads of it see the server's reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.ObjectRef
{
    /// <summary>
    /// 文档版本（文档、图纸、工艺文档、3D 文档）的引用：当前迭代与文件、md5，按不同用途下载文件，检出、取消检出、检入。
    /// 下载的文件以文档名保存；给了 WaitHelper 时在其上显示进度，否则在 SetFormAssign 的窗口上显示下载进度。
    /// </summary>
    public class PdmDocumentRevRef
    {
        /// <summary>
        /// The revision that every query starts from; it is fixed for the object's lifetime, while
        /// the two cached fields below can be reset.
        /// </summary>
        private readonly BritezaObject m_objRev;
        /// <summary>
        /// Cached current iteration. When the server has none it stays null, so currentItr queries
        /// the server again on each access.
        /// </summary>
        private BritezaObject m_objItr;
        /// <summary>
        /// Cached file of the current iteration; CheckInItr clears it together with m_objItr so
        /// both are fetched again.
        /// </summary>
        private BritezaObject m_objFile;
        /// <summary>
        /// Window for the progress helper that _Download builds when the caller passes no
        /// WaitHelper; null means no progress is shown.
        /// </summary>
        private Form m_frmAssign;

        public PdmDocumentRevRef(BritezaObject _objRev)
            : this(_objRev, null, null)
        {
        }

        /// <param name="_objRev">文档版本</param>
        /// <param name="_objItr">用它代替当前迭代；null 时向服务器取</param>
        /// <param name="_objFile">用它代替迭代的文件；null 时向服务器取</param>
        public PdmDocumentRevRef(BritezaObject _objRev, BritezaObject _objItr, BritezaObject _objFile)
        {
            // A null revision is rejected here because every member uses m_objRev without checking
            // it.
            if (_objRev == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, "文档对象为空");
            }
            m_objRev = _objRev;
            m_objItr = _objItr;
            m_objFile = _objFile;
        }

        /// <summary>当前迭代；没有迭代时为 null</summary>
        public BritezaObject currentItr
        {
            get
            {
                if (m_objItr == null)
                {
                    // GetCurrentItr returns a graph node whose entity is the iteration; a null
                    // node leaves the cache empty.
                    BritezaGraphNode node = PdmDocKindCall.GetCurrentItr(m_objRev);
                    m_objItr = node == null ? null : node.entity;
                }
                return m_objItr;
            }
        }

        /// <summary>当前迭代的文件（SysFile）；没有时为 null</summary>
        public BritezaObject currentFile
        {
            get
            {
                // Finding the file needs an iteration, so with no iteration the property returns
                // null without querying.
                if (m_objFile == null && currentItr != null)
                {
                    // The relation role is derived from the iteration's type, so each document
                    // kind finds its file through its own role; only the first related entity is
                    // kept.
                    IList<BritezaGraphNode> lst = new WebQueryMgr(null).QueryRelatedGraphNode(null, currentItr, PdmDocKindCall.RoleItrFile(currentItr.type));
                    m_objFile = lst == null ? null : lst.Select(o => o.entity).FirstOrDefault();
                }
                return m_objFile;
            }
        }

        /// <summary>当前文件的 md5；没有文件时为 ""</summary>
        public string MD5
        {
            get
            {
                // An md5 stored on the iteration takes precedence; the file's md5 is read only
                // when the iteration has none or there is no iteration.
                if (currentItr != null && !string.IsNullOrEmpty(currentItr.GetPropVal("md5")))
                {
                    return currentItr.GetPropVal("md5");
                }
                return currentFile == null ? "" : currentFile.GetPropVal("md5");
            }
        }

        /// <summary>下载时显示进度的窗口</summary>
        public void SetFormAssign(Form _frm)
        {
            m_frmAssign = _frm;
        }

        /// <summary>下载当前文件到文件夹，返回文件全路径</summary>
        public string GetFile(string _strDir)
        {
            return _Download(_strDir, null);
        }

        /// <summary>下载（导出）当前文件到文件夹，返回文件全路径</summary>
        public string DownLoadFileForDownload(string _strDir, WaitHelper _waitHelper)
        {
            return _Download(_strDir, _waitHelper);
        }

        /// <summary>下载到查看用的文件夹，文件设为只读，返回文件全路径</summary>
        public string DownloadFileForView(string _strDir, WaitHelper _waitHelper)
        {
            string strPath = _Download(_strDir, _waitHelper);
            // ReadOnly is OR-ed into the existing attributes so the others stay. A later download
            // of the same path resets it in _Download before overwriting.
            File.SetAttributes(strPath, File.GetAttributes(strPath) | FileAttributes.ReadOnly);
            return strPath;
        }

        /// <summary>下载到提取用的文件夹，返回文件全路径</summary>
        public string DownloadFileForExtract(string _strDir, WaitHelper _waitHelper)
        {
            return _Download(_strDir, _waitHelper);
        }

        /// <summary>下载到发放用的临时文件夹（缓存 Temp\类型_id），返回文件全路径</summary>
        public string DownloadFileForSend(WaitHelper _waitHelper)
        {
            // The target folder is a subfolder named by the revision's GetKeyString2 value under
            // the app's temp cache.
            return _Download(Path.Combine(SinglePathMgr.GetInstance().GetCacheTempPath_App(), m_objRev.GetKeyString2()), _waitHelper);
        }

        /// <summary>下载到检出文件夹，返回文件全路径</summary>
        public string DownloadFileForCheckOut(string _strDir, WaitHelper _waitHelper)
        {
            return _Download(_strDir, _waitHelper);
        }

        /// <summary>默认的检出文件夹：程序缓存下的 CheckOut</summary>
        public string GetDefaultCheckOutPath()
        {
            string strDir = Path.Combine(SinglePathMgr.GetInstance().GetCachePath_App(), "CheckOut");
            // CreateDirectory does nothing when the folder already exists, so callers always get a
            // folder that exists.
            Directory.CreateDirectory(strDir);
            return strDir;
        }

        /// <summary>检出到默认检出文件夹并下载，返回本地文件全路径</summary>
        public string CheckOutItr(string _strReason, WaitHelper _waitHelper)
        {
            string strDir = GetDefaultCheckOutPath();
            BritezaObject obj = new BritezaObject(m_objRev);
            // The check-out request carries the target folder and the reason as properties of an
            // object built from the revision.
            obj.SetPropVal("*CheckoutPathFile*", strDir);
            obj.SetPropVal("*CheckoutReason*", _strReason ?? "");
            List<BritezaGraphNode> lst = PdmDocKindCall.Checkout(new List<BritezaObject> { obj });
            // Only the first returned node is used, matching the single revision sent. An empty
            // reply leaves the revision unchanged, but the download below still runs.
            if (lst.Count > 0)
            {
                m_objRev.AppendProp(lst[0].entity.properties, true);
            }
            // The file is downloaded into the same folder that was sent as the check-out path,
            // under the revision's name.
            return _Download(strDir, _waitHelper);
        }

        /// <summary>取消检出</summary>
        public void CancelCheckOutItr()
        {
            List<BritezaObject> lst = PdmDocKindCall.CancelCheckout(new List<BritezaObject> { m_objRev });
            // Only the first returned object's properties are appended, since a single revision
            // was sent.
            if (lst.Count > 0)
            {
                m_objRev.AppendProp(lst[0].properties, true);
            }
        }

        /// <summary>检入：上传检出的本地文件，成为新迭代（发布后检出的成为新版本）</summary>
        public void CheckInItr()
        {
            // The local file location comes from the revision's check-out data, so check-in
            // depends on a check-out having recorded that path.
            string strPathFile = PdmDocKindCall.GetCheckoutPathFile(m_objRev);
            if (string.IsNullOrEmpty(strPathFile) || !File.Exists(strPathFile))
            {
                throw new ITMException(emErrorCodeLevel.Warning, string.Format("检出的文件不存在：{0}", strPathFile));
            }
            // The upload returns a file object whose md5 identifies the uploaded content. The
            // check-in request then carries only the revision's id, type and that md5.
            BritezaObject objFile = FileUploadHelper.RawUpload(strPathFile, null);
            BritezaObject obj = new BritezaObject(m_objRev.id, m_objRev.type);
            obj.SetPropVal("md5", objFile.GetPropVal("md5"));
            List<BritezaObject> lst = PdmDocKindCall.Checkin(new List<BritezaObject> { obj }, "");
            if (lst.Count > 0)
            {
                m_objRev.AppendProp(lst[0].properties, true);
            }
            // Check-in creates a new iteration, so both caches are dropped and the next currentItr
            // or currentFile access fetches the new ones.
            m_objItr = null;
            m_objFile = null;
        }

        /// <summary>下载当前文件到文件夹（以文档名保存），返回文件全路径</summary>
        private string _Download(string _strDir, WaitHelper _waitHelper)
        {
            // Reading currentFile may trigger both the iteration query and the file query.
            BritezaObject objFile = currentFile;
            if (objFile == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("文档没有文件：{0}[{1}]", m_objRev.GetPropVal("name"), m_objRev.GetKeyString()));
            }
            // The file is saved under the revision's name, falling back to the stored file's name
            // when the revision has none.
            string strName = m_objRev.GetPropVal("name");
            if (string.IsNullOrEmpty(strName))
            {
                strName = objFile.GetPropVal("name");
            }
            Directory.CreateDirectory(_strDir);
            string strPath = Path.Combine(_strDir, strName);
            // An existing file is reset to Normal attributes first, so a read-only copy left by
            // DownloadFileForView does not block overwriting it.
            if (File.Exists(strPath))
            {
                File.SetAttributes(strPath, FileAttributes.Normal);
            }
            // A helper passed in by the caller only gets the message line. Position updates and
            // Finish apply only to a helper built here from m_frmAssign.
            WaitHelper wait = _waitHelper;
            if (wait == null && m_frmAssign != null)
            {
                wait = new WaitHelper();
                wait.SetFormAssign(m_frmAssign);
                wait.SetMax(100);
            }
            try
            {
                if (wait != null)
                {
                    wait.ResetMsg3("下载 " + strName);
                }
                return new WebFileUpDownMgr().DownLoadFileBySysFileID(strPath, objFile.id, (_lDone, _lTotal) =>
                {
                    // The percent is computed in long before dividing; for example, 512 of 2048
                    // bytes gives 512*100/2048 = 25. A zero total is skipped so nothing is divided
                    // by zero.
                    if (wait != null && _waitHelper == null && _lTotal > 0)
                    {
                        wait.SetPos((int)(_lDone * 100 / _lTotal));
                    }
                });
            }
            finally
            {
                // Finish runs even when the download throws, but only on the locally built helper;
                // the caller's helper stays open for the caller to finish.
                if (wait != null && _waitHelper == null)
                {
                    wait.Finish();
                }
            }
        }
    }
}
