/*
 * Single-method contract: implementations receive candidate local paths and return their chosen
 * subset.
 */
using System.Collections.Generic;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 上传前过滤本地文件：返回保留的文件路径。
    /// </summary>
    public interface IUploadFileFilter
    {
        IList<string> Execute(IList<string> _lstStrPath);
    }
}
