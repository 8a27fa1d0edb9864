namespace Briteza.Pdm.BusinessModule
{
    partial class FormRole
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelRoleCommon = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelRoleCommon
            // 
            this.panelRoleCommon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRoleCommon.Location = new System.Drawing.Point(0, 0);
            this.panelRoleCommon.Name = "panelRoleCommon";
            this.panelRoleCommon.Size = new System.Drawing.Size(674, 420);
            this.panelRoleCommon.TabIndex = 2;
            // 
            // FormRole
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(674, 420);
            this.Controls.Add(this.panelRoleCommon);
            this.Name = "FormRole";
            this.Text = "FormRoleMgr";
            this.Load += new System.EventHandler(this.FormRoleMgr_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelRoleCommon;
    }
}
