namespace Briteza.Pdm.CommonUI
{
    partial class FormSelectFolder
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectFolder));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.utFolderTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.utSearch = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.utFolderTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utSearch)).BeginInit();
            this.SuspendLayout();
            // 
            // utFolderTree
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            this.utFolderTree.Appearance = appearance1;
            this.utFolderTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utFolderTree.Location = new System.Drawing.Point(0, 21);
            this.utFolderTree.Name = "utFolderTree";
            this.utFolderTree.Size = new System.Drawing.Size(259, 323);
            this.utFolderTree.TabIndex = 7;
            this.utFolderTree.DoubleClick += new System.EventHandler(this.utFolderTree_DoubleClick);
            // 
            // utSearch
            // 
            this.utSearch.AccessibleDescription = "";
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            editorButton1.Appearance = appearance2;
            editorButton1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.utSearch.ButtonsRight.Add(editorButton1);
            this.utSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.utSearch.Location = new System.Drawing.Point(0, 0);
            this.utSearch.Name = "utSearch";
            this.utSearch.NullText = "查询";
            appearance3.ForeColor = System.Drawing.Color.Gray;
            this.utSearch.NullTextAppearance = appearance3;
            this.utSearch.Size = new System.Drawing.Size(259, 21);
            this.utSearch.TabIndex = 8;
            this.utSearch.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.utSearch_EditorButtonClick);
            // 
            // FormSelectFolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(259, 344);
            this.Controls.Add(this.utFolderTree);
            this.Controls.Add(this.utSearch);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelectFolder";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "双击选择文件夹";
            this.Load += new System.EventHandler(this.FormSelectFolder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.utFolderTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utSearch)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.UltraWinTree.UltraTree utFolderTree;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor utSearch;
    }
}
