/*
 * A print dialog showing a checked list of document revisions. The Print button hands each
 * checked, printable revision to PrintDoc and collects the ones that succeed. PrintDoc downloads
 * the revision's current file through PdmDocumentRevRef into a cache folder for that revision,
 * optionally writes properties and signatures into the file, and starts the shell's print verb.
 * After the batch, the successful revisions are written to the audit log in one call, with the
 * operation chosen by the in-flow flag given at construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.EngineIntegration;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.Print
{
    /// <summary>
    /// 打印文档：列出文档版本，勾选的逐个把当前文件下载到缓存（Temp\Print\类型_id），按系统参数反写属性、签名后交给系统的打印命令（"print" 动作）。
    /// 打印成功的文档记入打印日志（SysAudit，操作为 "打印"，流程中为 "打印[流程中]"，FormPrintLogManage 列出后者）。
    /// </summary>
    public class FormPrint : BritezaForm
    {
        public const string m_strOperation = "打印";
        public const string m_strOperationInFlow = "打印[流程中]";

        /// <summary>
        /// Set at construction; it selects which of the two operation constants _Print records.
        /// </summary>
        private readonly bool m_bInFlow;
        private ListView m_lvDoc;
        private Button m_btnPrint;

        /// <param name="_lstDoc">要打印的文档版本（entity）</param>
        /// <param name="_bInFlow">是否在流程中打印（决定打印日志的操作）</param>
        public FormPrint(IList<BritezaGraphNode> _lstDoc, bool _bInFlow)
            : this(_bInFlow)
        {
            // A null list is treated as empty, and null nodes or nodes without an entity are
            // skipped.
            foreach (BritezaGraphNode node in _lstDoc ?? new List<BritezaGraphNode>())
            {
                if (node != null && node.entity != null)
                {
                    _AddDoc(node.entity, null);
                }
            }
        }

        /// <summary>
        /// Builds only the layout. Subclasses can then call _AddDoc themselves, including with a
        /// refusal reason.
        /// </summary>
        protected FormPrint(bool _bInFlow)
        {
            m_bInFlow = _bInFlow;
            Text = "打印";
            Width = 640;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            m_lvDoc = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, CheckBoxes = true };
            m_lvDoc.Columns.Add("文档", 260);
            m_lvDoc.Columns.Add("版本", 80);
            m_lvDoc.Columns.Add("状态", 260);

            // The RightToLeft flow puts the first-added Close button at the far right, with Print
            // to its left.
            FlowLayoutPanel panelBtn = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 38, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            Button btnClose = new Button { Text = "关闭", Width = 80, DialogResult = DialogResult.Cancel };
            m_btnPrint = new Button { Text = "打印", Width = 80 };
            m_btnPrint.Click += (s, e) => _Print();
            panelBtn.Controls.AddRange(new Control[] { btnClose, m_btnPrint });

            Controls.Add(m_lvDoc);
            Controls.Add(panelBtn);
            // Close has DialogResult.Cancel and is also the CancelButton, so both Esc and the
            // button close the dialog.
            CancelButton = btnClose;
        }

        /// <summary>加入一个文档；_strRefuse 不为空时不能打印（显示原因，不勾选）</summary>
        protected void _AddDoc(BritezaObject _objDoc, string _strRefuse)
        {
            // The revision column prefers customRev and falls back to revno when customRev is
            // empty.
            string strRev = _objDoc.GetPropVal("customRev");
            ListViewItem item = new ListViewItem(new[] { _objDoc.GetPropVal("name"), strRev.Length > 0 ? strRev : _objDoc.GetPropVal("revno"), _strRefuse ?? "" })
            {
                // Refused items get a null Tag, so the Tag check in _Print skips them even if the
                // user ticks them.
                Tag = string.IsNullOrEmpty(_strRefuse) ? _objDoc : null,
                Checked = string.IsNullOrEmpty(_strRefuse),
            };
            m_lvDoc.Items.Add(item);
        }

        private void _Print()
        {
            try
            {
                // Only checked items that hold a document object are printed.
                List<ListViewItem> lstItem = m_lvDoc.Items.Cast<ListViewItem>().Where(i => i.Checked && i.Tag is BritezaObject).ToList();
                if (lstItem.Count == 0)
                {
                    throw new ITMException(emErrorCodeLevel.Warning, "请勾选要打印的文档！");
                }
                List<BritezaGraphNode> lstPrinted = new List<BritezaGraphNode>();
                // A document is added to lstPrinted only after PrintDoc returns, so an exception
                // from PrintDoc leaves it out of both the count and the audit.
                FormCommonDownloader.DoEachItem(this, m_btnPrint, lstItem, item =>
                {
                    BritezaObject objDoc = (BritezaObject)item.Tag;
                    PrintDoc(objDoc);
                    lstPrinted.Add(new BritezaGraphNode { entity = objDoc });
                    return "已发送到打印机";
                });
                //打印日志
                if (lstPrinted.Count > 0)
                {
                    // One audit batch covers all successful prints.
                    AuditHelper.Audit(lstPrinted, m_bInFlow ? m_strOperationInFlow : m_strOperation, "");
                }
                // Failures are the checked items minus the printed ones; for example, 5 checked
                // and 3 printed gives 2 failed.
                string strMsg = string.Format("打印 {0} 个，失败 {1} 个。", lstPrinted.Count, lstItem.Count - lstPrinted.Count);
                foreach (ListViewItem item in lstItem.Where(i => i.Checked))
                {
                    // Each line appends the item's status column, which is sub-item index 2.
                    strMsg += string.Format("\r\n{0}：{1}", item.Text, item.SubItems[2].Text);
                }
                // The message is shown as an error if any item failed.
                BritezaFormMessage.Show(this, strMsg, lstPrinted.Count == lstItem.Count ? emMessageType.Information : emMessageType.Error);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>下载文档版本的当前文件到缓存，反写、签名后交给系统打印命令；返回打印的文件</summary>
        public static string PrintDoc(BritezaObject _objDoc)
        {
            PdmDocumentRevRef revRef = new PdmDocumentRevRef(_objDoc);
            // Files go under the temp cache, in Print plus a folder named by the revision's
            // GetKeyString2 value.
            string strDir = Path.Combine(SinglePathMgr.GetInstance().GetCacheTempPath_App(), "Print", _objDoc.GetKeyString2());
            // With no WaitHelper passed and no window assigned to revRef, this download shows no
            // progress.
            string strPathFile = revRef.DownLoadFileForDownload(strDir, null);
            BritezaObject objItr = revRef.currentItr;

            //文档后处理：写回文档属性，再加签名（系统参数为 1 时不做）
            if (SysSystemParameterHelper.GetAppIntParameter("PDM", "DocumentPrintWithoutRewrite") != 1 && new PdmFileType(strPathFile).IsSupportWrite)
            {
                // Write-back runs only when the parameter is not 1 and the file type supports
                // writing. It receives the iteration, the revision and the file as nodes for the
                // one downloaded path.
                IList<BritezaGraphNode> lstNode = new List<BritezaGraphNode>
                {
                    new BritezaGraphNode { entity = objItr },
                    new BritezaGraphNode { entity = _objDoc },
                    new BritezaGraphNode { entity = revRef.currentFile },
                };
                DrawingIntegration.Write_SameExt(new Dictionary<string, IList<BritezaGraphNode>> { { strPathFile, lstNode } });
            }
            // Signing is likewise skipped when its parameter is 1 or the file type does not
            // support signatures.
            if (SysSystemParameterHelper.GetAppIntParameter("PDM", "DocumentPrintWithoutSignature") != 1 && new PdmFileType(strPathFile).IsSupportSignature)
            {
                // Signatures are read for the current iteration, and the file is signed only when
                // at least one exists.
                IList<BritezaObject> lstSignature = PdmWebESignatureMgr.SignatureRead(objItr.id, objItr.type);
                if (lstSignature.Count > 0)
                {
                    DrawingIntegration.Signature_SameExt(new Dictionary<string, IList<BritezaObject>> { { strPathFile, lstSignature } });
                }
            }

            //交给系统的打印命令（打印机是设备，由系统处理）
            ProcessStartInfo psi = new ProcessStartInfo(strPathFile) { Verb = "print", UseShellExecute = true, CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden };
            // Verbs lists the shell commands registered for the file's extension. Checking it
            // first yields a clear message naming the extension instead of a failure from
            // Process.Start.
            if (!psi.Verbs.Any(v => string.Equals(v, "print", StringComparison.OrdinalIgnoreCase)))
            {
                throw new ITMException(emErrorCodeLevel.Warning, string.Format("系统没有[{0}]文件的打印命令", Path.GetExtension(strPathFile)));
            }
            // Process.Start returns once the shell command has been launched, so success here
            // means the file was handed to the print command, not that it has printed.
            Process.Start(psi);
            return strPathFile;
        }
    }
}
