namespace Briteza.Pdm.Assistant
{
    partial class FormObjectUIMgrCfg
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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.buttonMoveUp = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.cmbAssemblyclass = new System.Windows.Forms.ComboBox();
            this.cmbAssemblyname = new System.Windows.Forms.ComboBox();
            this.cmbInner2 = new System.Windows.Forms.ComboBox();
            this.cmbInner = new System.Windows.Forms.ComboBox();
            this.cmbIsEnable = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textInnername = new System.Windows.Forms.TextBox();
            this.textdescript = new System.Windows.Forms.TextBox();
            this.textname = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ultraTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.新建ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataObjectUI = new System.Windows.Forms.DataGridView();
            this.名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.描述 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.内部名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.程序集名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.程序集类名 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.是否可用 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnRemark = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataObjectUI)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1.Controls.Add(this.ultraTree);
            this.splitContainer1.Panel1.Controls.Add(this.dataObjectUI);
            this.splitContainer1.Panel2.Controls.Add(this.btnRemark);
            this.splitContainer1.Panel2.Controls.Add(this.btnCancel);
            this.splitContainer1.Panel2.Controls.Add(this.btnOK);
            this.splitContainer1.Panel2MinSize = 30;
            this.splitContainer1.Size = new System.Drawing.Size(888, 434);
            this.splitContainer1.SplitterDistance = 388;
            this.splitContainer1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.buttonMoveDown);
            this.panel1.Controls.Add(this.buttonMoveUp);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Controls.Add(this.btnUpdate);
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.cmbAssemblyclass);
            this.panel1.Controls.Add(this.cmbAssemblyname);
            this.panel1.Controls.Add(this.cmbInner2);
            this.panel1.Controls.Add(this.cmbInner);
            this.panel1.Controls.Add(this.cmbIsEnable);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.textInnername);
            this.panel1.Controls.Add(this.textdescript);
            this.panel1.Controls.Add(this.textname);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(417, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(468, 206);
            this.panel1.TabIndex = 3;
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMoveDown.Location = new System.Drawing.Point(372, 171);
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new System.Drawing.Size(90, 30);
            this.buttonMoveDown.TabIndex = 71;
            this.buttonMoveDown.Text = "下移(&H)";
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMoveUp.Location = new System.Drawing.Point(372, 130);
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new System.Drawing.Size(90, 30);
            this.buttonMoveUp.TabIndex = 70;
            this.buttonMoveUp.Text = "上移(&G)";
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(372, 89);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(90, 30);
            this.btnDelete.TabIndex = 69;
            this.btnDelete.Text = "删除(&D)";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdate.Location = new System.Drawing.Point(372, 48);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(90, 30);
            this.btnUpdate.TabIndex = 68;
            this.btnUpdate.Text = "修改(&U)";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(372, 7);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 30);
            this.btnAdd.TabIndex = 67;
            this.btnAdd.Text = "添加(&A)";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // cmbAssemblyclass
            // 
            this.cmbAssemblyclass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAssemblyclass.FormattingEnabled = true;
            this.cmbAssemblyclass.Location = new System.Drawing.Point(88, 150);
            this.cmbAssemblyclass.Name = "cmbAssemblyclass";
            this.cmbAssemblyclass.Size = new System.Drawing.Size(265, 20);
            this.cmbAssemblyclass.TabIndex = 66;
            // 
            // cmbAssemblyname
            // 
            this.cmbAssemblyname.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAssemblyname.FormattingEnabled = true;
            this.cmbAssemblyname.Location = new System.Drawing.Point(88, 122);
            this.cmbAssemblyname.Name = "cmbAssemblyname";
            this.cmbAssemblyname.Size = new System.Drawing.Size(265, 20);
            this.cmbAssemblyname.TabIndex = 65;
            this.cmbAssemblyname.SelectedIndexChanged += new System.EventHandler(this.cmbAssemblyname_SelectedIndexChanged);
            // 
            // cmbInner2
            // 
            this.cmbInner2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbInner2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInner2.FormattingEnabled = true;
            this.cmbInner2.Items.AddRange(new object[] {
            "",
            "ObjProp_Default",
            "ObjProp_文档",
            "ObjProp_文件夹",
            "ObjProp_零件",
            "Area_DocTree",
            "Area_BOM",
            "Area_DocList"});
            this.cmbInner2.Location = new System.Drawing.Point(139, 65);
            this.cmbInner2.Name = "cmbInner2";
            this.cmbInner2.Size = new System.Drawing.Size(214, 20);
            this.cmbInner2.TabIndex = 64;
            this.cmbInner2.SelectedIndexChanged += new System.EventHandler(this.cmbInner1_SelectedIndexChanged);
            // 
            // cmbInner
            // 
            this.cmbInner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInner.FormattingEnabled = true;
            this.cmbInner.Items.AddRange(new object[] {
            "",
            "Pdm",
            "Mes",
            "Drs"});
            this.cmbInner.Location = new System.Drawing.Point(88, 65);
            this.cmbInner.Name = "cmbInner";
            this.cmbInner.Size = new System.Drawing.Size(45, 20);
            this.cmbInner.TabIndex = 63;
            this.cmbInner.SelectedIndexChanged += new System.EventHandler(this.cmbInner_SelectedIndexChanged);
            // 
            // cmbIsEnable
            // 
            this.cmbIsEnable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbIsEnable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIsEnable.FormattingEnabled = true;
            this.cmbIsEnable.Items.AddRange(new object[] {
            "是",
            "否"});
            this.cmbIsEnable.Location = new System.Drawing.Point(88, 178);
            this.cmbIsEnable.Name = "cmbIsEnable";
            this.cmbIsEnable.Size = new System.Drawing.Size(265, 20);
            this.cmbIsEnable.TabIndex = 62;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 183);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 61;
            this.label3.Text = "是否可用";
            // 
            // textInnername
            // 
            this.textInnername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textInnername.Location = new System.Drawing.Point(88, 93);
            this.textInnername.Name = "textInnername";
            this.textInnername.ReadOnly = true;
            this.textInnername.Size = new System.Drawing.Size(265, 21);
            this.textInnername.TabIndex = 60;
            // 
            // textdescript
            // 
            this.textdescript.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textdescript.Location = new System.Drawing.Point(88, 36);
            this.textdescript.Name = "textdescript";
            this.textdescript.Size = new System.Drawing.Size(265, 21);
            this.textdescript.TabIndex = 59;
            // 
            // textname
            // 
            this.textname.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textname.Location = new System.Drawing.Point(88, 7);
            this.textname.Name = "textname";
            this.textname.Size = new System.Drawing.Size(265, 21);
            this.textname.TabIndex = 58;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(19, 66);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 57;
            this.label6.Text = "内部名称";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 156);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 56;
            this.label5.Text = "程序集类名";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 124);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 55;
            this.label4.Text = "程序集名称";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(31, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 54;
            this.label2.Text = "描述";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(31, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 53;
            this.label1.Text = "名称";
            // 
            // ultraTree
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTree.Appearance = appearance1;
            this.ultraTree.ContextMenuStrip = this.contextMenuStrip1;
            this.ultraTree.Location = new System.Drawing.Point(5, 4);
            this.ultraTree.Name = "ultraTree";
            this.ultraTree.Size = new System.Drawing.Size(406, 207);
            this.ultraTree.TabIndex = 2;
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
            // dataObjectUI
            // 
            this.dataObjectUI.AllowUserToAddRows = false;
            this.dataObjectUI.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataObjectUI.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataObjectUI.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataObjectUI.BackgroundColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.dataObjectUI.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataObjectUI.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataObjectUI.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.名称,
            this.描述,
            this.内部名称,
            this.程序集名称,
            this.程序集类名,
            this.是否可用});
            this.dataObjectUI.ContextMenuStrip = this.contextMenuStrip1;
            this.dataObjectUI.GridColor = System.Drawing.SystemColors.Control;
            this.dataObjectUI.Location = new System.Drawing.Point(5, 216);
            this.dataObjectUI.Name = "dataObjectUI";
            this.dataObjectUI.ReadOnly = true;
            this.dataObjectUI.RowHeadersVisible = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.dataObjectUI.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataObjectUI.RowTemplate.Height = 23;
            this.dataObjectUI.Size = new System.Drawing.Size(881, 170);
            this.dataObjectUI.TabIndex = 1;
            this.dataObjectUI.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataObjectUI_CellClick);
            // 
            // 名称
            // 
            this.名称.HeaderText = "名称";
            this.名称.Name = "名称";
            this.名称.ReadOnly = true;
            this.名称.Width = 54;
            // 
            // 描述
            // 
            this.描述.HeaderText = "描述";
            this.描述.Name = "描述";
            this.描述.ReadOnly = true;
            this.描述.Width = 54;
            // 
            // 内部名称
            // 
            this.内部名称.HeaderText = "内部名称";
            this.内部名称.Name = "内部名称";
            this.内部名称.ReadOnly = true;
            this.内部名称.Width = 78;
            // 
            // 程序集名称
            // 
            this.程序集名称.HeaderText = "程序集名称";
            this.程序集名称.Name = "程序集名称";
            this.程序集名称.ReadOnly = true;
            this.程序集名称.Width = 90;
            // 
            // 程序集类名
            // 
            this.程序集类名.HeaderText = "程序集类名";
            this.程序集类名.Name = "程序集类名";
            this.程序集类名.ReadOnly = true;
            this.程序集类名.Width = 90;
            // 
            // 是否可用
            // 
            this.是否可用.HeaderText = "是否可用";
            this.是否可用.Name = "是否可用";
            this.是否可用.ReadOnly = true;
            this.是否可用.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.是否可用.Width = 78;
            // 
            // btnRemark
            // 
            this.btnRemark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemark.Location = new System.Drawing.Point(19, 7);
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
            this.btnCancel.Location = new System.Drawing.Point(789, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(693, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 30);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&S)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FormObjectUIMgrCfg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(888, 434);
            this.Controls.Add(this.splitContainer1);
            this.Name = "FormObjectUIMgrCfg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "对象界面配置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormObjectUIMgrCfg_FormClosing);
            this.Load += new System.EventHandler(this.FormObjectUIMgrCfg_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataObjectUI)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 新建ToolStripMenuItem;
        private System.Windows.Forms.DataGridView dataObjectUI;
        private System.Windows.Forms.DataGridViewTextBoxColumn 名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 描述;
        private System.Windows.Forms.DataGridViewTextBoxColumn 内部名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 程序集名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 程序集类名;
        private System.Windows.Forms.DataGridViewTextBoxColumn 是否可用;
        private System.Windows.Forms.Button btnRemark;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cmbAssemblyclass;
        private System.Windows.Forms.ComboBox cmbAssemblyname;
        private System.Windows.Forms.ComboBox cmbInner2;
        private System.Windows.Forms.ComboBox cmbInner;
        private System.Windows.Forms.ComboBox cmbIsEnable;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textInnername;
        private System.Windows.Forms.TextBox textdescript;
        private System.Windows.Forms.TextBox textname;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button buttonMoveDown;
        private System.Windows.Forms.Button buttonMoveUp;
    }
}
