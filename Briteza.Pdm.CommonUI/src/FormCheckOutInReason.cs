/*
 * Edits the "*CheckoutReason*" of one graph node's entity. The title and the text box start from
 * the node. OK writes the trimmed text directly into that entity, sets JnodeResult to the same
 * node and closes with DialogResult.OK. Because the write lands on the passed node itself, the
 * caller's node already holds the new reason when ShowDialog returns.
 */
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 出入库原因：编辑一个文档节点的原因（对象属性 *CheckoutReason*）。确定后 DialogResult.OK，
    /// JnodeResult 为带新原因的节点（同一个节点对象）。
    /// </summary>
    public class FormCheckOutInReason : BritezaForm
    {
        readonly BritezaGraphNode m_jnode;
        readonly TextBox m_tbReason = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };

        public BritezaGraphNode JnodeResult { get; private set; }

        public FormCheckOutInReason(BritezaGraphNode _jnode)
        {
            m_jnode = _jnode;
            // A null node or entity gives a title with no label and an empty text box; OK then
            // writes nothing and only sets JnodeResult.
            Text = "原因：" + (_jnode == null || _jnode.entity == null ? "" : new BritezaObjectRef(_jnode.entity).GetLabel());
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(420, 220);
            m_tbReason.Text = _jnode == null || _jnode.entity == null ? "" : _jnode.entity.GetPropVal("*CheckoutReason*");
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnCancel = new Button { Text = "取消", Width = 80, DialogResult = DialogResult.Cancel };
            Button btnOK = new Button { Text = "确定", Width = 80 };
            btnOK.Click += (s, e) =>
            {
                if (m_jnode != null && m_jnode.entity != null)
                {
                    m_jnode.entity.SetPropVal("*CheckoutReason*", m_tbReason.Text.Trim());
                }
                // On cancel JnodeResult stays null, so a non-null result also means OK was
                // pressed.
                JnodeResult = m_jnode;
                DialogResult = DialogResult.OK;
            };
            panel.Controls.Add(btnCancel);
            panel.Controls.Add(btnOK);
            Controls.Add(m_tbReason);
            Controls.Add(panel);
            CancelButton = btnCancel;
        }
    }
}
