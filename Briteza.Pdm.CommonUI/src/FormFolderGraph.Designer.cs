namespace Briteza.Pdm.CommonUI
{
    partial class FormFolderGraph
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            this.menuStripFolder = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.定位ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.超链接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.添加关联文件夹ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除关联文件夹ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.utFolderGraph = new Infragistics.Win.UltraWinTree.UltraTree();
            this.gbDocView = new System.Windows.Forms.GroupBox();
            this.menuStripFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utFolderGraph)).BeginInit();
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
            this.添加关联文件夹ToolStripMenuItem.Click += new System.EventHandler(this.添加关联文件夹ToolStripMenuItem_Click);
            // 
            // 删除关联文件夹ToolStripMenuItem
            // 
            this.删除关联文件夹ToolStripMenuItem.Name = "删除关联文件夹ToolStripMenuItem";
            this.删除关联文件夹ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.删除关联文件夹ToolStripMenuItem.Text = "删除关联文件夹";
            this.删除关联文件夹ToolStripMenuItem.Click += new System.EventHandler(this.删除关联文件夹ToolStripMenuItem_Click);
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
            this.splitContainer2.Size = new System.Drawing.Size(504, 462);
            this.splitContainer2.SplitterDistance = 186;
            this.splitContainer2.TabIndex = 3;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.utFolderGraph);
            this.splitContainer1.Size = new System.Drawing.Size(504, 186);
            this.splitContainer1.SplitterDistance = 181;
            this.splitContainer1.TabIndex = 1;
            // 
            // utFolderGraph
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.utFolderGraph.Appearance = appearance1;
            this.utFolderGraph.ContextMenuStrip = this.menuStripFolder;
            this.utFolderGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utFolderGraph.HideSelection = false;
            this.utFolderGraph.Location = new System.Drawing.Point(0, 0);
            this.utFolderGraph.Name = "utFolderGraph";
            _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.utFolderGraph.Override = _override1;
            this.utFolderGraph.Size = new System.Drawing.Size(181, 186);
            this.utFolderGraph.TabIndex = 0;
            this.utFolderGraph.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.utFolderGraph_AfterSelect);
            this.utFolderGraph.MouseDown += new System.Windows.Forms.MouseEventHandler(this.utFolderGraph_MouseDown);
            // 
            // gbDocView
            // 
            this.gbDocView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDocView.Location = new System.Drawing.Point(0, 0);
            this.gbDocView.Name = "gbDocView";
            this.gbDocView.Size = new System.Drawing.Size(504, 272);
            this.gbDocView.TabIndex = 1;
            this.gbDocView.TabStop = false;
            this.gbDocView.Text = "文档预览";
            // 
            // FormFolderGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 462);
            this.Controls.Add(this.splitContainer2);
            this.Name = "FormFolderGraph";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormFolderGraph_Load);
            this.menuStripFolder.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utFolderGraph)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.UltraWinTree.UltraTree utFolderGraph;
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
