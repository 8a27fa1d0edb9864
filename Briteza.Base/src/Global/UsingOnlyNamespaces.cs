// The first-commit files name these namespaces in using directives but take no type from them; one internal marker makes each namespace exist.
namespace Briteza.Base.Assistant { internal static class NamespaceMarker { } }
namespace Briteza.Base.DevControl { internal static class NamespaceMarker { } }
namespace Briteza.Base.Exceptions { internal static class NamespaceMarker { } }
namespace Briteza.Base.ViewEx { internal static class NamespaceMarker { } }
namespace Briteza.Base.XmlConfigForReportCommon { internal static class NamespaceMarker { } }
namespace Briteza.Base.Configuration.ExcelPrint { internal static class NamespaceMarker { } }
namespace Briteza.Base.Configuration.FilterForm { internal static class NamespaceMarker { } }
namespace Briteza.Base.Configuration.FilterView { internal static class NamespaceMarker { } }
namespace Briteza.Base.Configuration.Function { internal static class NamespaceMarker { } }
namespace Briteza.Base.Configuration.ItrFileCfg { internal static class NamespaceMarker { } }
namespace Briteza.Base.FunctionAssistant.DataInfoCompany { internal static class NamespaceMarker { } }
namespace Briteza.Base.FunctionAssistant.DataInfoPortal { internal static class NamespaceMarker { } }
namespace Briteza.Base.Global.GFunction { internal static class NamespaceMarker { } }
namespace Briteza.Base.ObjectRef.Config { internal static class NamespaceMarker { } }
namespace Briteza.Base.ObjectRef.Defines { internal static class NamespaceMarker { } }
namespace Briteza.Base.WebServiceMgr.CRUD { internal static class NamespaceMarker { } }
