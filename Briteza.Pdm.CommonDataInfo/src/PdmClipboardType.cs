/*
 * Enumerations naming the clipboard operations and the kinds of object placed on the clipboard.
 * Member 0 in each is the empty state that the CleanClip methods restore.
 */
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonDataInfo
{
    public enum emPdmClipboardType
    {
        无操作=0,
        剪切,
        复制,
        借用,
        剪切文件夹,
    }

    public enum emPdmClipboardHandleTypeEx
    {
        无操作 = 0,
        剪切,
        复制,
        借用
    }
    public enum emPdmClipboardObjectTypeEx
    {
        无 = 0,
        文档,
        零件,
        普通文件夹,
        产品,
        产品文件夹,
        产品大类,
        图纸,
        工艺文件,
        图纸3D
    }
}
