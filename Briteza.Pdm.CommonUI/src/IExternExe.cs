/*
 * Pairs a delegate that carries a list of graph nodes with an interface whose one method takes an
 * untyped input and whose event reports the user's choice as that list.
 */
using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>外部调用窗体选中结果：节点序列（例如一条定位路径的全部节点）</summary>
    public delegate void DelegateExternExe(IList<BritezaGraphNode> _lstJnode);

    /// <summary>
    /// 供外部调用的窗体：调用方先用 DoExternExe 传入要处理的对象，再订阅 Briteza_EventExternExe 接收用户选出的结果
    /// </summary>
    public interface IExternExe
    {
        void DoExternExe(object _obj);
        event DelegateExternExe Briteza_EventExternExe;
    }
}
