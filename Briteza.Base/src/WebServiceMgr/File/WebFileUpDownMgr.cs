/*
 * Transfers files to and from the server, with the file's MD5 hash as the content key. An upload
 * hashes the file, asks whether that hash already exists, and sends base64 chunks only when it
 * does not. UploadFinish then registers the name, size and optional location. A download resolves
 * the file object, fetches chunks into a temporary file, and verifies the hash before replacing
 * the target.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>
    /// 文件上传下载：服务器按 md5 存文件内容，文件对象 SysFile（name、md5、filesize，放在某位置的还有 path）指向它。
    /// 上传先问内容是否已在服务器上，不在时分块传（base64），最后由服务器校验 md5 与大小；下载分块取回后校验 md5。
    /// </summary>
    public class WebFileUpDownMgr
    {
        const string SERVICE = "WebFileUpDownMgr";
        /// <summary>
        /// The chunk size is 1 MiB (1,048,576 bytes), so a 2.5 MiB file travels in 3 chunks.
        /// </summary>
        const int CHUNK = 1 << 20;

        BritezaObject m_objRole;

        public WebFileUpDownMgr()
        {
        }

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebFileUpDownMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        /// <summary>文件的 md5（小写十六进制）</summary>
        public static string GetMd5(string _strPathFile)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(_strPathFile))
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(fs))
                {
                    // Each byte becomes two lowercase hex digits, giving a 32-character string.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>上传本地文件，返回文件对象 SysFile（带 md5）</summary>
        /// <param name="_strLocation">服务器上的位置（如 ..\AddinInstall\...），不是放到某位置的文件时为 null</param>
        /// <param name="_callbackRate">进度回调（已传字节数, 总字节数），可为 null</param>
        public BritezaObject UploadFile(string _strPathFile, string _strLocation, Action<long, long> _callbackRate)
        {
            FileInfo fi = new FileInfo(_strPathFile ?? "");
            if (!fi.Exists)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("上传的文件不存在：{0}", _strPathFile));
            }
            // The hash is computed before any transfer, because the server uses it both to skip
            // content it already has and to name the upload.
            string strMd5 = GetMd5(fi.FullName);
            if (!WebServiceHelper.Call<bool>(SERVICE, "FileExists", strMd5))
            {
                byte[] buffer = new byte[CHUNK];
                long lOffset = 0;
                using (FileStream fs = fi.OpenRead())
                {
                    // A do-while sends at least one chunk, so an empty file still makes one
                    // UploadChunk call with an empty string.
                    do
                    {
                        int nRead = fs.Read(buffer, 0, buffer.Length);
                        string strChunk = Convert.ToBase64String(buffer, 0, nRead);
                        // The server returns the offset it has reached, and the loop ends once
                        // that offset reaches the local file length.
                        lOffset = WebServiceHelper.Call<long>(SERVICE, "UploadChunk", strMd5, lOffset, strChunk);
                        if (_callbackRate != null)
                        {
                            _callbackRate(lOffset, fi.Length);
                        }
                    }
                    while (lOffset < fi.Length);
                }
            }
            // UploadFinish runs even when the content already existed, so a file object is
            // returned either way.
            BritezaObject objFile = WebServiceHelper.Call<BritezaObject>(SERVICE, "UploadFinish", strMd5, fi.Name, fi.Length, _strLocation);
            if (_callbackRate != null)
            {
                // A final 100% report is made even when no chunks were sent.
                _callbackRate(fi.Length, fi.Length);
            }
            return objFile;
        }

        /// <summary>按文件对象 id 下载；_strLocalPath 是已有的文件夹（或以分隔符结尾）时存为其中的同名文件。返回写出的文件全路径</summary>
        /// <param name="_callbackRate">进度回调（已取字节数, 总字节数），可为 null</param>
        public string DownLoadFileBySysFileID(string _strLocalPath, long _lSysFileId, Action<long, long> _callbackRate = null)
        {
            // Only the id and type are supplied, and the persistence service loads the full
            // SysFile, including name, md5 and filesize.
            BritezaObject objFile = new WebPersistenceMgr(m_objRole).Load(new BritezaObject(_lSysFileId, "SysFile"));
            if (objFile == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("文件对象不存在：SysFile[{0}]", _lSysFileId));
            }
            return _Download(objFile, _strLocalPath, _callbackRate);
        }

        /// <summary>下载放在服务器某位置（DoUploadFileWithLocation 上传）的文件；该位置没有文件时返回 null</summary>
        public string DownLoadFileByLocation(string _strLocalPath, string _strLocation)
        {
            BritezaObject objFile = WebServiceHelper.Call<BritezaObject>(SERVICE, "FileGetByLocation", _strLocation);
            return objFile == null ? null : _Download(objFile, _strLocalPath, null);
        }

        string _Download(BritezaObject _objFile, string _strLocalPath, Action<long, long> _callbackRate)
        {
            string strPath = _strLocalPath ?? "";
            // An empty path, an existing folder or a trailing separator means "save inside",
            // keeping the server-side name. For example, "C:\tmp\" with name "a.txt" gives
            // "C:\tmp\a.txt", and "" gives "a.txt" in the current directory.
            if (strPath.Length == 0 || Directory.Exists(strPath) || strPath.EndsWith("\\") || strPath.EndsWith("/"))
            {
                strPath = Path.Combine(strPath, _objFile.GetPropVal("name"));
            }
            string strDir = Path.GetDirectoryName(Path.GetFullPath(strPath));
            Directory.CreateDirectory(strDir);
            long lSize = _objFile.GetLongPropVal("filesize");
            // Data is written to "<target>.download" first, so an existing target is untouched
            // until the hash matches.
            string strTemp = strPath + ".download";
            using (FileStream fs = new FileStream(strTemp, FileMode.Create, FileAccess.Write))
            {
                long lOffset = 0;
                while (lOffset < lSize)
                {
                    // Each request asks for up to CHUNK bytes from the current offset. An empty
                    // reply ends the loop early, and the hash check then decides the outcome.
                    byte[] data = Convert.FromBase64String(WebServiceHelper.Call<string>(SERVICE, "DownloadChunk", _objFile.id, lOffset, CHUNK));
                    if (data.Length == 0)
                    {
                        break;
                    }
                    fs.Write(data, 0, data.Length);
                    lOffset += data.Length;
                    if (_callbackRate != null)
                    {
                        _callbackRate(lOffset, lSize);
                    }
                }
            }
            // The hash comparison ignores case. On a mismatch, the partial temporary file is
            // removed before the exception is thrown.
            if (!string.Equals(GetMd5(strTemp), _objFile.GetPropVal("md5"), StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(strTemp);
                throw new ITMException(emErrorCodeLevel.Error, string.Format("下载的文件不完整：{0}", _objFile.GetPropVal("name")));
            }
            if (File.Exists(strPath))
            {
                // Attributes are reset so that a read-only existing file can be deleted before the
                // move.
                File.SetAttributes(strPath, FileAttributes.Normal);
                File.Delete(strPath);
            }
            File.Move(strTemp, strPath);
            return strPath;
        }
    }
}
