namespace Briteza.Pdm.BusinessModule
{
    partial class FormMultiQueryDoc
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
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.comboBoxDocType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSettingConfig = new System.Windows.Forms.Button();
            this.btnSelectAndQuery = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOpenConfigDir = new System.Windows.Forms.Button();
            this.textBoxExcelPathFile = new System.Windows.Forms.TextBox();
            this.groupBoxResult = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnDownload = new System.Windows.Forms.Button();
            this.ugQueryResult = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            this.btnExcelOutput = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.groupBoxResult.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugQueryResult)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxDocType
            // 
            this.comboBoxDocType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDocType.FormattingEnabled = true;
            this.comboBoxDocType.Location = new System.Drawing.Point(131, 16);
            this.comboBoxDocType.Name = "comboBoxDocType";
            this.comboBoxDocType.Size = new System.Drawing.Size(105, 20);
            this.comboBoxDocType.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "查询对象类型:";
            // 
            // btnSettingConfig
            // 
            this.btnSettingConfig.Location = new System.Drawing.Point(253, 14);
            this.btnSettingConfig.Name = "btnSettingConfig";
            this.btnSettingConfig.Size = new System.Drawing.Size(102, 23);
            this.btnSettingConfig.TabIndex = 2;
            this.btnSettingConfig.Text = "配置Excel映射";
            this.btnSettingConfig.UseVisualStyleBackColor = true;
            this.btnSettingConfig.Click += new System.EventHandler(this.btnSettingConfig_Click);
            // 
            // btnSelectAndQuery
            // 
            this.btnSelectAndQuery.Location = new System.Drawing.Point(12, 48);
            this.btnSelectAndQuery.Name = "btnSelectAndQuery";
            this.btnSelectAndQuery.Size = new System.Drawing.Size(102, 23);
            this.btnSelectAndQuery.TabIndex = 3;
            this.btnSelectAndQuery.Text = "指定文件查询";
            this.btnSelectAndQuery.UseVisualStyleBackColor = true;
            this.btnSelectAndQuery.Click += new System.EventHandler(this.btnSelectAndQuery_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnExcelOutput);
            this.panel1.Controls.Add(this.btnOpenConfigDir);
            this.panel1.Controls.Add(this.textBoxExcelPathFile);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btnSelectAndQuery);
            this.panel1.Controls.Add(this.comboBoxDocType);
            this.panel1.Controls.Add(this.btnSettingConfig);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(749, 88);
            this.panel1.TabIndex = 4;
            // 
            // btnOpenConfigDir
            // 
            this.btnOpenConfigDir.Location = new System.Drawing.Point(374, 14);
            this.btnOpenConfigDir.Name = "btnOpenConfigDir";
            this.btnOpenConfigDir.Size = new System.Drawing.Size(102, 23);
            this.btnOpenConfigDir.TabIndex = 5;
            this.btnOpenConfigDir.Text = "打开配置目录";
            this.btnOpenConfigDir.UseVisualStyleBackColor = true;
            this.btnOpenConfigDir.Click += new System.EventHandler(this.btnOpenConfigDir_Click);
            // 
            // textBoxExcelPathFile
            // 
            this.textBoxExcelPathFile.Location = new System.Drawing.Point(131, 50);
            this.textBoxExcelPathFile.Name = "textBoxExcelPathFile";
            this.textBoxExcelPathFile.ReadOnly = true;
            this.textBoxExcelPathFile.Size = new System.Drawing.Size(528, 21);
            this.textBoxExcelPathFile.TabIndex = 4;
            // 
            // groupBoxResult
            // 
            this.groupBoxResult.Controls.Add(this.ugQueryResult);
            this.groupBoxResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxResult.Location = new System.Drawing.Point(0, 88);
            this.groupBoxResult.Name = "groupBoxResult";
            this.groupBoxResult.Size = new System.Drawing.Size(749, 320);
            this.groupBoxResult.TabIndex = 5;
            this.groupBoxResult.TabStop = false;
            this.groupBoxResult.Text = "查询结果";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnDownload);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 408);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(749, 42);
            this.panel2.TabIndex = 6;
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownload.Location = new System.Drawing.Point(661, 10);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(75, 23);
            this.btnDownload.TabIndex = 0;
            this.btnDownload.Text = "下载";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // ugQueryResult
            // 
            this.ugQueryResult.AllowDrop = true;
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            this.ugQueryResult.DisplayLayout.Appearance = appearance1;
            this.ugQueryResult.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.ugQueryResult.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.ExtendFirstCell;
            this.ugQueryResult.DisplayLayout.GroupByBox.Hidden = true;
            this.ugQueryResult.DisplayLayout.InterBandSpacing = 10;
            this.ugQueryResult.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugQueryResult.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugQueryResult.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.ugQueryResult.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugQueryResult.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.ugQueryResult.DisplayLayout.Override.CardAreaAppearance = appearance2;
            this.ugQueryResult.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.ForeColor = System.Drawing.Color.White;
            appearance3.TextHAlignAsString = "Left";
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.ugQueryResult.DisplayLayout.Override.HeaderAppearance = appearance3;
            this.ugQueryResult.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            this.ugQueryResult.DisplayLayout.Override.RowAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ugQueryResult.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            this.ugQueryResult.DisplayLayout.Override.RowSelectorWidth = 12;
            this.ugQueryResult.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.ugQueryResult.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(169)))), ((int)(((byte)(226)))));
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(235)))), ((int)(((byte)(254)))));
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.ugQueryResult.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.ugQueryResult.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ugQueryResult.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.ugQueryResult.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            this.ugQueryResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugQueryResult.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ugQueryResult.Location = new System.Drawing.Point(3, 17);
            this.ugQueryResult.Margin = new System.Windows.Forms.Padding(6);
            this.ugQueryResult.Name = "ugQueryResult";
            this.ugQueryResult.Size = new System.Drawing.Size(743, 300);
            this.ugQueryResult.TabIndex = 25;
            // 
            // btnExcelOutput
            // 
            this.btnExcelOutput.Location = new System.Drawing.Point(496, 14);
            this.btnExcelOutput.Name = "btnExcelOutput";
            this.btnExcelOutput.Size = new System.Drawing.Size(102, 23);
            this.btnExcelOutput.TabIndex = 6;
            this.btnExcelOutput.Text = "结果导出Excel";
            this.btnExcelOutput.UseVisualStyleBackColor = true;
            this.btnExcelOutput.Click += new System.EventHandler(this.btnExcelOutput_Click);
            // 
            // FormMultiQueryDoc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(749, 450);
            this.Controls.Add(this.groupBoxResult);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimizeBox = false;
            this.Name = "FormMultiQueryDoc";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "批量查询下载（导入Excel）";
            this.Load += new System.EventHandler(this.FormMultiQueryDoc_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBoxResult.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugQueryResult)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxDocType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSettingConfig;
        private System.Windows.Forms.Button btnSelectAndQuery;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox textBoxExcelPathFile;
        private System.Windows.Forms.GroupBox groupBoxResult;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnDownload;
        private Briteza.Base.SecDevControl.BritezaUltraGrid ugQueryResult;
        private System.Windows.Forms.Button btnOpenConfigDir;
        private System.Windows.Forms.Button btnExcelOutput;
    }
}
