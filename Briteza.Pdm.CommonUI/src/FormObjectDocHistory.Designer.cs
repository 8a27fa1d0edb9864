namespace Briteza.Pdm.CommonUI
{
    partial class FormObjectDocHistory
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
            Infragistics.Win.UltraWinTree.Override ultraTreeOverride = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();

            this.ultraTree = new Briteza.Base.SecDevControl.BritezaUltraGridTree();

            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).BeginInit();
            this.SuspendLayout();

            // 
            // ultraTree
            // 
            this.ultraTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree.Location = new System.Drawing.Point(0, 0);
            this.ultraTree.Name = "ultraTree";
            ultraTreeOverride.SortComparer = britezaUltraTreeSortCommon;
            this.ultraTree.Override = ultraTreeOverride;
            this.ultraTree.Size = new System.Drawing.Size(284, 261);
            this.ultraTree.TabIndex = 1;
            this.ultraTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree_AfterSelect);
            this.ultraTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraTree_MouseDoubleClick);
            // 
            // FormObjectDocHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.ultraTree);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "FormObjectDocHistory";
            this.Text = "文档历史版本";
            this.Load += new System.EventHandler(this.FormObjectDocHistory_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private Briteza.Base.SecDevControl.BritezaUltraGridTree ultraTree;
    }
}
