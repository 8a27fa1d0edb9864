namespace Briteza.Pdm.CommonUI
{
    partial class FormDocumentSelect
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
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override override2 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.ultraTreeFolder = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.ultraTextEditorQuery = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraTreeDoc = new Briteza.Base.SecDevControl.BritezaUltraGridTree();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip();
            this.刷新ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.添加ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelBtns = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnEnter = new System.Windows.Forms.Button();
            this.btnUpload = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ultraGridDocSelect = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorQuery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeDoc)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.panelBtns.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridDocSelect)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Size = new System.Drawing.Size(870, 512);
            this.splitContainer1.SplitterDistance = 550;
            this.splitContainer1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.splitContainer2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(550, 512);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "搜索";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(3, 17);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.ultraTreeFolder);
            this.splitContainer2.Panel1.Controls.Add(this.ultraTextEditorQuery);
            this.splitContainer2.Panel2.Controls.Add(this.ultraTreeDoc);
            this.splitContainer2.Panel2.Controls.Add(this.panelBtns);
            this.splitContainer2.Size = new System.Drawing.Size(544, 492);
            this.splitContainer2.SplitterDistance = 180;
            this.splitContainer2.TabIndex = 3;
            // 
            // ultraTreeFolder
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeFolder.Appearance = appearance1;
            this.ultraTreeFolder.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.ultraTreeFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeFolder.HideSelection = false;
            this.ultraTreeFolder.Location = new System.Drawing.Point(0, 21);
            this.ultraTreeFolder.Name = "ultraTreeFolder";
            override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraTreeFolder.Override = override1;
            this.ultraTreeFolder.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
            this.ultraTreeFolder.Size = new System.Drawing.Size(180, 471);
            this.ultraTreeFolder.TabIndex = 0;
            this.ultraTreeFolder.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTreeFolder_AfterSelect);
            // 
            // ultraTextEditorQuery
            // 
            this.ultraTextEditorQuery.AccessibleDescription = "";
            editorButton1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaToolbarButton;
            this.ultraTextEditorQuery.ButtonsRight.Add(editorButton1);
            this.ultraTextEditorQuery.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraTextEditorQuery.Location = new System.Drawing.Point(0, 0);
            this.ultraTextEditorQuery.Name = "ultraTextEditorQuery";
            this.ultraTextEditorQuery.NullText = "搜索文档/文件夹...";
            appearance2.ForeColor = System.Drawing.Color.Gray;
            this.ultraTextEditorQuery.NullTextAppearance = appearance2;
            this.ultraTextEditorQuery.Size = new System.Drawing.Size(180, 21);
            this.ultraTextEditorQuery.TabIndex = 1;
            // 
            // ultraTreeDoc
            // 
            this.ultraTreeDoc.AllowDrop = true;
            appearance3.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeDoc.Appearance = appearance3;
            this.ultraTreeDoc.ColumnSettings.ColumnAutoSizeMode = Infragistics.Win.UltraWinTree.ColumnAutoSizeMode.AllNodesWithDescendants;
            this.ultraTreeDoc.ContextMenuStrip = this.contextMenuStrip1;
            this.ultraTreeDoc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeDoc.FullRowSelect = true;
            this.ultraTreeDoc.HideSelection = false;
            this.ultraTreeDoc.IncludeCollapsedDescendantsOnRangeSelection = Infragistics.Win.DefaultableBoolean.False;
            this.ultraTreeDoc.Location = new System.Drawing.Point(0, 0);
            this.ultraTreeDoc.Name = "ultraTreeDoc";
            override2.CellClickAction = Infragistics.Win.UltraWinTree.CellClickAction.SelectNodeOnly;
            override2.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.ultraTreeDoc.Override = override2;
            this.ultraTreeDoc.SelectionBehavior = Infragistics.Win.UltraWinTree.SelectionBehavior.Rows;
            this.ultraTreeDoc.Size = new System.Drawing.Size(360, 452);
            this.ultraTreeDoc.TabIndex = 2;
            this.ultraTreeDoc.ViewStyle = Infragistics.Win.UltraWinTree.ViewStyle.OutlookExpress;
            this.ultraTreeDoc.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.ultraTreeDoc_InitializeDataNode);
            this.ultraTreeDoc.DragDrop += new System.Windows.Forms.DragEventHandler(this.ultraTreeDoc_DragDrop);
            this.ultraTreeDoc.DragEnter += new System.Windows.Forms.DragEventHandler(this.ultraTreeDoc_DragEnter);
            this.ultraTreeDoc.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraTreeDoc_MouseDoubleClick);
            this.ultraTreeDoc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraTreeDoc_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.刷新ToolStripMenuItem,
            this.添加ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(137, 48);
            // 
            // 刷新ToolStripMenuItem
            // 
            this.刷新ToolStripMenuItem.Name = "刷新ToolStripMenuItem";
            this.刷新ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.刷新ToolStripMenuItem.Text = "刷新";
            this.刷新ToolStripMenuItem.Click += new System.EventHandler(this.刷新ToolStripMenuItem_Click);
            // 
            // 添加ToolStripMenuItem
            // 
            this.添加ToolStripMenuItem.Name = "添加ToolStripMenuItem";
            this.添加ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.添加ToolStripMenuItem.Text = "添加到列表";
            this.添加ToolStripMenuItem.Click += new System.EventHandler(this.添加ToolStripMenuItem_Click);
            // 
            // panelBtns
            // 
            this.panelBtns.Controls.Add(this.btnCancel);
            this.panelBtns.Controls.Add(this.btnEnter);
            this.panelBtns.Controls.Add(this.btnUpload);
            this.panelBtns.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBtns.Location = new System.Drawing.Point(0, 452);
            this.panelBtns.Name = "panelBtns";
            this.panelBtns.Size = new System.Drawing.Size(360, 40);
            this.panelBtns.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(267, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnEnter
            // 
            this.btnEnter.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnEnter.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnEnter.Location = new System.Drawing.Point(140, 6);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new System.Drawing.Size(90, 30);
            this.btnEnter.TabIndex = 1;
            this.btnEnter.Text = "确定(&S)";
            this.btnEnter.UseVisualStyleBackColor = true;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnUpload.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnUpload.Location = new System.Drawing.Point(13, 6);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(90, 30);
            this.btnUpload.TabIndex = 0;
            this.btnUpload.Text = "上传(&U)";
            this.btnUpload.UseVisualStyleBackColor = true;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ultraGridDocSelect);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(316, 512);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "已选择文档";
            // 
            // ultraGridDocSelect
            // 
            this.ultraGridDocSelect.AllowDrop = true;
            appearance4.BackColor = System.Drawing.Color.White;
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            this.ultraGridDocSelect.DisplayLayout.Appearance = appearance4;
            this.ultraGridDocSelect.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.ultraGridDocSelect.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.HideRowSelector;
            this.ultraGridDocSelect.DisplayLayout.GroupByBox.Hidden = true;
            this.ultraGridDocSelect.DisplayLayout.InterBandSpacing = 10;
            this.ultraGridDocSelect.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ultraGridDocSelect.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGridDocSelect.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGridDocSelect.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridDocSelect.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance5.BackColor = System.Drawing.Color.Transparent;
            this.ultraGridDocSelect.DisplayLayout.Override.CardAreaAppearance = appearance5;
            this.ultraGridDocSelect.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.ForeColor = System.Drawing.Color.White;
            appearance6.TextHAlignAsString = "Left";
            appearance6.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.ultraGridDocSelect.DisplayLayout.Override.HeaderAppearance = appearance6;
            this.ultraGridDocSelect.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance7.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            this.ultraGridDocSelect.DisplayLayout.Override.RowAppearance = appearance7;
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance8.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGridDocSelect.DisplayLayout.Override.RowSelectorAppearance = appearance8;
            this.ultraGridDocSelect.DisplayLayout.Override.RowSelectorWidth = 12;
            this.ultraGridDocSelect.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.ultraGridDocSelect.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(169)))), ((int)(((byte)(226)))));
            appearance9.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(235)))), ((int)(((byte)(254)))));
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance9.ForeColor = System.Drawing.Color.Black;
            this.ultraGridDocSelect.DisplayLayout.Override.SelectedRowAppearance = appearance9;
            this.ultraGridDocSelect.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ultraGridDocSelect.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.ultraGridDocSelect.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            this.ultraGridDocSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGridDocSelect.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ultraGridDocSelect.Location = new System.Drawing.Point(3, 17);
            this.ultraGridDocSelect.Margin = new System.Windows.Forms.Padding(6);
            this.ultraGridDocSelect.Name = "ultraGridDocSelect";
            this.ultraGridDocSelect.Size = new System.Drawing.Size(310, 492);
            this.ultraGridDocSelect.TabIndex = 18;
            this.ultraGridDocSelect.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.ultraGridDocSelect_DoubleClickRow);
            this.ultraGridDocSelect.DragDrop += new System.Windows.Forms.DragEventHandler(this.ultraGridDocSelect_DragDrop);
            this.ultraGridDocSelect.DragEnter += new System.Windows.Forms.DragEventHandler(this.ultraGridDocSelect_DragEnter);
            // 
            // FormDocumentSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(870, 512);
            this.Controls.Add(this.splitContainer1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormDocumentSelect";
            this.ShowInTaskbar = false;
            this.Text = "文档选择工具";
            this.Load += new System.EventHandler(this.FormDocumentSelect_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorQuery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeDoc)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panelBtns.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridDocSelect)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private Briteza.Base.SecDevControl.BritezaUltraTree ultraTreeFolder;
        private System.Windows.Forms.Panel panelBtns;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnEnter;
        private System.Windows.Forms.Button btnUpload;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox groupBox2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditorQuery;
        private Briteza.Base.SecDevControl.BritezaUltraGrid ultraGridDocSelect;
        private Briteza.Base.SecDevControl.BritezaUltraGridTree ultraTreeDoc;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 刷新ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 添加ToolStripMenuItem;
    }
}
