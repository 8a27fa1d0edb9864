namespace Briteza.Pdm.CommonUI
{
    partial class FormPdmMatchMcs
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
            this.panelFill = new System.Windows.Forms.Panel();
            this.listViewMatchData = new Briteza.Pdm.FormsEx.DoubleBufferListView();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelPink = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.btnYellow = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnGreed = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRed = new System.Windows.Forms.Button();
            this.gbExport = new System.Windows.Forms.GroupBox();
            this.btnUnMatchExcel = new System.Windows.Forms.Button();
            this.btnUnMatchRequire = new System.Windows.Forms.Button();
            this.gbMatch = new System.Windows.Forms.GroupBox();
            this.btnExeUpdate = new System.Windows.Forms.Button();
            this.btnExeMatch = new System.Windows.Forms.Button();
            this.gbView = new System.Windows.Forms.GroupBox();
            this.btnViewMatchResult = new System.Windows.Forms.Button();
            this.btnViewMatchRule = new System.Windows.Forms.Button();
            this.panelFill.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.gbExport.SuspendLayout();
            this.gbMatch.SuspendLayout();
            this.gbView.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFill
            // 
            this.panelFill.Controls.Add(this.listViewMatchData);
            this.panelFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFill.Location = new System.Drawing.Point(0, 0);
            this.panelFill.Name = "panelFill";
            this.panelFill.Size = new System.Drawing.Size(815, 207);
            this.panelFill.TabIndex = 1;
            // 
            // listViewMatchData
            // 
            this.listViewMatchData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewMatchData.FullRowSelect = true;
            this.listViewMatchData.HideSelection = false;
            this.listViewMatchData.Location = new System.Drawing.Point(0, 0);
            this.listViewMatchData.Name = "listViewMatchData";
            this.listViewMatchData.Size = new System.Drawing.Size(815, 207);
            this.listViewMatchData.TabIndex = 0;
            this.listViewMatchData.UseCompatibleStateImageBehavior = false;
            this.listViewMatchData.View = System.Windows.Forms.View.Details;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelPink);
            this.panelBottom.Controls.Add(this.button1);
            this.panelBottom.Controls.Add(this.label3);
            this.panelBottom.Controls.Add(this.btnYellow);
            this.panelBottom.Controls.Add(this.label2);
            this.panelBottom.Controls.Add(this.btnGreed);
            this.panelBottom.Controls.Add(this.label1);
            this.panelBottom.Controls.Add(this.btnRed);
            this.panelBottom.Controls.Add(this.gbExport);
            this.panelBottom.Controls.Add(this.gbMatch);
            this.panelBottom.Controls.Add(this.gbView);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 207);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(815, 165);
            this.panelBottom.TabIndex = 2;
            // 
            // labelPink
            // 
            this.labelPink.AutoSize = true;
            this.labelPink.Location = new System.Drawing.Point(576, 12);
            this.labelPink.Name = "labelPink";
            this.labelPink.Size = new System.Drawing.Size(209, 12);
            this.labelPink.TabIndex = 11;
            this.labelPink.Text = "粉色表示规则不存在，不进行匹配处理";
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.Pink;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button1.Location = new System.Drawing.Point(494, 10);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 17);
            this.button1.TabIndex = 10;
            this.button1.UseVisualStyleBackColor = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(105, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(365, 12);
            this.label3.TabIndex = 9;
            this.label3.Text = "黄色表示匹配到多个编码，需要手工选择一个编码或重定义匹配规则";
            // 
            // btnYellow
            // 
            this.btnYellow.BackColor = System.Drawing.Color.Yellow;
            this.btnYellow.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnYellow.Location = new System.Drawing.Point(23, 56);
            this.btnYellow.Name = "btnYellow";
            this.btnYellow.Size = new System.Drawing.Size(75, 17);
            this.btnYellow.TabIndex = 8;
            this.btnYellow.UseVisualStyleBackColor = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(105, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "绿色表示正常唯一匹配";
            // 
            // btnGreed
            // 
            this.btnGreed.BackColor = System.Drawing.Color.GreenYellow;
            this.btnGreed.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnGreed.Location = new System.Drawing.Point(23, 33);
            this.btnGreed.Name = "btnGreed";
            this.btnGreed.Size = new System.Drawing.Size(75, 17);
            this.btnGreed.TabIndex = 6;
            this.btnGreed.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(105, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(347, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "红色表示匹配不到或匹配错误,点击【详细信息】可查看错误信息";
            // 
            // btnRed
            // 
            this.btnRed.BackColor = System.Drawing.Color.Red;
            this.btnRed.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnRed.Location = new System.Drawing.Point(23, 10);
            this.btnRed.Name = "btnRed";
            this.btnRed.Size = new System.Drawing.Size(75, 17);
            this.btnRed.TabIndex = 4;
            this.btnRed.UseVisualStyleBackColor = false;
            // 
            // gbExport
            // 
            this.gbExport.Controls.Add(this.btnUnMatchExcel);
            this.gbExport.Controls.Add(this.btnUnMatchRequire);
            this.gbExport.Location = new System.Drawing.Point(554, 93);
            this.gbExport.Name = "gbExport";
            this.gbExport.Size = new System.Drawing.Size(249, 58);
            this.gbExport.TabIndex = 3;
            this.gbExport.TabStop = false;
            this.gbExport.Text = "未匹配处理";
            // 
            // btnUnMatchExcel
            // 
            this.btnUnMatchExcel.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnUnMatchExcel.Location = new System.Drawing.Point(130, 20);
            this.btnUnMatchExcel.Name = "btnUnMatchExcel";
            this.btnUnMatchExcel.Size = new System.Drawing.Size(90, 30);
            this.btnUnMatchExcel.TabIndex = 1;
            this.btnUnMatchExcel.Text = "输出excel";
            this.btnUnMatchExcel.UseVisualStyleBackColor = true;
            this.btnUnMatchExcel.Click += new System.EventHandler(this.btnUnMatchExcel_Click);
            // 
            // btnUnMatchRequire
            // 
            this.btnUnMatchRequire.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnUnMatchRequire.Location = new System.Drawing.Point(24, 20);
            this.btnUnMatchRequire.Name = "btnUnMatchRequire";
            this.btnUnMatchRequire.Size = new System.Drawing.Size(90, 30);
            this.btnUnMatchRequire.TabIndex = 0;
            this.btnUnMatchRequire.Text = "申请编码";
            this.btnUnMatchRequire.UseVisualStyleBackColor = true;
            this.btnUnMatchRequire.Click += new System.EventHandler(this.btnUnMatchRequire_Click);
            // 
            // gbMatch
            // 
            this.gbMatch.Controls.Add(this.btnExeUpdate);
            this.gbMatch.Controls.Add(this.btnExeMatch);
            this.gbMatch.Location = new System.Drawing.Point(21, 93);
            this.gbMatch.Name = "gbMatch";
            this.gbMatch.Size = new System.Drawing.Size(248, 58);
            this.gbMatch.TabIndex = 2;
            this.gbMatch.TabStop = false;
            this.gbMatch.Text = "匹配";
            // 
            // btnExeUpdate
            // 
            this.btnExeUpdate.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnExeUpdate.Location = new System.Drawing.Point(132, 20);
            this.btnExeUpdate.Name = "btnExeUpdate";
            this.btnExeUpdate.Size = new System.Drawing.Size(90, 30);
            this.btnExeUpdate.TabIndex = 1;
            this.btnExeUpdate.Text = "反写匹配结果";
            this.btnExeUpdate.UseVisualStyleBackColor = true;
            this.btnExeUpdate.Click += new System.EventHandler(this.btnExeUpdate_Click);
            // 
            // btnExeMatch
            // 
            this.btnExeMatch.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnExeMatch.Location = new System.Drawing.Point(24, 20);
            this.btnExeMatch.Name = "btnExeMatch";
            this.btnExeMatch.Size = new System.Drawing.Size(90, 30);
            this.btnExeMatch.TabIndex = 0;
            this.btnExeMatch.Text = "执行匹配";
            this.btnExeMatch.UseVisualStyleBackColor = true;
            this.btnExeMatch.Click += new System.EventHandler(this.btnExeMatch_Click);
            // 
            // gbView
            // 
            this.gbView.Controls.Add(this.btnViewMatchResult);
            this.gbView.Controls.Add(this.btnViewMatchRule);
            this.gbView.Location = new System.Drawing.Point(284, 93);
            this.gbView.Name = "gbView";
            this.gbView.Size = new System.Drawing.Size(255, 58);
            this.gbView.TabIndex = 0;
            this.gbView.TabStop = false;
            this.gbView.Text = "查看(选中行)";
            // 
            // btnViewMatchResult
            // 
            this.btnViewMatchResult.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnViewMatchResult.Location = new System.Drawing.Point(130, 20);
            this.btnViewMatchResult.Name = "btnViewMatchResult";
            this.btnViewMatchResult.Size = new System.Drawing.Size(90, 30);
            this.btnViewMatchResult.TabIndex = 1;
            this.btnViewMatchResult.Text = "详细信息";
            this.btnViewMatchResult.UseVisualStyleBackColor = true;
            this.btnViewMatchResult.Click += new System.EventHandler(this.btnViewMatchResult_Click);
            // 
            // btnViewMatchRule
            // 
            this.btnViewMatchRule.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnViewMatchRule.Location = new System.Drawing.Point(24, 20);
            this.btnViewMatchRule.Name = "btnViewMatchRule";
            this.btnViewMatchRule.Size = new System.Drawing.Size(90, 30);
            this.btnViewMatchRule.TabIndex = 0;
            this.btnViewMatchRule.Text = "匹配规则";
            this.btnViewMatchRule.UseVisualStyleBackColor = true;
            this.btnViewMatchRule.Click += new System.EventHandler(this.btnViewMatchRule_Click);
            // 
            // FormPdmMatchMcs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(815, 372);
            this.Controls.Add(this.panelFill);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimizeBox = false;
            this.Name = "FormPdmMatchMcs";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PDM（图纸、零件）编码匹配";
            this.Load += new System.EventHandler(this.FormPdmMatchMcs_Load);
            this.panelFill.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.gbExport.ResumeLayout(false);
            this.gbMatch.ResumeLayout(false);
            this.gbView.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelFill;
        private Briteza.Pdm.FormsEx.DoubleBufferListView listViewMatchData;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.GroupBox gbView;
        private System.Windows.Forms.Button btnViewMatchResult;
        private System.Windows.Forms.Button btnViewMatchRule;
        private System.Windows.Forms.GroupBox gbExport;
        private System.Windows.Forms.Button btnUnMatchExcel;
        private System.Windows.Forms.Button btnUnMatchRequire;
        private System.Windows.Forms.GroupBox gbMatch;
        private System.Windows.Forms.Button btnExeUpdate;
        private System.Windows.Forms.Button btnExeMatch;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnGreed;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnRed;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnYellow;
        private System.Windows.Forms.Label labelPink;
        private System.Windows.Forms.Button button1;
    }
}
