namespace Briteza.Pdm.BusinessModule
{
    partial class FormDrawingExtractTool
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override2 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.groupBoxSrc = new System.Windows.Forms.GroupBox();
            this.ultraTreeOriFiles = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.panelLeftTop = new System.Windows.Forms.Panel();
            this.cbChooseType = new System.Windows.Forms.CheckBox();
            this.cbContainsChildFolder = new System.Windows.Forms.CheckBox();
            this.labelFileType = new System.Windows.Forms.Label();
            this.cbExtractType = new System.Windows.Forms.ComboBox();
            this.btnExtract = new System.Windows.Forms.Button();
            this.gbResult = new System.Windows.Forms.GroupBox();
            this.ultraTreeResult = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.panelMidTop = new System.Windows.Forms.Panel();
            this.checkBoxOutputDrawingInfo = new System.Windows.Forms.CheckBox();
            this.gbOpration = new System.Windows.Forms.GroupBox();
            this.checkBoxCreateFolder = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbMix = new System.Windows.Forms.RadioButton();
            this.rbReplace = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbExtrectGroup = new System.Windows.Forms.ComboBox();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.btnInputPDM = new System.Windows.Forms.Button();
            this.groupBoxInfo = new System.Windows.Forms.GroupBox();
            this.textBoxInfo = new System.Windows.Forms.TextBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBoxSrc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeOriFiles)).BeginInit();
            this.panelLeftTop.SuspendLayout();
            this.gbResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeResult)).BeginInit();
            this.panelMidTop.SuspendLayout();
            this.gbOpration.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSrc
            // 
            this.groupBoxSrc.Controls.Add(this.ultraTreeOriFiles);
            this.groupBoxSrc.Controls.Add(this.panelLeftTop);
            this.groupBoxSrc.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBoxSrc.Location = new System.Drawing.Point(0, 0);
            this.groupBoxSrc.Name = "groupBoxSrc";
            this.groupBoxSrc.Size = new System.Drawing.Size(369, 421);
            this.groupBoxSrc.TabIndex = 0;
            this.groupBoxSrc.TabStop = false;
            this.groupBoxSrc.Text = "待提取文档：";
            // 
            // ultraTreeOriFiles
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeOriFiles.Appearance = appearance1;
            this.ultraTreeOriFiles.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.ultraTreeOriFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeOriFiles.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ultraTreeOriFiles.HideSelection = false;
            this.ultraTreeOriFiles.Location = new System.Drawing.Point(3, 71);
            this.ultraTreeOriFiles.Name = "ultraTreeOriFiles";
            _override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.Standard;
            this.ultraTreeOriFiles.Override = _override1;
            this.ultraTreeOriFiles.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
            this.ultraTreeOriFiles.Size = new System.Drawing.Size(363, 347);
            this.ultraTreeOriFiles.TabIndex = 0;
            // 
            // panelLeftTop
            // 
            this.panelLeftTop.Controls.Add(this.cbChooseType);
            this.panelLeftTop.Controls.Add(this.cbContainsChildFolder);
            this.panelLeftTop.Controls.Add(this.labelFileType);
            this.panelLeftTop.Controls.Add(this.cbExtractType);
            this.panelLeftTop.Controls.Add(this.btnExtract);
            this.panelLeftTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLeftTop.Location = new System.Drawing.Point(3, 17);
            this.panelLeftTop.Name = "panelLeftTop";
            this.panelLeftTop.Size = new System.Drawing.Size(363, 54);
            this.panelLeftTop.TabIndex = 7;
            // 
            // cbChooseType
            // 
            this.cbChooseType.AutoSize = true;
            this.cbChooseType.Location = new System.Drawing.Point(144, 32);
            this.cbChooseType.Name = "cbChooseType";
            this.cbChooseType.Size = new System.Drawing.Size(72, 16);
            this.cbChooseType.TabIndex = 8;
            this.cbChooseType.Text = "单独勾选";
            this.cbChooseType.UseVisualStyleBackColor = true;
            this.cbChooseType.CheckedChanged += new System.EventHandler(this.cbChooseType_CheckedChanged);
            // 
            // cbContainsChildFolder
            // 
            this.cbContainsChildFolder.AutoSize = true;
            this.cbContainsChildFolder.Location = new System.Drawing.Point(9, 32);
            this.cbContainsChildFolder.Name = "cbContainsChildFolder";
            this.cbContainsChildFolder.Size = new System.Drawing.Size(120, 16);
            this.cbContainsChildFolder.TabIndex = 7;
            this.cbContainsChildFolder.Text = "是否提取子文件夹";
            this.cbContainsChildFolder.UseVisualStyleBackColor = true;
            this.cbContainsChildFolder.CheckedChanged += new System.EventHandler(this.cbContainsChildFolder_CheckedChanged);
            // 
            // labelFileType
            // 
            this.labelFileType.AutoSize = true;
            this.labelFileType.Location = new System.Drawing.Point(7, 10);
            this.labelFileType.Name = "labelFileType";
            this.labelFileType.Size = new System.Drawing.Size(53, 12);
            this.labelFileType.TabIndex = 6;
            this.labelFileType.Text = "文件类型";
            // 
            // cbExtractType
            // 
            this.cbExtractType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExtractType.FormattingEnabled = true;
            this.cbExtractType.Location = new System.Drawing.Point(66, 7);
            this.cbExtractType.Name = "cbExtractType";
            this.cbExtractType.Size = new System.Drawing.Size(113, 20);
            this.cbExtractType.TabIndex = 5;
            this.cbExtractType.SelectedIndexChanged += new System.EventHandler(this.cbExtractType_SelectedIndexChanged);
            // 
            // btnExtract
            // 
            this.btnExtract.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExtract.Location = new System.Drawing.Point(270, 10);
            this.btnExtract.Name = "btnExtract";
            this.btnExtract.Size = new System.Drawing.Size(81, 31);
            this.btnExtract.TabIndex = 0;
            this.btnExtract.Text = "提取";
            this.btnExtract.UseVisualStyleBackColor = true;
            this.btnExtract.Click += new System.EventHandler(this.btnExtract_Click);
            // 
            // gbResult
            // 
            this.gbResult.Controls.Add(this.ultraTreeResult);
            this.gbResult.Controls.Add(this.panelMidTop);
            this.gbResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbResult.Location = new System.Drawing.Point(0, 0);
            this.gbResult.Name = "gbResult";
            this.gbResult.Size = new System.Drawing.Size(318, 421);
            this.gbResult.TabIndex = 1;
            this.gbResult.TabStop = false;
            this.gbResult.Text = "提取结果：";
            // 
            // ultraTreeResult
            // 
            appearance2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeResult.Appearance = appearance2;
            this.ultraTreeResult.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.ultraTreeResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeResult.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ultraTreeResult.HideSelection = false;
            this.ultraTreeResult.Location = new System.Drawing.Point(3, 71);
            this.ultraTreeResult.Name = "ultraTreeResult";
            _override2.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override2.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraTreeResult.Override = _override2;
            this.ultraTreeResult.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
            this.ultraTreeResult.Size = new System.Drawing.Size(312, 347);
            this.ultraTreeResult.TabIndex = 0;
            this.ultraTreeResult.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraTreeResult_MouseDoubleClick);
            // 
            // panelMidTop
            // 
            this.panelMidTop.Controls.Add(this.checkBoxOutputDrawingInfo);
            this.panelMidTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMidTop.Location = new System.Drawing.Point(3, 17);
            this.panelMidTop.Name = "panelMidTop";
            this.panelMidTop.Size = new System.Drawing.Size(312, 54);
            this.panelMidTop.TabIndex = 1;
            // 
            // checkBoxOutputDrawingInfo
            // 
            this.checkBoxOutputDrawingInfo.AutoSize = true;
            this.checkBoxOutputDrawingInfo.Checked = true;
            this.checkBoxOutputDrawingInfo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxOutputDrawingInfo.Location = new System.Drawing.Point(25, 19);
            this.checkBoxOutputDrawingInfo.Name = "checkBoxOutputDrawingInfo";
            this.checkBoxOutputDrawingInfo.Size = new System.Drawing.Size(96, 16);
            this.checkBoxOutputDrawingInfo.TabIndex = 7;
            this.checkBoxOutputDrawingInfo.Text = "显示图纸信息";
            this.checkBoxOutputDrawingInfo.UseVisualStyleBackColor = true;
            // 
            // gbOpration
            // 
            this.gbOpration.Controls.Add(this.checkBoxCreateFolder);
            this.gbOpration.Controls.Add(this.groupBox2);
            this.gbOpration.Controls.Add(this.groupBox1);
            this.gbOpration.Controls.Add(this.btnInputPDM);
            this.gbOpration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbOpration.Location = new System.Drawing.Point(0, 0);
            this.gbOpration.Name = "gbOpration";
            this.gbOpration.Size = new System.Drawing.Size(314, 421);
            this.gbOpration.TabIndex = 2;
            this.gbOpration.TabStop = false;
            this.gbOpration.Text = "提取后操作：";
            // 
            // checkBoxCreateFolder
            // 
            this.checkBoxCreateFolder.AutoSize = true;
            this.checkBoxCreateFolder.Location = new System.Drawing.Point(164, 29);
            this.checkBoxCreateFolder.Name = "checkBoxCreateFolder";
            this.checkBoxCreateFolder.Size = new System.Drawing.Size(102, 16);
            this.checkBoxCreateFolder.TabIndex = 7;
            this.checkBoxCreateFolder.Text = "BOM形成文件夹";
            this.checkBoxCreateFolder.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbMix);
            this.groupBox2.Controls.Add(this.rbReplace);
            this.groupBox2.Location = new System.Drawing.Point(6, 17);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(133, 32);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "导入策咯";
            // 
            // rbMix
            // 
            this.rbMix.AutoSize = true;
            this.rbMix.Location = new System.Drawing.Point(69, 11);
            this.rbMix.Name = "rbMix";
            this.rbMix.Size = new System.Drawing.Size(47, 16);
            this.rbMix.TabIndex = 1;
            this.rbMix.Text = "合并";
            this.rbMix.UseVisualStyleBackColor = true;
            // 
            // rbReplace
            // 
            this.rbReplace.AutoSize = true;
            this.rbReplace.Location = new System.Drawing.Point(7, 11);
            this.rbReplace.Name = "rbReplace";
            this.rbReplace.Size = new System.Drawing.Size(47, 16);
            this.rbReplace.TabIndex = 0;
            this.rbReplace.Text = "覆盖";
            this.rbReplace.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbExtrectGroup);
            this.groupBox1.Controls.Add(this.button3);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox1.Location = new System.Drawing.Point(3, 202);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(308, 216);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "输出操作";
            this.groupBox1.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(27, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "提取配置选择";
            // 
            // cbExtrectGroup
            // 
            this.cbExtrectGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExtrectGroup.FormattingEnabled = true;
            this.cbExtrectGroup.Location = new System.Drawing.Point(28, 55);
            this.cbExtrectGroup.Name = "cbExtrectGroup";
            this.cbExtrectGroup.Size = new System.Drawing.Size(89, 20);
            this.cbExtrectGroup.TabIndex = 7;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(29, 115);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(90, 30);
            this.button3.TabIndex = 4;
            this.button3.Text = "导入中间表";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Visible = false;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(29, 177);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(90, 30);
            this.button2.TabIndex = 3;
            this.button2.Text = "导入MES";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(29, 146);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(90, 30);
            this.button1.TabIndex = 2;
            this.button1.Text = "导入快速工艺";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            // 
            // btnInputPDM
            // 
            this.btnInputPDM.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnInputPDM.Location = new System.Drawing.Point(6, 55);
            this.btnInputPDM.Name = "btnInputPDM";
            this.btnInputPDM.Size = new System.Drawing.Size(90, 30);
            this.btnInputPDM.TabIndex = 5;
            this.btnInputPDM.Text = "导入BOM";
            this.btnInputPDM.UseVisualStyleBackColor = true;
            this.btnInputPDM.Click += new System.EventHandler(this.InputPDM_Click);
            // 
            // groupBoxInfo
            // 
            this.groupBoxInfo.Controls.Add(this.textBoxInfo);
            this.groupBoxInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBoxInfo.Location = new System.Drawing.Point(0, 421);
            this.groupBoxInfo.Name = "groupBoxInfo";
            this.groupBoxInfo.Size = new System.Drawing.Size(1005, 178);
            this.groupBoxInfo.TabIndex = 3;
            this.groupBoxInfo.TabStop = false;
            this.groupBoxInfo.Text = "反馈信息";
            // 
            // textBoxInfo
            // 
            this.textBoxInfo.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.textBoxInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxInfo.ForeColor = System.Drawing.Color.Red;
            this.textBoxInfo.Location = new System.Drawing.Point(3, 17);
            this.textBoxInfo.Multiline = true;
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.ReadOnly = true;
            this.textBoxInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxInfo.Size = new System.Drawing.Size(999, 158);
            this.textBoxInfo.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(369, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.gbResult);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gbOpration);
            this.splitContainer1.Size = new System.Drawing.Size(636, 421);
            this.splitContainer1.SplitterDistance = 318;
            this.splitContainer1.TabIndex = 3;
            // 
            // FormDrawingExtractTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(1005, 599);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.groupBoxSrc);
            this.Controls.Add(this.groupBoxInfo);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimizeBox = false;
            this.Name = "FormDrawingExtractTool";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "文档结构化数据提取工具";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDrawingExtractTool_FormClosing);
            this.Load += new System.EventHandler(this.FormDrawingExtractTool_Load);
            this.groupBoxSrc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeOriFiles)).EndInit();
            this.panelLeftTop.ResumeLayout(false);
            this.panelLeftTop.PerformLayout();
            this.gbResult.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeResult)).EndInit();
            this.panelMidTop.ResumeLayout(false);
            this.panelMidTop.PerformLayout();
            this.gbOpration.ResumeLayout(false);
            this.gbOpration.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxInfo.ResumeLayout(false);
            this.groupBoxInfo.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxSrc;
        private Briteza.Base.SecDevControl.BritezaUltraTree ultraTreeOriFiles;
        private System.Windows.Forms.GroupBox gbResult;
        private Briteza.Base.SecDevControl.BritezaUltraTree ultraTreeResult;
        private System.Windows.Forms.GroupBox gbOpration;
        private System.Windows.Forms.Button btnExtract;
        private System.Windows.Forms.GroupBox groupBoxInfo;
        private System.Windows.Forms.TextBox textBoxInfo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label labelFileType;
        private System.Windows.Forms.ComboBox cbExtractType;
        private System.Windows.Forms.Button btnInputPDM;
        private System.Windows.Forms.CheckBox checkBoxOutputDrawingInfo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbExtrectGroup;
        private System.Windows.Forms.Panel panelLeftTop;
        private System.Windows.Forms.Panel panelMidTop;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbMix;
        private System.Windows.Forms.RadioButton rbReplace;
        private System.Windows.Forms.CheckBox cbContainsChildFolder;
        private System.Windows.Forms.CheckBox checkBoxCreateFolder;
        private System.Windows.Forms.CheckBox cbChooseType;
    }
}
