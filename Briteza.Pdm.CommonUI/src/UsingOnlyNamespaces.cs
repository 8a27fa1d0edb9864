// 本部件的第一次提交文件 using 了以下命名空间，却没有用到其中的类型（只有本部件用到）；命名空间要在程序集里有类型才存在，
// 所以每个命名空间放一个不对外的标记类。
namespace Briteza.WebServiceMgr.Common { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.Assistant.Document3ds { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.Charting { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.EngineIntegration.Config { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.EngineIntegration.PackageGen { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.Global.Types.PackageGen { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.EngineIntegration.DRS { internal static class NamespaceMarker { } }
