/*
 * Runs automatic downloads before the main form loads: for each sync object that asks for it, the
 * server and local views of its folder are merged and the merged folder is downloaded. A failing
 * object does not stop the loop; all messages are gathered, raised together afterwards, shown on
 * the form, and reported by returning 1.
 */
using Briteza.Base.FormsEx;
using Briteza.Base.CommonUI;
using System.Collections.Generic;
using Briteza.Base.Global;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// PDM自动下载管理器
    /// </summary>
    public class PDMAutoDownloadMgr : IDoActionAttachMainApp
    {
        public int DoAction_BeforeExit(BritezaForm _frm)
        {
            return 0;
        }

        public int DoAction_BeforeLoad(BritezaForm _frm)
        {
            string strErrInfos;
            try
            {
                IList<AbstractSyncObj> lstSyncObj = SyncPageMgr.GetAutoDownloadSyncObj(_frm);
                // Errors collect here so one failing object does not block the rest.
                strErrInfos = "";

                // 合并并下载
                foreach (AbstractSyncObj syncObj in lstSyncObj)
                {
                    if (syncObj.NeedAutoDownload())
                    {
                        var folder_s = syncObj.GetFolderFromServer();
                        var folder_l = syncObj.GetFolderFromLocal();
                        // DownloadSingle receives the merged folder, not either side alone.
                        var folder = MergeHelper.MergeFolder(syncObj, folder_s, folder_l);
                        string message = "";
                        if (!syncObj.DownloadSingle(folder, ref message))
                        {
                            // Each failure appends the object's string form and the message it
                            // returned through ref.
                            strErrInfos += string.Format("{0}同步错误，错误信息如下：\r\n{1}\r\n", syncObj, message);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(strErrInfos))
                {
                    // Thrown only to reach the catch below, which shows every gathered error in
                    // one message.
                    throw new ITMException(Base.Global.emErrorCodeLevel.emErrorCode_FatalError, strErrInfos);
                }

                return 0;
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(_frm, ex);
                return 1;
            }
        }
    }
}
