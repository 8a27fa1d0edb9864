namespace Briteza.Pdm.Assistant
{
    partial class FormObjectPropMgrCfg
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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ultraTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.新建ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.buttonMoveUp = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.txtDisname = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtgroup = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtPropName = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.txtData = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.txtMethod = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtAssemblyProp = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbAssemblyclass = new System.Windows.Forms.ComboBox();
            this.cmbAssemblyname = new System.Windows.Forms.ComboBox();
            this.cmbInner3 = new System.Windows.Forms.ComboBox();
            this.cmbInner2 = new System.Windows.Forms.ComboBox();
            this.cmbInner1 = new System.Windows.Forms.ComboBox();
            this.cmbIsEmpty = new System.Windows.Forms.ComboBox();
            this.cmbReadOnly = new System.Windows.Forms.ComboBox();
            this.cmbIsEnable = new System.Windows.Forms.ComboBox();
            this.txtClassName = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txtdescript = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtInnername = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtname = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dataObjectProp = new System.Windows.Forms.DataGridView();
            this.名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.描述 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.内部名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.属性类 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.字段 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.文本框类型 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.文本框内容 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.是否可用 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.是否只读 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.是否可空 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.程序集名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.程序集类名 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.程序集类自定义方法名 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.程序集类自定义方法的参数 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.配置显示字段 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.显示组名 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnSaveToFactorySetting = new System.Windows.Forms.Button();
            this.btnRemark = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataObjectProp)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1.Controls.Add(this.dataObjectProp);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btnSaveToFactorySetting);
            this.splitContainer1.Panel2.Controls.Add(this.btnRemark);
            this.splitContainer1.Panel2.Controls.Add(this.btnCancel);
            this.splitContainer1.Panel2.Controls.Add(this.btnOK);
            this.splitContainer1.Panel2MinSize = 30;
            this.splitContainer1.Size = new System.Drawing.Size(1041, 507);
            this.splitContainer1.SplitterDistance = 463;
            this.splitContainer1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ultraTree);
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(431, 238);
            this.panel2.TabIndex = 3;
            // 
            // ultraTree
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTree.Appearance = appearance1;
            this.ultraTree.ContextMenuStrip = this.contextMenuStrip1;
            this.ultraTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree.Location = new System.Drawing.Point(0, 0);
            this.ultraTree.Name = "ultraTree";
            this.ultraTree.Size = new System.Drawing.Size(431, 238);
            this.ultraTree.TabIndex = 0;
            this.ultraTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree_AfterSelect);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新建ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(101, 26);
            // 
            // 新建ToolStripMenuItem
            // 
            this.新建ToolStripMenuItem.Name = "新建ToolStripMenuItem";
            this.新建ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.新建ToolStripMenuItem.Text = "新建";
            this.新建ToolStripMenuItem.Click += new System.EventHandler(this.新建ToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.buttonMoveDown);
            this.panel1.Controls.Add(this.buttonMoveUp);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Controls.Add(this.btnUpdate);
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.txtDisname);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.txtgroup);
            this.panel1.Controls.Add(this.label15);
            this.panel1.Controls.Add(this.txtPropName);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.cmbType);
            this.panel1.Controls.Add(this.txtData);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.txtMethod);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.txtAssemblyProp);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.cmbAssemblyclass);
            this.panel1.Controls.Add(this.cmbAssemblyname);
            this.panel1.Controls.Add(this.cmbInner3);
            this.panel1.Controls.Add(this.cmbInner2);
            this.panel1.Controls.Add(this.cmbInner1);
            this.panel1.Controls.Add(this.cmbIsEmpty);
            this.panel1.Controls.Add(this.cmbReadOnly);
            this.panel1.Controls.Add(this.cmbIsEnable);
            this.panel1.Controls.Add(this.txtClassName);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.txtdescript);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.txtInnername);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.txtname);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(440, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(598, 238);
            this.panel1.TabIndex = 2;
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMoveDown.Location = new System.Drawing.Point(499, 186);
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new System.Drawing.Size(90, 30);
            this.buttonMoveDown.TabIndex = 153;
            this.buttonMoveDown.Text = "下移(&H)";
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMoveUp.Location = new System.Drawing.Point(499, 141);
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new System.Drawing.Size(90, 30);
            this.buttonMoveUp.TabIndex = 152;
            this.buttonMoveUp.Text = "上移(&G)";
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(499, 96);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(90, 30);
            this.btnDelete.TabIndex = 151;
            this.btnDelete.Text = "删除(&D)";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdate.Location = new System.Drawing.Point(499, 51);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(90, 30);
            this.btnUpdate.TabIndex = 150;
            this.btnUpdate.Text = "修改(&U)";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(499, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 30);
            this.btnAdd.TabIndex = 149;
            this.btnAdd.Text = "添加(&A)";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // txtDisname
            // 
            this.txtDisname.Location = new System.Drawing.Point(74, 211);
            this.txtDisname.Name = "txtDisname";
            this.txtDisname.Size = new System.Drawing.Size(113, 21);
            this.txtDisname.TabIndex = 148;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(9, 215);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 12);
            this.label9.TabIndex = 147;
            this.label9.Text = "显示字段";
            // 
            // txtgroup
            // 
            this.txtgroup.Location = new System.Drawing.Point(74, 187);
            this.txtgroup.Name = "txtgroup";
            this.txtgroup.Size = new System.Drawing.Size(113, 21);
            this.txtgroup.TabIndex = 146;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(9, 191);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 12);
            this.label15.TabIndex = 145;
            this.label15.Text = "显示组名";
            // 
            // txtPropName
            // 
            this.txtPropName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPropName.Location = new System.Drawing.Point(261, 188);
            this.txtPropName.Name = "txtPropName";
            this.txtPropName.Size = new System.Drawing.Size(224, 21);
            this.txtPropName.TabIndex = 144;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(212, 193);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(29, 12);
            this.label11.TabIndex = 143;
            this.label11.Text = "字段";
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new System.Drawing.Point(74, 165);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(113, 20);
            this.cmbType.TabIndex = 142;
            // 
            // txtData
            // 
            this.txtData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtData.Location = new System.Drawing.Point(261, 165);
            this.txtData.Name = "txtData";
            this.txtData.Size = new System.Drawing.Size(224, 21);
            this.txtData.TabIndex = 141;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(194, 169);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 140;
            this.label12.Text = "文本框内容";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(5, 168);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(65, 12);
            this.label13.TabIndex = 139;
            this.label13.Text = "文本框类型";
            // 
            // txtMethod
            // 
            this.txtMethod.Location = new System.Drawing.Point(74, 142);
            this.txtMethod.Name = "txtMethod";
            this.txtMethod.Size = new System.Drawing.Size(113, 21);
            this.txtMethod.TabIndex = 138;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(200, 147);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(53, 12);
            this.label16.TabIndex = 137;
            this.label16.Text = "方法参数";
            // 
            // txtAssemblyProp
            // 
            this.txtAssemblyProp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAssemblyProp.Location = new System.Drawing.Point(261, 142);
            this.txtAssemblyProp.Name = "txtAssemblyProp";
            this.txtAssemblyProp.Size = new System.Drawing.Size(224, 21);
            this.txtAssemblyProp.TabIndex = 136;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(4, 147);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 135;
            this.label8.Text = "程序集方法";
            // 
            // cmbAssemblyclass
            // 
            this.cmbAssemblyclass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAssemblyclass.FormattingEnabled = true;
            this.cmbAssemblyclass.Location = new System.Drawing.Point(74, 120);
            this.cmbAssemblyclass.Name = "cmbAssemblyclass";
            this.cmbAssemblyclass.Size = new System.Drawing.Size(411, 20);
            this.cmbAssemblyclass.TabIndex = 134;
            // 
            // cmbAssemblyname
            // 
            this.cmbAssemblyname.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAssemblyname.FormattingEnabled = true;
            this.cmbAssemblyname.Location = new System.Drawing.Point(74, 98);
            this.cmbAssemblyname.Name = "cmbAssemblyname";
            this.cmbAssemblyname.Size = new System.Drawing.Size(411, 20);
            this.cmbAssemblyname.TabIndex = 133;
            this.cmbAssemblyname.SelectedIndexChanged += new System.EventHandler(this.cmbAssemblyname_SelectedIndexChanged);
            // 
            // cmbInner3
            // 
            this.cmbInner3.FormattingEnabled = true;
            this.cmbInner3.Items.AddRange(new object[] {
            "",
            "default"});
            this.cmbInner3.Location = new System.Drawing.Point(203, 75);
            this.cmbInner3.Name = "cmbInner3";
            this.cmbInner3.Size = new System.Drawing.Size(58, 20);
            this.cmbInner3.TabIndex = 132;
            this.cmbInner3.SelectedIndexChanged += new System.EventHandler(this.cmbInner3_SelectedIndexChanged);
            this.cmbInner3.TextChanged += new System.EventHandler(this.cmbInner3_TextChanged);
            // 
            // cmbInner2
            // 
            this.cmbInner2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInner2.FormattingEnabled = true;
            this.cmbInner2.Items.AddRange(new object[] {
            "",
            "folder",
            "doc",
            "part",
            "ProductClassification",
            "Product",
            "Drawing",
            "3DDocument",
            "CappDocument"});
            this.cmbInner2.Location = new System.Drawing.Point(139, 75);
            this.cmbInner2.Name = "cmbInner2";
            this.cmbInner2.Size = new System.Drawing.Size(58, 20);
            this.cmbInner2.TabIndex = 131;
            this.cmbInner2.SelectedIndexChanged += new System.EventHandler(this.cmbInner2_SelectedIndexChanged);
            // 
            // cmbInner1
            // 
            this.cmbInner1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInner1.FormattingEnabled = true;
            this.cmbInner1.Items.AddRange(new object[] {
            "",
            "Pdm",
            "Mes",
            "Drs"});
            this.cmbInner1.Location = new System.Drawing.Point(74, 75);
            this.cmbInner1.Name = "cmbInner1";
            this.cmbInner1.Size = new System.Drawing.Size(58, 20);
            this.cmbInner1.TabIndex = 130;
            this.cmbInner1.SelectedIndexChanged += new System.EventHandler(this.cmbInner1_SelectedIndexChanged);
            // 
            // cmbIsEmpty
            // 
            this.cmbIsEmpty.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbIsEmpty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIsEmpty.FormattingEnabled = true;
            this.cmbIsEmpty.Items.AddRange(new object[] {
            "是",
            "否"});
            this.cmbIsEmpty.Location = new System.Drawing.Point(261, 52);
            this.cmbIsEmpty.Name = "cmbIsEmpty";
            this.cmbIsEmpty.Size = new System.Drawing.Size(224, 20);
            this.cmbIsEmpty.TabIndex = 129;
            // 
            // cmbReadOnly
            // 
            this.cmbReadOnly.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbReadOnly.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReadOnly.FormattingEnabled = true;
            this.cmbReadOnly.Items.AddRange(new object[] {
            "是",
            "否"});
            this.cmbReadOnly.Location = new System.Drawing.Point(261, 29);
            this.cmbReadOnly.Name = "cmbReadOnly";
            this.cmbReadOnly.Size = new System.Drawing.Size(224, 20);
            this.cmbReadOnly.TabIndex = 128;
            // 
            // cmbIsEnable
            // 
            this.cmbIsEnable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbIsEnable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIsEnable.FormattingEnabled = true;
            this.cmbIsEnable.Items.AddRange(new object[] {
            "是",
            "否"});
            this.cmbIsEnable.Location = new System.Drawing.Point(261, 6);
            this.cmbIsEnable.Name = "cmbIsEnable";
            this.cmbIsEnable.Size = new System.Drawing.Size(224, 20);
            this.cmbIsEnable.TabIndex = 127;
            // 
            // txtClassName
            // 
            this.txtClassName.Location = new System.Drawing.Point(74, 52);
            this.txtClassName.Name = "txtClassName";
            this.txtClassName.Size = new System.Drawing.Size(113, 21);
            this.txtClassName.TabIndex = 126;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(16, 56);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(41, 12);
            this.label10.TabIndex = 125;
            this.label10.Text = "属性类";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(4, 124);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 12);
            this.label14.TabIndex = 124;
            this.label14.Text = "程序集类名";
            // 
            // txtdescript
            // 
            this.txtdescript.Location = new System.Drawing.Point(74, 29);
            this.txtdescript.Name = "txtdescript";
            this.txtdescript.Size = new System.Drawing.Size(113, 21);
            this.txtdescript.TabIndex = 123;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(21, 33);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(29, 12);
            this.label7.TabIndex = 122;
            this.label7.Text = "描述";
            // 
            // txtInnername
            // 
            this.txtInnername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInnername.Location = new System.Drawing.Point(270, 75);
            this.txtInnername.Name = "txtInnername";
            this.txtInnername.ReadOnly = true;
            this.txtInnername.Size = new System.Drawing.Size(215, 21);
            this.txtInnername.TabIndex = 121;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 79);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 120;
            this.label6.Text = "内部名称";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(201, 10);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 119;
            this.label5.Text = "是否可用";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(200, 33);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 118;
            this.label4.Text = "是否只读";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 117;
            this.label3.Text = "程序集名称";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(200, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 116;
            this.label2.Text = "是否可空";
            // 
            // txtname
            // 
            this.txtname.Location = new System.Drawing.Point(74, 6);
            this.txtname.Name = "txtname";
            this.txtname.Size = new System.Drawing.Size(113, 21);
            this.txtname.TabIndex = 115;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 114;
            this.label1.Text = "名称";
            // 
            // dataObjectProp
            // 
            this.dataObjectProp.AllowUserToAddRows = false;
            this.dataObjectProp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataObjectProp.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataObjectProp.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataObjectProp.BackgroundColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.dataObjectProp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataObjectProp.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataObjectProp.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataObjectProp.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.名称,
            this.描述,
            this.内部名称,
            this.属性类,
            this.字段,
            this.文本框类型,
            this.文本框内容,
            this.是否可用,
            this.是否只读,
            this.是否可空,
            this.程序集名称,
            this.程序集类名,
            this.程序集类自定义方法名,
            this.程序集类自定义方法的参数,
            this.配置显示字段,
            this.显示组名});
            this.dataObjectProp.ContextMenuStrip = this.contextMenuStrip1;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataObjectProp.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataObjectProp.GridColor = System.Drawing.SystemColors.Control;
            this.dataObjectProp.Location = new System.Drawing.Point(3, 247);
            this.dataObjectProp.Name = "dataObjectProp";
            this.dataObjectProp.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataObjectProp.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataObjectProp.RowHeadersVisible = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.dataObjectProp.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataObjectProp.RowTemplate.Height = 23;
            this.dataObjectProp.Size = new System.Drawing.Size(1035, 213);
            this.dataObjectProp.TabIndex = 1;
            this.dataObjectProp.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataObjectProp_CellClick);
            // 
            // 名称
            // 
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.White;
            this.名称.DefaultCellStyle = dataGridViewCellStyle5;
            this.名称.HeaderText = "名称";
            this.名称.Name = "名称";
            this.名称.ReadOnly = true;
            this.名称.Width = 51;
            // 
            // 描述
            // 
            this.描述.HeaderText = "描述";
            this.描述.Name = "描述";
            this.描述.ReadOnly = true;
            this.描述.Width = 51;
            // 
            // 内部名称
            // 
            this.内部名称.HeaderText = "内部名称";
            this.内部名称.Name = "内部名称";
            this.内部名称.ReadOnly = true;
            this.内部名称.Width = 61;
            // 
            // 属性类
            // 
            this.属性类.HeaderText = "属性类";
            this.属性类.Name = "属性类";
            this.属性类.ReadOnly = true;
            this.属性类.Width = 61;
            // 
            // 字段
            // 
            this.字段.HeaderText = "字段";
            this.字段.Name = "字段";
            this.字段.ReadOnly = true;
            this.字段.Width = 51;
            // 
            // 文本框类型
            // 
            this.文本框类型.HeaderText = "文本框类型";
            this.文本框类型.Name = "文本框类型";
            this.文本框类型.ReadOnly = true;
            this.文本框类型.Width = 72;
            // 
            // 文本框内容
            // 
            this.文本框内容.HeaderText = "文本框内容";
            this.文本框内容.Name = "文本框内容";
            this.文本框内容.ReadOnly = true;
            this.文本框内容.Width = 72;
            // 
            // 是否可用
            // 
            this.是否可用.HeaderText = "是否可用";
            this.是否可用.Name = "是否可用";
            this.是否可用.ReadOnly = true;
            this.是否可用.Width = 61;
            // 
            // 是否只读
            // 
            this.是否只读.HeaderText = "是否只读";
            this.是否只读.Name = "是否只读";
            this.是否只读.ReadOnly = true;
            this.是否只读.Width = 61;
            // 
            // 是否可空
            // 
            this.是否可空.HeaderText = "是否可空";
            this.是否可空.Name = "是否可空";
            this.是否可空.ReadOnly = true;
            this.是否可空.Width = 61;
            // 
            // 程序集名称
            // 
            this.程序集名称.HeaderText = "程序集名称";
            this.程序集名称.Name = "程序集名称";
            this.程序集名称.ReadOnly = true;
            this.程序集名称.Width = 72;
            // 
            // 程序集类名
            // 
            this.程序集类名.HeaderText = "程序集类名";
            this.程序集类名.Name = "程序集类名";
            this.程序集类名.ReadOnly = true;
            this.程序集类名.Width = 72;
            // 
            // 程序集类自定义方法名
            // 
            this.程序集类自定义方法名.HeaderText = "程序集类自定义方法名";
            this.程序集类自定义方法名.Name = "程序集类自定义方法名";
            this.程序集类自定义方法名.ReadOnly = true;
            this.程序集类自定义方法名.Width = 94;
            // 
            // 程序集类自定义方法的参数
            // 
            this.程序集类自定义方法的参数.HeaderText = "程序集类自定义方法的参数";
            this.程序集类自定义方法的参数.Name = "程序集类自定义方法的参数";
            this.程序集类自定义方法的参数.ReadOnly = true;
            this.程序集类自定义方法的参数.Width = 105;
            // 
            // 配置显示字段
            // 
            this.配置显示字段.HeaderText = "配置显示字段";
            this.配置显示字段.Name = "配置显示字段";
            this.配置显示字段.ReadOnly = true;
            this.配置显示字段.Width = 72;
            // 
            // 显示组名
            // 
            this.显示组名.HeaderText = "显示组名";
            this.显示组名.Name = "显示组名";
            this.显示组名.ReadOnly = true;
            this.显示组名.Width = 61;
            // 
            // btnSaveToFactorySetting
            // 
            this.btnSaveToFactorySetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveToFactorySetting.Location = new System.Drawing.Point(215, 5);
            this.btnSaveToFactorySetting.Name = "btnSaveToFactorySetting";
            this.btnSaveToFactorySetting.Size = new System.Drawing.Size(90, 30);
            this.btnSaveToFactorySetting.TabIndex = 3;
            this.btnSaveToFactorySetting.Text = "保存到初始化";
            this.btnSaveToFactorySetting.UseVisualStyleBackColor = true;
            this.btnSaveToFactorySetting.Click += new System.EventHandler(this.btnSaveToFactorySetting_Click);
            // 
            // btnRemark
            // 
            this.btnRemark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemark.Location = new System.Drawing.Point(119, 5);
            this.btnRemark.Name = "btnRemark";
            this.btnRemark.Size = new System.Drawing.Size(90, 30);
            this.btnRemark.TabIndex = 3;
            this.btnRemark.Text = "初始化(&R)";
            this.btnRemark.UseVisualStyleBackColor = true;
            this.btnRemark.Click += new System.EventHandler(this.btnRemark_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(938, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "关闭(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(835, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 30);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&S)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FormObjectPropMgrCfg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1041, 507);
            this.Controls.Add(this.splitContainer1);
            this.Name = "FormObjectPropMgrCfg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "对象属性配置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMaintainPackageDB_FormClosing);
            this.Load += new System.EventHandler(this.FormPropMgrCfg_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataObjectProp)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 新建ToolStripMenuItem;
        private System.Windows.Forms.DataGridView dataObjectProp;
        private System.Windows.Forms.DataGridViewTextBoxColumn 名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 描述;
        private System.Windows.Forms.DataGridViewTextBoxColumn 内部名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 属性类;
        private System.Windows.Forms.DataGridViewTextBoxColumn 字段;
        private System.Windows.Forms.DataGridViewTextBoxColumn 文本框类型;
        private System.Windows.Forms.DataGridViewTextBoxColumn 文本框内容;
        private System.Windows.Forms.DataGridViewTextBoxColumn 是否可用;
        private System.Windows.Forms.DataGridViewTextBoxColumn 是否只读;
        private System.Windows.Forms.DataGridViewTextBoxColumn 是否可空;
        private System.Windows.Forms.DataGridViewTextBoxColumn 程序集名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 程序集类名;
        private System.Windows.Forms.DataGridViewTextBoxColumn 程序集类自定义方法名;
        private System.Windows.Forms.DataGridViewTextBoxColumn 程序集类自定义方法的参数;
        private System.Windows.Forms.DataGridViewTextBoxColumn 配置显示字段;
        private System.Windows.Forms.DataGridViewTextBoxColumn 显示组名;
        private System.Windows.Forms.Button btnRemark;
        private System.Windows.Forms.Panel panel2;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cmbAssemblyclass;
        private System.Windows.Forms.ComboBox cmbAssemblyname;
        private System.Windows.Forms.ComboBox cmbInner3;
        private System.Windows.Forms.ComboBox cmbInner2;
        private System.Windows.Forms.ComboBox cmbInner1;
        private System.Windows.Forms.ComboBox cmbIsEmpty;
        private System.Windows.Forms.ComboBox cmbReadOnly;
        private System.Windows.Forms.ComboBox cmbIsEnable;
        private System.Windows.Forms.TextBox txtClassName;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtdescript;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtInnername;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtname;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtMethod;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtAssemblyProp;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cmbType;
        private System.Windows.Forms.TextBox txtData;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtgroup;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtPropName;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtDisname;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button buttonMoveUp;
        private System.Windows.Forms.Button buttonMoveDown;
        private System.Windows.Forms.Button btnSaveToFactorySetting;
    }
}
