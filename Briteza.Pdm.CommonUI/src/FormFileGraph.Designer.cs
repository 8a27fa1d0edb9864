namespace Briteza.Pdm.CommonUI
{
    partial class FormFileGraph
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.utFileGraph = new Briteza.Base.SecDevControl.BritezaUltraGridTree();
            this.menuStripDoc = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.出库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.入库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.定位ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.超链接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打印PToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.添加批注ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.查看批注ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.utFileGraph)).BeginInit();
            this.menuStripDoc.SuspendLayout();
            this.SuspendLayout();
            // 
            // utFileGraph
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            this.utFileGraph.Appearance = appearance1;
            this.utFileGraph.ContextMenuStrip = this.menuStripDoc;
            this.utFileGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utFileGraph.HideSelection = false;
            this.utFileGraph.Location = new System.Drawing.Point(0, 0);
            this.utFileGraph.Name = "utFileGraph";
            appearance2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            _override1.NodeAppearance = appearance2;
            _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.utFileGraph.Override = _override1;
            this.utFileGraph.Size = new System.Drawing.Size(546, 247);
            this.utFileGraph.TabIndex = 1;
            this.utFileGraph.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.utFileGraph_AfterSelect);
            this.utFileGraph.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.utFileGraph_InitializeDataNode);
            this.utFileGraph.MouseDown += new System.Windows.Forms.MouseEventHandler(this.utFileGraph_MouseDown);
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
            this.toolStripSeparator2,
            this.添加批注ToolStripMenuItem,
            this.查看批注ToolStripMenuItem});
            this.menuStripDoc.Name = "contextMenuStripDoc";
            this.menuStripDoc.Size = new System.Drawing.Size(141, 170);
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
            // 定位ToolStripMenuItem
            // 
            this.定位ToolStripMenuItem.Name = "定位ToolStripMenuItem";
            this.定位ToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.定位ToolStripMenuItem.Text = "定位(&L)";
            this.定位ToolStripMenuItem.Click += new System.EventHandler(this.定位ToolStripMenuItem_Click);
            // 
            // 超链接ToolStripMenuItem
            // 
            this.超链接ToolStripMenuItem.Name = "超链接ToolStripMenuItem";
            this.超链接ToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.超链接ToolStripMenuItem.Text = "超链接(&H)";
            this.超链接ToolStripMenuItem.Click += new System.EventHandler(this.超链接ToolStripMenuItem_Click);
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
            // FormFileGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(546, 247);
            this.Controls.Add(this.utFileGraph);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormFileGraph";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormFileGraph_Load);
            ((System.ComponentModel.ISupportInitialize)(this.utFileGraph)).EndInit();
            this.menuStripDoc.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Briteza.Base.SecDevControl.BritezaUltraGridTree utFileGraph;
        private System.Windows.Forms.ContextMenuStrip menuStripDoc;
        private System.Windows.Forms.ToolStripMenuItem 出库ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 入库ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 定位ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 超链接ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 添加批注ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 查看批注ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem 打印PToolStripMenuItem;
    }
}
