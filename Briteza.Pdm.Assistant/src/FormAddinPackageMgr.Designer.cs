namespace Briteza.Pdm.Assistant
{
    partial class FormAddinPackageMgr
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
            this.tabPanel = new Briteza.Base.SecDevControl.BritezaTabPanel();
            this.SuspendLayout();
            // 
            // tabPanel
            // 
            this.tabPanel.AutoHideSide = false;
            this.tabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPanel.Location = new System.Drawing.Point(0, 0);
            this.tabPanel.Name = "tabPanel";
            this.tabPanel.NeedEditLabel = true;
            this.tabPanel.Size = new System.Drawing.Size(692, 462);
            this.tabPanel.TabIndex = 0;
            // 
            // FormAddinPackageMgr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 462);
            this.Controls.Add(this.tabPanel);
            this.Name = "FormAddinPackageMgr";
            this.Text = "插件打包工具";
            this.Load += new System.EventHandler(this.FormAddinPackageMgr_Load);
            this.ResumeLayout(false);
        }

        private Briteza.Base.SecDevControl.BritezaTabPanel tabPanel;
    }
}
