namespace Briteza.Pdm.BusinessModule
{
    partial class FormRightManagement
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
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn1 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("SubItemColumn 0");
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn2 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("SubItemColumn 1");
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBoxParicipate = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnSelect = new System.Windows.Forms.Button();
            this.ultraTextEditorQuery = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraTreeAllRoleUser = new Infragistics.Win.UltraWinTree.UltraTree();
            this.panelLeftRight = new System.Windows.Forms.Panel();
            this.buttonAddRoleOrPerson = new System.Windows.Forms.Button();
            this.buttonDelRolePerson = new System.Windows.Forms.Button();
            this.panelParticipateRoleUser = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ultraListViewRoleInObjMgr = new Infragistics.Win.UltraWinListView.UltraListView();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxNotParticipate = new System.Windows.Forms.GroupBox();
            this.buttonAntiSelect = new System.Windows.Forms.Button();
            this.dataGridViewNonObjMgrFunction = new System.Windows.Forms.DataGridView();
            this.ColumnSelectSecurity = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnFunctionName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnClassType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.groupBoxParicipate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorQuery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeAllRoleUser)).BeginInit();
            this.panelLeftRight.SuspendLayout();
            this.panelParticipateRoleUser.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewRoleInObjMgr)).BeginInit();
            this.groupBoxNotParticipate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNonObjMgrFunction)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxParicipate
            // 
            this.groupBoxParicipate.Controls.Add(this.splitContainer1);
            this.groupBoxParicipate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxParicipate.Location = new System.Drawing.Point(0, 0);
            this.groupBoxParicipate.Name = "groupBoxParicipate";
            this.groupBoxParicipate.Size = new System.Drawing.Size(748, 291);
            this.groupBoxParicipate.TabIndex = 1;
            this.groupBoxParicipate.TabStop = false;
            this.groupBoxParicipate.Text = "参与人员选择";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 17);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel2.Controls.Add(this.panelParticipateRoleUser);
            this.splitContainer1.Size = new System.Drawing.Size(742, 271);
            this.splitContainer1.SplitterDistance = 390;
            this.splitContainer1.TabIndex = 6;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.panel2);
            this.groupBox2.Controls.Add(this.ultraTreeAllRoleUser);
            this.groupBox2.Controls.Add(this.panelLeftRight);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(390, 271);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "所有角色人员";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.Controls.Add(this.btnSelect);
            this.panel2.Controls.Add(this.ultraTextEditorQuery);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(3, 17);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(321, 23);
            this.panel2.TabIndex = 3;
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelect.AutoSize = true;
            this.btnSelect.BackColor = System.Drawing.Color.Transparent;
            this.btnSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSelect.Location = new System.Drawing.Point(244, 1);
            this.btnSelect.Margin = new System.Windows.Forms.Padding(0);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(76, 21);
            this.btnSelect.TabIndex = 4;
            this.btnSelect.Text = "下一个";
            this.btnSelect.UseVisualStyleBackColor = false;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // ultraTextEditorQuery
            // 
            this.ultraTextEditorQuery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTextEditorQuery.Location = new System.Drawing.Point(0, 0);
            this.ultraTextEditorQuery.Name = "ultraTextEditorQuery";
            this.ultraTextEditorQuery.NullText = "搜索人员";
            appearance1.ForeColor = System.Drawing.Color.DimGray;
            this.ultraTextEditorQuery.NullTextAppearance = appearance1;
            this.ultraTextEditorQuery.Size = new System.Drawing.Size(321, 21);
            this.ultraTextEditorQuery.TabIndex = 3;
            this.ultraTextEditorQuery.ValueChanged += new System.EventHandler(this.ultraTextEditorQuery_ValueChanged);
            // 
            // ultraTreeAllRoleUser
            // 
            this.ultraTreeAllRoleUser.ColumnSettings.AutoFitColumns = Infragistics.Win.UltraWinTree.AutoFitColumns.ResizeAllColumns;
            this.ultraTreeAllRoleUser.ColumnSettings.ColumnAutoSizeMode = Infragistics.Win.UltraWinTree.ColumnAutoSizeMode.AllNodesWithDescendants;
            this.ultraTreeAllRoleUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeAllRoleUser.FullRowSelect = true;
            this.ultraTreeAllRoleUser.HideSelection = false;
            this.ultraTreeAllRoleUser.Location = new System.Drawing.Point(3, 17);
            this.ultraTreeAllRoleUser.Name = "ultraTreeAllRoleUser";
            this.ultraTreeAllRoleUser.Size = new System.Drawing.Size(321, 251);
            this.ultraTreeAllRoleUser.TabIndex = 1;
            this.ultraTreeAllRoleUser.ViewStyle = Infragistics.Win.UltraWinTree.ViewStyle.OutlookExpress;
            this.ultraTreeAllRoleUser.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.ultraTree_InitializeDataNode);
            // 
            // panelLeftRight
            // 
            this.panelLeftRight.Controls.Add(this.buttonAddRoleOrPerson);
            this.panelLeftRight.Controls.Add(this.buttonDelRolePerson);
            this.panelLeftRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelLeftRight.Location = new System.Drawing.Point(324, 17);
            this.panelLeftRight.Name = "panelLeftRight";
            this.panelLeftRight.Size = new System.Drawing.Size(63, 251);
            this.panelLeftRight.TabIndex = 2;
            // 
            // buttonAddRoleOrPerson
            // 
            this.buttonAddRoleOrPerson.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddRoleOrPerson.Location = new System.Drawing.Point(1, 72);
            this.buttonAddRoleOrPerson.Name = "buttonAddRoleOrPerson";
            this.buttonAddRoleOrPerson.Size = new System.Drawing.Size(60, 26);
            this.buttonAddRoleOrPerson.TabIndex = 1;
            this.buttonAddRoleOrPerson.Text = ">";
            this.buttonAddRoleOrPerson.UseVisualStyleBackColor = true;
            this.buttonAddRoleOrPerson.Click += new System.EventHandler(this.buttonAddRoleOrPerson_Click);
            // 
            // buttonDelRolePerson
            // 
            this.buttonDelRolePerson.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDelRolePerson.Location = new System.Drawing.Point(1, 136);
            this.buttonDelRolePerson.Name = "buttonDelRolePerson";
            this.buttonDelRolePerson.Size = new System.Drawing.Size(60, 27);
            this.buttonDelRolePerson.TabIndex = 3;
            this.buttonDelRolePerson.Text = "<";
            this.buttonDelRolePerson.UseVisualStyleBackColor = true;
            this.buttonDelRolePerson.Click += new System.EventHandler(this.buttonDelRolePerson_Click);
            // 
            // panelParticipateRoleUser
            // 
            this.panelParticipateRoleUser.Controls.Add(this.groupBox1);
            this.panelParticipateRoleUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelParticipateRoleUser.Location = new System.Drawing.Point(0, 0);
            this.panelParticipateRoleUser.Name = "panelParticipateRoleUser";
            this.panelParticipateRoleUser.Size = new System.Drawing.Size(348, 271);
            this.panelParticipateRoleUser.TabIndex = 5;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ultraListViewRoleInObjMgr);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(348, 271);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "参与人员列表";
            // 
            // ultraListViewRoleInObjMgr
            // 
            this.ultraListViewRoleInObjMgr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraListViewRoleInObjMgr.Location = new System.Drawing.Point(3, 17);
            this.ultraListViewRoleInObjMgr.MainColumn.Text = "角色";
            this.ultraListViewRoleInObjMgr.MainColumn.Width = 200;
            this.ultraListViewRoleInObjMgr.Name = "ultraListViewRoleInObjMgr";
            this.ultraListViewRoleInObjMgr.Size = new System.Drawing.Size(342, 251);
            ultraListViewSubItemColumn1.Key = "SubItemColumn 0";
            ultraListViewSubItemColumn1.Text = "人员";
            ultraListViewSubItemColumn2.Key = "SubItemColumn 1";
            ultraListViewSubItemColumn2.Text = "有效期";
            this.ultraListViewRoleInObjMgr.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn1,
            ultraListViewSubItemColumn2});
            this.ultraListViewRoleInObjMgr.TabIndex = 1;
            this.ultraListViewRoleInObjMgr.Text = "ultraListView1";
            this.ultraListViewRoleInObjMgr.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.ultraListViewRoleInObjMgr.ViewSettingsDetails.FullRowSelect = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonOK.Location = new System.Drawing.Point(549, 4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 30);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "保存(&S)";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonCancel.Location = new System.Drawing.Point(645, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 30);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "关闭(&C)";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupBoxNotParticipate
            // 
            this.groupBoxNotParticipate.Controls.Add(this.buttonAntiSelect);
            this.groupBoxNotParticipate.Controls.Add(this.dataGridViewNonObjMgrFunction);
            this.groupBoxNotParticipate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxNotParticipate.Location = new System.Drawing.Point(0, 0);
            this.groupBoxNotParticipate.Name = "groupBoxNotParticipate";
            this.groupBoxNotParticipate.Size = new System.Drawing.Size(748, 199);
            this.groupBoxNotParticipate.TabIndex = 4;
            this.groupBoxNotParticipate.TabStop = false;
            this.groupBoxNotParticipate.Text = "非参与人员设置";
            // 
            // buttonAntiSelect
            // 
            this.buttonAntiSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonAntiSelect.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonAntiSelect.Location = new System.Drawing.Point(6, 164);
            this.buttonAntiSelect.Name = "buttonAntiSelect";
            this.buttonAntiSelect.Size = new System.Drawing.Size(90, 30);
            this.buttonAntiSelect.TabIndex = 2;
            this.buttonAntiSelect.Text = "反选(&A)";
            this.buttonAntiSelect.UseVisualStyleBackColor = true;
            this.buttonAntiSelect.Click += new System.EventHandler(this.buttonAntiSelect_Click);
            // 
            // dataGridViewNonObjMgrFunction
            // 
            this.dataGridViewNonObjMgrFunction.AllowUserToAddRows = false;
            this.dataGridViewNonObjMgrFunction.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.dataGridViewNonObjMgrFunction.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewNonObjMgrFunction.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewNonObjMgrFunction.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewNonObjMgrFunction.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnSelectSecurity,
            this.ColumnFunctionName,
            this.ColumnClassType});
            this.dataGridViewNonObjMgrFunction.Location = new System.Drawing.Point(5, 20);
            this.dataGridViewNonObjMgrFunction.MultiSelect = false;
            this.dataGridViewNonObjMgrFunction.Name = "dataGridViewNonObjMgrFunction";
            this.dataGridViewNonObjMgrFunction.RowHeadersVisible = false;
            this.dataGridViewNonObjMgrFunction.RowHeadersWidth = 51;
            this.dataGridViewNonObjMgrFunction.RowTemplate.Height = 23;
            this.dataGridViewNonObjMgrFunction.Size = new System.Drawing.Size(731, 139);
            this.dataGridViewNonObjMgrFunction.TabIndex = 1;
            // 
            // ColumnSelectSecurity
            // 
            this.ColumnSelectSecurity.HeaderText = "权限";
            this.ColumnSelectSecurity.MinimumWidth = 6;
            this.ColumnSelectSecurity.Name = "ColumnSelectSecurity";
            this.ColumnSelectSecurity.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnSelectSecurity.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColumnSelectSecurity.Width = 125;
            // 
            // ColumnFunctionName
            // 
            this.ColumnFunctionName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnFunctionName.HeaderText = "功能名";
            this.ColumnFunctionName.MinimumWidth = 6;
            this.ColumnFunctionName.Name = "ColumnFunctionName";
            this.ColumnFunctionName.ReadOnly = true;
            // 
            // ColumnClassType
            // 
            this.ColumnClassType.HeaderText = "对象类型";
            this.ColumnClassType.MinimumWidth = 6;
            this.ColumnClassType.Name = "ColumnClassType";
            this.ColumnClassType.ReadOnly = true;
            this.ColumnClassType.Width = 200;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.HeaderText = "功能名";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 159);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(748, 40);
            this.panel1.TabIndex = 3;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.groupBoxParicipate);
            this.splitContainer2.Panel2.Controls.Add(this.panel1);
            this.splitContainer2.Panel2.Controls.Add(this.groupBoxNotParticipate);
            this.splitContainer2.Size = new System.Drawing.Size(748, 494);
            this.splitContainer2.SplitterDistance = 291;
            this.splitContainer2.TabIndex = 5;
            // 
            // FormRightManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(748, 494);
            this.Controls.Add(this.splitContainer2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormRightManagement";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "权限管理";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormRightManagement_FormClosed);
            this.Load += new System.EventHandler(this.FormRightManagement_Load);
            this.groupBoxParicipate.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorQuery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeAllRoleUser)).EndInit();
            this.panelLeftRight.ResumeLayout(false);
            this.panelParticipateRoleUser.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewRoleInObjMgr)).EndInit();
            this.groupBoxNotParticipate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNonObjMgrFunction)).EndInit();
            this.panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBoxParicipate;
        private System.Windows.Forms.Button buttonDelRolePerson;
        private System.Windows.Forms.Button buttonAddRoleOrPerson;
        private System.Windows.Forms.Panel panelParticipateRoleUser;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.GroupBox groupBoxNotParticipate;
        private System.Windows.Forms.Button buttonAntiSelect;
        private System.Windows.Forms.DataGridView dataGridViewNonObjMgrFunction;
        private Infragistics.Win.UltraWinListView.UltraListView ultraListViewRoleInObjMgr;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupBox2;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTreeAllRoleUser;
        private System.Windows.Forms.Panel panelLeftRight;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditorQuery;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnSelectSecurity;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFunctionName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnClassType;
    }
}
