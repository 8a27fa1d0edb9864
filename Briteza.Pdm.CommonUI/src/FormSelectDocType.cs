/*
 * Dialog in which the user picks the kind of document to upload, exposing the choice as a revision
 * metaclass name in DocType. OK maps the checked radio button to one of four names and closes with
 * DialogResult.OK. Cancel closes with DialogResult.Cancel and leaves DocType as it was. Exceptions
 * in either handler are shown to the user rather than propagated.
 */
using System;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;
using Briteza.Pdm.CommonDataInfo;


namespace Briteza.Pdm.CommonUI
{
    public partial class FormSelectDocType : BritezaForm
    {
        /// <summary>
        /// Starts as PdmDocumentRev, matching the radio button checked by default, so a caller
        /// reading it after Cancel gets the last value set.
        /// </summary>
        public string DocType = "PdmDocumentRev";
      
        public FormSelectDocType()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The names set here match the DocClass metaclasses used by the upload merge
                // strategies.
                if (rbDocument.Checked)
                {
                    DocType = "PdmDocumentRev";
                }
                else if (rbDrawing.Checked)
                {
                    DocType = "PdmDrawingRev";
                }
                else if (rbDocument3D.Checked)
                {
                    DocType = "Pdm3DDocumentRev";
                }
                else
                {
                    // Any state other than the first three buttons maps to the process-document
                    // type, including the case where none is checked.
                    DocType = "PdmCappDocumentRev";
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

       
                                                
    }
}
