namespace Briteza.Pdm.Assistant
{
    partial class FormFolderBatchCreate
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.combCheckRepeat = new System.Windows.Forms.ComboBox();
            this.rbBoth = new System.Windows.Forms.RadioButton();
            this.rbExcel = new System.Windows.Forms.RadioButton();
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.combLevel = new System.Windows.Forms.ComboBox();
            this.cbMultiLevel = new System.Windows.Forms.CheckBox();
            this.dgvMatchRule = new System.Windows.Forms.DataGridView();
            this.colCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colExcel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFolder = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.btnSure = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.tbFolder = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSelect = new System.Windows.Forms.Button();
            this.tbExcel = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.utFolderTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.panelMain.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMatchRule)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utFolderTree)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panel1);
            this.panelMain.Controls.Add(this.label4);
            this.panelMain.Controls.Add(this.combLevel);
            this.panelMain.Controls.Add(this.cbMultiLevel);
            this.panelMain.Controls.Add(this.dgvMatchRule);
            this.panelMain.Controls.Add(this.btnSure);
            this.panelMain.Controls.Add(this.label3);
            this.panelMain.Controls.Add(this.tbFolder);
            this.panelMain.Controls.Add(this.label2);
            this.panelMain.Controls.Add(this.btnSelect);
            this.panelMain.Controls.Add(this.tbExcel);
            this.panelMain.Controls.Add(this.label1);
            this.panelMain.Controls.Add(this.groupBox1);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(549, 527);
            this.panelMain.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.combCheckRepeat);
            this.panel1.Controls.Add(this.rbBoth);
            this.panel1.Controls.Add(this.rbExcel);
            this.panel1.Controls.Add(this.rbNone);
            this.panel1.Location = new System.Drawing.Point(193, 377);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(330, 112);
            this.panel1.TabIndex = 15;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 92);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 16;
            this.label5.Text = "查重的列：";
            // 
            // combCheckRepeat
            // 
            this.combCheckRepeat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combCheckRepeat.FormattingEnabled = true;
            this.combCheckRepeat.Location = new System.Drawing.Point(70, 89);
            this.combCheckRepeat.Name = "combCheckRepeat";
            this.combCheckRepeat.Size = new System.Drawing.Size(121, 20);
            this.combCheckRepeat.TabIndex = 15;
            this.combCheckRepeat.Visible = false;
            // 
            // rbBoth
            // 
            this.rbBoth.Location = new System.Drawing.Point(6, 46);
            this.rbBoth.Name = "rbBoth";
            this.rbBoth.Size = new System.Drawing.Size(317, 36);
            this.rbBoth.TabIndex = 2;
            this.rbBoth.Text = "excel与文件同时查重，当选择的查重列内容重复或者选择的文件夹子文件包含此内容时，不会创建多个";
            this.rbBoth.UseVisualStyleBackColor = true;
            // 
            // rbExcel
            // 
            this.rbExcel.AutoSize = true;
            this.rbExcel.Location = new System.Drawing.Point(6, 29);
            this.rbExcel.Name = "rbExcel";
            this.rbExcel.Size = new System.Drawing.Size(317, 16);
            this.rbExcel.TabIndex = 1;
            this.rbExcel.Text = "excel表查重，当选择的查重列内容重复时，只创建一个";
            this.rbExcel.UseVisualStyleBackColor = true;
            // 
            // rbNone
            // 
            this.rbNone.AutoSize = true;
            this.rbNone.Checked = true;
            this.rbNone.Location = new System.Drawing.Point(6, 3);
            this.rbNone.Name = "rbNone";
            this.rbNone.Size = new System.Drawing.Size(59, 16);
            this.rbNone.TabIndex = 0;
            this.rbNone.TabStop = true;
            this.rbNone.Text = "不查重";
            this.rbNone.UseVisualStyleBackColor = true;
            this.rbNone.CheckedChanged += new System.EventHandler(this.rbNone_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(191, 354);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 14;
            this.label4.Text = "5.查重策略";
            // 
            // combLevel
            // 
            this.combLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combLevel.FormattingEnabled = true;
            this.combLevel.Location = new System.Drawing.Point(193, 321);
            this.combLevel.Name = "combLevel";
            this.combLevel.Size = new System.Drawing.Size(121, 20);
            this.combLevel.TabIndex = 13;
            this.combLevel.Visible = false;
            this.combLevel.SelectedIndexChanged += new System.EventHandler(this.combLevel_SelectedIndexChanged);
            // 
            // cbMultiLevel
            // 
            this.cbMultiLevel.AutoSize = true;
            this.cbMultiLevel.Enabled = false;
            this.cbMultiLevel.Location = new System.Drawing.Point(193, 299);
            this.cbMultiLevel.Name = "cbMultiLevel";
            this.cbMultiLevel.Size = new System.Drawing.Size(180, 16);
            this.cbMultiLevel.TabIndex = 11;
            this.cbMultiLevel.Text = "4.创建层级文件夹(暂不支持)";
            this.cbMultiLevel.UseVisualStyleBackColor = true;
            this.cbMultiLevel.CheckedChanged += new System.EventHandler(this.cbMultiLevel_CheckedChanged);
            // 
            // dgvMatchRule
            // 
            this.dgvMatchRule.AllowUserToAddRows = false;
            this.dgvMatchRule.AllowUserToDeleteRows = false;
            this.dgvMatchRule.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMatchRule.BackgroundColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.dgvMatchRule.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvMatchRule.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCheck,
            this.colExcel,
            this.colFolder});
            this.dgvMatchRule.GridColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.dgvMatchRule.Location = new System.Drawing.Point(193, 129);
            this.dgvMatchRule.Name = "dgvMatchRule";
            this.dgvMatchRule.RowTemplate.Height = 23;
            this.dgvMatchRule.Size = new System.Drawing.Size(330, 155);
            this.dgvMatchRule.TabIndex = 10;
            // 
            // colCheck
            // 
            this.colCheck.HeaderText = "是否映射";
            this.colCheck.Name = "colCheck";
            // 
            // colExcel
            // 
            this.colExcel.HeaderText = "excel表列";
            this.colExcel.Name = "colExcel";
            // 
            // colFolder
            // 
            this.colFolder.HeaderText = "文件夹属性";
            this.colFolder.Name = "colFolder";
            // 
            // btnSure
            // 
            this.btnSure.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSure.Location = new System.Drawing.Point(193, 492);
            this.btnSure.Name = "btnSure";
            this.btnSure.Size = new System.Drawing.Size(90, 30);
            this.btnSure.TabIndex = 8;
            this.btnSure.Text = "确定(&S)";
            this.btnSure.UseVisualStyleBackColor = true;
            this.btnSure.Click += new System.EventHandler(this.btnSure_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(191, 114);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(185, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "3.设置表列与文件夹属性匹配规则";
            // 
            // tbFolder
            // 
            this.tbFolder.Location = new System.Drawing.Point(193, 80);
            this.tbFolder.Name = "tbFolder";
            this.tbFolder.ReadOnly = true;
            this.tbFolder.Size = new System.Drawing.Size(100, 21);
            this.tbFolder.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(191, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "2.选择文件夹";
            // 
            // btnSelect
            // 
            this.btnSelect.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSelect.Location = new System.Drawing.Point(448, 31);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(90, 30);
            this.btnSelect.TabIndex = 4;
            this.btnSelect.Text = "选择(&F)";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // tbExcel
            // 
            this.tbExcel.Location = new System.Drawing.Point(193, 32);
            this.tbExcel.Name = "tbExcel";
            this.tbExcel.ReadOnly = true;
            this.tbExcel.Size = new System.Drawing.Size(249, 21);
            this.tbExcel.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(191, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "1.选择Excel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.utFolderTree);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(171, 527);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择文件夹";
            // 
            // utFolderTree
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.utFolderTree.Appearance = appearance1;
            this.utFolderTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utFolderTree.HideSelection = false;
            this.utFolderTree.Location = new System.Drawing.Point(3, 17);
            this.utFolderTree.Name = "utFolderTree";
            _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.utFolderTree.Override = _override1;
            this.utFolderTree.Size = new System.Drawing.Size(165, 507);
            this.utFolderTree.TabIndex = 0;
            this.utFolderTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.utFolderTree_AfterSelect);
            // 
            // FormFolderBatchCreate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(549, 527);
            this.Controls.Add(this.panelMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFolderBatchCreate";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "文件夹批量创建";
            this.Load += new System.EventHandler(this.FormFolderBatchCreate_Load);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMatchRule)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utFolderTree)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.DataGridView dgvMatchRule;
        private System.Windows.Forms.Button btnSure;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbFolder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.TextBox tbExcel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private Infragistics.Win.UltraWinTree.UltraTree utFolderTree;
        private System.Windows.Forms.CheckBox cbMultiLevel;
        private System.Windows.Forms.ComboBox combLevel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox combCheckRepeat;
        private System.Windows.Forms.RadioButton rbBoth;
        private System.Windows.Forms.RadioButton rbExcel;
        private System.Windows.Forms.RadioButton rbNone;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExcel;
        private System.Windows.Forms.DataGridViewComboBoxColumn colFolder;
        private System.Windows.Forms.Label label5;
    }
}
