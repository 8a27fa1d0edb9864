// 第一版文件（PdmPartLocationHelper）的 using 引用了下列命名空间（Briteza.Pdm.ObjectRef 之下），这里使它们存在。
namespace Briteza.Pdm.ObjectRef.Engineering
{
    /// <summary>工程数据（零件、文档）对象引用的命名空间；文档版本的引用见 PdmDocumentRevRef</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Briteza.Pdm.ObjectRef.WorkFlow
{
    /// <summary>流程对象引用的命名空间</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Briteza.Pdm.ObjectRef.BusinessModel
{
    /// <summary>业务模型（产品、产品大类）对象引用的命名空间</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Briteza.Pdm.ObjectRef.BaseData
{
    /// <summary>基础数据对象引用的命名空间</summary>
    internal static class NamespaceDoc
    {
    }
}
