/*
 * Queues background PDF-attach tasks for revision nodes in the upload graph. A node qualifies when
 * all of these hold: its entity type ends in "rev", its "*fullpath*" names an existing file that
 * is not a PDF, and SingleConvertPdfCfg accepts that file. CreateTaskAction gives each qualifying
 * node its own TaskActionAttachPdf2Doc. The action is wrapped with the node in a task labelled
 * "绑定PDF" and handed to the shared AsyncTaskWatcher.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 异步附件PDF
    /// </summary>
    public class AsyncDoUpload_AttachPdfFile : BaseAsyncStepDoUpload
    {
        public AsyncDoUpload_AttachPdfFile(Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam) : base(_dctParam, _strExtendFlag, _strParam)
        {
        }
        #region override
        protected override IAsyncTaskAction CreateTaskAction()
        {
            return new TaskActionAttachPdf2Doc();
        }
        protected override void _DoExecute(BritezaGraph _jgraph)
        {

            // The blank-path test comes before File.Exists and the extension test, so nodes
            // without a path are dropped first.
            var eligibleNodes = _jgraph.GetAllNodes().Where(o => o.entity.type.EndsWith("rev", StringComparison.CurrentCultureIgnoreCase)
                                                                && !string.IsNullOrWhiteSpace(o.entity.GetPropVal("*fullpath*"))
                                                                && File.Exists(o.entity.GetPropVal("*fullpath*"))
                                                                && !o.entity.GetPropVal("*fullpath*").EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase)
                                                                && SingleConvertPdfCfg.Instance.CanConvert(o.entity.GetPropVal("*fullpath*")));
            foreach (var node in eligibleNodes)
            {
                // A new action is made for every node because TaskActionAttachPdf2Doc keeps its
                // progress callback in an instance field.
                var action = CreateTaskAction();
                var task = new BritezaAsyncEventTask(node, action);
                task.TaskType = "绑定PDF";
                // A task that reports an error right after construction is skipped without any
                // message.
                if (!task.IsErr())
                    AsyncTaskWatcher.Instance.AddTask(task);
            }
        }
        #endregion
    }
}
