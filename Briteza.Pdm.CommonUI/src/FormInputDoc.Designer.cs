namespace Briteza.Pdm.CommonUI
{
    partial class FormInputDoc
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
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInputDoc));
            this.panelDown = new System.Windows.Forms.Panel();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.radioBtnReference = new System.Windows.Forms.RadioButton();
            this.radioBtnUpdate = new System.Windows.Forms.RadioButton();
            this.radioBtnErrorEnd = new System.Windows.Forms.RadioButton();
            this.radioBtnIgnore = new System.Windows.Forms.RadioButton();
            this.panelDownRight = new System.Windows.Forms.Panel();
            this.panelExtract = new System.Windows.Forms.Panel();
            this.checkBoxExtractInfo = new System.Windows.Forms.CheckBox();
            this.checkBoxExtractBOM = new System.Windows.Forms.CheckBox();
            this.checkBoxShowPath = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBoxDocShow = new System.Windows.Forms.GroupBox();
            this.panelTop = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.ultraTreeDoc = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.panelDown.SuspendLayout();
            this.groupBox.SuspendLayout();
            this.panelDownRight.SuspendLayout();
            this.panelExtract.SuspendLayout();
            this.groupBoxDocShow.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeDoc)).BeginInit();
            this.SuspendLayout();
            // 
            // panelDown
            // 
            this.panelDown.Controls.Add(this.groupBox);
            this.panelDown.Controls.Add(this.panelDownRight);
            this.panelDown.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelDown.Location = new System.Drawing.Point(0, 382);
            this.panelDown.Margin = new System.Windows.Forms.Padding(4);
            this.panelDown.Name = "panelDown";
            this.panelDown.Size = new System.Drawing.Size(845, 116);
            this.panelDown.TabIndex = 1;
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.radioBtnReference);
            this.groupBox.Controls.Add(this.radioBtnUpdate);
            this.groupBox.Controls.Add(this.radioBtnErrorEnd);
            this.groupBox.Controls.Add(this.radioBtnIgnore);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox.Name = "groupBox";
            this.groupBox.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox.Size = new System.Drawing.Size(398, 116);
            this.groupBox.TabIndex = 2;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "同名文件导入策略";
            // 
            // radioBtnReference
            // 
            this.radioBtnReference.AutoSize = true;
            this.radioBtnReference.Location = new System.Drawing.Point(173, 35);
            this.radioBtnReference.Margin = new System.Windows.Forms.Padding(4);
            this.radioBtnReference.Name = "radioBtnReference";
            this.radioBtnReference.Size = new System.Drawing.Size(58, 19);
            this.radioBtnReference.TabIndex = 3;
            this.radioBtnReference.TabStop = true;
            this.radioBtnReference.Text = "借用";
            this.radioBtnReference.UseVisualStyleBackColor = true;
            // 
            // radioBtnUpdate
            // 
            this.radioBtnUpdate.AutoSize = true;
            this.radioBtnUpdate.Location = new System.Drawing.Point(173, 72);
            this.radioBtnUpdate.Margin = new System.Windows.Forms.Padding(4);
            this.radioBtnUpdate.Name = "radioBtnUpdate";
            this.radioBtnUpdate.Size = new System.Drawing.Size(58, 19);
            this.radioBtnUpdate.TabIndex = 2;
            this.radioBtnUpdate.TabStop = true;
            this.radioBtnUpdate.Text = "升版";
            this.radioBtnUpdate.UseVisualStyleBackColor = true;
            // 
            // radioBtnErrorEnd
            // 
            this.radioBtnErrorEnd.AutoSize = true;
            this.radioBtnErrorEnd.Location = new System.Drawing.Point(21, 72);
            this.radioBtnErrorEnd.Margin = new System.Windows.Forms.Padding(4);
            this.radioBtnErrorEnd.Name = "radioBtnErrorEnd";
            this.radioBtnErrorEnd.Size = new System.Drawing.Size(103, 19);
            this.radioBtnErrorEnd.TabIndex = 1;
            this.radioBtnErrorEnd.TabStop = true;
            this.radioBtnErrorEnd.Text = "提示并终止";
            this.radioBtnErrorEnd.UseVisualStyleBackColor = true;
            // 
            // radioBtnIgnore
            // 
            this.radioBtnIgnore.AutoSize = true;
            this.radioBtnIgnore.Location = new System.Drawing.Point(21, 34);
            this.radioBtnIgnore.Margin = new System.Windows.Forms.Padding(4);
            this.radioBtnIgnore.Name = "radioBtnIgnore";
            this.radioBtnIgnore.Size = new System.Drawing.Size(104, 19);
            this.radioBtnIgnore.TabIndex = 0;
            this.radioBtnIgnore.TabStop = true;
            this.radioBtnIgnore.Text = "跳过(忽略)";
            this.radioBtnIgnore.UseVisualStyleBackColor = true;
            // 
            // panelDownRight
            // 
            this.panelDownRight.Controls.Add(this.panelExtract);
            this.panelDownRight.Controls.Add(this.checkBoxShowPath);
            this.panelDownRight.Controls.Add(this.btnCancel);
            this.panelDownRight.Controls.Add(this.btnOK);
            this.panelDownRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelDownRight.Location = new System.Drawing.Point(398, 0);
            this.panelDownRight.Margin = new System.Windows.Forms.Padding(4);
            this.panelDownRight.Name = "panelDownRight";
            this.panelDownRight.Size = new System.Drawing.Size(447, 116);
            this.panelDownRight.TabIndex = 3;
            // 
            // panelExtract
            // 
            this.panelExtract.Controls.Add(this.checkBoxExtractInfo);
            this.panelExtract.Controls.Add(this.checkBoxExtractBOM);
            this.panelExtract.Location = new System.Drawing.Point(0, 0);
            this.panelExtract.Margin = new System.Windows.Forms.Padding(4);
            this.panelExtract.Name = "panelExtract";
            this.panelExtract.Size = new System.Drawing.Size(167, 116);
            this.panelExtract.TabIndex = 6;
            this.panelExtract.Visible = false;
            // 
            // checkBoxExtractInfo
            // 
            this.checkBoxExtractInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxExtractInfo.AutoSize = true;
            this.checkBoxExtractInfo.Checked = true;
            this.checkBoxExtractInfo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxExtractInfo.Location = new System.Drawing.Point(20, 29);
            this.checkBoxExtractInfo.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxExtractInfo.Name = "checkBoxExtractInfo";
            this.checkBoxExtractInfo.Size = new System.Drawing.Size(119, 19);
            this.checkBoxExtractInfo.TabIndex = 4;
            this.checkBoxExtractInfo.Text = "提取文件信息";
            this.checkBoxExtractInfo.UseVisualStyleBackColor = true;
            this.checkBoxExtractInfo.CheckedChanged += new System.EventHandler(this.checkBoxExtractInfo_CheckedChanged);
            // 
            // checkBoxExtractBOM
            // 
            this.checkBoxExtractBOM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxExtractBOM.AutoSize = true;
            this.checkBoxExtractBOM.Checked = true;
            this.checkBoxExtractBOM.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxExtractBOM.Location = new System.Drawing.Point(20, 72);
            this.checkBoxExtractBOM.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxExtractBOM.Name = "checkBoxExtractBOM";
            this.checkBoxExtractBOM.Size = new System.Drawing.Size(119, 19);
            this.checkBoxExtractBOM.TabIndex = 3;
            this.checkBoxExtractBOM.Text = "提取生成结构";
            this.checkBoxExtractBOM.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowPath
            // 
            this.checkBoxShowPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxShowPath.AutoSize = true;
            this.checkBoxShowPath.Checked = true;
            this.checkBoxShowPath.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowPath.Location = new System.Drawing.Point(330, 20);
            this.checkBoxShowPath.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxShowPath.Name = "checkBoxShowPath";
            this.checkBoxShowPath.Size = new System.Drawing.Size(104, 19);
            this.checkBoxShowPath.TabIndex = 2;
            this.checkBoxShowPath.Text = "显示全路径";
            this.checkBoxShowPath.UseVisualStyleBackColor = true;
            this.checkBoxShowPath.CheckedChanged += new System.EventHandler(this.checkBoxShowPath_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(321, 65);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 38);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOK.Location = new System.Drawing.Point(185, 65);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(120, 38);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&S)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBoxDocShow
            // 
            this.groupBoxDocShow.Controls.Add(this.ultraTreeDoc);
            this.groupBoxDocShow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxDocShow.Location = new System.Drawing.Point(0, 12);
            this.groupBoxDocShow.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxDocShow.Name = "groupBoxDocShow";
            this.groupBoxDocShow.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxDocShow.Size = new System.Drawing.Size(845, 370);
            this.groupBoxDocShow.TabIndex = 2;
            this.groupBoxDocShow.TabStop = false;
            this.groupBoxDocShow.Text = "文档显示";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.label2);
            this.panelTop.Controls.Add(this.label1);
            this.panelTop.Controls.Add(this.label3);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Margin = new System.Windows.Forms.Padding(4);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(845, 12);
            this.panelTop.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(259, 12);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "选中文件夹数:";
            this.label2.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(37, 12);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "选中文件数:";
            this.label1.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(531, 12);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(105, 15);
            this.label3.TabIndex = 0;
            this.label3.Text = "导入到文件夹:";
            this.label3.Visible = false;
            // 
            // ultraTreeDoc
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeDoc.Appearance = appearance1;
            this.ultraTreeDoc.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.ultraTreeDoc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeDoc.HideSelection = false;
            this.ultraTreeDoc.LeftImagesSize = new System.Drawing.Size(20, 20);
            this.ultraTreeDoc.Location = new System.Drawing.Point(4, 22);
            this.ultraTreeDoc.Margin = new System.Windows.Forms.Padding(4);
            this.ultraTreeDoc.Name = "ultraTreeDoc";
            _override1.Sort = Infragistics.Win.UltraWinTree.SortType.None;
            _override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraTreeDoc.Override = _override1;
            this.ultraTreeDoc.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
            this.ultraTreeDoc.Size = new System.Drawing.Size(837, 344);
            this.ultraTreeDoc.TabIndex = 0;
            this.ultraTreeDoc.ViewStyle = Infragistics.Win.UltraWinTree.ViewStyle.Grid;
            this.ultraTreeDoc.DoubleClick += new System.EventHandler(this.ultraTreeDoc_DoubleClick);
            // 
            // FormInputDoc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(845, 498);
            this.Controls.Add(this.groupBoxDocShow);
            this.Controls.Add(this.panelDown);
            this.Controls.Add(this.panelTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MinimizeBox = false;
            this.Name = "FormInputDoc";
            this.ShowInTaskbar = false;
            this.Text = "文档导入";
            this.Load += new System.EventHandler(this.FormInputDoc_Load);
            this.panelDown.ResumeLayout(false);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.panelDownRight.ResumeLayout(false);
            this.panelDownRight.PerformLayout();
            this.panelExtract.ResumeLayout(false);
            this.panelExtract.PerformLayout();
            this.groupBoxDocShow.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeDoc)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelDown;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panelDownRight;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.RadioButton radioBtnReference;
        private System.Windows.Forms.RadioButton radioBtnUpdate;
        private System.Windows.Forms.RadioButton radioBtnErrorEnd;
        private System.Windows.Forms.RadioButton radioBtnIgnore;
        private System.Windows.Forms.GroupBox groupBoxDocShow;
        private Briteza.Base.SecDevControl.BritezaUltraTree ultraTreeDoc;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxShowPath;
        private System.Windows.Forms.Panel panelExtract;
        private System.Windows.Forms.CheckBox checkBoxExtractBOM;
        private System.Windows.Forms.CheckBox checkBoxExtractInfo;
    }
}
