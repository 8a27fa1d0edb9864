/*
 * Lets the user edit the "description" property of one BritezaObject and pass the changed object
 * to WebPersistenceMgr.BatchDo. On load, the name and ItrNo go into the title and the current
 * description goes into the text box. The confirm button writes the text back, sends the object,
 * marks the edit saved and closes with OK. While m_bSaved is still false, closing asks for
 * confirmation, and that includes closing through the cancel button.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Briteza.Base;
using Briteza.Base.Global;
using Briteza.Base.DataHandler;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.CommonUI;
using Briteza.Base.SecDevControl;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.DataHandler;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormObjectDocEditDescription : BritezaForm
    {
        private BritezaObject m_jObjItr;
        private bool m_bSaved = false;
        public FormObjectDocEditDescription(BritezaObject _jObjItr)
        {
            m_jObjItr = _jObjItr;
            InitializeComponent();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        private void btnSure_Click(object sender, EventArgs e)
        {
            // The property is set on the shared object before _UploadDescription runs, because
            // that method sends this same object, so the new text goes with it.
            m_jObjItr.SetPropVal("description", richTextBoxDescription.Text);
            _UploadDescription(m_jObjItr);
            // This is set only after the send returns, so if the send throws, the form stays open
            // and the closing prompt stays active.
            m_bSaved = true;
            DialogResult = DialogResult.OK;
            Close();
        }
        private void FormObjectDocEditDescription_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(!m_bSaved)
            {
                if(MessageBox.Show("当前更改未保存，确定要离开?", "提示", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
                {
                    // Answering No keeps the dialog open, even when the cancel button has already
                    // set DialogResult to Cancel.
                    e.Cancel = true;
                }
            }
        }
        private void FormObjectDocEditDescription_Load(object sender, EventArgs e)
        {
            this.Text = "文档名:"  + m_jObjItr.GetPropVal("name") + ";  版次号:" + m_jObjItr.GetPropVal("ItrNo");
            richTextBoxDescription.Text = m_jObjItr.GetPropVal("description");
            richTextBoxDescription.Focus();
            // Places the caret after the last character instead of leaving the loaded text
            // selected.
            richTextBoxDescription.Select(richTextBoxDescription.Text.Length, 0);
        }
        private void _UploadDescription(BritezaObject _jObjItr)
        {
            BritezaGraphNode jnodeItr = new BritezaGraphNode();
            jnodeItr.entity = _jObjItr;
            // The object is wrapped in a one-root graph with the eRefreshUpdateDirect strategy,
            // because BatchDo takes a graph rather than a single object.
            jnodeItr.strategy = emBatchDoStrategy.eRefreshUpdateDirect;
            BritezaGraph gr = new BritezaGraph();
            gr.roots.Add(jnodeItr);
            WebPersistenceMgr mgr = new WebPersistenceMgr((BritezaObject)null);
            mgr.BatchDo(null, gr, true);
        }
    }
}
