// 第一版文件的 using 引用了下列命名空间（Briteza.Pdm.DataHandler 之下），这里使它们存在。
namespace Briteza.Pdm.DataHandler.Document3d
{
    /// <summary>3D 文档的数据处理命名空间（3D 检入合并策略引用）；3D 文档的判断见 PdmFileHelper</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Briteza.Pdm.DataHandler.File3d
{
    /// <summary>3D 文件的数据处理命名空间（3D 检入合并策略引用）；3D 文件的判断见 PdmFileHelper</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Briteza.Pdm.DataHandler.CheckoutMgr_DataHandle
{
    /// <summary>检出管理的数据处理命名空间（文件夹文档树引用）；检出、检入见 PdmWebDR*LifeStateMgr</summary>
    internal static class NamespaceDoc
    {
    }
}
