namespace Briteza.Pdm.CommonUI
{
    partial class FormFoldersToQcp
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
            Infragistics.Win.UltraWinTree.Override utmangerOverride1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.UltraWinTree.Override utFolderListOverride1 = new Infragistics.Win.UltraWinTree.Override();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.utProductClass = new Infragistics.Win.UltraWinTree.UltraTree();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.utFolderList = new Infragistics.Win.UltraWinTree.UltraTree();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.utProduct = new Infragistics.Win.UltraWinTree.UltraTree();
            this.panel2 = new System.Windows.Forms.Panel();
            this.comBCheckRepeat = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSure = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utProductClass)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utFolderList)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utProduct)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(725, 440);
            this.panel1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.utProductClass);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(232, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(250, 440);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "产品大类";
            // 
            // utProductClass
            // 
            utmangerOverride1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.utProductClass.Override = utmangerOverride1;
            this.utProductClass.Appearance = new Infragistics.Win.Appearance();
            this.utProductClass.Appearance.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.utProductClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utProductClass.HideSelection = false;
            this.utProductClass.Location = new System.Drawing.Point(3, 17);
            this.utProductClass.Name = "utProductClass";
            this.utProductClass.Size = new System.Drawing.Size(244, 420);
            this.utProductClass.TabIndex = 0;
            this.utProductClass.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.utProductClass_AfterSelect);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.utFolderList);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox3.Location = new System.Drawing.Point(0, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(232, 440);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "文件夹列表";
            // 
            // utFolderList
            // 
            utFolderListOverride1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            utFolderListOverride1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.utFolderList.Override = utFolderListOverride1;
            this.utFolderList.Appearance = new Infragistics.Win.Appearance();
            this.utFolderList.Appearance.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.utFolderList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utFolderList.HideSelection = false;
            this.utFolderList.Location = new System.Drawing.Point(3, 17);
            this.utFolderList.Name = "utFolderList";
            this.utFolderList.Size = new System.Drawing.Size(226, 420);
            this.utFolderList.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.utProduct);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.groupBox1.Location = new System.Drawing.Point(482, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(243, 440);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "产品列表";
            // 
            // utProduct
            // 
            this.utProduct.Appearance = new Infragistics.Win.Appearance();
            this.utProduct.Appearance.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.utProduct.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utProduct.Location = new System.Drawing.Point(3, 17);
            this.utProduct.Name = "utProduct";
            this.utProduct.Size = new System.Drawing.Size(237, 420);
            this.utProduct.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.comBCheckRepeat);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnSure);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 440);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(725, 41);
            this.panel2.TabIndex = 1;
            // 
            // comBCheckRepeat
            // 
            this.comBCheckRepeat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comBCheckRepeat.FormattingEnabled = true;
            this.comBCheckRepeat.Location = new System.Drawing.Point(92, 11);
            this.comBCheckRepeat.Name = "comBCheckRepeat";
            this.comBCheckRepeat.Size = new System.Drawing.Size(140, 20);
            this.comBCheckRepeat.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "查重的属性：";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(628, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "关闭(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSure
            // 
            this.btnSure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSure.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSure.Location = new System.Drawing.Point(532, 6);
            this.btnSure.Name = "btnSure";
            this.btnSure.Size = new System.Drawing.Size(90, 30);
            this.btnSure.TabIndex = 0;
            this.btnSure.Text = "确定(&S)";
            this.btnSure.UseVisualStyleBackColor = true;
            this.btnSure.Click += new System.EventHandler(this.btnSure_Click);
            // 
            // FormFoldersToQcp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(725, 481);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFoldersToQcp";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "文件夹导入快速工艺";
            this.Load += new System.EventHandler(this.FormFoldersToQcp_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utProductClass)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utFolderList)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utProduct)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private Infragistics.Win.UltraWinTree.UltraTree utProductClass;
        private System.Windows.Forms.GroupBox groupBox3;
        private Infragistics.Win.UltraWinTree.UltraTree utFolderList;
        private System.Windows.Forms.GroupBox groupBox1;
        private Infragistics.Win.UltraWinTree.UltraTree utProduct;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSure;
        private System.Windows.Forms.ComboBox comBCheckRepeat;
        private System.Windows.Forms.Label label1;
    }
}
