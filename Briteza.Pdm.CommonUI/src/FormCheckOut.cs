/*
 * A check-out dialog that lists documents with their LifeState and asks for a folder, a reason and
 * one of three operations. OK builds ResultInfo from new objects made from each input document,
 * each carrying "*CheckoutPathFile*" and "*CheckoutReason*". It also stores whether "open" was
 * chosen under the local cache key FormCheckOut_Open and closes with DialogResult.OK. The
 * one-argument constructor reads that key back to preselect open or download.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.ObjectRef;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 出库对话框：列出要出库的文档，填出库目录、出库原因，选择出库后是否下载、打开。
    /// 确定后 DialogResult.OK，ResultInfo 中的文档带 *CheckoutPathFile*（出库目录）与 *CheckoutReason*。
    /// 上次选择的操作记在本地缓存 FormCheckOut_Open。
    /// </summary>
    public class FormCheckOut : BritezaForm
    {
        /// <summary>
        /// The three choices match the radio buttons in order: open (with download), download
        /// without opening, and check out only.
        /// </summary>
        public enum emCheckOperate
        {
            出库并打开_下载,
            出库不打开_下载,
            出库不打开_不下载,
        }

        readonly List<BritezaObject> m_lstDoc;
        readonly ListView m_lv = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        readonly TextBox m_tbPath = new TextBox { Width = 360 };
        readonly TextBox m_tbReason = new TextBox { Width = 440 };
        readonly RadioButton m_rbOpen = new RadioButton { Text = "出库并打开", AutoSize = true };
        readonly RadioButton m_rbDownload = new RadioButton { Text = "出库并下载", AutoSize = true };
        readonly RadioButton m_rbNone = new RadioButton { Text = "只出库不下载", AutoSize = true };

        public IList<BritezaObject> ResultInfo { get; private set; }
        public emCheckOperate CheckOperate { get; private set; }

        public FormCheckOut(List<BritezaObject> _lstDoc)
            : this(_lstDoc, LocalCacheHelper.GetLocalCache("FormCheckOut_Open") != "False")
        {
        }

        public FormCheckOut(List<BritezaObject> _lstDoc, bool _bOpen)
        {
            m_lstDoc = _lstDoc ?? new List<BritezaObject>();
            ResultInfo = new List<BritezaObject>();
            Text = "文档出库";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(620, 420);
            m_lv.Columns.Add("文档", 360);
            m_lv.Columns.Add("状态", 100);
            foreach (BritezaObject obj in m_lstDoc)
            {
                m_lv.Items.Add(new ListViewItem(new[] { new BritezaObjectRef(obj).GetLabel(), obj.GetPropVal("LifeState") }) { Tag = obj });
            }
            // The default folder comes from the first document only; an empty list leaves the box
            // blank.
            m_tbPath.Text = m_lstDoc.Count > 0 ? new PdmDocumentRevRef(m_lstDoc[0], null, null).GetDefaultCheckOutPath() : "";
            Button btnBrowse = new Button { Text = "...", Width = 40 };
            btnBrowse.Click += (s, e) =>
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog { SelectedPath = m_tbPath.Text })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK) m_tbPath.Text = dlg.SelectedPath;
                }
            };
            // Check-out-only is never preselected. The cache records only open or not open, so a
            // previous check-out-only choice comes back as download.
            if (_bOpen) m_rbOpen.Checked = true; else m_rbDownload.Checked = true;

            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 130, FlowDirection = FlowDirection.LeftToRight, Padding = new Padding(6) };
            panel.Controls.Add(new Label { Text = "出库目录：", AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
            panel.Controls.Add(m_tbPath);
            panel.Controls.Add(btnBrowse);
            // Each flow break ends a row, giving rows for the folder, the reason, the three radio
            // buttons, and then OK and Cancel.
            panel.SetFlowBreak(btnBrowse, true);
            panel.Controls.Add(new Label { Text = "出库原因：", AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
            panel.Controls.Add(m_tbReason);
            panel.SetFlowBreak(m_tbReason, true);
            panel.Controls.Add(m_rbOpen);
            panel.Controls.Add(m_rbDownload);
            panel.Controls.Add(m_rbNone);
            panel.SetFlowBreak(m_rbNone, true);
            Button btnOK = new Button { Text = "出库", Width = 80 };
            Button btnCancel = new Button { Text = "取消", Width = 80, DialogResult = DialogResult.Cancel };
            btnOK.Click += _BtnOK_Click;
            panel.Controls.Add(btnOK);
            panel.Controls.Add(btnCancel);
            Controls.Add(m_lv);
            Controls.Add(panel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void _BtnOK_Click(object sender, EventArgs e)
        {
            try
            {
                CheckOperate = m_rbOpen.Checked ? emCheckOperate.出库并打开_下载 : m_rbDownload.Checked ? emCheckOperate.出库不打开_下载 : emCheckOperate.出库不打开_不下载;
                string strPath = m_tbPath.Text.Trim();
                // A folder is required only when files will be downloaded. Check-out-only accepts
                // a blank folder, and the objects then get "" as their path.
                if (CheckOperate != emCheckOperate.出库不打开_不下载 && string.IsNullOrEmpty(strPath))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, "请选择出库目录！");
                }
                ResultInfo = m_lstDoc.Select(o =>
                {
                    // The properties are set on objects built from each document, not on the
                    // objects in the list the caller passed.
                    BritezaObject obj = new BritezaObject(o);
                    obj.SetPropVal("*CheckoutPathFile*", strPath);
                    obj.SetPropVal("*CheckoutReason*", m_tbReason.Text.Trim());
                    return obj;
                }).ToList();
                // Written only after validation passes, so a failed attempt does not change the
                // remembered choice.
                LocalCacheHelper.AddLocalCache("FormCheckOut_Open", (CheckOperate == emCheckOperate.出库并打开_下载).ToString(), true);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Validation errors are shown and the dialog stays open for correction.
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
