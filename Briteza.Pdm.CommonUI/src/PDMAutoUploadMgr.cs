/*
 * Runs automatic uploads before the application exits, the mirror of the download manager: for
 * each sync object that needs it, the server and local views of its folder are merged and the
 * result is uploaded. Per-object failures are collected so the loop keeps going, then raised as
 * one fatal error, shown on the form, and reported by returning 1.
 */
using Briteza.Base.FormsEx;
using Briteza.Base.CommonUI;
using System.Collections.Generic;
using Briteza.Base.Global;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// PDM自动上传管理器
    /// </summary>
    public class PDMAutoUploadMgr : IDoActionAttachMainApp
    {
        public int DoAction_BeforeExit(BritezaForm _frm)
        {
            string strErrInfos;
            try
            {
                IList<AbstractSyncObj> lstSyncObj = SyncPageMgr.GetAutoUploadSyncObj(_frm);
                // Errors collect here so one failing object does not stop uploads of the rest.
                strErrInfos = "";

                // 合并并上传
                foreach (AbstractSyncObj syncObj in lstSyncObj)
                {
                    if (syncObj.NeedAutoUpload())
                    {
                        var folder_s = syncObj.GetFolderFromServer();
                        var folder_l = syncObj.GetFolderFromLocal();
                        var folder = MergeHelper.MergeFolder(syncObj, folder_s, folder_l);
                        string message = "";
                        // UploadSingle receives the merged folder and reports failure through its
                        // return value and the ref message.
                        if (!syncObj.UploadSingle(folder, ref message))
                        {
                            strErrInfos += string.Format("{0}同步错误，错误信息如下：\r\n{1}\r\n", syncObj, message);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(strErrInfos))
                {
                    // Thrown only to reach the catch below, which shows all gathered errors at
                    // once.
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

        public int DoAction_BeforeLoad(BritezaForm _frm)
        {
            return 0;
        }
    }
}
