namespace Briteza.Pdm.BusinessModule
{
    partial class FormSelectFile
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
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn1 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("size");
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn2 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("time");
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn3 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("ext");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn4 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("size");
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn5 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("time");
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn6 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("ext");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn7 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("size");
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn8 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("time");
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn9 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("ext");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn10 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("size");
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn11 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("time");
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn12 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("ext");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectFile));
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ulvDocFile = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ulvDrawingFile = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ulv3DFile = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ulvCappFile = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSure = new System.Windows.Forms.Button();
            this.btnOpenDir = new System.Windows.Forms.Button();
            this.ultraTextEditorSearch = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ulvDocFile)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ulvDrawingFile)).BeginInit();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ulv3DFile)).BeginInit();
            this.ultraTabPageControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ulvCappFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorSearch)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ulvDocFile);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 26);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(796, 349);
            // 
            // ulvDocFile
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulvDocFile.Appearance = appearance1;
            this.ulvDocFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulvDocFile.Location = new System.Drawing.Point(0, 0);
            appearance2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulvDocFile.MainColumn.HeaderAppearance = appearance2;
            this.ulvDocFile.MainColumn.Key = "name";
            this.ulvDocFile.MainColumn.Text = "名称";
            this.ulvDocFile.MainColumn.VisiblePositionInDetailsView = 0;
            this.ulvDocFile.Margin = new System.Windows.Forms.Padding(4);
            this.ulvDocFile.Name = "ulvDocFile";
            this.ulvDocFile.Size = new System.Drawing.Size(796, 349);
            ultraListViewSubItemColumn1.Key = "size";
            ultraListViewSubItemColumn1.Text = "大小";
            ultraListViewSubItemColumn1.VisiblePositionInDetailsView = 2;
            ultraListViewSubItemColumn1.Width = 80;
            ultraListViewSubItemColumn2.Key = "time";
            ultraListViewSubItemColumn2.Text = "创建时间";
            ultraListViewSubItemColumn2.VisiblePositionInDetailsView = 3;
            ultraListViewSubItemColumn2.Width = 200;
            ultraListViewSubItemColumn3.Key = "ext";
            ultraListViewSubItemColumn3.Text = "后缀";
            ultraListViewSubItemColumn3.VisiblePositionInDetailsView = 1;
            ultraListViewSubItemColumn3.Width = 60;
            this.ulvDocFile.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn1,
            ultraListViewSubItemColumn2,
            ultraListViewSubItemColumn3});
            this.ulvDocFile.TabIndex = 2;
            this.ulvDocFile.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.ulvDocFile.ViewSettingsDetails.CheckBoxStyle = Infragistics.Win.UltraWinListView.CheckBoxStyle.CheckBox;
            appearance3.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulvDocFile.ViewSettingsDetails.ColumnHeaderAppearance = appearance3;
            this.ulvDocFile.ViewSettingsDetails.FullRowSelect = true;
            this.ulvDocFile.ViewSettingsDetails.ImageSize = new System.Drawing.Size(32, 32);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ulvDrawingFile);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(796, 337);
            // 
            // ulvDrawingFile
            // 
            appearance4.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulvDrawingFile.Appearance = appearance4;
            this.ulvDrawingFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulvDrawingFile.Location = new System.Drawing.Point(0, 0);
            appearance5.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulvDrawingFile.MainColumn.HeaderAppearance = appearance5;
            this.ulvDrawingFile.MainColumn.Key = "name";
            this.ulvDrawingFile.MainColumn.Text = "名称";
            this.ulvDrawingFile.MainColumn.VisiblePositionInDetailsView = 0;
            this.ulvDrawingFile.Margin = new System.Windows.Forms.Padding(4);
            this.ulvDrawingFile.Name = "ulvDrawingFile";
            this.ulvDrawingFile.Size = new System.Drawing.Size(796, 337);
            ultraListViewSubItemColumn4.Key = "size";
            ultraListViewSubItemColumn4.Text = "大小";
            ultraListViewSubItemColumn4.VisiblePositionInDetailsView = 2;
            ultraListViewSubItemColumn4.Width = 80;
            ultraListViewSubItemColumn5.Key = "time";
            ultraListViewSubItemColumn5.Text = "创建时间";
            ultraListViewSubItemColumn5.VisiblePositionInDetailsView = 3;
            ultraListViewSubItemColumn5.Width = 200;
            ultraListViewSubItemColumn6.Key = "ext";
            ultraListViewSubItemColumn6.Text = "后缀";
            ultraListViewSubItemColumn6.VisiblePositionInDetailsView = 1;
            ultraListViewSubItemColumn6.Width = 60;
            this.ulvDrawingFile.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn4,
            ultraListViewSubItemColumn5,
            ultraListViewSubItemColumn6});
            this.ulvDrawingFile.TabIndex = 2;
            this.ulvDrawingFile.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.ulvDrawingFile.ViewSettingsDetails.CheckBoxStyle = Infragistics.Win.UltraWinListView.CheckBoxStyle.CheckBox;
            appearance6.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulvDrawingFile.ViewSettingsDetails.ColumnHeaderAppearance = appearance6;
            this.ulvDrawingFile.ViewSettingsDetails.FullRowSelect = true;
            this.ulvDrawingFile.ViewSettingsDetails.ImageSize = new System.Drawing.Size(32, 32);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.ulv3DFile);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(796, 337);
            // 
            // ulv3DFile
            // 
            appearance7.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulv3DFile.Appearance = appearance7;
            this.ulv3DFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulv3DFile.Location = new System.Drawing.Point(0, 0);
            appearance8.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulv3DFile.MainColumn.HeaderAppearance = appearance8;
            this.ulv3DFile.MainColumn.Key = "name";
            this.ulv3DFile.MainColumn.Text = "名称";
            this.ulv3DFile.MainColumn.VisiblePositionInDetailsView = 0;
            this.ulv3DFile.Margin = new System.Windows.Forms.Padding(4);
            this.ulv3DFile.Name = "ulv3DFile";
            this.ulv3DFile.Size = new System.Drawing.Size(796, 337);
            ultraListViewSubItemColumn7.Key = "size";
            ultraListViewSubItemColumn7.Text = "大小";
            ultraListViewSubItemColumn7.VisiblePositionInDetailsView = 2;
            ultraListViewSubItemColumn7.Width = 80;
            ultraListViewSubItemColumn8.Key = "time";
            ultraListViewSubItemColumn8.Text = "创建时间";
            ultraListViewSubItemColumn8.VisiblePositionInDetailsView = 3;
            ultraListViewSubItemColumn8.Width = 200;
            ultraListViewSubItemColumn9.Key = "ext";
            ultraListViewSubItemColumn9.Text = "后缀";
            ultraListViewSubItemColumn9.VisiblePositionInDetailsView = 1;
            ultraListViewSubItemColumn9.Width = 60;
            this.ulv3DFile.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn7,
            ultraListViewSubItemColumn8,
            ultraListViewSubItemColumn9});
            this.ulv3DFile.TabIndex = 2;
            this.ulv3DFile.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.ulv3DFile.ViewSettingsDetails.CheckBoxStyle = Infragistics.Win.UltraWinListView.CheckBoxStyle.CheckBox;
            appearance9.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulv3DFile.ViewSettingsDetails.ColumnHeaderAppearance = appearance9;
            this.ulv3DFile.ViewSettingsDetails.FullRowSelect = true;
            this.ulv3DFile.ViewSettingsDetails.ImageSize = new System.Drawing.Size(32, 32);
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.ulvCappFile);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(796, 337);
            // 
            // ulvCappFile
            // 
            appearance10.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulvCappFile.Appearance = appearance10;
            this.ulvCappFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulvCappFile.Location = new System.Drawing.Point(0, 0);
            appearance11.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulvCappFile.MainColumn.HeaderAppearance = appearance11;
            this.ulvCappFile.MainColumn.Key = "name";
            this.ulvCappFile.MainColumn.Text = "名称";
            this.ulvCappFile.MainColumn.VisiblePositionInDetailsView = 0;
            this.ulvCappFile.Margin = new System.Windows.Forms.Padding(4);
            this.ulvCappFile.Name = "ulvCappFile";
            this.ulvCappFile.Size = new System.Drawing.Size(796, 337);
            ultraListViewSubItemColumn10.Key = "size";
            ultraListViewSubItemColumn10.Text = "大小";
            ultraListViewSubItemColumn10.VisiblePositionInDetailsView = 2;
            ultraListViewSubItemColumn10.Width = 80;
            ultraListViewSubItemColumn11.Key = "time";
            ultraListViewSubItemColumn11.Text = "创建时间";
            ultraListViewSubItemColumn11.VisiblePositionInDetailsView = 3;
            ultraListViewSubItemColumn11.Width = 200;
            ultraListViewSubItemColumn12.Key = "ext";
            ultraListViewSubItemColumn12.Text = "后缀";
            ultraListViewSubItemColumn12.VisiblePositionInDetailsView = 1;
            ultraListViewSubItemColumn12.Width = 60;
            this.ulvCappFile.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn10,
            ultraListViewSubItemColumn11,
            ultraListViewSubItemColumn12});
            this.ulvCappFile.TabIndex = 2;
            this.ulvCappFile.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.ulvCappFile.ViewSettingsDetails.CheckBoxStyle = Infragistics.Win.UltraWinListView.CheckBoxStyle.CheckBox;
            appearance12.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ulvCappFile.ViewSettingsDetails.ColumnHeaderAppearance = appearance12;
            this.ulvCappFile.ViewSettingsDetails.FullRowSelect = true;
            this.ulvCappFile.ViewSettingsDetails.ImageSize = new System.Drawing.Size(32, 32);
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl4);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 24);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(800, 378);
            this.ultraTabControl1.TabIndex = 2;
            ultraTab1.Key = "PdmDocumentRev";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "普通文档";
            ultraTab2.Key = "PdmDrawingRev";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "图纸文档";
            ultraTab3.Key = "Pdm3DDocumentRev";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "3D文档";
            ultraTab4.Key = "PdmCappDocumentRev";
            ultraTab4.TabPage = this.ultraTabPageControl4;
            ultraTab4.Text = "工艺文档";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4});
            this.ultraTabControl1.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.ultraTabControl1_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(796, 349);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnSure);
            this.panel1.Controls.Add(this.btnOpenDir);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 402);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 48);
            this.panel1.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(667, 6);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 38);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSure
            // 
            this.btnSure.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSure.Location = new System.Drawing.Point(533, 6);
            this.btnSure.Margin = new System.Windows.Forms.Padding(4);
            this.btnSure.Name = "btnSure";
            this.btnSure.Size = new System.Drawing.Size(120, 38);
            this.btnSure.TabIndex = 7;
            this.btnSure.Text = "确定";
            this.btnSure.UseVisualStyleBackColor = true;
            this.btnSure.Click += new System.EventHandler(this.btnSure_Click);
            // 
            // btnOpenDir
            // 
            this.btnOpenDir.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOpenDir.Location = new System.Drawing.Point(13, 6);
            this.btnOpenDir.Margin = new System.Windows.Forms.Padding(4);
            this.btnOpenDir.Name = "btnOpenDir";
            this.btnOpenDir.Size = new System.Drawing.Size(120, 38);
            this.btnOpenDir.TabIndex = 6;
            this.btnOpenDir.Text = "模板文件目录";
            this.btnOpenDir.UseVisualStyleBackColor = true;
            this.btnOpenDir.Click += new System.EventHandler(this.btnOpenDir_Click);
            // 
            // ultraTextEditorSearch
            // 
            this.ultraTextEditorSearch.AccessibleDescription = "";
            appearance13.Image = resources.GetObject("appearance13.Image");
            editorButton1.Appearance = appearance13;
            editorButton1.ButtonStyle = (Infragistics.Win.UIElementButtonStyle)21;
            this.ultraTextEditorSearch.ButtonsRight.Add(editorButton1);
            this.ultraTextEditorSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraTextEditorSearch.Location = new System.Drawing.Point(0, 0);
            this.ultraTextEditorSearch.Margin = new System.Windows.Forms.Padding(4);
            this.ultraTextEditorSearch.Name = "ultraTextEditorSearch";
            this.ultraTextEditorSearch.NullText = "文件查询";
            appearance14.ForeColor = System.Drawing.Color.Gray;
            this.ultraTextEditorSearch.NullTextAppearance = appearance14;
            this.ultraTextEditorSearch.Size = new System.Drawing.Size(800, 24);
            this.ultraTextEditorSearch.TabIndex = 7;
            this.ultraTextEditorSearch.ValueChanged += new System.EventHandler(this.ultraTextEditorSearch_ValueChanged);
            this.ultraTextEditorSearch.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.ultraTextEditorSearch_EditorButtonClick);
            this.ultraTextEditorSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ultraTextEditorSearch_KeyPress);
            // 
            // FormSelectFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.ultraTabControl1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ultraTextEditorSearch);
            this.Name = "FormSelectFile";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormSelectFile";
            this.Load += new System.EventHandler(this.FormSelectFile_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ulvDocFile)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ulvDrawingFile)).EndInit();
            this.ultraTabPageControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ulv3DFile)).EndInit();
            this.ultraTabPageControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ulvCappFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorSearch)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Infragistics.Win.UltraWinListView.UltraListView ulvDocFile;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinListView.UltraListView ulvDrawingFile;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinListView.UltraListView ulv3DFile;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private Infragistics.Win.UltraWinListView.UltraListView ulvCappFile;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSure;
        private System.Windows.Forms.Button btnOpenDir;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditorSearch;
    }
}
