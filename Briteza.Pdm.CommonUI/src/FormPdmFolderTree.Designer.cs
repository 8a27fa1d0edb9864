namespace Briteza.Pdm.CommonUI
{
    partial class FormPdmFolderTree
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.ultraTreeFolder = new Briteza.Base.SecDevControl.BritezaUltraTree();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeFolder)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTreeFolder
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeFolder.Appearance = appearance1;
            this.ultraTreeFolder.AutoScrollHorizontal = Infragistics.Win.DefaultableBoolean.True;
            this.ultraTreeFolder.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.ultraTreeFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeFolder.FullRowSelect = true;
            this.ultraTreeFolder.HideSelection = false;
            this.ultraTreeFolder.Location = new System.Drawing.Point(0, 0);
            this.ultraTreeFolder.Name = "ultraTreeFolder";
            override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraTreeFolder.Override = override1;
            this.ultraTreeFolder.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
            this.ultraTreeFolder.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.ultraTreeFolder.Size = new System.Drawing.Size(301, 333);
            this.ultraTreeFolder.TabIndex = 1;
            this.ultraTreeFolder.AfterLabelEdit += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraTreeFolder_AfterLabelEdit);
            this.ultraTreeFolder.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.ultraTreeFolder_BeforeExpand);
            this.ultraTreeFolder.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.ultraTreeFolder_BeforeSelect);
            this.ultraTreeFolder.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraTreeFolder_MouseDoubleClick);
            this.ultraTreeFolder.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraTreeFolder_MouseDown);
            // 
            // FormPdmFolderTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(301, 333);
            this.Controls.Add(this.ultraTreeFolder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormPdmFolderTree";
            this.Text = "FormPdmFolderTree";
            this.Load += new System.EventHandler(this.FormPdmFolderTree_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeFolder)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Briteza.Base.SecDevControl.BritezaUltraTree ultraTreeFolder;
    }
}
