namespace Briteza.Pdm.CommonUI
{
    partial class FormFileList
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.utFileList = new Briteza.Base.SecDevControl.BritezaUltraGridTree();
            ((System.ComponentModel.ISupportInitialize)(this.utFileList)).BeginInit();
            this.SuspendLayout();
            // 
            // utFileList
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            this.utFileList.Appearance = appearance1;
            this.utFileList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utFileList.HideSelection = false;
            this.utFileList.Location = new System.Drawing.Point(0, 0);
            this.utFileList.Name = "utFileList";
            appearance2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            _override1.NodeAppearance = appearance2;
            this.utFileList.Override = _override1;
            this.utFileList.Size = new System.Drawing.Size(553, 261);
            this.utFileList.TabIndex = 2;
            this.utFileList.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.utFileList_AfterSelect);
            this.utFileList.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.utFileList_InitializeDataNode);
            this.utFileList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.utFileList_MouseDown);
            // 
            // FormFileList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(553, 261);
            this.Controls.Add(this.utFileList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormFileList";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormFileList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.utFileList)).EndInit();
            this.ResumeLayout(false);
        }

        private Briteza.Base.SecDevControl.BritezaUltraGridTree utFileList;
    }
}
