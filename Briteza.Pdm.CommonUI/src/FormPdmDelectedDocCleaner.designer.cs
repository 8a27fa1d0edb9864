namespace Briteza.Pdm.CommonUI
{
    partial class FormPdmDelectedDocCleaner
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
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.ultraTreeFalseDoc = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.btnOutput = new System.Windows.Forms.Button();
            this.btnClean = new System.Windows.Forms.Button();
            this.groupBoxLog = new System.Windows.Forms.GroupBox();
            this.textBoxLog = new System.Windows.Forms.TextBox();
            this.groupBoxFileInfo = new System.Windows.Forms.GroupBox();
            this.textBoxShowSelPath = new System.Windows.Forms.TextBox();
            this.groupBoxInfo = new System.Windows.Forms.GroupBox();
            this.btnCleanAll = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxUnFixNum = new System.Windows.Forms.TextBox();
            this.textBoxAllNum = new System.Windows.Forms.TextBox();
            this.textBoxFixedNum = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeFalseDoc)).BeginInit();
            this.groupBoxLog.SuspendLayout();
            this.groupBoxFileInfo.SuspendLayout();
            this.groupBoxInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTreeFalseDoc
            // 
            appearance2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeFalseDoc.Appearance = appearance2;
            this.ultraTreeFalseDoc.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.ultraTreeFalseDoc.HideSelection = false;
            this.ultraTreeFalseDoc.Location = new System.Drawing.Point(12, 3);
            this.ultraTreeFalseDoc.Name = "ultraTreeFalseDoc";
            _override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraTreeFalseDoc.Override = _override1;
            this.ultraTreeFalseDoc.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.Both;
            this.ultraTreeFalseDoc.Size = new System.Drawing.Size(317, 518);
            this.ultraTreeFalseDoc.TabIndex = 1;
            this.ultraTreeFalseDoc.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTreeFalseDoc_AfterSelect);
            // 
            // btnOutput
            // 
            this.btnOutput.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOutput.Location = new System.Drawing.Point(559, 3);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.Size = new System.Drawing.Size(90, 30);
            this.btnOutput.TabIndex = 13;
            this.btnOutput.Text = "输出(&O)";
            this.btnOutput.UseVisualStyleBackColor = true;
            this.btnOutput.Click += new System.EventHandler(this.btnOutput_Click);
            // 
            // btnClean
            // 
            this.btnClean.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClean.Location = new System.Drawing.Point(354, 3);
            this.btnClean.Name = "btnClean";
            this.btnClean.Size = new System.Drawing.Size(90, 30);
            this.btnClean.TabIndex = 14;
            this.btnClean.Text = "清理选中(&C)";
            this.btnClean.UseVisualStyleBackColor = true;
            this.btnClean.Click += new System.EventHandler(this.btnClean_Click);
            // 
            // groupBoxLog
            // 
            this.groupBoxLog.Controls.Add(this.textBoxLog);
            this.groupBoxLog.Location = new System.Drawing.Point(354, 313);
            this.groupBoxLog.Name = "groupBoxLog";
            this.groupBoxLog.Size = new System.Drawing.Size(290, 208);
            this.groupBoxLog.TabIndex = 17;
            this.groupBoxLog.TabStop = false;
            this.groupBoxLog.Text = "日志信息";
            // 
            // textBoxLog
            // 
            this.textBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxLog.Location = new System.Drawing.Point(3, 17);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxLog.Size = new System.Drawing.Size(284, 188);
            this.textBoxLog.TabIndex = 0;
            // 
            // groupBoxFileInfo
            // 
            this.groupBoxFileInfo.Controls.Add(this.textBoxShowSelPath);
            this.groupBoxFileInfo.Location = new System.Drawing.Point(354, 179);
            this.groupBoxFileInfo.Name = "groupBoxFileInfo";
            this.groupBoxFileInfo.Size = new System.Drawing.Size(289, 128);
            this.groupBoxFileInfo.TabIndex = 16;
            this.groupBoxFileInfo.TabStop = false;
            this.groupBoxFileInfo.Text = "当前节点信息";
            // 
            // textBoxShowSelPath
            // 
            this.textBoxShowSelPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxShowSelPath.Location = new System.Drawing.Point(3, 17);
            this.textBoxShowSelPath.Multiline = true;
            this.textBoxShowSelPath.Name = "textBoxShowSelPath";
            this.textBoxShowSelPath.ReadOnly = true;
            this.textBoxShowSelPath.Size = new System.Drawing.Size(283, 108);
            this.textBoxShowSelPath.TabIndex = 0;
            // 
            // groupBoxInfo
            // 
            this.groupBoxInfo.Controls.Add(this.btnCleanAll);
            this.groupBoxInfo.Controls.Add(this.label3);
            this.groupBoxInfo.Controls.Add(this.textBoxUnFixNum);
            this.groupBoxInfo.Controls.Add(this.textBoxAllNum);
            this.groupBoxInfo.Controls.Add(this.textBoxFixedNum);
            this.groupBoxInfo.Controls.Add(this.label2);
            this.groupBoxInfo.Controls.Add(this.label4);
            this.groupBoxInfo.Location = new System.Drawing.Point(354, 39);
            this.groupBoxInfo.Name = "groupBoxInfo";
            this.groupBoxInfo.Size = new System.Drawing.Size(290, 134);
            this.groupBoxInfo.TabIndex = 15;
            this.groupBoxInfo.TabStop = false;
            this.groupBoxInfo.Text = "修复信息";
            // 
            // btnCleanAll
            // 
            this.btnCleanAll.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCleanAll.ForeColor = System.Drawing.Color.Red;
            this.btnCleanAll.Location = new System.Drawing.Point(197, 23);
            this.btnCleanAll.Name = "btnCleanAll";
            this.btnCleanAll.Size = new System.Drawing.Size(90, 30);
            this.btnCleanAll.TabIndex = 19;
            this.btnCleanAll.Text = "全部清理(&A)";
            this.btnCleanAll.UseVisualStyleBackColor = true;
            this.btnCleanAll.Click += new System.EventHandler(this.btnCleanAll_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "已修次数：";
            // 
            // textBoxUnFixNum
            // 
            this.textBoxUnFixNum.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxUnFixNum.ForeColor = System.Drawing.Color.Red;
            this.textBoxUnFixNum.Location = new System.Drawing.Point(112, 99);
            this.textBoxUnFixNum.Name = "textBoxUnFixNum";
            this.textBoxUnFixNum.Size = new System.Drawing.Size(82, 21);
            this.textBoxUnFixNum.TabIndex = 8;
            this.textBoxUnFixNum.Text = "0";
            // 
            // textBoxAllNum
            // 
            this.textBoxAllNum.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxAllNum.Location = new System.Drawing.Point(112, 23);
            this.textBoxAllNum.Name = "textBoxAllNum";
            this.textBoxAllNum.Size = new System.Drawing.Size(82, 21);
            this.textBoxAllNum.TabIndex = 3;
            this.textBoxAllNum.Text = "0";
            // 
            // textBoxFixedNum
            // 
            this.textBoxFixedNum.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxFixedNum.ForeColor = System.Drawing.Color.Green;
            this.textBoxFixedNum.Location = new System.Drawing.Point(112, 62);
            this.textBoxFixedNum.Name = "textBoxFixedNum";
            this.textBoxFixedNum.Size = new System.Drawing.Size(82, 21);
            this.textBoxFixedNum.TabIndex = 7;
            this.textBoxFixedNum.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "本次需处理数：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(19, 102);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "未修复数：";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRefresh.Location = new System.Drawing.Point(458, 3);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(90, 30);
            this.btnRefresh.TabIndex = 18;
            this.btnRefresh.Text = "刷新(&R)";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // FormPdmDelectedDocCleaner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(656, 528);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.groupBoxLog);
            this.Controls.Add(this.groupBoxFileInfo);
            this.Controls.Add(this.groupBoxInfo);
            this.Controls.Add(this.btnClean);
            this.Controls.Add(this.btnOutput);
            this.Controls.Add(this.ultraTreeFalseDoc);
            this.Name = "FormPdmDelectedDocCleaner";
            this.Text = "FormPdmDelectedDocCleaner";
            this.Load += new System.EventHandler(this.FormPdmDelectedDocCleaner_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeFalseDoc)).EndInit();
            this.groupBoxLog.ResumeLayout(false);
            this.groupBoxLog.PerformLayout();
            this.groupBoxFileInfo.ResumeLayout(false);
            this.groupBoxFileInfo.PerformLayout();
            this.groupBoxInfo.ResumeLayout(false);
            this.groupBoxInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Briteza.Base.SecDevControl.BritezaUltraTree ultraTreeFalseDoc;
        private System.Windows.Forms.Button btnOutput;
        private System.Windows.Forms.Button btnClean;
        private System.Windows.Forms.GroupBox groupBoxLog;
        private System.Windows.Forms.TextBox textBoxLog;
        private System.Windows.Forms.GroupBox groupBoxFileInfo;
        private System.Windows.Forms.TextBox textBoxShowSelPath;
        private System.Windows.Forms.GroupBox groupBoxInfo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxUnFixNum;
        private System.Windows.Forms.TextBox textBoxAllNum;
        private System.Windows.Forms.TextBox textBoxFixedNum;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnCleanAll;
    }
}
