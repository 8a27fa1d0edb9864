/*
 * Wraps a document revision together with one of its iterations and that iteration's file, and
 * works out a byte size from whichever of these is present. The revision is handed to the base
 * reference as its raw object, so labels, icons, Restore and Update act on the revision rather
 * than on the iteration or the file.
 */
using System.Linq;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Base.ObjectRef
{
    /// <summary>
    /// 文档版本与其一个迭代（及文件）的引用。
    /// </summary>
    public class BritezaDocumentRevRef : BritezaObjectRef
    {
        public BritezaObject currentRev;
        public BritezaObject currentItr;
        public BritezaObject currentFile;

        /// <param name="_objRev">文档版本</param>
        /// <param name="_objItr">迭代，可为 null</param>
        /// <param name="_objFile">迭代的文件（SysFile），可为 null</param>
        public BritezaDocumentRevRef(BritezaObject _objRev, BritezaObject _objItr, BritezaObject _objFile) : base(_objRev)
        {
            currentRev = _objRev;
            currentItr = _objItr;
            currentFile = _objFile;
        }

        /// <summary>
        /// 文件大小（字节）：给定文件的 filesize；否则迭代的 filesize；迭代上没有时查询迭代的文件（角色 &lt;迭代类&gt;Comp）求和。
        /// </summary>
        public long fileSize
        {
            get
            {
                if (currentFile != null)
                {
                    return currentFile.GetLongPropVal("filesize");
                }
                if (currentItr == null)
                {
                    return 0;
                }
                // An empty filesize string on the iteration sends the lookup on to the iteration's
                // files. A stored zero does not. An unsaved iteration (id 0) stops at 0 without
                // querying.
                if (currentItr.GetPropVal("filesize").Length > 0)
                {
                    return currentItr.GetLongPropVal("filesize");
                }
                if (currentItr.id == 0)
                {
                    return 0;
                }
                // The files are found through the role named by the iteration type plus "Comp".
                // Nodes without an entity are skipped. For example, two files of 100 and 250 bytes
                // give 350.
                return new WebQueryMgr(BritezaBaseLoginInfo.m_objCurUseRole).QueryRelatedGraphNode(null, currentItr, currentItr.type + "Comp")
                    .Where(n => n.entity != null).Sum(n => n.entity.GetLongPropVal("filesize"));
            }
        }
    }
}
