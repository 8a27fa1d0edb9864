using Briteza.Base.FormsEx;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 对象页加载数据时的等待提示，与 WaitHelper 相同。
    /// </summary>
    public class BritezaWaitHelper : WaitHelper
    {
    }
}
