namespace Briteza.Pdm.CommonUI
{
    partial class FormRemark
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
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAllRemark = new System.Windows.Forms.Button();
            this.btnUIRemark = new System.Windows.Forms.Button();
            this.btnPropRemark = new System.Windows.Forms.Button();
            this.btnDocTypeRemark = new System.Windows.Forms.Button();
            this.btnAssembly = new System.Windows.Forms.Button();
            this.btnExtract = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnAllRemark
            // 
            this.btnAllRemark.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAllRemark.Location = new System.Drawing.Point(71, 364);
            this.btnAllRemark.Name = "btnAllRemark";
            this.btnAllRemark.Size = new System.Drawing.Size(169, 62);
            this.btnAllRemark.TabIndex = 0;
            this.btnAllRemark.Text = "全部初始化";
            this.btnAllRemark.UseVisualStyleBackColor = true;
            this.btnAllRemark.Click += new System.EventHandler(this.btnAllRemark_Click);
            // 
            // btnUIRemark
            // 
            this.btnUIRemark.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnUIRemark.Location = new System.Drawing.Point(87, 29);
            this.btnUIRemark.Name = "btnUIRemark";
            this.btnUIRemark.Size = new System.Drawing.Size(142, 40);
            this.btnUIRemark.TabIndex = 1;
            this.btnUIRemark.Text = "对象界面初始化";
            this.btnUIRemark.UseVisualStyleBackColor = true;
            this.btnUIRemark.Click += new System.EventHandler(this.btnUIRemark_Click);
            // 
            // btnPropRemark
            // 
            this.btnPropRemark.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPropRemark.Location = new System.Drawing.Point(87, 93);
            this.btnPropRemark.Name = "btnPropRemark";
            this.btnPropRemark.Size = new System.Drawing.Size(142, 40);
            this.btnPropRemark.TabIndex = 2;
            this.btnPropRemark.Text = "对象属性初始化";
            this.btnPropRemark.UseVisualStyleBackColor = true;
            this.btnPropRemark.Click += new System.EventHandler(this.btnPropRemark_Click);
            // 
            // btnDocTypeRemark
            // 
            this.btnDocTypeRemark.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDocTypeRemark.Location = new System.Drawing.Point(87, 159);
            this.btnDocTypeRemark.Name = "btnDocTypeRemark";
            this.btnDocTypeRemark.Size = new System.Drawing.Size(142, 40);
            this.btnDocTypeRemark.TabIndex = 3;
            this.btnDocTypeRemark.Text = "文档类型初始化";
            this.btnDocTypeRemark.UseVisualStyleBackColor = true;
            this.btnDocTypeRemark.Click += new System.EventHandler(this.btnDocTypeRemark_Click);
            // 
            // btnAssembly
            // 
            this.btnAssembly.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAssembly.Location = new System.Drawing.Point(87, 295);
            this.btnAssembly.Name = "btnAssembly";
            this.btnAssembly.Size = new System.Drawing.Size(141, 43);
            this.btnAssembly.TabIndex = 4;
            this.btnAssembly.Text = "程序集初始化";
            this.btnAssembly.UseVisualStyleBackColor = true;
            this.btnAssembly.Click += new System.EventHandler(this.btnAssembly_Click);
            // 
            // btnExtract
            // 
            this.btnExtract.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExtract.Location = new System.Drawing.Point(88, 225);
            this.btnExtract.Name = "btnExtract";
            this.btnExtract.Size = new System.Drawing.Size(141, 43);
            this.btnExtract.TabIndex = 5;
            this.btnExtract.Text = "提取配置初始化";
            this.btnExtract.UseVisualStyleBackColor = true;
            this.btnExtract.Click += new System.EventHandler(this.btnExtract_Click);
            // 
            // FormRemark
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(312, 473);
            this.Controls.Add(this.btnExtract);
            this.Controls.Add(this.btnAssembly);
            this.Controls.Add(this.btnDocTypeRemark);
            this.Controls.Add(this.btnPropRemark);
            this.Controls.Add(this.btnUIRemark);
            this.Controls.Add(this.btnAllRemark);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRemark";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "初始化配置";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnAllRemark;
        private System.Windows.Forms.Button btnUIRemark;
        private System.Windows.Forms.Button btnPropRemark;
        private System.Windows.Forms.Button btnDocTypeRemark;
        private System.Windows.Forms.Button btnAssembly;
        private System.Windows.Forms.Button btnExtract;
    }
}
