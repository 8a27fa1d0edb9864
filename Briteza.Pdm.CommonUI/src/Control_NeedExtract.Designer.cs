namespace Briteza.Pdm.CommonUI
{
    partial class Control_NeedExtract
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
            this.cbExtract = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cbExtract
            // 
            this.cbExtract.AutoSize = true;
            this.cbExtract.Location = new System.Drawing.Point(34, 8);
            this.cbExtract.Name = "cbExtract";
            this.cbExtract.Size = new System.Drawing.Size(96, 16);
            this.cbExtract.TabIndex = 0;
            this.cbExtract.Text = "提取文件信息";
            this.cbExtract.UseVisualStyleBackColor = true;
            // 
            // Control_NeedExtract
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.cbExtract);
            this.Name = "Control_NeedExtract";
            this.Size = new System.Drawing.Size(229, 85);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbExtract;
    }
}
