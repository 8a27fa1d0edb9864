using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    partial class FormRelatedDocs
    {
        #region 组件设计器生成的方法存根

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override ovrUltraTree = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            this.menuStripDoc = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.出库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.入库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.定位ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.超链接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打印PToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.下载PToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.添加批注ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.查看批注ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.添加文档ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除文档ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.下发至发图ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.utRelatedDocs = new Briteza.Base.SecDevControl.BritezaUltraGridTree();
            this.gbDocView = new System.Windows.Forms.GroupBox();
            this.AddDocToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStripDoc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utRelatedDocs)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStripDoc
            // 
            this.menuStripDoc.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.menuStripDoc.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.出库ToolStripMenuItem,
            this.入库ToolStripMenuItem,
            this.toolStripSeparator1,
            this.定位ToolStripMenuItem,
            this.超链接ToolStripMenuItem,
            this.打印PToolStripMenuItem,
            this.下载PToolStripMenuItem,
            this.toolStripSeparator2,
            this.添加批注ToolStripMenuItem,
            this.查看批注ToolStripMenuItem,
            this.toolStripSeparator4,
            this.添加文档ToolStripMenuItem,
            this.删除文档ToolStripMenuItem,
            this.toolStripSeparator3,
            this.下发至发图ToolStripMenuItem,
            this.AddDocToolStripMenuItem1});
            this.menuStripDoc.Name = "contextMenuStripDoc";
            this.menuStripDoc.Size = new System.Drawing.Size(181, 314);
            // 
            // 出库ToolStripMenuItem
            // 
            this.出库ToolStripMenuItem.Name = "出库ToolStripMenuItem";
            this.出库ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.出库ToolStripMenuItem.Text = "出库(&O)";
            this.出库ToolStripMenuItem.Click += new System.EventHandler(this.出库ToolStripMenuItem_Click);
            // 
            // 入库ToolStripMenuItem
            // 
            this.入库ToolStripMenuItem.Name = "入库ToolStripMenuItem";
            this.入库ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.入库ToolStripMenuItem.Text = "入库(&I)";
            this.入库ToolStripMenuItem.Click += new System.EventHandler(this.入库ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // 定位ToolStripMenuItem
            // 
            this.定位ToolStripMenuItem.Name = "定位ToolStripMenuItem";
            this.定位ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.定位ToolStripMenuItem.Text = "定位(&L)";
            this.定位ToolStripMenuItem.Click += new System.EventHandler(this.定位ToolStripMenuItem_Click);
            // 
            // 超链接ToolStripMenuItem
            // 
            this.超链接ToolStripMenuItem.Name = "超链接ToolStripMenuItem";
            this.超链接ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.超链接ToolStripMenuItem.Text = "超链接(&H)";
            this.超链接ToolStripMenuItem.Click += new System.EventHandler(this.超链接ToolStripMenuItem_Click);
            // 
            // 打印PToolStripMenuItem
            // 
            this.打印PToolStripMenuItem.Name = "打印PToolStripMenuItem";
            this.打印PToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.打印PToolStripMenuItem.Text = "打印(&P)";
            this.打印PToolStripMenuItem.Click += new System.EventHandler(this.打印PToolStripMenuItem_Click);
            // 
            // 下载PToolStripMenuItem
            // 
            this.下载PToolStripMenuItem.Name = "下载PToolStripMenuItem";
            this.下载PToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.下载PToolStripMenuItem.Text = "下载(&F)";
            this.下载PToolStripMenuItem.Click += new System.EventHandler(this.下载PToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(177, 6);
            // 
            // 添加批注ToolStripMenuItem
            // 
            this.添加批注ToolStripMenuItem.Name = "添加批注ToolStripMenuItem";
            this.添加批注ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.添加批注ToolStripMenuItem.Text = "添加批注(&T)";
            this.添加批注ToolStripMenuItem.Click += new System.EventHandler(this.添加批注ToolStripMenuItem_Click);
            // 
            // 查看批注ToolStripMenuItem
            // 
            this.查看批注ToolStripMenuItem.Name = "查看批注ToolStripMenuItem";
            this.查看批注ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.查看批注ToolStripMenuItem.Text = "查看批注(&V)";
            this.查看批注ToolStripMenuItem.Click += new System.EventHandler(this.查看批注ToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(177, 6);
            // 
            // 添加文档ToolStripMenuItem
            // 
            this.添加文档ToolStripMenuItem.Name = "添加文档ToolStripMenuItem";
            this.添加文档ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.添加文档ToolStripMenuItem.Text = "添加文档(&A)";
            this.添加文档ToolStripMenuItem.Click += new System.EventHandler(this.添加文档ToolStripMenuItem_Click);
            // 
            // 删除文档ToolStripMenuItem
            // 
            this.删除文档ToolStripMenuItem.Name = "删除文档ToolStripMenuItem";
            this.删除文档ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.删除文档ToolStripMenuItem.Text = "移除文档(&D)";
            this.删除文档ToolStripMenuItem.Click += new System.EventHandler(this.去除文档ToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(177, 6);
            // 
            // 下发至发图ToolStripMenuItem
            // 
            this.下发至发图ToolStripMenuItem.Name = "下发至发图ToolStripMenuItem";
            this.下发至发图ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.下发至发图ToolStripMenuItem.Text = "发放至发图系统(&S)";
            this.下发至发图ToolStripMenuItem.Click += new System.EventHandler(this.发放至发图系统ToolStripMenuItem_Click);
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
            this.splitContainer2.Panel1.Controls.Add(this.utRelatedDocs);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.gbDocView);
            this.splitContainer2.Size = new System.Drawing.Size(533, 480);
            this.splitContainer2.SplitterDistance = 184;
            this.splitContainer2.TabIndex = 3;
            // 
            // utRelatedDocs
            // 
            this.utRelatedDocs.ContextMenuStrip = this.menuStripDoc;
            this.utRelatedDocs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utRelatedDocs.HideSelection = false;
            this.utRelatedDocs.Location = new System.Drawing.Point(0, 0);
            this.utRelatedDocs.Name = "utRelatedDocs";
            appearance19.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance19.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            this.utRelatedDocs.Appearance = appearance19;
            appearance23.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance23.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            ovrUltraTree.NodeAppearance = appearance23;
            ovrUltraTree.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            this.utRelatedDocs.Override = ovrUltraTree;
            this.utRelatedDocs.Size = new System.Drawing.Size(533, 184);
            this.utRelatedDocs.TabIndex = 2;
            this.utRelatedDocs.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.utRelatedDocs_AfterSelect);
            this.utRelatedDocs.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.utRelatedDocs_InitializeDataNode);
            this.utRelatedDocs.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.utRelatedDocs_MouseDoubleClick);
            this.utRelatedDocs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.utRelatedDocs_MouseDown);
            // 
            // gbDocView
            // 
            this.gbDocView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDocView.Location = new System.Drawing.Point(0, 0);
            this.gbDocView.Name = "gbDocView";
            this.gbDocView.Size = new System.Drawing.Size(533, 292);
            this.gbDocView.TabIndex = 2;
            this.gbDocView.TabStop = false;
            this.gbDocView.Text = "文档预览";
            // 
            // AddDocToolStripMenuItem1
            // 
            this.AddDocToolStripMenuItem1.Name = "AddDocToolStripMenuItem1";
            this.AddDocToolStripMenuItem1.Size = new System.Drawing.Size(180, 22);
            this.AddDocToolStripMenuItem1.Text = "添加文档";
            this.AddDocToolStripMenuItem1.Click += new System.EventHandler(this.AddDocToolStripMenuItem1_Click);
            // 
            // FormRelatedDocs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(533, 480);
            this.Controls.Add(this.splitContainer2);
            this.KeyPreview = true;
            this.Name = "FormRelatedDocs";
            this.Text = "FormDocList";
            this.Load += new System.EventHandler(this.FormRelatedDocs_Load);
            this.menuStripDoc.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utRelatedDocs)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
