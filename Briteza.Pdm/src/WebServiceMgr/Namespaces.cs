// 第一版文件的 using 引用了下列命名空间（PdmWebDR*Mgr 所在命名空间之下），这里使它们存在。
namespace Briteza.Pdm.WebServiceMgr.UserMgrWeb
{
    /// <summary>人员、角色管理的服务命名空间（FormObjectTreeUIMgrCfg 引用）；其中的调用由 Briteza.Base.WebServiceMgr 的服务提供</summary>
    internal static class NamespaceDoc
    {
    }
}
