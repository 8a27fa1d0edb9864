/*
 * Starts the shared AsyncTaskWatcher when the main form is about to load and stops it on exit,
 * showing a wait message while unfinished background tasks are suspended. Exit returns 1 if
 * stopping fails, without showing the error.
 */
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using System;
using Briteza.Base.CommonUI;

namespace Briteza.Pdm.CommonUI
{
    public class PDMAutoTaskWatcherMgr : IDoActionAttachMainApp
    {
        /// <summary>
        /// 退出
        /// </summary>
        public int DoAction_BeforeExit(BritezaForm _frm)
        {
            int nResult = 0;
            WaitHelper wait = new WaitHelper();
            try
            {
                wait.SetFormAssign(_frm);
                wait.ResetMsg("挂起未完成的后台任务...");
                wait.AutoScroll(100, 100);

                AsyncTaskWatcher.Instance.Stop();

                wait.Finish();
            }
            catch (Exception)
            {
                nResult = 1;
            }
            finally
            {
                // If Stop threw, the Finish above was skipped, so the wait display is closed here;
                // the IsFinish check keeps it from being finished twice.
                if (wait != null && !wait.IsFinish)
                {
                    wait.Finish();
                }
            }
            return nResult;
        }

        /// <summary>
        /// 构造Form之前
        /// </summary>
        public int DoAction_BeforeLoad(BritezaForm _frm)
        {
            AsyncTaskWatcher.Instance.Start();

            return 0;
        }
    }
}
