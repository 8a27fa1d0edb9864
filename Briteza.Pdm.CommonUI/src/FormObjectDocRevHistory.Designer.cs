namespace Briteza.Pdm.CommonUI
{
    partial class FormObjectDocRevHistory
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
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.ultraTree = new Briteza.Base.SecDevControl.BritezaUltraGridTree();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTree
            // 
            this.ultraTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree.Location = new System.Drawing.Point(0, 0);
            this.ultraTree.Name = "ultraTree";
            override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraTree.Override = override1;
            this.ultraTree.Size = new System.Drawing.Size(284, 261);
            this.ultraTree.TabIndex = 1;
            this.ultraTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree_AfterSelect);
            this.ultraTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraTree_MouseDoubleClick);
            // 
            // FormObjectDocRevHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.ultraTree);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "FormObjectDocRevHistory";
            this.Text = "文档历史版本";
            this.Load += new System.EventHandler(this.FormObjectDocHistory_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).EndInit();
            this.ResumeLayout(false);
        }

        private Briteza.Base.SecDevControl.BritezaUltraGridTree ultraTree;
    }
}
