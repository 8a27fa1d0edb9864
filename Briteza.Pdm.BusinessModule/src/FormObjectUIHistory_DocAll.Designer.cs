namespace Briteza.Pdm.BusinessModule
{
    partial class FormObjectUIHistory_DocAll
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
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.ultraGridTree = new Briteza.Base.SecDevControl.BritezaUltraGridTree();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridTree)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGridTree
            // 
            this.ultraGridTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGridTree.Location = new System.Drawing.Point(0, 0);
            this.ultraGridTree.Name = "ultraGridTree";
            _override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraGridTree.Override = _override1;
            this.ultraGridTree.Size = new System.Drawing.Size(600, 360);
            this.ultraGridTree.TabIndex = 2;
            this.ultraGridTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraGridTree_AfterSelect);
            this.ultraGridTree.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.ultraGridTree_InitializeDataNode);
            this.ultraGridTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraGridTree_MouseDoubleClick);
            this.ultraGridTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGridTree_MouseDown);
            // 
            // FormObjectUIHistory_DocAll
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(600, 360);
            this.Controls.Add(this.ultraGridTree);
            this.Margin = new System.Windows.Forms.Padding(3);
            this.Name = "FormObjectUIHistory_DocAll";
            this.Text = "文档_历史版本";
            this.Load += new System.EventHandler(this.FormObjectUIHistory_DocAll_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridTree)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Briteza.Base.SecDevControl.BritezaUltraGridTree ultraGridTree;
    }
}
