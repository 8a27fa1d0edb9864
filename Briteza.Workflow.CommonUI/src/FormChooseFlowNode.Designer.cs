namespace Briteza.Workflow.CommonUI
{
    partial class FormChooseFlowNode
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
            this.label1 = new System.Windows.Forms.Label();
            this.gbNodes = new System.Windows.Forms.GroupBox();
            this.gbCC = new System.Windows.Forms.GroupBox();
            this.gbTitle = new System.Windows.Forms.GroupBox();
            this.tbTitle = new System.Windows.Forms.TextBox();
            this.gbTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.label1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 22);
            this.label1.TabIndex = 1;
            this.label1.Text = "选择节点";
            // 
            // gbNodes
            // 
            this.gbNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbNodes.Location = new System.Drawing.Point(0, 124);
            this.gbNodes.Name = "gbNodes";
            this.gbNodes.Size = new System.Drawing.Size(800, 147);
            this.gbNodes.TabIndex = 2;
            this.gbNodes.TabStop = false;
            this.gbNodes.Text = "提交节点";
            // 
            // gbCC
            // 
            this.gbCC.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbCC.Location = new System.Drawing.Point(0, 271);
            this.gbCC.Name = "gbCC";
            this.gbCC.Size = new System.Drawing.Size(800, 179);
            this.gbCC.TabIndex = 3;
            this.gbCC.TabStop = false;
            this.gbCC.Text = "抄送";
            // 
            // gbTitle
            // 
            this.gbTitle.Controls.Add(this.tbTitle);
            this.gbTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbTitle.Location = new System.Drawing.Point(0, 22);
            this.gbTitle.Name = "gbTitle";
            this.gbTitle.Size = new System.Drawing.Size(800, 102);
            this.gbTitle.TabIndex = 4;
            this.gbTitle.TabStop = false;
            this.gbTitle.Text = "标题";
            // 
            // tbTitle
            // 
            this.tbTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbTitle.Location = new System.Drawing.Point(3, 17);
            this.tbTitle.Multiline = true;
            this.tbTitle.Name = "tbTitle";
            this.tbTitle.Size = new System.Drawing.Size(794, 82);
            this.tbTitle.TabIndex = 0;
            // 
            // FormChooseFlowNode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.gbNodes);
            this.Controls.Add(this.gbCC);
            this.Controls.Add(this.gbTitle);
            this.Controls.Add(this.label1);
            this.Name = "FormChooseFlowNode";
            this.Text = "FormChooseFlowNode";
            this.gbTitle.ResumeLayout(false);
            this.gbTitle.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbNodes;
        private System.Windows.Forms.GroupBox gbCC;
        private System.Windows.Forms.GroupBox gbTitle;
        private System.Windows.Forms.TextBox tbTitle;
    }
}
