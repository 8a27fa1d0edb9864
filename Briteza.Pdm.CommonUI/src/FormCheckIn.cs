/*
 * A check-in dialog that lists the label of each given document, with a description box and a
 * re-extract option. OK stores the trimmed description and the checkbox state in the public
 * properties and closes with DialogResult.Yes rather than OK, so callers must test for Yes. Cancel
 * leaves the description "" and ReExtract false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 入库对话框：列出要入库的文档，填入库说明，选择是否重新提取。确定后 DialogResult.Yes。
    /// </summary>
    public class FormCheckIn : BritezaForm
    {
        readonly TextBox m_tbDescription = new TextBox { Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical };
        readonly CheckBox m_cbReExtract = new CheckBox { Text = "重新提取属性", AutoSize = true };

        /// <summary>入库说明</summary>
        public string CheckInDescription { get; private set; }
        /// <summary>是否重新提取</summary>
        public bool ReExtract { get; private set; }

        public FormCheckIn(IList<BritezaObject> _lstDoc)
        {
            Text = "文档入库";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(520, 400);
            // Set to "" so a caller reading it after a cancel gets an empty string, not null.
            CheckInDescription = "";
            ListView lv = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            lv.Columns.Add("文档", 460);
            foreach (BritezaObject obj in _lstDoc ?? new List<BritezaObject>())
            {
                lv.Items.Add(new ListViewItem(new BritezaObjectRef(obj).GetLabel()) { Tag = obj });
            }
            GroupBox gb = new GroupBox { Text = "入库说明", Dock = DockStyle.Bottom, Height = 110 };
            gb.Controls.Add(m_tbDescription);
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnCancel = new Button { Text = "取消", Width = 80, DialogResult = DialogResult.Cancel };
            Button btnOK = new Button { Text = "入库", Width = 80 };
            btnOK.Click += (s, e) =>
            {
                CheckInDescription = m_tbDescription.Text.Trim();
                ReExtract = m_cbReExtract.Checked;
                DialogResult = DialogResult.Yes;
            };
            // In a right-to-left flow panel the first control added sits at the right edge, so
            // from left to right the row reads checkbox, OK, Cancel.
            panel.Controls.Add(btnCancel);
            panel.Controls.Add(btnOK);
            panel.Controls.Add(m_cbReExtract);
            // The fill-docked list is added first, so the bottom-docked panel ends up lowest with
            // the group box above it, and the list takes the remaining space.
            Controls.Add(lv);
            Controls.Add(gb);
            Controls.Add(panel);
            // The description box accepts Return, so Enter there adds a new line; elsewhere Enter
            // clicks OK and Escape cancels.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
