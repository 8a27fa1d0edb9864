/*
 * Declares the two hooks a main form calls on an attached action, one before loading and one
 * before exiting, each passing the form and returning an int status.
 */
using Briteza.Base.FormsEx;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 挂在主窗体上的动作：主窗体加载前调用 DoAction_BeforeLoad，退出前调用 DoAction_BeforeExit；返回 0 表示成功。
    /// 实现类（PDMAutoCheckinMgr、PDMAutoDownloadMgr、PDMAutoUploadMgr、PDMAutoTaskWatcherMgr）须有无参构造，
    /// 主窗体按类名反射创建后调用这两个方法。
    /// </summary>
    public interface IDoActionAttachMainApp
    {
        int DoAction_BeforeLoad(BritezaForm _frm);
        int DoAction_BeforeExit(BritezaForm _frm);
    }
}
