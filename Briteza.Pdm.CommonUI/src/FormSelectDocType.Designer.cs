namespace Briteza.Pdm.CommonUI
{
    partial class FormSelectDocType
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.RadioButton rbDocument;
        private System.Windows.Forms.RadioButton rbDrawing;
        private System.Windows.Forms.RadioButton rbDocument3D;
        private System.Windows.Forms.RadioButton rbDocumentCapp;
        private Briteza.Base.SecDevControl.BritezaButton btnOK;
        private Briteza.Base.SecDevControl.BritezaButton btnCancel;
        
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
            this.rbDocument = new System.Windows.Forms.RadioButton();
            this.rbDrawing = new System.Windows.Forms.RadioButton();
            this.rbDocument3D = new System.Windows.Forms.RadioButton();
            this.rbDocumentCapp = new System.Windows.Forms.RadioButton();
            this.btnOK = new Briteza.Base.SecDevControl.BritezaButton();
            this.btnCancel = new Briteza.Base.SecDevControl.BritezaButton();
            this.SuspendLayout();
            // 
            // rbDocument
            // 
            this.rbDocument.AutoSize = true;
            this.rbDocument.Checked = true;
            this.rbDocument.Location = new System.Drawing.Point(50, 29);
            this.rbDocument.Name = "rbDocument";
            this.rbDocument.Size = new System.Drawing.Size(71, 16);
            this.rbDocument.TabIndex = 0;
            this.rbDocument.TabStop = true;
            this.rbDocument.Text = "普通文档";
            this.rbDocument.UseVisualStyleBackColor = true;
            // 
            // rbDrawing
            // 
            this.rbDrawing.AutoSize = true;
            this.rbDrawing.Location = new System.Drawing.Point(211, 29);
            this.rbDrawing.Name = "rbDrawing";
            this.rbDrawing.Size = new System.Drawing.Size(71, 16);
            this.rbDrawing.TabIndex = 1;
            this.rbDrawing.Text = "二维图纸";
            this.rbDrawing.UseVisualStyleBackColor = true;
            // 
            // rbDocument3D
            // 
            this.rbDocument3D.AutoSize = true;
            this.rbDocument3D.Location = new System.Drawing.Point(50, 86);
            this.rbDocument3D.Name = "rbDocument3D";
            this.rbDocument3D.Size = new System.Drawing.Size(71, 16);
            this.rbDocument3D.TabIndex = 2;
            this.rbDocument3D.Text = "三维文件";
            this.rbDocument3D.UseVisualStyleBackColor = true;
            // 
            // rbDocumentCapp
            // 
            this.rbDocumentCapp.AutoSize = true;
            this.rbDocumentCapp.Location = new System.Drawing.Point(211, 86);
            this.rbDocumentCapp.Name = "rbDocumentCapp";
            this.rbDocumentCapp.Size = new System.Drawing.Size(71, 16);
            this.rbDocumentCapp.TabIndex = 3;
            this.rbDocumentCapp.Text = "工艺文件";
            this.rbDocumentCapp.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnOK.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOK.Location = new System.Drawing.Point(50, 146);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 30);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(211, 146);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormSelectDocType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 188);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.rbDocumentCapp);
            this.Controls.Add(this.rbDocument3D);
            this.Controls.Add(this.rbDrawing);
            this.Controls.Add(this.rbDocument);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormSelectDocType";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择待上传的文档类型";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
