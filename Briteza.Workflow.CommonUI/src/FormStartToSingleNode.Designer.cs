namespace Briteza.Workflow.CommonUI
{
    partial class FormStartToSingleNode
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
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.flowPanelNodeList = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBoxAccepters = new System.Windows.Forms.GroupBox();
            this.ultraTextAccepters = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.groupBoxAccepters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextAccepters)).BeginInit();
            this.SuspendLayout();
            // 
            // flowPanelNodeList
            // 
            this.flowPanelNodeList.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowPanelNodeList.Location = new System.Drawing.Point(0, 0);
            this.flowPanelNodeList.Name = "flowPanelNodeList";
            this.flowPanelNodeList.Size = new System.Drawing.Size(505, 64);
            this.flowPanelNodeList.TabIndex = 1;
            // 
            // groupBoxAccepters
            // 
            this.groupBoxAccepters.Controls.Add(this.ultraTextAccepters);
            this.groupBoxAccepters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxAccepters.Location = new System.Drawing.Point(0, 64);
            this.groupBoxAccepters.Name = "groupBoxAccepters";
            this.groupBoxAccepters.Size = new System.Drawing.Size(505, 64);
            this.groupBoxAccepters.TabIndex = 3;
            this.groupBoxAccepters.TabStop = false;
            this.groupBoxAccepters.Text = "接收人";
            // 
            // ultraTextAccepters
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ultraTextAccepters.Appearance = appearance1;
            this.ultraTextAccepters.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            editorButton1.Text = "...";
            this.ultraTextAccepters.ButtonsRight.Add(editorButton1);
            this.ultraTextAccepters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTextAccepters.Location = new System.Drawing.Point(3, 17);
            this.ultraTextAccepters.Multiline = true;
            this.ultraTextAccepters.Name = "ultraTextAccepters";
            this.ultraTextAccepters.NullText = "接收人列表";
            appearance2.ForeColor = System.Drawing.Color.Gray;
            this.ultraTextAccepters.NullTextAppearance = appearance2;
            this.ultraTextAccepters.ReadOnly = true;
            this.ultraTextAccepters.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.ultraTextAccepters.Size = new System.Drawing.Size(499, 44);
            this.ultraTextAccepters.TabIndex = 7;
            this.ultraTextAccepters.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.ultraTextAccepters_EditorButtonClick);
            // 
            // FormStartToSingleNode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(505, 128);
            this.Controls.Add(this.groupBoxAccepters);
            this.Controls.Add(this.flowPanelNodeList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormStartToSingleNode";
            this.Text = "单节点发送";
            this.Load += new System.EventHandler(this.FormSingleNodeSend_Load);
            this.groupBoxAccepters.ResumeLayout(false);
            this.groupBoxAccepters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextAccepters)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowPanelNodeList;
        private System.Windows.Forms.GroupBox groupBoxAccepters;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextAccepters;
    }
}
