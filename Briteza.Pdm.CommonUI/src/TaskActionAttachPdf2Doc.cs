/*
 * Background action that turns a revision's local file into a PDF, uploads it, and stores the
 * uploaded file's id in the object's "pdf_objid". StartTask runs _Validate, _Convert, _Upload and
 * _UpdateObjProp in that order. Progress goes through the caller's callback: 0.5 after conversion,
 * upload progress scaled to 0–0.3, and 1 when done or when validation skips the node. A failure in
 * any later step raises an ITMException carrying that step's message.
 */
using System;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.WebServiceMgr;
using System.IO;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Report;
using Briteza.Pdm.EngineIntegration;
using Briteza.Pdm.FormsEx;
using Briteza.Base.CommonUI;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.Assistant;

namespace Briteza.Pdm.CommonUI
{
    public partial class TaskActionAttachPdf2Doc : IAsyncTaskAction
    {
        /// <summary>
        /// StartTask sets this and _CallbackRate reads it during the upload, so each running task
        /// needs its own instance.
        /// </summary>
        private DelegateAsyncCallbackRate m_callRate;
        public string AssemblyName()
        {
            return "Briteza.Pdm.CommonUI.dll";
        }
        public string ClassName()
        {
            return "Briteza.Pdm.CommonUI.TaskActionAttachPdf2Doc";
        }
        public void StartTask(BritezaGraphNode _data, DelegateAsyncCallbackRate _callRate)
        {
            m_callRate = _callRate;
            // A node that fails validation is not an error: progress jumps to 1 and the task ends
            // quietly.
            if (!_Validate(_data))
            {
                m_callRate?.Invoke(1);
                return;
            }
            string strDestPath;
            string strErr;
            // The converted PDF's path comes out of _Convert and is what _Upload sends.
            if (!_Convert(_data.entity.GetPropVal("*fullpath*"), out strDestPath, out strErr))
                throw new ITMException(emErrorCodeLevel.错误, strErr);

            m_callRate?.Invoke(0.5f);
            long sysFileID;
            if (!_Upload(strDestPath, out sysFileID, out strErr))
                throw new ITMException(emErrorCodeLevel.错误, strErr);

            if (!_UpdateObjProp(_data, sysFileID, out strErr))
                throw new ITMException(emErrorCodeLevel.错误, strErr);
            m_callRate?.Invoke(1);
        }
        /// <summary>
        /// Rejects a node when any of these holds: no entity, an id &lt;= 0, a type not ending in
        /// "rev", a name ending in ".pdf", a missing file, or a file the PDF config cannot convert.
        /// It then loads the stored object and passes only when its pdf_objid is 0, so a document
        /// that already has a PDF is not done again. A failed load or a missing object also returns
        /// false.
        /// </summary>
        private bool _Validate(BritezaGraphNode _data)
        {
            if (_data == null || _data.entity == null || _data.entity.id <= 0)
                return false;
            if (!_data.entity.type.EndsWith("rev", StringComparison.CurrentCultureIgnoreCase)
                || _data.entity.GetPropVal("name").EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
                return false;
            var strPath = _data.entity.GetPropVal("*fullpath*");
            if (string.IsNullOrEmpty(strPath) || !File.Exists(strPath))
                return false;
            if (!SingleConvertPdfCfg.Instance.CanConvert(strPath))
                return false;
            try
            {
                var service = new WebPersistenceMgr(null);
                var objInDb = service.Load<BritezaObject>(new BritezaObject(_data.entity));
                if (objInDb == null)
                    return false;

                return objInDb.GetLongPropVal("pdf_objid") == 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
        private bool _Upload(string strDestPath, out long sysFileID, out string strErr)
        {
            sysFileID = 0;
            strErr = "";
            try
            {
                // _CallbackRate is passed so upload progress reaches the task's callback.
                var sysFile = FileUploadHelper.RawUpload(strDestPath, _CallbackRate);
                sysFileID = sysFile.id;
                return true;
            }
            catch (Exception e)
            {
                strErr = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Scales upload progress into 0–0.3. For example, 50 of 200 bytes gives 0.25 × 0.3 =
        /// 0.075.
        /// </summary>
        private void _CallbackRate(long _transfered, long _lTotalLength)
        {
            var val = _transfered * 1.0f / _lTotalLength;
            val = val * 0.3f;
            m_callRate?.Invoke(val);
        }
        /// <summary>
        /// Saves pdf_objid through a one-node graph marked modify, using WebPersistenceMgr.BatchDo.
        /// </summary>
        private bool _UpdateObjProp(BritezaGraphNode _data, long _sysFileID, out string _strErr)
        {
            _strErr = "";
            try
            {
                // A new object holding only id and type is built, rather than reusing
                // _data.entity, so the modify request carries just those values plus pdf_objid.
                var obj = new BritezaObject(_data.entity.id, _data.entity.type);
                var node = new BritezaGraphNode();
                node.entity = obj;
                node.entity.SetLongPropVal("pdf_objid", _sysFileID);
                node.strategy = EngineIntegration.EmOperStrategy.modify;
                var graph = new BritezaGraph();
                graph.roots.Add(node);
                var mgr = new WebPersistenceMgr(null);
                mgr.BatchDo(null, graph, true);
                return true;
            }
            catch (Exception e)
            {
                _strErr = e.Message;
                return false;
            }
        }
    }
}
