namespace Briteza.Pdm.CommonUI
{
    partial class FormProductBomVerCompare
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCompare = new System.Windows.Forms.Button();
            this.ucombRight = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ucombLeft = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.gbArea = new System.Windows.Forms.GroupBox();
            this.utreeLeft = new Infragistics.Win.UltraWinTree.UltraTree();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.utreeRight = new Infragistics.Win.UltraWinTree.UltraTree();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucombRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucombLeft)).BeginInit();
            this.gbArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utreeLeft)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utreeRight)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCompare);
            this.panel1.Controls.Add(this.ucombRight);
            this.panel1.Controls.Add(this.ucombLeft);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(653, 33);
            this.panel1.TabIndex = 0;
            // 
            // btnCompare
            // 
            this.btnCompare.Location = new System.Drawing.Point(564, 4);
            this.btnCompare.Name = "btnCompare";
            this.btnCompare.Size = new System.Drawing.Size(75, 23);
            this.btnCompare.TabIndex = 4;
            this.btnCompare.Text = "开始比较";
            this.btnCompare.UseVisualStyleBackColor = true;
            this.btnCompare.Click += new System.EventHandler(this.btnCompare_Click);
            // 
            // ucombRight
            // 
            this.ucombRight.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.System;
            this.ucombRight.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.ucombRight.Location = new System.Drawing.Point(325, 5);
            this.ucombRight.Name = "ucombRight";
            this.ucombRight.Nullable = false;
            this.ucombRight.NullText = "无版本信息";
            this.ucombRight.Size = new System.Drawing.Size(233, 21);
            this.ucombRight.TabIndex = 3;
            this.ucombRight.SelectionChanged += new System.EventHandler(this.ucombRight_SelectionChanged);
            this.ucombRight.ValueChanged += new System.EventHandler(this.ucombRight_ValueChanged);
            // 
            // ucombLeft
            // 
            this.ucombLeft.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.System;
            this.ucombLeft.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.ucombLeft.Location = new System.Drawing.Point(45, 5);
            this.ucombLeft.Name = "ucombLeft";
            this.ucombLeft.Nullable = false;
            this.ucombLeft.NullText = "无版本信息";
            this.ucombLeft.Size = new System.Drawing.Size(233, 21);
            this.ucombLeft.TabIndex = 2;
            this.ucombLeft.SelectionChanged += new System.EventHandler(this.ucombLeft_SelectionChanged);
            this.ucombLeft.ValueChanged += new System.EventHandler(this.ucombLeft_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(285, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "版本2";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "版本1";
            // 
            // gbArea
            // 
            this.gbArea.Controls.Add(this.utreeLeft);
            this.gbArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbArea.Location = new System.Drawing.Point(0, 0);
            this.gbArea.Name = "gbArea";
            this.gbArea.Size = new System.Drawing.Size(308, 458);
            this.gbArea.TabIndex = 1;
            this.gbArea.TabStop = false;
            this.gbArea.Text = "版本1";
            // 
            // utreeLeft
            // 
            appearance1.BackColor = global::System.Drawing.SystemColors.GradientActiveCaption;
            this.utreeLeft.Appearance = appearance1;
            this.utreeLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utreeLeft.Location = new System.Drawing.Point(3, 17);
            this.utreeLeft.Name = "utreeLeft";
            this.utreeLeft.Size = new System.Drawing.Size(302, 438);
            this.utreeLeft.TabIndex = 0;
            this.utreeLeft.AfterCollapse += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.utreeLeft_AfterCollapse);
            this.utreeLeft.AfterExpand += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.utreeLeft_AfterExpand);
            this.utreeLeft.Scroll += new Infragistics.Win.UltraWinTree.TreeScrollEventHandler(this.utreeLeft_Scroll);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnClose);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 491);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(653, 34);
            this.panel2.TabIndex = 2;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClose.Location = new System.Drawing.Point(551, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 30);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "关闭(&C)";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 33);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.gbArea);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Size = new System.Drawing.Size(653, 458);
            this.splitContainer1.SplitterDistance = 308;
            this.splitContainer1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.utreeRight);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(341, 458);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "版本2";
            // 
            // utreeRight
            // 
            appearance2.BackColor = global::System.Drawing.SystemColors.GradientActiveCaption;
            this.utreeRight.Appearance = appearance2;
            this.utreeRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utreeRight.Location = new System.Drawing.Point(3, 17);
            this.utreeRight.Name = "utreeRight";
            this.utreeRight.Size = new System.Drawing.Size(335, 438);
            this.utreeRight.TabIndex = 1;
            this.utreeRight.AfterCollapse += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.utreeRight_AfterCollapse);
            this.utreeRight.AfterExpand += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.utreeRight_AfterExpand);
            this.utreeRight.Scroll += new Infragistics.Win.UltraWinTree.TreeScrollEventHandler(this.utreeRight_Scroll);
            // 
            // FormProductBomVerCompare
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 525);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormProductBomVerCompare";
            this.ShowInTaskbar = false;
            this.Text = "版本对比";
            this.Load += new System.EventHandler(this.FormBomVerCompare_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucombRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucombLeft)).EndInit();
            this.gbArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utreeLeft)).EndInit();
            this.panel2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utreeRight)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbArea;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnClose;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ucombRight;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ucombLeft;
        private System.Windows.Forms.Button btnCompare;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.UltraWinTree.UltraTree utreeLeft;
        private Infragistics.Win.UltraWinTree.UltraTree utreeRight;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
