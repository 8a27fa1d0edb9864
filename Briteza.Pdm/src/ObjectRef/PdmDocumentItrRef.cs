/*
 * Resolves a document iteration with its revision and file object, then downloads files. The
 * constructor fixes the iteration, taking the current one when given a revision. currentRev and
 * currentFile query the server through PdmDocKindCall's relation roles on first use and cache what
 * they find. DownLoadItrForDownload relies on currentFile, while GetPostilFile is static and works
 * from any file object.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Briteza.Base.Configuration;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.ObjectRef
{
    /// <summary>
    /// 文档迭代的引用：给出迭代（或版本，此时取其当前迭代）得到所属版本、迭代的文件，下载迭代的文件；下载批注、签名等文件对象。
    /// </summary>
    public class PdmDocumentItrRef
    {
        /// <summary>
        /// Not readonly: currentRev fills it on first use when it is not given.
        /// </summary>
        private BritezaObject m_objRev;
        private readonly BritezaObject m_objItr;
        private BritezaObject m_objFile;

        /// <param name="_objRev">所属版本；null 时向服务器取</param>
        /// <param name="_objItrOrRev">迭代；给的是版本时取其当前迭代</param>
        /// <param name="_objFile">迭代的文件；null 时向服务器取</param>
        public PdmDocumentItrRef(BritezaObject _objRev, BritezaObject _objItrOrRev, BritezaObject _objFile)
        {
            // A null object is rejected here. A type that is not a document revision or iteration
            // throws inside IsItr.
            if (_objItrOrRev == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, "文档对象为空");
            }
            if (PdmDocKindCall.IsItr(_objItrOrRev.type))
            {
                m_objItr = _objItrOrRev;
                m_objRev = _objRev;
            }
            else
            {
                // When a revision is given, the separate _objRev argument is ignored and this
                // revision is kept instead.
                m_objRev = _objItrOrRev;
                m_objItr = new PdmDocumentRevRef(_objItrOrRev).currentItr;
            }
            m_objFile = _objFile;
        }

        /// <summary>迭代</summary>
        public BritezaObject currentItr
        {
            get { return m_objItr; }
        }

        /// <summary>迭代所属的版本</summary>
        public BritezaObject currentRev
        {
            get
            {
                // Queries the iteration-to-revision role and keeps the first entity. If nothing
                // comes back the field stays null, and the next read queries again.
                if (m_objRev == null && m_objItr != null)
                {
                    IList<BritezaGraphNode> lst = new WebQueryMgr(null).QueryRelatedGraphNode(null, m_objItr, PdmDocKindCall.RoleItrRev(m_objItr.type));
                    m_objRev = lst == null ? null : lst.Select(o => o.entity).FirstOrDefault();
                }
                return m_objRev;
            }
        }

        /// <summary>迭代的文件（SysFile）；没有时为 null</summary>
        public BritezaObject currentFile
        {
            get
            {
                if (m_objFile == null && m_objItr != null)
                {
                    // Same lazy pattern as currentRev, using the iteration-to-file role.
                    IList<BritezaGraphNode> lst = new WebQueryMgr(null).QueryRelatedGraphNode(null, m_objItr, PdmDocKindCall.RoleItrFile(m_objItr.type));
                    m_objFile = lst == null ? null : lst.Select(o => o.entity).FirstOrDefault();
                }
                return m_objFile;
            }
        }

        /// <summary>下载该迭代的文件到文件夹（以文档名保存），返回文件全路径</summary>
        public string DownLoadItrForDownload(string _strDir, WaitHelper _waitHelper)
        {
            if (m_objItr == null || currentFile == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, "该迭代没有文件");
            }
            // The iteration's name is preferred; when it is empty, the file object's name is used.
            string strName = m_objItr.GetPropVal("name");
            if (string.IsNullOrEmpty(strName))
            {
                strName = currentFile.GetPropVal("name");
            }
            if (_waitHelper != null)
            {
                _waitHelper.ResetMsg3("下载 " + strName);
            }
            Directory.CreateDirectory(_strDir);
            // The folder is created first, and the file is saved as _strDir\name, so downloads
            // with the same name into one folder target the same path.
            return new WebFileUpDownMgr().DownLoadFileBySysFileID(Path.Combine(_strDir, strName), currentFile.id);
        }

        /// <summary>下载文件对象（批注、签名图片等 SysFile）到缓存的 Postil 文件夹（文件名前加 id 以免重名），返回文件全路径</summary>
        public static string GetPostilFile(BritezaObject _objFile, WaitHelper _waitHelper)
        {
            if (_objFile == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, "文件对象为空");
            }
            // Without an md5 value the full object is loaded from the server first. A null load
            // result throws below.
            BritezaObject objFile = string.IsNullOrEmpty(_objFile.GetPropVal("md5")) ? new WebPersistenceMgr(null).Load(_objFile) : _objFile;
            if (objFile == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("文件对象不存在：{0}", _objFile.GetKeyString()));
            }
            if (_waitHelper != null)
            {
                _waitHelper.ResetMsg3("下载 " + objFile.GetPropVal("name"));
            }
            string strDir = Path.Combine(SinglePathMgr.GetInstance().GetCachePath_App(), "Postil");
            Directory.CreateDirectory(strDir);
            // Example: id 12 with name a.png is stored as Postil\12_a.png.
            return new WebFileUpDownMgr().DownLoadFileBySysFileID(Path.Combine(strDir, objFile.id + "_" + objFile.GetPropVal("name")), objFile.id);
        }
    }
}
