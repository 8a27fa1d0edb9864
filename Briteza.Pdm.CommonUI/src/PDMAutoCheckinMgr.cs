/*
 * Runs automatic check-in when the main application exits, if the PDM parameter AutoCheckinDocType
 * is positive; the load hook does nothing. Any failure is shown on the form and reported by
 * returning 1 instead of being rethrown.
 */
using Briteza.Base.FormsEx;
using Briteza.Base.CommonUI;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// PDM自动检入管理器
    /// </summary>
    public class PDMAutoCheckinMgr : IDoActionAttachMainApp
    {
        public int DoAction_BeforeExit(BritezaForm _frm)
        {
            int nRet = 0;
            try
            {
                // 检入
                int nAutoCheckinDocType = Base.FunctionAssistant.SysSystemParameterHelper.GetAppIntParameter("PDM", "AutoCheckinDocType");
                // Zero or a negative value turns automatic check-in off.
                if (0 < nAutoCheckinDocType)
                {
                    // 依照[文档对象类型]设置选择具体的实现类
                    FactoryMgr_AutoCheckin factoryMgrAutoCheckin = new FactoryMgr_AutoCheckin("");
                    // The factory picks the concrete check-in for this form, and DoExecute runs it
                    // at once.
                    factoryMgrAutoCheckin.GetFactory(_frm, null).DoExecute();
                }

            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(_frm, ex);
                nRet = 1;
            }
            return nRet;
        }

        public int DoAction_BeforeLoad(BritezaForm _frm)
        {
            return 0;
        }
    }
}
