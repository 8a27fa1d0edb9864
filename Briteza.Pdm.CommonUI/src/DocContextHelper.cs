/*
 * Gives a WinForms form the document actions of a PDM client: check-out, continue editing, cancel
 * check-out, check-in, locating a document in a structure tree, copying a hyperlink, and adding or
 * viewing annotations. Each public action takes a document revision object, checks its lock flag
 * or the user's rights, and shows dialogs owned by the stored form. It then passes the work to a
 * server-side manager chosen by comparing the object's type with the document, drawing, 3D and
 * CAPP revision type constants. The private dispatch helpers pick a manager from the type of the
 * single object, or of the first object in a list, and throw ITMException for any other type.
 * Locating writes the found node path into the shared static
 * PdmBaseParamInfo.m_lstNodeLocationPath before it triggers a tree window command.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Base.CommonDataInfo;
using Briteza.Pdm.CommonUI.BritezaDrawForm;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 文档界面辅助类
    /// </summary>
    public class DocContextHelper
    {
        /// <summary>
        /// Owner form for every message box, wait dialog and download reference this helper
        /// creates, so prompts stay attached to the calling window.
        /// </summary>
        private Form m_frm;//窗体对象
        //
        public DocContextHelper(Form _jform)
        { 
            // The form is kept as given; nothing here checks it for null, and BritezaFormMessage
            // and WaitHelper receive it unchanged.
            m_frm = _jform;
        }

        //
        public void CheckOut(BritezaObject _objDocRev)
        {
            //
            if (_objDocRev.GetBoolPropVal("lock"))
            {
                // Lock is tested before rights so a locked document always reports the lock, even
                // for a user who also lacks check-out rights.
                throw new ITMException(emErrorCodeLevel.Info, "文档已锁定！");
            }

            //
            if (!CheckCheckOutIn(_objDocRev, null))
            {
                // Unlike CheckIn, a missing right here is reported with a message and a plain
                // return rather than an exception.
                BritezaFormMessage.Show(m_frm, "您没有【出入库】的权限！", emMessageType.Error);
                return;
            }

            //批量出库
            List<BritezaObject> lstObjsDoc = new List<BritezaObject>();
            // The dialog and the server work on lists, so the single revision is wrapped in a
            // one-element list; that list still holds the caller's own object.
            lstObjsDoc.Add(_objDocRev);

            // FormCheckOut gets the list and, on OK, exposes ResultInfo with the objects to check
            // out plus CheckOperate for the download and open choice.
            FormCheckOut form = new FormCheckOut(lstObjsDoc);
            //
            if (form.ShowDialog() == DialogResult.OK && form.ResultInfo.Count > 0)
            {
                // The loop below reads the per-object properties "*CheckoutPathFile*" and
                // "*CheckoutReason*" from these returned objects, so they are expected to carry
                // them.
                IList<BritezaObject> lstCheckout = form.ResultInfo;

                // The server check-out runs before any file is downloaded; if it throws, nothing
                // reaches the local disk.
                IList<BritezaGraphNode> lstDesign = DocCheckOut_Design(lstCheckout);

                // The entities inside the returned graph nodes are passed with lstObjsDoc, the
                // list holding the caller's object, to ListObjectPropAppend with true.
                ListObjectHelper.ListObjectPropAppend(lstObjsDoc, (lstDesign as List<BritezaGraphNode>).Select(o=>o.entity).ToList(), true);

                // Collects one local path per downloaded file so the open step below can start
                // them; it stays empty when downloading is skipped.
                IList<string> lstFileName = new List<string>();
                //下载
                if (form.CheckOperate != FormCheckOut.emCheckOperate.出库不打开_不下载)
                {
                    // One wait dialog covers the whole batch. Its maximum is the number of objects
                    // to check out, and StepIt runs once per file.
                    WaitHelper ht = null;
                    ht = new WaitHelper();
                    ht.SetFormAssign(m_frm);
                    ht.SetMax(lstCheckout.Count);
                    ht.ResetMsg("请稍候...");
                    int index = 0;
                    // For each object, ensure the target folder exists, download into it with
                    // progress on the shared wait dialog, then record the returned local path.
                    foreach (BritezaObject objDocRev in lstCheckout)
                    {
                        string fileFullPath = objDocRev.GetPropVal("*CheckoutPathFile*");
                        string fileReson = objDocRev.GetPropVal("*CheckoutReason*");//检出原因,暂时废弃
                        // The check-out path property is treated as a folder and created when
                        // missing, since the download below writes into it.
                        if (!Directory.Exists(fileFullPath))
                        {
                            Directory.CreateDirectory(fileFullPath);
                        }

                        // A fresh PdmDocumentRevRef per object does the download and gets the
                        // owner form for its own prompts.
                        PdmDocumentRevRef refDocRev = new PdmDocumentRevRef(objDocRev, null, null);
                        refDocRev.SetFormAssign(m_frm);
                        index++;
                        // Progress text counts from 1. With 3 objects, the second reads "正在下载[2/3]
                        // " followed by the object's label.
                        ht.ResetMsg1("正在下载[" + index + "/" + lstCheckout.Count + "] " + (new BritezaObjectRef(objDocRev)).GetLabel());
                        // The wait helper is passed in so the download can report to the same
                        // dialog; the returned string is the path of the file written locally.
                        string strFile_OutPath = refDocRev.DownloadFileForCheckOut(fileFullPath, ht);
                        ht.StepIt();
                        lstFileName.Add(strFile_OutPath);
                    }
                    // Finish runs only after all downloads succeed; an exception inside the loop
                    // skips it.
                    ht.Finish();
                }

                //直接打开
                if (form.CheckOperate == FormCheckOut.emCheckOperate.出库并打开_下载)
                {
                    // Opening is a separate pass, so no file starts before every download in the
                    // batch has finished.
                    foreach (string filename in lstFileName)
                    {
                        // Process.Start with a file path opens it in the program associated with
                        // its extension.
                        Process.Start(filename);
                    }
                }
                // The success message is shown for every confirmed dialog with a non-empty result,
                // whether or not files were downloaded.
                BritezaFormMessage.Show(m_frm, "出库成功!", emMessageType.Infomation);
            }

        }

        /// <summary>
        /// Reopens the local copy of a checked-out revision. When the expected file is missing, the
        /// user may download it again into the same folder. Declining returns without opening
        /// anything.
        /// </summary>
        public void ContinueEdit(BritezaObject _objDocRev)
        {
            //设定的出库路径
            string checkFilePath = _DocGetCheckoutPath(_objDocRev);
            // The path comes from _DocGetCheckoutPath, which throws for a type outside the four
            // supported revision types.
            if (!File.Exists(checkFilePath))
            {
                if (DialogResult.OK != MessageBox.Show("出库文件丢失!是否重新下载?", "提示", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question))
                {
                    return;
                }
                // Nothing in this method checks the lock flag or rights before downloading again;
                // it relies on the document already being checked out.
                var refDocRev = new PdmDocumentRevRef(_objDocRev, null, null);
                refDocRev.SetFormAssign(m_frm);

                //文件所在目录
                var dir = Path.GetDirectoryName(checkFilePath);
                // The download targets the folder of the expected file, and checkFilePath is
                // replaced by the returned path so the open below uses the file actually written.
                // A null wait helper means no progress dialog.
                checkFilePath = refDocRev.DownloadFileForCheckOut(dir, null);
            }
            Process.Start(checkFilePath);
        }

        //取消出库
        public void CancelCheckOut(BritezaObject _objDocRev)
        {
            //
            if (_objDocRev.GetBoolPropVal("lock"))
            {
                // Same lock guard as CheckOut and CheckIn, thrown before the confirmation is
                // shown.
                throw new ITMException(emErrorCodeLevel.Info, "文档已锁定！");
            }

            if (BritezaFormMessage.Show(m_frm, "是否确定取消出库？", emMessageType.Ask) == DialogResult.Yes)
            {
                // Wrapped in a list because the dispatch helper and the manager methods behind it
                // take lists.
                IList<BritezaObject> lstCheckout = new List<BritezaObject>();
                lstCheckout.Add(_objDocRev);

                //取消出库
                IList<BritezaObject> lstDo = DocCancelCheckout_Design(lstCheckout);

                // The objects returned by the server are passed, together with the list holding
                // the caller's object, to ListObjectPropAppend with true, as in the other actions.
                ListObjectHelper.ListObjectPropAppend(lstCheckout, lstDo, true);

                BritezaFormMessage.Show(m_frm, "取消出库成功!", emMessageType.Infomation);
            } 
        }

        //入库
        public void CheckIn(BritezaObject _objDocRev)
        {
            if (_objDocRev.GetBoolPropVal("lock"))
            {
                throw new ITMException(emErrorCodeLevel.Info, "文档已锁定！");
            }

            //
            if (BritezaFormMessage.Show(m_frm, "是否入库?", emMessageType.Ask) != DialogResult.Yes)
            {
                return;
            }

            // The rights check comes after the confirmation, so a user without rights still
            // answers the question before the error appears.
            if (!CheckCheckOutIn(_objDocRev, null))
            {
                throw new ITMException(emErrorCodeLevel.Info, "您没有【出入库】的权限！");
            }

            //批量入库
            IList<BritezaObject> lstObjDoc = new List<BritezaObject>();
            lstObjDoc.Add(_objDocRev);

            FormCheckIn form = new FormCheckIn(lstObjDoc);
            // This dialog signals acceptance with Yes, not OK. Any other result checks nothing in.
            if (form.ShowDialog() == DialogResult.Yes)
            {                
                // The dialog also reports whether to re-extract, but this method does not use that
                // value further.
                bool boolReExtract = form.ReExtract;//是否重新抽取

                //上传
                IList<BritezaObject> lstFile2Upload = new List<BritezaObject>();
                // Each revision gets a new BritezaObject built from it; the FullPath property is
                // then set on that new object and not on the entries of lstObjDoc.
                foreach (BritezaObject objDocRev in lstObjDoc)
                {
                    BritezaObject objFile2Upload = new BritezaObject(objDocRev);
                    lstFile2Upload.Add(objFile2Upload);

                    // The expected local file comes from the type-specific check-out path lookup,
                    // which also throws for a null object or an unsupported type.
                    string strFileNameFullPath = DocGetCheckoutPathFile(objFile2Upload);
                    if (!File.Exists(strFileNameFullPath))
                    {
                        // The first missing file aborts the whole batch with a Warning that names
                        // the object key and the path, before any upload dialog opens.
                        throw new ITMException(emErrorCodeLevel.Warning, string.Format("出库文件丢失或未下载修改!请取消出库或继续编辑重新下载!文档对象:[{0}],路径:{1}", objFile2Upload.GetKeyString(), strFileNameFullPath));
                    }
                    // The property name "FullPath" must match the second argument of
                    // FormUploadFiles below, which uses it to find each file to upload.
                    objFile2Upload.SetPropVal("FullPath", strFileNameFullPath);
                }

                // The list is passed by ref, so after the dialog lstFile2Upload is whatever list
                // the dialog left in that variable, and the server check-in receives that list.
                FormUploadFiles frm = new FormUploadFiles(ref lstFile2Upload, "FullPath");
                if (DialogResult.OK != frm.ShowDialog())
                {
                    // Cancelling the upload throws a Warning tagged "CheckIn" instead of
                    // returning, so the caller's error handling sees the cancellation.
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("取消版次入库"), "CheckIn");
                }

                // The description typed in the check-in dialog is sent as the message for the
                // server check-in.
                IList<BritezaObject> lstDo = DocCheckin_Design(lstFile2Upload, form.CheckInDescription);

                // The server result is passed with the original list holding the caller's object,
                // not with the upload copies.
                ListObjectHelper.ListObjectPropAppend(lstObjDoc, lstDo,true);
                BritezaFormMessage.Show(m_frm, "入库成功！", emMessageType.Infomation);
            }
        }

        //定位
        public void Location_WithoutDocHierachy(BritezaObject _objDocRev)
        {
            bool boolIsCurDoc;
            // Resolves the current revision by type. It throws when the type is unsupported or the
            // server returns no current revision.
            BritezaObject objDocRevCur = _GetCurrentDocRev(_objDocRev, out boolIsCurDoc);
            if (!boolIsCurDoc)
            {
                // Only an explicit No cancels; any other result of the warning dialog continues
                // with the current revision.
                if (DialogResult.No == BritezaFormMessage.Show(m_frm, "流程中文档版本与当前版本不一致（可能升版或者设置了其他版本），只能定位当前版本\r\n是否继续？", emMessageType.Warning))
                {
                    return;
                }
            }


            //需要用当前版本
            string strMsg, strErrors, strPartialArchivePath;
            // The first query uses default options. Its message, error and partial archive outputs
            // are not used afterwards.
            IList<BritezaGraphNode> lstGraphNodes = PdmLocationHelper.GetLocationForShow(new List<BritezaObject>() { objDocRevCur }, false, false,
                out strMsg, out strErrors, out strPartialArchivePath);

            if (lstGraphNodes.Count == 0)//没有节点的话重新查询继续
            {
                // When the first query finds nothing, it is repeated with the extra arguments
                // null, true and true before the fallback below is tried.
                lstGraphNodes = PdmLocationHelper.GetLocationForShow(new List<BritezaObject>() { objDocRevCur }, false, false,
                   out strMsg, out strErrors, out strPartialArchivePath, null, true, true);
            }

            BritezaGraphNode objNodeTargetFind = null;

            // Fallback when both queries are empty. Only plain document revisions may use it;
            // drawings, 3D and CAPP revisions throw here.
            if (lstGraphNodes.Count == 0)
            {
                if (!objDocRevCur.type.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, "定位信息异常,文档可能是孤立对象或者已被删除！");
                }

                // The direct location lookup must return a node with at least one child; a null
                // node, null children or zero children all throw the same isolated-or-deleted
                // message.
                BritezaGraphNode objNodeTarget = PdmLocationHelper.GetLocation(objDocRevCur, null, false, false, false, true);
                if (objNodeTarget == null || objNodeTarget.children == null || objNodeTarget.children.Count < 1)
                {
                    throw new ITMException(emErrorCodeLevel.Info, "定位信息异常，文档为孤立对象或者已被删除");
                }

                // Only with two or more children is a non-reference child searched for. The loop
                // has no break, so the last child whose "*reference" value is "否" wins. With
                // exactly one child, or no such match, the node from GetLocation itself is used.
                if (objNodeTarget.children != null && objNodeTarget.children.Count > 1)
                {
                    foreach (var childNode in objNodeTarget.children)
                    {
                        if (childNode.entity.GetPropVal("*reference").Equals("否"))
                        {
                            objNodeTargetFind = childNode;
                        }
                    }
                }
                if (objNodeTargetFind == null)
                {
                    objNodeTargetFind = objNodeTarget;
                }
            }
            else
            {
                // With query results, only the first node is used and any further results are
                // ignored.
                objNodeTargetFind = lstGraphNodes[0];
            }
            // The full node path is written to a shared static field before the ribbon command
            // below runs, so anything that reads that field during the command sees this path.
            PdmBaseParamInfo.m_lstNodeLocationPath = objNodeTargetFind.GetAllNodes();

            // The last node of the path decides which tree window is opened. Folders open the
            // document structure tree, product classifications open the product structure tree,
            // and any other type throws a System-level error.
            BritezaGraphNode objSelNode = PdmBaseParamInfo.m_lstNodeLocationPath.Last();
            if (objSelNode.entity.type.Equals(BritezaPdmBaseConstant.ITF_Type_PdmFolder, StringComparison.CurrentCultureIgnoreCase))
            {
                // The ribbon manager is tried first and the ribbon app second; when both are null
                // there is no way to open the tree and a Warning is thrown.
                if (BritezaBaseAppInfo.m_mainRibbonMgr != null)
                {
                    (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("文档结构树");
                }
                else if (BritezaBaseAppInfo.m_mainRibbonApp != null)
                {
                    (BritezaBaseAppInfo.m_mainRibbonApp as FormMainApp).TriggerFormUI("Design_窗口_文档结构树");
                }
                else
                {
                    throw new ITMException(emErrorCodeLevel.Warning, "无法定位，找到ribbon信息!");
                }
            }
            else if (objSelNode.entity.type.Equals(BritezaPdmBaseConstant.ITF_Type_PlmProductClassification, StringComparison.CurrentCultureIgnoreCase))
            {
                //定位引用结构
                if (BritezaBaseAppInfo.m_mainRibbonMgr != null)
                {
                    (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("产品结构树");
                }
                else if (BritezaBaseAppInfo.m_mainRibbonApp != null)
                {
                    (BritezaBaseAppInfo.m_mainRibbonApp as FormMainApp).TriggerFormUI("Design_窗口_产品结构树");
                }
                else
                {
                    throw new ITMException(emErrorCodeLevel.Warning, "无法定位，找到ribbon信息!");
                }
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.System, "定位信息异常！");
            }
        }

        //得到当前版本
        private BritezaObject _GetCurrentDocRev(BritezaObject _jobjDocRev, out bool _IsCurDoc)
        {
            // Preset to true so the out parameter is assigned even when the method ends in the
            // exception below.
            _IsCurDoc = true;
            BritezaObject objDocRevCur = null;
            if (_jobjDocRev.type.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                objDocRevCur = PdmWebDRDocumentMgr.DocumentGetCurRev(_jobjDocRev.id);
            }
            else if (_jobjDocRev.type.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDrawingRev, StringComparison.CurrentCultureIgnoreCase))
            {
                objDocRevCur = PdmWebDRDrawingMgr.DrawingGetCurRev(_jobjDocRev.id);
            }
            else if (_jobjDocRev.type.Equals(BritezaPdmBaseConstant.ITF_Type_PdmCappDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                objDocRevCur = PdmWebDRDocumentCappMgr.DocumentCappGetCurRev(_jobjDocRev.id);
            }
            else if (_jobjDocRev.type.Equals(BritezaPdmBaseConstant.ITF_Type_Pdm3DDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                objDocRevCur = PdmWebDRDocument3DMgr.Document3DGetCurRev(_jobjDocRev.id);
            }

            if (objDocRevCur == null)
            {
                throw new ITMException(emErrorCodeLevel.System, "数据异常，请联系开发人员！");
            }

            // Comparing ids means a revision that is already current reports true, and an older
            // revision from a workflow reports false.
            _IsCurDoc = objDocRevCur.id == _jobjDocRev.id;
            return objDocRevCur;
        }

        //得到超链接
        public void HyperLink(BritezaObject _objDocRev)
        {
            string strMsg, strErrors, strPartialArchivePath;
            // These trailing arguments are the same as in the retry inside
            // Location_WithoutDocHierachy except that the last one is false.
            var lstNode = PdmLocationHelper.GetLocationForShow(new List<BritezaObject>() { _objDocRev }, false, false,
                    out strMsg, out strErrors, out strPartialArchivePath, null, true, false)[0];

            IList<BritezaGraphNode> lstGraphNode = lstNode.GetAllNodes();
            // An empty node path copies nothing and shows no message.
            if (lstGraphNode.Count > 0)
            {
                // Passing true to SetDataObject keeps the data on the clipboard after the
                // application exits.
                Clipboard.SetDataObject(BritezaIEProtocolHelper.GeneralProtocolInfo_HyperLink(emProtocolApp.PDM, lstGraphNode), true);

                BritezaFormMessage.Show(m_frm, "超链接生成成功\r\n已复制到剪切板中！", emMessageType.Infomation);
            }
        }

        //添加批注
        public void AddPostil(BritezaObject _objDocRev)
        {
            PdmDocumentRevRef refDocRev = new PdmDocumentRevRef(_objDocRev, null, null);
            var objDocRevCurrent = refDocRev.currentItr;
            if (objDocRevCurrent == null)
            {
                BritezaFormMessage.Show(m_frm, "当前文档没有版次！", emMessageType.Error);
                return;
            }
            new ScreenShotHelper().DoPostil(objDocRevCurrent);
        }

        //批注查看
        public void ViewPostil(BritezaObject _objDocRev)
        {
            PdmDocumentRevRef refDocRev = new PdmDocumentRevRef(_objDocRev, null, null);
            var objDocRevCurrent = refDocRev.currentItr;
            if (objDocRevCurrent == null)
            {
                BritezaFormMessage.Show(m_frm, "当前文档没有版次！", emMessageType.Error);
                return;
            }
            var lstObjsPostil = new ScreenShotHelper().GetPostilObjects(objDocRevCurrent);
            if (lstObjsPostil.Count==0)
            {
                BritezaFormMessage.Show(m_frm, "当前文档没有批注！", emMessageType.Error);
                return;
            }
            FormPostilView form = new FormPostilView(objDocRevCurrent, lstObjsPostil);
            // The handler is attached before ShowDialog so updates made while the window is open
            // reach subscribers of this helper.
            form.EventUpdateInfo += new FormPostilView.DelegateUpdateInfo(form_EventUpdateInfo);
            form.ShowDialog();
        }

        //事件：更新外部的批注信息
        public event DelegateUpdateInfo EventUpdateInfo;

        /// <summary>
        /// Forwards the view window's update notice. With no subscribers nothing happens. Any
        /// exception thrown by a subscriber is shown to the user and not passed back into the view
        /// window.
        /// </summary>
        private void form_EventUpdateInfo()
        {
            try
            {
                if (EventUpdateInfo != null)
                {
                    EventUpdateInfo();
                }
            }
            catch (Exception e)
            {
                BritezaFormMessage.Show(m_frm, e);
            }
        }

        
        #region 权限及出入库

        //公共权限函数入口==显示==
        public bool CheckView(BritezaObject _objDocRev, IList<BritezaObject> _lstJobjDocPath)
        {
            if (_objDocRev == null)
            {
                throw new ITMException(emErrorCodeLevel.Info, "请选择文档进行操作！");
            }

            string strDocType = _objDocRev.type;
            if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return RightObjDocumentHelper.Base.CheckView(_objDocRev, _lstJobjDocPath);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDrawingRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return RightObjDrawingHelper.Base.CheckView(_objDocRev, _lstJobjDocPath);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_Pdm3DDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return RightObj3DDocumentHelper.Base.CheckView(_objDocRev, _lstJobjDocPath);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmCappDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return RightObjCappDocumentHelper.Base.CheckView(_objDocRev, _lstJobjDocPath);
            }

            throw new ITMException(emErrorCodeLevel.Info, "[" + strDocType + "]不是支持此操作的文件类型！");
        }

        //公共权限函数入口==打印==
        public IList<BritezaObject> CheckPrint(IList<BritezaObject> _lstDoc)
        {
            if (_lstDoc == null || _lstDoc.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Info, "请选择文档进行操作！");
            }

            IList<BritezaObject> lstDo = new List<BritezaObject>();

            // An empty or null list has already thrown above, so reading element 0 is safe here.
            string strDocType = _lstDoc[0].type;

            // Numbers the denied entries. For [A, B, C] with only B denied, the message ends with
            // "1. " followed by B's name, and A and C are returned.
            int index = 0;
            string strMsg = "以下文件没有打印权限，将不会被打印：\r\n";

            if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (BritezaObject objDocRev in _lstDoc)
                {
                    if (!RightObjDocumentHelper.Documentation.CheckPrint(objDocRev, null))
                    {
                        index++;
                        strMsg += string.Format("{0}. {1}\r\n", index, objDocRev.GetPropVal("name"));
                    }
                    else lstDo.Add(objDocRev );
                }
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDrawingRev, StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (BritezaObject objDocRev in _lstDoc)
                {
                    if (!RightObjDrawingHelper.Documentation.CheckPrint(objDocRev, null))
                    {
                        index++;
                        strMsg += string.Format("{0}. {1}\r\n", index, objDocRev.GetPropVal("name"));
                    }
                    else lstDo.Add(objDocRev);
                }
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_Pdm3DDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (BritezaObject objDocRev in _lstDoc)
                {
                    if (!RightObj3DDocumentHelper.Documentation.CheckPrint(objDocRev, null))
                    {
                        index++;
                        strMsg += string.Format("{0}. {1}\r\n", index, objDocRev.GetPropVal("name"));
                    }
                    else lstDo.Add(objDocRev);
                }
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmCappDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (BritezaObject objDocRev in _lstDoc)
                {
                    if (!RightObjCappDocumentHelper.Documentation.CheckPrint(objDocRev, null))
                    {
                        index++;
                        strMsg += string.Format("{0}. {1}\r\n", index, objDocRev.GetPropVal("name"));
                    }
                    else lstDo.Add(objDocRev);
                }
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.Info, "[" + strDocType + "]不是支持此操作的文件类型！");
            }

            // The message is shown only when something was denied. If every object is denied, an
            // empty list is returned after the message, and the caller decides what to do.
            if (index > 0)//提示
            {
                BritezaFormMessage.Show(m_frm, strMsg, emMessageType.Error);
            }

            return lstDo;
        }

        //公共权限函数入口==下载==
        public IList<BritezaObject> CheckDownload(IList<BritezaObject> _lstDoc)
        {
            if (_lstDoc == null || _lstDoc.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Info, "请选择文档进行操作！");
            }

            IList<BritezaObject> lstDo = new List<BritezaObject>();

            string strDocType = _lstDoc[0].type;

            int index = 0;
            string strMsg = "以下文件没有下载权限，将不会被下载：\r\n";

            if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (BritezaObject objDocRev in _lstDoc)
                {
                    if (!RightObjDocumentHelper.Documentation.CheckDownload(objDocRev, null))
                    {
                        index++;
                        strMsg += string.Format("{0}. {1}\r\n", index, objDocRev.GetPropVal("name"));
                    }
                    else lstDo.Add(objDocRev);
                }
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDrawingRev, StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (BritezaObject objDocRev in _lstDoc)
                {
                    if (!RightObjDrawingHelper.Documentation.CheckDownload(objDocRev, null))
                    {
                        index++;
                        strMsg += string.Format("{0}. {1}\r\n", index, objDocRev.GetPropVal("name"));
                    }
                    else lstDo.Add(objDocRev);
                }
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_Pdm3DDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (BritezaObject objDocRev in _lstDoc)
                {
                    if (!RightObj3DDocumentHelper.Documentation.CheckDownload(objDocRev, null))
                    {
                        index++;
                        strMsg += string.Format("{0}. {1}\r\n", index, objDocRev.GetPropVal("name"));
                    }
                    else lstDo.Add(objDocRev);
                }
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmCappDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (BritezaObject objDocRev in _lstDoc)
                {
                    if (!RightObjCappDocumentHelper.Documentation.CheckDownload(objDocRev, null))
                    {
                        index++;
                        strMsg += string.Format("{0}. {1}\r\n", index, objDocRev.GetPropVal("name"));
                    }
                    else lstDo.Add(objDocRev);
                }
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.Info, "[" + strDocType + "]不是支持此操作的文件类型！");
            }

            // Shown once for the whole batch; the returned list may be empty when no object has
            // download rights.
            if (index > 0)//提示
            {
                BritezaFormMessage.Show(m_frm, strMsg, emMessageType.Error);
            }

            return lstDo;
        }

        //公共权限函数入口==出入库==
        private bool CheckCheckOutIn(BritezaObject _objDocRev, IList<BritezaObject> _lstJobjDocPath)
        {
            if (_objDocRev == null)
            {
                throw new ITMException(emErrorCodeLevel.Info, "请选择文档进行操作！");
            }

            string strDocType = _objDocRev.type;
            if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return RightObjDocumentHelper.Documentation.CheckCheckOutIn(_objDocRev, _lstJobjDocPath);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDrawingRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return RightObjDrawingHelper.Documentation.CheckCheckOutIn(_objDocRev, _lstJobjDocPath);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_Pdm3DDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return RightObj3DDocumentHelper.Documentation.CheckCheckOutIn(_objDocRev, _lstJobjDocPath);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmCappDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return RightObjCappDocumentHelper.Documentation.CheckCheckOutIn(_objDocRev, _lstJobjDocPath);
            }

            throw new ITMException(emErrorCodeLevel.Info, "[" + strDocType + "]不是支持此操作的文件类型！");
        }

        //公共入口==出库==
        private IList<BritezaGraphNode> DocCheckOut_Design(IList<BritezaObject> _lstDoc)
        {
            if (_lstDoc == null || _lstDoc.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Info, "请选择文档进行操作！");
            }

            string strDocType = _lstDoc[0].type;
            if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentLifeStateMgr.DocumentCheckout_Design(_lstDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDrawingRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDrawingLifeStateMgr.DrawingCheckout_Design(_lstDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_Pdm3DDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocument3DLifeStateMgr.Document3DCheckout_Design(_lstDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmCappDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentCappLifeStateMgr.DocumentCappCheckout_Design(_lstDoc);
            }
            throw new ITMException(emErrorCodeLevel.Info, "[" + strDocType + "]不是支持此操作的文件类型！");
        }

        //
        private string _DocGetCheckoutPath(BritezaObject _objDoc)
        {
            string strDocType = _objDoc.type;
            if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentLifeStateMgr.DocumentGetCheckoutPathFile(_objDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDrawingRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDrawingLifeStateMgr.DrawingGetCheckoutPathFile(_objDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_Pdm3DDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocument3DLifeStateMgr.Document3DGetCheckoutPathFile(_objDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmCappDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentCappLifeStateMgr.DocumentCappGetCheckoutPathFile(_objDoc);
            }
            throw new ITMException(emErrorCodeLevel.Info, "[" + strDocType + "]不是支持此操作的文件类型！");
        }

        //公共入口==取消出库==
        private IList<BritezaObject> DocCancelCheckout_Design(IList<BritezaObject> _lstDoc)
        {
            if (_lstDoc == null || _lstDoc.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Info, "请选择文档进行操作！");
            }

            string strDocType = _lstDoc[0].type;
            if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentLifeStateMgr.DocumentCancelCheckout_Design(_lstDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDrawingRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDrawingLifeStateMgr.DrawingCancelCheckout_Design(_lstDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_Pdm3DDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocument3DLifeStateMgr.Document3DCancelCheckout_Design(_lstDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmCappDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentCappLifeStateMgr.DocumentCappCancelCheckout_Design(_lstDoc);
            }
            throw new ITMException(emErrorCodeLevel.Info, "[" + strDocType + "]不是支持此操作的文件类型！");
        }

        //
        private string DocGetCheckoutPathFile(BritezaObject _jobjDoc)
        {
            if (_jobjDoc == null)
            {
                throw new ITMException(emErrorCodeLevel.Info, "请选择文档进行操作！");
            }
            string strDocType = _jobjDoc.type;
            if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentLifeStateMgr.DocumentGetCheckoutPathFile(_jobjDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDrawingRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDrawingLifeStateMgr.DrawingGetCheckoutPathFile(_jobjDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_Pdm3DDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocument3DLifeStateMgr.Document3DGetCheckoutPathFile(_jobjDoc);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmCappDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentCappLifeStateMgr.DocumentCappGetCheckoutPathFile(_jobjDoc);
            }
            throw new ITMException(emErrorCodeLevel.Info, "[" + strDocType + "]不是支持此操作的文件类型！");
        }

        //公共入口==入库==
        private IList<BritezaObject> DocCheckin_Design(IList<BritezaObject> _lstDoc, string _strMsg)
        {
            if (_lstDoc == null || _lstDoc.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Info, "请选择文档进行操作！");
            }

            string strDocType = _lstDoc[0].type;
            if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentLifeStateMgr.DocumentCheckin_Design(_lstDoc, _strMsg);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDrawingRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDrawingLifeStateMgr.DrawingCheckin_Design(_lstDoc, _strMsg);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_Pdm3DDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocument3DLifeStateMgr.Document3DCheckin_Design(_lstDoc, _strMsg);
            }
            else if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmCappDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentCappLifeStateMgr.DocumentCappCheckin_Design(_lstDoc, _strMsg);
            }
            throw new ITMException(emErrorCodeLevel.Info, "[" + strDocType + "]不是支持此操作的文件类型！");
        }

        //根据原始文档查询相关文档
        public IList<BritezaObject> GetAssociatedDoc(BritezaObject _jobjDoc)
        {
            if (_jobjDoc == null)
            {
                throw new ITMException(emErrorCodeLevel.Info, "请选择文档进行操作！");
            }

            string strDocType = _jobjDoc.type;
            if (strDocType.Equals(BritezaPdmBaseConstant.ITF_Type_PdmDocumentRev, StringComparison.CurrentCultureIgnoreCase))
            {
                var lstNode = new WebQueryMgr(null).QueryRelatedGraphNode(null, _jobjDoc, BritezaPdmBaseConstant.ITF_Type_PdmMainDocumentRev, null, null, false);

                if (lstNode == null || lstNode.Count==0)
                {
                    BritezaFormMessage.Show(m_frm, "无相关文档！", emMessageType.Infomation);
                }

                if (lstNode == null)
                {
                    return new List<BritezaObject>();
                }

                return lstNode.Select(o => o.entity).ToList();
            }
            throw new ITMException(emErrorCodeLevel.Info, "[" + strDocType + "]不是支持此操作的文件类型！");
        }

        #endregion

        /// <summary>
        /// Parameterless callback type for EventUpdateInfo; it carries no data, so subscribers
        /// reload whatever annotation information they display.
        /// </summary>
        public delegate void DelegateUpdateInfo();
    }
}
