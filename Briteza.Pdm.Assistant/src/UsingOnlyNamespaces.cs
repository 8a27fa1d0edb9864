// FormFolderBatchCreate.cs 还 using 了 Briteza.Pdm.CommonDataInfo.Parameter，却没有用到其中的类型（它用的
// emParamBathchDoStrategy 在 Briteza.Base.CommonDataInfo.Parameter）；命名空间要有类型才存在，所以放一个不对外的标记类。
namespace Briteza.Pdm.CommonDataInfo.Parameter { internal static class NamespaceMarker { } }
