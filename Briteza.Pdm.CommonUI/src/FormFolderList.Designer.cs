namespace Briteza.Pdm.CommonUI
{
    partial class FormFolderList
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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            this.menuStripFolder = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.定位ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.超链接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.添加关联文件夹ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除关联文件夹ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.utFolderList = new Infragistics.Win.UltraWinTree.UltraTree();
            this.gbDocView = new System.Windows.Forms.GroupBox();
            this.menuStripFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utFolderList)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStripFolder
            // 
            this.menuStripFolder.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.menuStripFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.定位ToolStripMenuItem,
            this.超链接ToolStripMenuItem,
            this.toolStripSeparator1,
            this.添加关联文件夹ToolStripMenuItem,
            this.删除关联文件夹ToolStripMenuItem});
            this.menuStripFolder.Name = "menuStripFolder";
            this.menuStripFolder.Size = new System.Drawing.Size(161, 98);
            // 
            // 定位ToolStripMenuItem
            // 
            this.定位ToolStripMenuItem.Name = "定位ToolStripMenuItem";
            this.定位ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.定位ToolStripMenuItem.Text = "定位";
            this.定位ToolStripMenuItem.Click += new System.EventHandler(this.定位ToolStripMenuItem_Click);
            // 
            // 超链接ToolStripMenuItem
            // 
            this.超链接ToolStripMenuItem.Name = "超链接ToolStripMenuItem";
            this.超链接ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.超链接ToolStripMenuItem.Text = "超链接";
            this.超链接ToolStripMenuItem.Click += new System.EventHandler(this.超链接ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(157, 6);
            // 
            // 添加关联文件夹ToolStripMenuItem
            // 
            this.添加关联文件夹ToolStripMenuItem.Name = "添加关联文件夹ToolStripMenuItem";
            this.添加关联文件夹ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.添加关联文件夹ToolStripMenuItem.Text = "添加关联文件夹";
            this.添加关联文件夹ToolStripMenuItem.Click += new System.EventHandler(this.添加文件夹ToolStripMenuItem_Click);
            // 
            // 删除关联文件夹ToolStripMenuItem
            // 
            this.删除关联文件夹ToolStripMenuItem.Name = "删除关联文件夹ToolStripMenuItem";
            this.删除关联文件夹ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.删除关联文件夹ToolStripMenuItem.Text = "删除关联文件夹";
            this.删除关联文件夹ToolStripMenuItem.Click += new System.EventHandler(this.删除文件夹ToolStripMenuItem_Click);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.gbDocView);
            this.splitContainer2.Size = new System.Drawing.Size(503, 442);
            this.splitContainer2.SplitterDistance = 170;
            this.splitContainer2.TabIndex = 2;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.utFolderList);
            this.splitContainer1.Size = new System.Drawing.Size(503, 170);
            this.splitContainer1.SplitterDistance = 181;
            this.splitContainer1.TabIndex = 0;
            // 
            // utFolderList
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.utFolderList.Appearance = appearance1;
            this.utFolderList.ContextMenuStrip = this.menuStripFolder;
            this.utFolderList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utFolderList.HideSelection = false;
            this.utFolderList.Location = new System.Drawing.Point(0, 0);
            this.utFolderList.Name = "utFolderList";
            override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
            this.utFolderList.Override = override1;
            this.utFolderList.Size = new System.Drawing.Size(181, 170);
            this.utFolderList.TabIndex = 0;
            this.utFolderList.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.utFolderList_AfterSelect);
            this.utFolderList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.utFolderList_MouseDown);
            // 
            // gbDocView
            // 
            this.gbDocView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDocView.Location = new System.Drawing.Point(0, 0);
            this.gbDocView.Name = "gbDocView";
            this.gbDocView.Size = new System.Drawing.Size(503, 268);
            this.gbDocView.TabIndex = 2;
            this.gbDocView.TabStop = false;
            this.gbDocView.Text = "文档预览";
            // 
            // FormFolderList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(503, 442);
            this.Controls.Add(this.splitContainer2);
            this.Name = "FormFolderList";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormFolderList_Load);
            this.menuStripFolder.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utFolderList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.UltraWinTree.UltraTree utFolderList;
        private System.Windows.Forms.ContextMenuStrip menuStripFolder;
        private System.Windows.Forms.ToolStripMenuItem 定位ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 超链接ToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox gbDocView;
        private System.Windows.Forms.ToolStripMenuItem 添加关联文件夹ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除关联文件夹ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
