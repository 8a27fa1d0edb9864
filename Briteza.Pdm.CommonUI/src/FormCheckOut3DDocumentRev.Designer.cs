namespace Briteza.Pdm.CommonUI
{
    partial class FormCheckOut3DDocumentRev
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.panelView = new System.Windows.Forms.Panel();
            this.panelControl = new System.Windows.Forms.Panel();
            this.rbNoDownloadNoOpen = new System.Windows.Forms.RadioButton();
            this.rbDownloadNoOpen = new System.Windows.Forms.RadioButton();
            this.rbDefaultOpen = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnEnter = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip();
            this.打开出库路径ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ultraTree = new Briteza.Base.SecDevControl.BritezaUltraGridTree();
            this.panelView.SuspendLayout();
            this.panelControl.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).BeginInit();
            this.SuspendLayout();
            // 
            // panelView
            // 
            this.panelView.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.panelView.Controls.Add(this.ultraTree);
            this.panelView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelView.Location = new System.Drawing.Point(0, 0);
            this.panelView.Margin = new System.Windows.Forms.Padding(4);
            this.panelView.Name = "panelView";
            this.panelView.Size = new System.Drawing.Size(771, 348);
            this.panelView.TabIndex = 0;
            // 
            // panelControl
            // 
            this.panelControl.Controls.Add(this.rbNoDownloadNoOpen);
            this.panelControl.Controls.Add(this.rbDownloadNoOpen);
            this.panelControl.Controls.Add(this.rbDefaultOpen);
            this.panelControl.Controls.Add(this.btnCancel);
            this.panelControl.Controls.Add(this.btnEnter);
            this.panelControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl.Location = new System.Drawing.Point(0, 348);
            this.panelControl.Margin = new System.Windows.Forms.Padding(4);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(771, 46);
            this.panelControl.TabIndex = 1;
            // 
            // rbNoDownloadNoOpen
            // 
            this.rbNoDownloadNoOpen.AutoSize = true;
            this.rbNoDownloadNoOpen.Location = new System.Drawing.Point(289, 12);
            this.rbNoDownloadNoOpen.Margin = new System.Windows.Forms.Padding(4);
            this.rbNoDownloadNoOpen.Name = "rbNoDownloadNoOpen";
            this.rbNoDownloadNoOpen.Size = new System.Drawing.Size(134, 19);
            this.rbNoDownloadNoOpen.TabIndex = 8;
            this.rbNoDownloadNoOpen.TabStop = true;
            this.rbNoDownloadNoOpen.Text = "不打开(不下载)";
            this.rbNoDownloadNoOpen.UseVisualStyleBackColor = true;
            // 
            // rbDownloadNoOpen
            // 
            this.rbDownloadNoOpen.AutoSize = true;
            this.rbDownloadNoOpen.Location = new System.Drawing.Point(145, 12);
            this.rbDownloadNoOpen.Margin = new System.Windows.Forms.Padding(4);
            this.rbDownloadNoOpen.Name = "rbDownloadNoOpen";
            this.rbDownloadNoOpen.Size = new System.Drawing.Size(119, 19);
            this.rbDownloadNoOpen.TabIndex = 7;
            this.rbDownloadNoOpen.TabStop = true;
            this.rbDownloadNoOpen.Text = "不打开(下载)";
            this.rbDownloadNoOpen.UseVisualStyleBackColor = true;
            // 
            // rbDefaultOpen
            // 
            this.rbDefaultOpen.AutoSize = true;
            this.rbDefaultOpen.Location = new System.Drawing.Point(17, 12);
            this.rbDefaultOpen.Margin = new System.Windows.Forms.Padding(4);
            this.rbDefaultOpen.Name = "rbDefaultOpen";
            this.rbDefaultOpen.Size = new System.Drawing.Size(103, 19);
            this.rbDefaultOpen.TabIndex = 6;
            this.rbDefaultOpen.TabStop = true;
            this.rbDefaultOpen.Text = "出库后打开";
            this.rbDefaultOpen.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(635, 5);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 38);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnEnter
            // 
            this.btnEnter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEnter.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnEnter.Location = new System.Drawing.Point(507, 5);
            this.btnEnter.Margin = new System.Windows.Forms.Padding(4);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new System.Drawing.Size(120, 38);
            this.btnEnter.TabIndex = 4;
            this.btnEnter.Text = "确定(&S)";
            this.btnEnter.UseVisualStyleBackColor = true;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.打开出库路径ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(169, 28);
            // 
            // 打开出库路径ToolStripMenuItem
            // 
            this.打开出库路径ToolStripMenuItem.Name = "打开出库路径ToolStripMenuItem";
            this.打开出库路径ToolStripMenuItem.Size = new System.Drawing.Size(168, 24);
            this.打开出库路径ToolStripMenuItem.Text = "打开出库路径";
            this.打开出库路径ToolStripMenuItem.Click += new System.EventHandler(this.打开出库路径ToolStripMenuItem_Click);
            // 
            // ultraTree
            // 
            this.ultraTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree.HideSelection = false;
            this.ultraTree.Location = new System.Drawing.Point(0, 0);
            this.ultraTree.Margin = new System.Windows.Forms.Padding(4);
            this.ultraTree.Name = "ultraTree";
            _override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraTree.Override = _override1;
            this.ultraTree.Size = new System.Drawing.Size(771, 348);
            this.ultraTree.TabIndex = 0;
            this.ultraTree.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.ultraTree_InitializeDataNode);
            this.ultraTree.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ultraTree_MouseClick);
            this.ultraTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraTree_MouseDoubleClick);
            // 
            // FormCheckOut3DDocumentRev
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(771, 394);
            this.Controls.Add(this.panelView);
            this.Controls.Add(this.panelControl);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "FormCheckOut3DDocumentRev";
            this.ShowInTaskbar = false;
            this.Text = "文件出库";
            this.Load += new System.EventHandler(this.FormCheckOut3D_Load);
            this.panelView.ResumeLayout(false);
            this.panelControl.ResumeLayout(false);
            this.panelControl.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelView;
        private System.Windows.Forms.Panel panelControl;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnEnter;
        private System.Windows.Forms.RadioButton rbDownloadNoOpen;
        private System.Windows.Forms.RadioButton rbDefaultOpen;
        private Briteza.Base.SecDevControl.BritezaUltraGridTree ultraTree;
        private System.Windows.Forms.RadioButton rbNoDownloadNoOpen;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 打开出库路径ToolStripMenuItem;
    }
}
