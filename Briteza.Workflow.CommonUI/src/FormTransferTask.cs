/*
 * Lets the user hand a workflow task to one other person, together with a comment. Load creates
 * the web workflow manager and appends the task title to the label. Shown embeds a
 * person-selection form in panelSelectPerson. The transfer button asks for confirmation and lets
 * the optional task form veto through BeforeTransfer. It then calls TransferTask with the task's
 * identifiers, notifies the task form through AfterTransfer, and closes with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Base.CommonUI;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Workflow.FormEx;
using Briteza.Base.Global;

namespace Briteza.Workflow.CommonUI
{
    public partial class FormTransferTask : BritezaForm
    {
        BritezaObject m_objectTask;

        FormPersonSelect m_formPersonSelect;

        WebWorkflowMgr m_webWorkMgr;

        /// <summary>
        /// May be null; the BeforeTransfer and AfterTransfer hooks run only when it is set.
        /// </summary>
        BritezaFormWFTask m_formWfTask;
        public FormTransferTask(BritezaObject _objectTask, BritezaFormWFTask _formWfTask)
        {
            InitializeComponent();
            m_objectTask = _objectTask;
            m_formWfTask = _formWfTask;
        }

        public override bool IsRibbonItemShow()
        {
            return true;
        }

        private void FormTransferTask_Load(object sender, EventArgs e)
        {
            m_webWorkMgr = new WebWorkflowMgr(null);
            labelTaskName.Text += m_objectTask.GetPropVal("title");
            buttonTransfer.Focus();
        }

        /// <summary>
        /// The selector is built after the form is shown, under a wait cursor. Any error during
        /// construction is reported and does not close the dialog.
        /// </summary>
        private void FormTransferTask_Shown(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                m_formPersonSelect = new FormPersonSelect(true, 1)
                {
                    Dock = System.Windows.Forms.DockStyle.Fill,
                    FormBorderStyle = System.Windows.Forms.FormBorderStyle.None,
                    Visible = true,
                    TopLevel = false
                };
                panelSelectPerson.Controls.Add(m_formPersonSelect);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void buttonTransfer_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the first selected person is used below, so a single selection is enough.
                if (m_formPersonSelect.ListSelectPerson.Count == 0)
                {
                    BritezaFormMessage.Show(this, "没有选择接收人！", emMessageType.warning);
                    return;
                }

                if (BritezaFormMessage.Show(this,
                    "是否将任务移交给" + m_formPersonSelect.ListSelectPerson[0].GetPropVal("name") + "?"
                    , emMessageType.question) == DialogResult.Yes)
                {
                    if (m_formWfTask != null)
                    {
                        // A false result cancels the transfer silently, before any web call is
                        // made.
                        if (!m_formWfTask.BeforeTransfer(m_objectTask, m_formPersonSelect.ListSelectPerson[0],textBoxComment.Text))
                        {
                            return;
                        }
                    }
                    // The numeric ids are parsed with Int32.Parse. A missing or non-numeric value
                    // throws, is reported by the catch below, and nothing is sent.
                    string strReceiptor = m_webWorkMgr.TransferTask(m_objectTask.GetPropVal("fk_flow"),
                        Int32.Parse(m_objectTask.GetPropVal("fid")),
                        Int32.Parse(m_objectTask.GetPropVal("workid")),
                        Int32.Parse(m_objectTask.GetPropVal("wfinstanceid")),
                        Int32.Parse(m_objectTask.GetPropVal("fk_node")),
                        m_formPersonSelect.ListSelectPerson[0].GetPropVal("staffno"),
                        textBoxComment.Text);

                    if (m_formWfTask != null)
                    {
                        m_formWfTask.AfterTransfer(m_formPersonSelect.ListSelectPerson[0], textBoxComment.Text);
                    }

                    BritezaFormMessage.Show(this, "移交成功！接收人：" + m_formPersonSelect.ListSelectPerson[0].GetPropVal("name"), emMessageType.warning);
                    // Setting DialogResult tells a caller using ShowDialog that the transfer went
                    // through; the cancel button closes without setting it.
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
