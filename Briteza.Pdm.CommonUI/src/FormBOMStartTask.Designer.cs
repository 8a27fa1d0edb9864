namespace Briteza.Pdm.CommonUI
{
    partial class FormBOMStartTask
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
            this.utreeBom = new Infragistics.Win.UltraWinTree.UltraTree();
            ((System.ComponentModel.ISupportInitialize)(this.utreeBom)).BeginInit();
            this.SuspendLayout();
            // 
            // utreeBom
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.utreeBom.Appearance = appearance1;
            this.utreeBom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utreeBom.Location = new System.Drawing.Point(0, 0);
            this.utreeBom.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.utreeBom.Name = "utreeBom";
            this.utreeBom.Size = new System.Drawing.Size(669, 272);
            this.utreeBom.TabIndex = 0;
            // 
            // FormBOMStartTask
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(669, 272);
            this.Controls.Add(this.utreeBom);
            this.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormBOMStartTask";
            this.ShowInTaskbar = false;
            this.Text = "FormBOMStartTask";
            this.Load += new System.EventHandler(this.FormBOMStartTask_Load);
            ((System.ComponentModel.ISupportInitialize)(this.utreeBom)).EndInit();
            this.ResumeLayout(false);
        }

        private Infragistics.Win.UltraWinTree.UltraTree utreeBom;
    }
}
