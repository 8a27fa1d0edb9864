namespace Briteza.Pdm.CommonUI
{
    partial class FormCheckOut3D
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
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.panelView = new System.Windows.Forms.Panel();
            this.ultraTree = new Briteza.Base.SecDevControl.BritezaUltraGridTree();
            this.panelControl = new System.Windows.Forms.Panel();
            this.rbDoNothing = new System.Windows.Forms.RadioButton();
            this.rbDefaultOpen = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnEnter = new System.Windows.Forms.Button();
            this.panelView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).BeginInit();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelView
            // 
            this.panelView.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.panelView.Controls.Add(this.ultraTree);
            this.panelView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelView.Location = new System.Drawing.Point(0, 0);
            this.panelView.Name = "panelView";
            this.panelView.Size = new System.Drawing.Size(578, 278);
            this.panelView.TabIndex = 0;
            // 
            // ultraTree
            // 
            this.ultraTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree.HideSelection = false;
            this.ultraTree.Location = new System.Drawing.Point(0, 0);
            this.ultraTree.Name = "ultraTree";
            _override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraTree.Override = _override1;
            this.ultraTree.Size = new System.Drawing.Size(578, 278);
            this.ultraTree.TabIndex = 0;
            this.ultraTree.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ultraTree_MouseClick);
            this.ultraTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraTree_MouseDoubleClick);
            // 
            // panelControl
            // 
            this.panelControl.Controls.Add(this.rbDoNothing);
            this.panelControl.Controls.Add(this.rbDefaultOpen);
            this.panelControl.Controls.Add(this.btnCancel);
            this.panelControl.Controls.Add(this.btnEnter);
            this.panelControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl.Location = new System.Drawing.Point(0, 278);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(578, 37);
            this.panelControl.TabIndex = 1;
            // 
            // rbDoNothing
            // 
            this.rbDoNothing.AutoSize = true;
            this.rbDoNothing.Location = new System.Drawing.Point(114, 10);
            this.rbDoNothing.Name = "rbDoNothing";
            this.rbDoNothing.Size = new System.Drawing.Size(59, 16);
            this.rbDoNothing.TabIndex = 7;
            this.rbDoNothing.TabStop = true;
            this.rbDoNothing.Text = "不打开";
            this.rbDoNothing.UseVisualStyleBackColor = true;
            // 
            // rbDefaultOpen
            // 
            this.rbDefaultOpen.AutoSize = true;
            this.rbDefaultOpen.Location = new System.Drawing.Point(13, 10);
            this.rbDefaultOpen.Name = "rbDefaultOpen";
            this.rbDefaultOpen.Size = new System.Drawing.Size(83, 16);
            this.rbDefaultOpen.TabIndex = 6;
            this.rbDefaultOpen.TabStop = true;
            this.rbDefaultOpen.Text = "出库后打开";
            this.rbDefaultOpen.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(476, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnEnter
            // 
            this.btnEnter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEnter.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnEnter.Location = new System.Drawing.Point(380, 4);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new System.Drawing.Size(90, 30);
            this.btnEnter.TabIndex = 4;
            this.btnEnter.Text = "确定(&S)";
            this.btnEnter.UseVisualStyleBackColor = true;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // FormCheckOut3D
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(578, 315);
            this.Controls.Add(this.panelView);
            this.Controls.Add(this.panelControl);
            this.Name = "FormCheckOut3D";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "文件出库";
            this.Load += new System.EventHandler(this.FormCheckOut3D_Load);
            this.panelView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).EndInit();
            this.panelControl.ResumeLayout(false);
            this.panelControl.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelView;
        private System.Windows.Forms.Panel panelControl;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnEnter;
        private Briteza.Base.SecDevControl.BritezaUltraGridTree ultraTree;
        private System.Windows.Forms.RadioButton rbDoNothing;
        private System.Windows.Forms.RadioButton rbDefaultOpen;
    }
}
