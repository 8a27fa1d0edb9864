namespace Briteza.Pdm.BusinessModule
{
    partial class FormBomTree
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

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnUpgradeBOM = new System.Windows.Forms.Button();
            this.btnSetAsCurVer = new System.Windows.Forms.Button();
            this.btnBOMDelete = new System.Windows.Forms.Button();
            this.btnVerCompare = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.cbBomVersion = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.label1 = new System.Windows.Forms.Label();
            this.panelBom = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbBomVersion)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnUpgradeBOM);
            this.panel1.Controls.Add(this.btnSetAsCurVer);
            this.panel1.Controls.Add(this.btnBOMDelete);
            this.panel1.Controls.Add(this.btnVerCompare);
            this.panel1.Controls.Add(this.btnRefresh);
            this.panel1.Controls.Add(this.cbBomVersion);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(798, 42);
            this.panel1.TabIndex = 0;
            // 
            // btnUpgradeBOM
            // 
            this.btnUpgradeBOM.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnUpgradeBOM.Location = new System.Drawing.Point(697, 4);
            this.btnUpgradeBOM.Name = "btnUpgradeBOM";
            this.btnUpgradeBOM.Size = new System.Drawing.Size(93, 30);
            this.btnUpgradeBOM.TabIndex = 3;
            this.btnUpgradeBOM.Text = "升版本(&U)";
            this.btnUpgradeBOM.UseVisualStyleBackColor = true;
            this.btnUpgradeBOM.Click += new System.EventHandler(this.btnUpgradeBOM_Click);
            // 
            // btnSetAsCurVer
            // 
            this.btnSetAsCurVer.Enabled = false;
            this.btnSetAsCurVer.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSetAsCurVer.Location = new System.Drawing.Point(604, 4);
            this.btnSetAsCurVer.Name = "btnSetAsCurVer";
            this.btnSetAsCurVer.Size = new System.Drawing.Size(93, 30);
            this.btnSetAsCurVer.TabIndex = 5;
            this.btnSetAsCurVer.Text = "置为当前版(&A)";
            this.btnSetAsCurVer.UseVisualStyleBackColor = true;
            this.btnSetAsCurVer.Click += new System.EventHandler(this.btnSetAsCurRev_Click);
            // 
            // btnBOMDelete
            // 
            this.btnBOMDelete.Enabled = false;
            this.btnBOMDelete.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBOMDelete.Location = new System.Drawing.Point(511, 4);
            this.btnBOMDelete.Name = "btnBOMDelete";
            this.btnBOMDelete.Size = new System.Drawing.Size(93, 30);
            this.btnBOMDelete.TabIndex = 4;
            this.btnBOMDelete.Text = "删除(&D)";
            this.btnBOMDelete.UseVisualStyleBackColor = true;
            this.btnBOMDelete.Click += new System.EventHandler(this.btnBOMDelete_Click);
            // 
            // btnVerCompare
            // 
            this.btnVerCompare.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnVerCompare.Location = new System.Drawing.Point(418, 4);
            this.btnVerCompare.Name = "btnVerCompare";
            this.btnVerCompare.Size = new System.Drawing.Size(93, 30);
            this.btnVerCompare.TabIndex = 3;
            this.btnVerCompare.Text = "版本对比(&C)";
            this.btnVerCompare.UseVisualStyleBackColor = true;
            this.btnVerCompare.Click += new System.EventHandler(this.btnVerCompare_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRefresh.Location = new System.Drawing.Point(325, 4);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(93, 30);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "刷新(&R)";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // cbBomVersion
            // 
            this.cbBomVersion.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
            this.cbBomVersion.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cbBomVersion.Location = new System.Drawing.Point(77, 5);
            this.cbBomVersion.Name = "cbBomVersion";
            this.cbBomVersion.Nullable = false;
            this.cbBomVersion.NullText = "无版本信息";
            this.cbBomVersion.Size = new System.Drawing.Size(233, 21);
            this.cbBomVersion.TabIndex = 1;
            this.cbBomVersion.ValueChanged += new System.EventHandler(this.cbBomVersion_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "BOM版本：";
            // 
            // panelBom
            // 
            this.panelBom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBom.Location = new System.Drawing.Point(0, 42);
            this.panelBom.Name = "panelBom";
            this.panelBom.Size = new System.Drawing.Size(798, 312);
            this.panelBom.TabIndex = 1;
            // 
            // FormBomTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(798, 354);
            this.Controls.Add(this.panelBom);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormBomTree";
            this.ShowInTaskbar = false;
            this.Text = "FormPdmBomTree";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbBomVersion)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbBomVersion;
        private System.Windows.Forms.Panel panelBom;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnVerCompare;
        private System.Windows.Forms.Button btnSetAsCurVer;
        private System.Windows.Forms.Button btnBOMDelete;
        private System.Windows.Forms.Button btnUpgradeBOM;
    }
}
