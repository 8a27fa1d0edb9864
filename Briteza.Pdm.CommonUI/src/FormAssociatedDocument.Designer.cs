namespace Briteza.Pdm.CommonUI
{
    partial class FormAssociatedDocument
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
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override2 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            this.contextMenuStripFolder = new System.Windows.Forms.ContextMenuStrip();
            this.定位ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.超链接ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripDoc = new System.Windows.Forms.ContextMenuStrip();
            this.出库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.入库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.定位LToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.超链接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打印PToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.添加批注ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.查看批注ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.添加文档AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainerFolder = new System.Windows.Forms.SplitContainer();
            this.ultraTreeFolder = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraTreeFolderDocs = new Briteza.Base.SecDevControl.BritezaUltraGridTree();
            this.ultraTreeDocs = new Infragistics.Win.UltraWinTree.UltraTree();
            this.groupBoxDocView = new System.Windows.Forms.GroupBox();
            this.contextMenuStripFolder.SuspendLayout();
            this.contextMenuStripDoc.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerFolder)).BeginInit();
            this.splitContainerFolder.Panel1.SuspendLayout();
            this.splitContainerFolder.Panel2.SuspendLayout();
            this.splitContainerFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeFolderDocs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeDocs)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStripFolder
            // 
            this.contextMenuStripFolder.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.contextMenuStripFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.定位ToolStripMenuItem,
            this.超链接ToolStripMenuItem1});
            this.contextMenuStripFolder.Name = "contextMenuStripFolder";
            this.contextMenuStripFolder.Size = new System.Drawing.Size(113, 48);
            // 
            // 定位ToolStripMenuItem
            // 
            this.定位ToolStripMenuItem.Name = "定位ToolStripMenuItem";
            this.定位ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.定位ToolStripMenuItem.Text = "定位";
            this.定位ToolStripMenuItem.Click += new System.EventHandler(this.文件夹定位ToolStripMenuItem_Click);
            // 
            // 超链接ToolStripMenuItem1
            // 
            this.超链接ToolStripMenuItem1.Name = "超链接ToolStripMenuItem1";
            this.超链接ToolStripMenuItem1.Size = new System.Drawing.Size(112, 22);
            this.超链接ToolStripMenuItem1.Text = "超链接";
            this.超链接ToolStripMenuItem1.Click += new System.EventHandler(this.文件夹超链接ToolStripMenuItem_Click);
            // 
            // contextMenuStripDoc
            // 
            this.contextMenuStripDoc.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.contextMenuStripDoc.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.出库ToolStripMenuItem,
            this.入库ToolStripMenuItem,
            this.toolStripSeparator1,
            this.定位LToolStripMenuItem,
            this.超链接ToolStripMenuItem,
            this.打印PToolStripMenuItem,
            this.toolStripSeparator2,
            this.添加批注ToolStripMenuItem,
            this.查看批注ToolStripMenuItem,
            this.toolStripSeparator3,
            this.添加文档AToolStripMenuItem});
            this.contextMenuStripDoc.Name = "contextMenuStripDoc";
            this.contextMenuStripDoc.Size = new System.Drawing.Size(141, 198);
            // 
            // 出库ToolStripMenuItem
            // 
            this.出库ToolStripMenuItem.Name = "出库ToolStripMenuItem";
            this.出库ToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.出库ToolStripMenuItem.Text = "出库(&O)";
            this.出库ToolStripMenuItem.Click += new System.EventHandler(this.出库ToolStripMenuItem_Click);
            // 
            // 入库ToolStripMenuItem
            // 
            this.入库ToolStripMenuItem.Name = "入库ToolStripMenuItem";
            this.入库ToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.入库ToolStripMenuItem.Text = "入库(&I)";
            this.入库ToolStripMenuItem.Click += new System.EventHandler(this.入库ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(137, 6);
            // 
            // 定位LToolStripMenuItem
            // 
            this.定位LToolStripMenuItem.Name = "定位LToolStripMenuItem";
            this.定位LToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.定位LToolStripMenuItem.Text = "定位(&L)";
            this.定位LToolStripMenuItem.Click += new System.EventHandler(this.文档定位ToolStripMenuItem_Click);
            // 
            // 超链接ToolStripMenuItem
            // 
            this.超链接ToolStripMenuItem.Name = "超链接ToolStripMenuItem";
            this.超链接ToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.超链接ToolStripMenuItem.Text = "超链接(&H)";
            this.超链接ToolStripMenuItem.Click += new System.EventHandler(this.文档超链接ToolStripMenuItem_Click);
            // 
            // 打印PToolStripMenuItem
            // 
            this.打印PToolStripMenuItem.Name = "打印PToolStripMenuItem";
            this.打印PToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.打印PToolStripMenuItem.Text = "打印(&P)";
            this.打印PToolStripMenuItem.Click += new System.EventHandler(this.打印PToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(137, 6);
            // 
            // 添加批注ToolStripMenuItem
            // 
            this.添加批注ToolStripMenuItem.Name = "添加批注ToolStripMenuItem";
            this.添加批注ToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.添加批注ToolStripMenuItem.Text = "添加批注(&T)";
            this.添加批注ToolStripMenuItem.Click += new System.EventHandler(this.添加批注ToolStripMenuItem_Click);
            // 
            // 查看批注ToolStripMenuItem
            // 
            this.查看批注ToolStripMenuItem.Name = "查看批注ToolStripMenuItem";
            this.查看批注ToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.查看批注ToolStripMenuItem.Text = "查看批注(&V)";
            this.查看批注ToolStripMenuItem.Click += new System.EventHandler(this.查看批注ToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(137, 6);
            // 
            // 添加文档AToolStripMenuItem
            // 
            this.添加文档AToolStripMenuItem.Name = "添加文档AToolStripMenuItem";
            this.添加文档AToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.添加文档AToolStripMenuItem.Text = "添加文档(&A)";
            this.添加文档AToolStripMenuItem.Click += new System.EventHandler(this.添加文档AToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(526, 438);
            this.panel1.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainerFolder);
            this.splitContainer1.Panel1.Controls.Add(this.ultraTreeDocs);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBoxDocView);
            this.splitContainer1.Size = new System.Drawing.Size(526, 438);
            this.splitContainer1.SplitterDistance = 195;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 3;
            // 
            // splitContainerFolder
            // 
            this.splitContainerFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerFolder.Location = new System.Drawing.Point(0, 0);
            this.splitContainerFolder.Name = "splitContainerFolder";
            // 
            // splitContainerFolder.Panel1
            // 
            this.splitContainerFolder.Panel1.Controls.Add(this.ultraTreeFolder);
            // 
            // splitContainerFolder.Panel2
            // 
            this.splitContainerFolder.Panel2.Controls.Add(this.ultraTreeFolderDocs);
            this.splitContainerFolder.Size = new System.Drawing.Size(526, 195);
            this.splitContainerFolder.SplitterDistance = 144;
            this.splitContainerFolder.TabIndex = 1;
            // 
            // ultraTreeFolder
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeFolder.Appearance = appearance1;
            this.ultraTreeFolder.ContextMenuStrip = this.contextMenuStripFolder;
            this.ultraTreeFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeFolder.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ultraTreeFolder.HideSelection = false;
            this.ultraTreeFolder.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ultraTreeFolder.Location = new System.Drawing.Point(0, 0);
            this.ultraTreeFolder.Name = "ultraTreeFolder";
            this.ultraTreeFolder.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.ultraTreeFolder.Override = _override1;
            this.ultraTreeFolder.Size = new System.Drawing.Size(144, 195);
            this.ultraTreeFolder.TabIndex = 1;
            this.ultraTreeFolder.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTreeFolder_AfterSelect);
            this.ultraTreeFolder.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraTreeFolder_MouseDown);
            // 
            // ultraTreeFolderDocs
            // 
            appearance2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeFolderDocs.Appearance = appearance2;
            this.ultraTreeFolderDocs.ContextMenuStrip = this.contextMenuStripDoc;
            this.ultraTreeFolderDocs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeFolderDocs.HideSelection = false;
            this.ultraTreeFolderDocs.Location = new System.Drawing.Point(0, 0);
            this.ultraTreeFolderDocs.Name = "ultraTreeFolderDocs";
            appearance3.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance3.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            _override2.NodeAppearance = appearance3;
            this.ultraTreeFolderDocs.Override = _override2;
            this.ultraTreeFolderDocs.Size = new System.Drawing.Size(378, 195);
            this.ultraTreeFolderDocs.TabIndex = 0;
            this.ultraTreeFolderDocs.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTreeFolderDocs_AfterSelect);
            this.ultraTreeFolderDocs.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.ultraTreeFolderDocs_InitializeDataNode);
            this.ultraTreeFolderDocs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraTreeDoc_MouseDown);
            // 
            // ultraTreeDocs
            // 
            appearance4.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeDocs.Appearance = appearance4;
            this.ultraTreeDocs.ContextMenuStrip = this.contextMenuStripDoc;
            this.ultraTreeDocs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeDocs.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ultraTreeDocs.HideSelection = false;
            this.ultraTreeDocs.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ultraTreeDocs.Location = new System.Drawing.Point(0, 0);
            this.ultraTreeDocs.Name = "ultraTreeDocs";
            this.ultraTreeDocs.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            ultraTreeNode1.Key = "Docs";
            ultraTreeNode1.Text = "关联文档";
            this.ultraTreeDocs.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode1});
            this.ultraTreeDocs.Size = new System.Drawing.Size(526, 195);
            this.ultraTreeDocs.TabIndex = 0;
            this.ultraTreeDocs.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTreeDoc_AfterSelect);
            this.ultraTreeDocs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraTreeDoc_MouseDown);
            // 
            // groupBoxDocView
            // 
            this.groupBoxDocView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxDocView.Location = new System.Drawing.Point(0, 0);
            this.groupBoxDocView.Name = "groupBoxDocView";
            this.groupBoxDocView.Size = new System.Drawing.Size(526, 237);
            this.groupBoxDocView.TabIndex = 0;
            this.groupBoxDocView.TabStop = false;
            this.groupBoxDocView.Text = "文档预览";
            // 
            // FormAssociatedDocument
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 438);
            this.Controls.Add(this.panel1);
            this.Name = "FormAssociatedDocument";
            this.ShowInTaskbar = false;
            this.Text = "关联文档";
            this.Load += new System.EventHandler(this.FormAssociatedDocument_Load);
            this.contextMenuStripFolder.ResumeLayout(false);
            this.contextMenuStripDoc.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainerFolder.Panel1.ResumeLayout(false);
            this.splitContainerFolder.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerFolder)).EndInit();
            this.splitContainerFolder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeFolderDocs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeDocs)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTreeDocs;
        private System.Windows.Forms.GroupBox groupBoxDocView;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDoc;
        private System.Windows.Forms.ToolStripMenuItem 出库ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 入库ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 超链接ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 添加文档AToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainerFolder;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTreeFolder;
        private Briteza.Base.SecDevControl.BritezaUltraGridTree ultraTreeFolderDocs;
        private System.Windows.Forms.ToolStripMenuItem 定位LToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripFolder;
        private System.Windows.Forms.ToolStripMenuItem 定位ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 超链接ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 添加批注ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 查看批注ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem 打印PToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    }
}
