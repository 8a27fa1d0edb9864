namespace Briteza.Pdm.Assistant
{
    partial class FormFilleTypeCfg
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
            System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle nameCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle typeCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle extensionCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridFileType = new System.Windows.Forms.DataGridView();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonDataGridSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.lbTips = new System.Windows.Forms.Label();
            this.btnInit = new System.Windows.Forms.Button();
            this.btnSveInit = new System.Windows.Forms.Button();
            this.ColumnFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnFileType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnFileExtension = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnIsSupportSignature = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColIsSupportWrite = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColIsSupportExtract = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridFileType)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridFileType
            // 
            this.dataGridFileType.AllowUserToAddRows = false;
            this.dataGridFileType.AllowUserToDeleteRows = false;
            this.dataGridFileType.AllowUserToResizeRows = false;
            this.dataGridFileType.BackgroundColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.dataGridFileType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
            headerCellStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridFileType.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dataGridFileType.ColumnHeadersHeight = 24;
            this.dataGridFileType.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridFileType.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnFileName,
            this.ColumnFileType,
            this.ColumnFileExtension,
            this.ColumnIsSupportSignature,
            this.ColIsSupportWrite,
            this.ColIsSupportExtract});
            this.dataGridFileType.Location = new System.Drawing.Point(12, 12);
            this.dataGridFileType.MultiSelect = false;
            this.dataGridFileType.Name = "dataGridFileType";
            this.dataGridFileType.RowHeadersVisible = false;
            this.dataGridFileType.RowTemplate.Height = 23;
            this.dataGridFileType.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridFileType.Size = new System.Drawing.Size(646, 339);
            this.dataGridFileType.TabIndex = 20;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonDelete.Location = new System.Drawing.Point(664, 116);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(90, 30);
            this.buttonDelete.TabIndex = 21;
            this.buttonDelete.Text = "删除(&D)";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDataGridDelete_Click);
            // 
            // buttonDataGridSave
            // 
            this.buttonDataGridSave.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonDataGridSave.Location = new System.Drawing.Point(544, 479);
            this.buttonDataGridSave.Name = "buttonDataGridSave";
            this.buttonDataGridSave.Size = new System.Drawing.Size(90, 30);
            this.buttonDataGridSave.TabIndex = 22;
            this.buttonDataGridSave.Text = "保存(&S)";
            this.buttonDataGridSave.UseVisualStyleBackColor = true;
            this.buttonDataGridSave.Click += new System.EventHandler(this.buttonDataGridSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonCancel.Location = new System.Drawing.Point(654, 479);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 30);
            this.buttonCancel.TabIndex = 23;
            this.buttonCancel.Text = "关闭(&C)";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonAdd.Location = new System.Drawing.Point(664, 67);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(90, 30);
            this.buttonAdd.TabIndex = 24;
            this.buttonAdd.Text = "添加(&A)";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // lbTips
            // 
            this.lbTips.AutoSize = true;
            this.lbTips.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbTips.Location = new System.Drawing.Point(10, 364);
            this.lbTips.Name = "lbTips";
            this.lbTips.Size = new System.Drawing.Size(0, 14);
            this.lbTips.TabIndex = 26;
            // 
            // btnInit
            // 
            this.btnInit.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnInit.Location = new System.Drawing.Point(2, 479);
            this.btnInit.Name = "btnInit";
            this.btnInit.Size = new System.Drawing.Size(90, 30);
            this.btnInit.TabIndex = 27;
            this.btnInit.Text = "初始化";
            this.btnInit.UseVisualStyleBackColor = true;
            this.btnInit.Click += new System.EventHandler(this.btnInit_Click);
            // 
            // btnSveInit
            // 
            this.btnSveInit.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSveInit.Location = new System.Drawing.Point(107, 479);
            this.btnSveInit.Name = "btnSveInit";
            this.btnSveInit.Size = new System.Drawing.Size(90, 30);
            this.btnSveInit.TabIndex = 28;
            this.btnSveInit.Text = "保存到初始化";
            this.btnSveInit.UseVisualStyleBackColor = true;
            this.btnSveInit.Click += new System.EventHandler(this.btnSveInit_Click);
            // 
            // ColumnFileName
            // 
            nameCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColumnFileName.DefaultCellStyle = nameCellStyle;
            this.ColumnFileName.HeaderText = "名称";
            this.ColumnFileName.Name = "ColumnFileName";
            // 
            // ColumnFileType
            // 
            typeCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColumnFileType.DefaultCellStyle = typeCellStyle;
            this.ColumnFileType.HeaderText = "类型";
            this.ColumnFileType.Name = "ColumnFileType";
            this.ColumnFileType.Width = 180;
            // 
            // ColumnFileExtension
            // 
            extensionCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColumnFileExtension.DefaultCellStyle = extensionCellStyle;
            this.ColumnFileExtension.HeaderText = "文件后缀";
            this.ColumnFileExtension.Name = "ColumnFileExtension";
            this.ColumnFileExtension.Width = 150;
            // 
            // ColumnIsSupportSignature
            // 
            this.ColumnIsSupportSignature.HeaderText = "启用签名";
            this.ColumnIsSupportSignature.Name = "ColumnIsSupportSignature";
            this.ColumnIsSupportSignature.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnIsSupportSignature.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColumnIsSupportSignature.Width = 70;
            // 
            // ColIsSupportWrite
            // 
            this.ColIsSupportWrite.HeaderText = "启用反写";
            this.ColIsSupportWrite.Name = "ColIsSupportWrite";
            this.ColIsSupportWrite.Width = 70;
            // 
            // ColIsSupportExtract
            // 
            this.ColIsSupportExtract.HeaderText = "启用提取";
            this.ColIsSupportExtract.Name = "ColIsSupportExtract";
            this.ColIsSupportExtract.Width = 70;
            // 
            // FormFilleTypeCfg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(757, 514);
            this.Controls.Add(this.btnSveInit);
            this.Controls.Add(this.btnInit);
            this.Controls.Add(this.lbTips);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDataGridSave);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.dataGridFileType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFilleTypeCfg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "文件类型配置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFilleTypeCfg_FormClosing);
            this.Load += new System.EventHandler(this.FormFilleTypeCfg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridFileType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView dataGridFileType;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonDataGridSave;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Label lbTips;
        private System.Windows.Forms.Button btnInit;
        private System.Windows.Forms.Button btnSveInit;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFileType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFileExtension;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnIsSupportSignature;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColIsSupportWrite;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColIsSupportExtract;
    }
}
