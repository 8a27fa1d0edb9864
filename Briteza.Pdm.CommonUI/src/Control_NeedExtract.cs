/*
 * Builds a panel holding one checkbox whose starting state, lock and visibility come from PDM
 * application parameters, then reports that state as an anonymous result object from GetResult.
 */
using System.Windows.Forms;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.CommonUI;

namespace Briteza.Pdm.CommonUI
{
    public partial class Control_NeedExtract : BaseControl_Upload
    {
        public Control_NeedExtract(string _strExtendFlag, string _strParam)
            : base(_strExtendFlag, _strParam)
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            Visible = true;
            // Value 1 forces the box checked and hides the panel, value 2 forces it checked but
            // keeps it visible, and any other value defers to DefaultExtractCheck.
            int iExtractFlag = SysSystemParameterHelper.GetAppIntParameter("PDM", "DefaultForceExtractChecked");
            if (iExtractFlag == 1)
            {
                this.cbExtract.Checked = true;
                this.cbExtract.AutoCheck = false;
                // Even while hidden, the locked box still makes GetResult return NeedExtract as
                // true.
                Visible = false;
                return;
            }
            else if (iExtractFlag == 2)
            {
                this.cbExtract.Checked = true;
                this.cbExtract.AutoCheck = false;

            }
            else
            {
                int iDefaultFlag = SysSystemParameterHelper.GetAppIntParameter("PDM", "DefaultExtractCheck");
                // Values 1 or 3 check the box by default, and the user can still toggle it.
                if (iDefaultFlag == 1 || iDefaultFlag == 3)
                    this.cbExtract.Checked = true;
                else
                    this.cbExtract.Checked = false;
            }
        }
        public override object GetResult()
        {
            // IsCreateApply is always false for this control.
            return new { NeedExtract = cbExtract.Checked, IsCreateApply = false };
        }
    }
}
