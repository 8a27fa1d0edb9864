/*
 * Grid button script that downloads the file behind a recycle-bin row. DoAction reads Cur_Type and
 * Cur_Objid from the row and maps the revision type to its iteration type, which throws for
 * unsupported types. It then checks download rights. If the object still loads, it downloads from
 * the live object; otherwise it finds the recycled SysFile through the Pdm_RecycleBin table and
 * downloads that by id. _DownFile asks for a target folder, remembers it in local cache as
 * DownloadPath and offers to open it afterwards. Any exception is shown as a message and does not
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.SecDevControl;
using System.Drawing;
using Briteza.Base.Object;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.Global;
using Briteza.Base.Configuration;
using System.IO;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.Assistant;
using Briteza.Base.CommonDataInfo;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 下载
    ///  支持类型：
    ///     PdmDocumentRev
    ///     PdmCappDocumentRev
    ///     PdmDrawingRev
    ///     Pdm3DDocumentRev
    ///     
    /// </summary>
    public class BtnForDownDoc : IBritezaGridScript_Button  
    {
        private Image m_img;

        #region 显示在按钮上的图标
        /// <summary>
        /// Row bound to the button. DoAction reads Cur_Type, Cur_Objid, Person_Id and name from its
        /// entity.
        /// </summary>
        public BritezaGraphNode CurRowData { get; set; }

        public BritezaGrid JGrid { get; set; }

        public BritezaGridColumnCfg JGridCurColCfg { get; set; }

        public object CurVal { get; set; }

        public int CurCellRowIndex { get; set; }

        public int CurCellColumnIndex { get; set; }

        public object ReturnVal
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Backed by m_img; the getter returns whatever was last set, or null if nothing was.
        /// </summary>
        public Image BtnImage
        {
            get
            {
                return m_img;
            }
            set
            {
                m_img = value;
            }
        }
        #endregion

        public void DoAction()
        {
            try
            {
                BritezaObject jobjObj = new BritezaObject(CurRowData.entity);

                // This runs before the rights check, so an unsupported Cur_Type fails here with
                // the type named in the message.
                string strType = _GetItrTypeByRevr(jobjObj.GetPropVal("Cur_Type"));

                //检测权限
                if (!_CheckDownloadRight(jobjObj))
                {
                    throw new Exception("您没有对象下载权限");
                }

                #region 先检测是否在系统下存在，存在则直接下载
                // CheckObjExist returns null on any load failure. That result sends the code to
                // the recycle-bin lookup instead of the live object.
                BritezaObject jobjItrOrFile = RecycleObjectHelper.CheckObjExist(jobjObj.GetLongPropVal("Cur_Objid"), jobjObj.GetPropVal("Cur_Type"));

                if (jobjItrOrFile != null)
                {
                    // No file name is passed here, so _DownFile uses its empty default and takes
                    // the PdmDocumentRevRef branch unless the loaded type is SysFile.
                    _DownFile(jobjItrOrFile);
                }
                #endregion
                else
                {
                    //查出sysFIle
                    //这里需要注意。默认只找 真正设置的那个版本 之下的实现
                    #region 找出SysFileItr
                    string strVersionFlag = "%\"currentitr\":\"YES%";
                    // The inner query finds recycled rows of the iteration type under this
                    // revision whose Link_Props text contains "currentitr":"YES. The outer query
                    // takes rows whose parent is one of those and whose Par_Type is the iteration
                    // type. Example: a PdmDrawingRev row with Cur_Objid 42 gives Par_Objid='42',
                    // Par_Type='PdmDrawingRev' and Cur_Type='PdmDrawingItr' inside, and
                    // Par_Type='PdmDrawingItr' outside.
                    string sql = string.Format(@"
select Cur_Objid from Pdm_RecycleBin
where Par_Objid in
(
select Cur_Objid from Pdm_RecycleBin where Par_Objid='{0}' and Par_Type='{1}' and Link_Props like '{2}' and Cur_Type='{3}' 
) and Par_Type='{4}'",
                        jobjObj.GetLongPropVal("Cur_Objid"), _SqlValue(jobjObj.GetPropVal("Cur_Type")),
                        strVersionFlag, strType, strType);

                    IList<BritezaObject> lstChildren = new WebExecuteSqlMgr().ExecuteSql("PDM", sql);

                    if (lstChildren.Count == 0)
                    {
                        throw new ITMException(emErrorCodeLevel.ERROR, "当前文档的SysFile不存在，无法进行下载");
                    }

                    BritezaObject jobjSysFile = new BritezaObject();
                    // Only the first row is used. With several matches, which one is chosen
                    // depends on the order the database returns them.
                    jobjSysFile.id = lstChildren[0].GetLongPropVal("Cur_Objid");
                    jobjSysFile.type = "SysFile";

                    // The revision's name becomes the target file name, joined to the chosen
                    // folder.
                    _DownFile(jobjSysFile, jobjObj.GetPropVal("name"));

                    #endregion
                }
            }
            catch (Exception exc)
            {
                // Errors from the type map, the rights check and the lookups above all end here as
                // a message box.
                BritezaFormMessage.Show(exc.Message);
            }
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="_strVal"></param>
        /// <returns></returns>
        private static string _SqlValue(string _strVal)
        {
            // Doubles single quotes, so a'b becomes a''b inside a quoted SQL literal. Null is
            // returned as null.
            return _strVal == null ? null : _strVal.Replace("'", "''");
        }

        /// <summary>
        /// 下载数据文件
        /// </summary>
        /// <param name="_jobjDoc"></param>
        /// <param name="_strFileName"></param>
        private void _DownFile(BritezaObject _jobjDoc, string _strFileName = "")
        {
            string strDir = string.Empty;

            FolderBrowserDialog fbd = new FolderBrowserDialog();
            // The dialog starts from the folder remembered by the previous download, if there is
            // one.
            fbd.SelectedPath = LocalCacheHelper.GetLocalCache("DownloadPath");
            fbd.ShowNewFolderButton = true;
            // Cancelling the dialog skips both the download and the completion prompt.
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                strDir = fbd.SelectedPath;
                // The folder is saved before the download starts, so it is kept even if the
                // download throws.
                LocalCacheHelper.AddLocalCache("DownloadPath", fbd.SelectedPath, true);

                if (_jobjDoc.type.Equals("SysFile", StringComparison.CurrentCultureIgnoreCase))
                {
                    WebFileUpDownMgr fileMgr = new WebFileUpDownMgr();

                    // With the default empty name, Path.Combine returns just the folder path.
                    fileMgr.DownLoadFileBySysFileID(Path.Combine(strDir, _strFileName), _jobjDoc.id);
                    
                }
                else
                {
                    // Any non-SysFile object is handled as a PdmDocumentRevRef, which writes into
                    // the folder itself.
                    PdmDocumentRevRef docRef = new PdmDocumentRevRef(_jobjDoc);

                    docRef.GetFile(strDir);
                }

                // The prompt appears only after the download call returns without throwing.
                if (System.Windows.Forms.DialogResult.Yes == BritezaFormMessage.Show("下载完成！是否打开下载文件夹？", emMessageType.YESNO))
                {
                    Briteza.Base.DataHandler.FileHelper.OpenFolder(strDir);
                }
                
            }
        }

        /// <summary>
        /// 根据已定义类型，返回itr类型
        /// </summary>
        /// <param name="_strType"></param>
        /// <returns></returns>
        private string _GetItrTypeByRevr(string _strType)
        {
            // Matching ignores case. Each of the four revision types maps to its Itr counterpart,
            // e.g. PdmDrawingRev to PdmDrawingItr. A null type fails at this first Equals call.
            if (_strType.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return "PdmDocumentItr";
            }
            else if (_strType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return "PdmDrawingItr";
            }
            else if (_strType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return "Pdm3DDocumentItr";
            }
            else if (_strType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return "PdmCappDocumentItr";
            }
           throw new ITMException(emErrorCodeLevel.EXCEPTION, "不支持的文档类型:[" + _strType + "]");
        }

        /// <summary>
        /// 检测当前对象是否有下载对象权限
        /// </summary>
        /// <param name="_objCurData"></param>
        private bool _CheckDownloadRight(BritezaObject _objCurData)
        {
            // The right helpers receive a minimal object that carries only the id and type taken
            // from the row's Cur_ fields.
            BritezaObject jobj = new BritezaObject();
            jobj.id = _objCurData.GetLongPropVal("Cur_Objid");
            jobj.type = _objCurData.GetPropVal("Cur_Type");

            string strType = _objCurData.GetPropVal("Cur_Type");

            #region 是否为创建者
            // Person_Id is the login user stored when the recycle record was made in
            // RecycleObjectHelper.Recycle. That user is granted the download before any
            // type-specific check.
            if (BritezaBaseLoginInfo.m_objLoginUser.id == _objCurData.GetLongPropVal("Person_Id"))
            {
                return true;
            }
            #endregion

            #region 是否有下载权限
            // Each supported type defers to its own right helper. A denied check falls through to
            // return false, and DoAction then shows the no-right message.
            if (strType.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObjDocumentHelper.Documentation.CheckDownload(jobj, null))
                {
                    return true;
                }
            }
            else if (strType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObjCappDocumentHelper.Documentation.CheckDownload(jobj, null))
                {
                    return true;
                }
            }
            else if (strType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObjDrawingHelper.Documentation.CheckDownload(jobj, null))
                {
                    return true;
                }
            }
            else if (strType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                if (RightObj3DDocumentHelper.Documentation.CheckDownload(jobj, null))
                {
                    return true;
                }
            }
            else
            {
                throw new Exception("对象下载的权限未控制，请联系开发处理");
            }
            #endregion
            return false;
        }
    }
}
