// 第一次提交的文件 using 了以下命名空间，却没有用到其中的类型；命名空间要在程序集里有类型才能被引用方看到，
// 所以每个命名空间放一个不对外的标记类。
namespace Briteza.Pdm.FormsEx.CheckOutMgr { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.FormsEx.CheckOutMgr.DocPercent { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.FormsEx.CommonUI { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.PdmFormsEx { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.CommonUI.PDM_FormsEx { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.CommonUI.PDM_FormsEx.CheckOutMgr { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.CommonUI.PDM_CommonUI { internal static class NamespaceMarker { } }
namespace Briteza.Pdm.CommonUI.BOM与任务.分发2015.CopyFile { internal static class NamespaceMarker { } }
