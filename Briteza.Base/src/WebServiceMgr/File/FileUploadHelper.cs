/*
 * Static shortcuts over WebFileUpDownMgr uploads. Each call creates a new manager without a role
 * and returns the server's file object.
 */
using System;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Base.FunctionAssistant
{
    /// <summary>把本地文件传到服务器（WebFileUpDownMgr），得到文件对象 SysFile</summary>
    public static class FileUploadHelper
    {
        /// <summary>上传文件，返回 SysFile（带 md5、filesize）；内容相同的文件共用一个</summary>
        /// <param name="_callbackRate">进度回调（已传字节数, 总字节数），可为 null</param>
        public static BritezaObject RawUpload(string _strPathFile, Action<long, long> _callbackRate)
        {
            // A null location marks a plain upload, which identical content can share.
            return new WebFileUpDownMgr().UploadFile(_strPathFile, null, _callbackRate);
        }

        /// <summary>上传文件到服务器上的某个位置（如 ..\AddinInstall\应用\插件\Logo.png），同一位置再传时替换；返回该位置的 SysFile</summary>
        public static BritezaObject DoUploadFileWithLocation(string _strPathFile, string _strLocation)
        {
            // This upload has no progress reporting.
            return new WebFileUpDownMgr().UploadFile(_strPathFile, _strLocation, null);
        }
    }
}
