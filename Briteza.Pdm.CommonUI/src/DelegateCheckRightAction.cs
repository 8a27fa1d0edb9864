using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 对象权限检查（RightObj*Helper 的 Check* 方法）：对象，及从对象到根的路径（可为 null）
    /// </summary>
    public delegate bool delegateCheckRightAction(BritezaObject _obj, IList<BritezaObject> _lstCur2Root);
}
