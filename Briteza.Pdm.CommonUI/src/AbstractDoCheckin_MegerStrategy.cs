/*
 * Abstract layer over BaseStepDoCheckin_MegerStrategy that adds a shared m_docClass field and
 * makes subclasses supply two delegateCheckRightAction hooks; its constructor only forwards the
 * form to the base.
 */
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Exceptions;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.FunctionAssistant.DataInfoCompany;
using Briteza.Base.FunctionAssistant.DataInfoPortal;
using Briteza.Base.Global;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.WebServiceMgr.Common;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    public abstract class AbstractDoCheckin_MegerStrategy:BaseStepDoCheckin_MegerStrategy
    {
        /// <summary>
        /// This class never assigns it, so it stays null until a subclass sets it.
        /// </summary>
        protected MetaClass m_docClass;

        /// <summary>
        /// Every concrete subclass must implement both hooks; this class never calls either one.
        /// </summary>
        protected abstract delegateCheckRightAction _GetDocCheckCheckinoutRight();
        protected abstract delegateCheckRightAction _GetDocCheckCheckinoutRevRight();

        public AbstractDoCheckin_MegerStrategy(BritezaForm _frm)
            : base(_frm)
        {
            
        }
    }
}
