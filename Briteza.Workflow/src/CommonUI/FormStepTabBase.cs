/*
 * Provides the no-op IStepControl base for wizard steps. It holds Result and TempResult.
 * Validation always passes with an empty message, and the refresh and save methods do nothing
 * until a derived step overrides them.
 */
using Briteza.Base.FormsEx;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>步骤窗口的基类（见 IStepControl）；默认不做任何检查与保存</summary>
    public class FormStepTabBase : BritezaForm, IStepControl
    {
        /// <summary>本步的结果（Save 后）</summary>
        public object Result { get; set; }

        /// <summary>本步暂存的结果</summary>
        public object TempResult { get; set; }

        public virtual void RefreshData(object _obj)
        {
        }

        public virtual void RefreshFromPrev(object _obj)
        {
        }

        public virtual bool ValidateData(out string _strMsg)
        {
            _strMsg = "";
            return true;
        }

        public virtual void Save()
        {
        }

        public virtual void TempSave()
        {
        }
    }
}
