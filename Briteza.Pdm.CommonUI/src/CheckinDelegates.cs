using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>检入前校验：返回的节点中带 *NotAllowed=1 的不允许检入（如 PdmWebDR*LifeStateMgr 的校验方法）</summary>
    public delegate IEnumerable<BritezaGraphNode> Delegate_ValidateChickin(IList<BritezaGraphNode> _lstJnode);

    /// <summary>出库前校验：返回的节点中带 *NotAllowed=1 的不允许出库</summary>
    public delegate IEnumerable<BritezaGraphNode> DelegateValidateChickout(IList<BritezaGraphNode> _lstJnode);

    /// <summary>3D 文档检入（出库中，LifeState 1 → 新版次），_strReason 为检入说明</summary>
    public delegate IList<BritezaObject> Delegate_Document3DCheckin_Design(List<BritezaObject> _lstDoc, string _strReason);

    /// <summary>3D 文档升版检入（升版出库中，LifeState 3 → 新版本）</summary>
    public delegate IList<BritezaObject> Delegate_Document3DCheckinRev_Design(List<BritezaObject> _lstDoc, string _strReason);

    /// <summary>3D 文档取消出库（文件无变化时）</summary>
    public delegate IList<BritezaObject> Delegate_Document3DCancelCheckout(List<BritezaObject> _lstDoc);
}
