namespace Briteza.Pdm.Assistant
{
    partial class FormAddinPackage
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
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override2 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon2 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbVersionNo = new System.Windows.Forms.TextBox();
            this.btnCreateVerNo = new Briteza.Base.SecDevControl.BritezaButton();
            this.utStaticPath = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.gbStaticPath = new System.Windows.Forms.GroupBox();
            this.gbSelectPath = new System.Windows.Forms.GroupBox();
            this.utSelectPath = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.btnUploadStaticPath = new Briteza.Base.SecDevControl.BritezaButton();
            this.btnUploadSelectPath = new Briteza.Base.SecDevControl.BritezaButton();
            this.lbWarning = new System.Windows.Forms.Label();
            this.tbDesc = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utStaticPath)).BeginInit();
            this.gbStaticPath.SuspendLayout();
            this.gbSelectPath.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utSelectPath)).BeginInit();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.Location = new System.Drawing.Point(12, 12);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(64, 64);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbLogo.TabIndex = 0;
            this.pbLogo.TabStop = false;
            this.pbLogo.Click += new System.EventHandler(this.pbLogo_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(113, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "版本号：";
            // 
            // tbVersionNo
            // 
            this.tbVersionNo.Location = new System.Drawing.Point(172, 18);
            this.tbVersionNo.Name = "tbVersionNo";
            this.tbVersionNo.Size = new System.Drawing.Size(83, 21);
            this.tbVersionNo.TabIndex = 2;
            this.tbVersionNo.TextChanged += new System.EventHandler(this.tbVersionNo_TextChanged);
            // 
            // btnCreateVerNo
            // 
            this.btnCreateVerNo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCreateVerNo.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCreateVerNo.Location = new System.Drawing.Point(287, 13);
            this.btnCreateVerNo.Name = "btnCreateVerNo";
            this.btnCreateVerNo.Size = new System.Drawing.Size(90, 30);
            this.btnCreateVerNo.TabIndex = 3;
            this.btnCreateVerNo.Text = "新建版本号";
            this.btnCreateVerNo.ToolTipMsg = "";
            this.btnCreateVerNo.UseVisualStyleBackColor = true;
            this.btnCreateVerNo.Click += new System.EventHandler(this.btnCreateVerNo_Click);
            // 
            // utStaticPath
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.utStaticPath.Appearance = appearance1;
            this.utStaticPath.DisplayStyle = ((Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle)(2));
            this.utStaticPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utStaticPath.HideSelection = false;
            this.utStaticPath.Location = new System.Drawing.Point(3, 17);
            this.utStaticPath.Name = "utStaticPath";
            _override1.SortComparer = britezaUltraTreeSortCommon1;
            this.utStaticPath.Override = _override1;
            this.utStaticPath.Scrollable = ((Infragistics.Win.UltraWinTree.Scrollbar)(4));
            this.utStaticPath.Size = new System.Drawing.Size(183, 229);
            this.utStaticPath.TabIndex = 4;
            // 
            // gbStaticPath
            // 
            this.gbStaticPath.Controls.Add(this.utStaticPath);
            this.gbStaticPath.Location = new System.Drawing.Point(12, 127);
            this.gbStaticPath.Name = "gbStaticPath";
            this.gbStaticPath.Size = new System.Drawing.Size(189, 249);
            this.gbStaticPath.TabIndex = 5;
            this.gbStaticPath.TabStop = false;
            this.gbStaticPath.Text = "固定路径的插件";
            // 
            // gbSelectPath
            // 
            this.gbSelectPath.Controls.Add(this.utSelectPath);
            this.gbSelectPath.Location = new System.Drawing.Point(287, 127);
            this.gbSelectPath.Name = "gbSelectPath";
            this.gbSelectPath.Size = new System.Drawing.Size(189, 249);
            this.gbSelectPath.TabIndex = 6;
            this.gbSelectPath.TabStop = false;
            this.gbSelectPath.Text = "指定路径的插件";
            // 
            // utSelectPath
            // 
            appearance2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.utSelectPath.Appearance = appearance2;
            this.utSelectPath.DisplayStyle = ((Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle)(2));
            this.utSelectPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utSelectPath.HideSelection = false;
            this.utSelectPath.Location = new System.Drawing.Point(3, 17);
            this.utSelectPath.Name = "utSelectPath";
            _override2.SortComparer = britezaUltraTreeSortCommon2;
            this.utSelectPath.Override = _override2;
            this.utSelectPath.Scrollable = ((Infragistics.Win.UltraWinTree.Scrollbar)(4));
            this.utSelectPath.Size = new System.Drawing.Size(183, 229);
            this.utSelectPath.TabIndex = 4;
            // 
            // btnUploadStaticPath
            // 
            this.btnUploadStaticPath.Enabled = false;
            this.btnUploadStaticPath.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnUploadStaticPath.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnUploadStaticPath.Location = new System.Drawing.Point(18, 379);
            this.btnUploadStaticPath.Name = "btnUploadStaticPath";
            this.btnUploadStaticPath.Size = new System.Drawing.Size(90, 30);
            this.btnUploadStaticPath.TabIndex = 7;
            this.btnUploadStaticPath.Text = "上传";
            this.btnUploadStaticPath.ToolTipMsg = "";
            this.btnUploadStaticPath.UseVisualStyleBackColor = true;
            this.btnUploadStaticPath.Click += new System.EventHandler(this.btnUploadStaticPath_Click);
            // 
            // btnUploadSelectPath
            // 
            this.btnUploadSelectPath.Enabled = false;
            this.btnUploadSelectPath.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnUploadSelectPath.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnUploadSelectPath.Location = new System.Drawing.Point(290, 379);
            this.btnUploadSelectPath.Name = "btnUploadSelectPath";
            this.btnUploadSelectPath.Size = new System.Drawing.Size(90, 30);
            this.btnUploadSelectPath.TabIndex = 8;
            this.btnUploadSelectPath.Text = "上传";
            this.btnUploadSelectPath.ToolTipMsg = "";
            this.btnUploadSelectPath.UseVisualStyleBackColor = true;
            this.btnUploadSelectPath.Click += new System.EventHandler(this.btnUploadSelectPath_Click);
            // 
            // lbWarning
            // 
            this.lbWarning.AutoSize = true;
            this.lbWarning.ForeColor = System.Drawing.Color.Red;
            this.lbWarning.Location = new System.Drawing.Point(113, 51);
            this.lbWarning.Name = "lbWarning";
            this.lbWarning.Size = new System.Drawing.Size(0, 12);
            this.lbWarning.TabIndex = 9;
            // 
            // tbDesc
            // 
            this.tbDesc.Location = new System.Drawing.Point(105, 66);
            this.tbDesc.Multiline = true;
            this.tbDesc.Name = "tbDesc";
            this.tbDesc.Size = new System.Drawing.Size(371, 55);
            this.tbDesc.TabIndex = 10;
            // 
            // FormAddinPackage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(485, 420);
            this.Controls.Add(this.tbDesc);
            this.Controls.Add(this.lbWarning);
            this.Controls.Add(this.btnUploadSelectPath);
            this.Controls.Add(this.btnUploadStaticPath);
            this.Controls.Add(this.gbSelectPath);
            this.Controls.Add(this.gbStaticPath);
            this.Controls.Add(this.btnCreateVerNo);
            this.Controls.Add(this.tbVersionNo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbLogo);
            this.Name = "FormAddinPackage";
            this.Text = "FormAddinPackage";
            this.Load += new System.EventHandler(this.FormAddinPackage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utStaticPath)).EndInit();
            this.gbStaticPath.ResumeLayout(false);
            this.gbSelectPath.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utSelectPath)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbVersionNo;
        private Briteza.Base.SecDevControl.BritezaButton btnCreateVerNo;
        private Briteza.Base.SecDevControl.BritezaUltraTree utStaticPath;
        private System.Windows.Forms.GroupBox gbStaticPath;
        private System.Windows.Forms.GroupBox gbSelectPath;
        private Briteza.Base.SecDevControl.BritezaUltraTree utSelectPath;
        private Briteza.Base.SecDevControl.BritezaButton btnUploadStaticPath;
        private Briteza.Base.SecDevControl.BritezaButton btnUploadSelectPath;
        private System.Windows.Forms.Label lbWarning;
        private System.Windows.Forms.TextBox tbDesc;
    }
}
