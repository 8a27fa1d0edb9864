namespace Briteza.Pdm.CommonUI
{
    partial class FormFolderFormExcel
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label = new System.Windows.Forms.Label();
            this.textBoxExcelPathFile = new System.Windows.Forms.TextBox();
            this.btnSelExcel = new System.Windows.Forms.Button();
            this.btnSync = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(23, 21);
            this.label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(122, 15);
            this.label.TabIndex = 4;
            this.label.Text = "请选择excel文件";
            // 
            // textBoxExcelPathFile
            // 
            this.textBoxExcelPathFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxExcelPathFile.Location = new System.Drawing.Point(26, 51);
            this.textBoxExcelPathFile.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxExcelPathFile.Name = "textBoxExcelPathFile";
            this.textBoxExcelPathFile.ReadOnly = true;
            this.textBoxExcelPathFile.Size = new System.Drawing.Size(506, 25);
            this.textBoxExcelPathFile.TabIndex = 5;
            // 
            // btnSelExcel
            // 
            this.btnSelExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelExcel.Location = new System.Drawing.Point(540, 47);
            this.btnSelExcel.Margin = new System.Windows.Forms.Padding(4);
            this.btnSelExcel.Name = "btnSelExcel";
            this.btnSelExcel.Size = new System.Drawing.Size(40, 29);
            this.btnSelExcel.TabIndex = 6;
            this.btnSelExcel.Text = "...";
            this.btnSelExcel.UseVisualStyleBackColor = true;
            this.btnSelExcel.Click += new System.EventHandler(this.btnSelExcel_Click);
            // 
            // btnSync
            // 
            this.btnSync.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSync.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSync.Location = new System.Drawing.Point(460, 100);
            this.btnSync.Margin = new System.Windows.Forms.Padding(4);
            this.btnSync.Name = "btnSync";
            this.btnSync.Size = new System.Drawing.Size(120, 38);
            this.btnSync.TabIndex = 7;
            this.btnSync.Text = "开始导入";
            this.btnSync.UseVisualStyleBackColor = true;
            this.btnSync.Click += new System.EventHandler(this.btnSync_Click);
            // 
            // FormFolderFormExcel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(603, 151);
            this.Controls.Add(this.btnSync);
            this.Controls.Add(this.btnSelExcel);
            this.Controls.Add(this.textBoxExcelPathFile);
            this.Controls.Add(this.label);
            this.Name = "FormFolderFormExcel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "从Excel导入文件夹";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label;
        private System.Windows.Forms.TextBox textBoxExcelPathFile;
        private System.Windows.Forms.Button btnSelExcel;
        private System.Windows.Forms.Button btnSync;
    }
}
