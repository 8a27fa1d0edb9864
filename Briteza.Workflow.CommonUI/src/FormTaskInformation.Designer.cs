namespace Briteza.Workflow.CommonUI
{
    partial class FormTaskInformation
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
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.ultraTabPageTruck = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageTrack = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageComments = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageLoadTaskComment = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabTaskInformation = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabTaskInformation)).BeginInit();
            this.ultraTabTaskInformation.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageTruck
            // 
            this.ultraTabPageTruck.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageTruck.Name = "ultraTabPageTruck";
            this.ultraTabPageTruck.Size = new System.Drawing.Size(602, 512);
            // 
            // ultraTabPageTrack
            // 
            this.ultraTabPageTrack.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageTrack.Name = "ultraTabPageTrack";
            this.ultraTabPageTrack.Size = new System.Drawing.Size(602, 512);
            // 
            // ultraTabPageComments
            // 
            this.ultraTabPageComments.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageComments.Name = "ultraTabPageComments";
            this.ultraTabPageComments.Size = new System.Drawing.Size(602, 512);
            // 
            // ultraTabPageLoadTaskComment
            // 
            this.ultraTabPageLoadTaskComment.Location = new System.Drawing.Point(2, 21);
            this.ultraTabPageLoadTaskComment.Name = "ultraTabPageLoadTaskComment";
            this.ultraTabPageLoadTaskComment.Size = new System.Drawing.Size(602, 512);
            // 
            // ultraTabTaskInformation
            // 
            this.ultraTabTaskInformation.Controls.Add(this.ultraTabSharedControlsPage2);
            this.ultraTabTaskInformation.Controls.Add(this.ultraTabPageTruck);
            this.ultraTabTaskInformation.Controls.Add(this.ultraTabPageTrack);
            this.ultraTabTaskInformation.Controls.Add(this.ultraTabPageComments);
            this.ultraTabTaskInformation.Controls.Add(this.ultraTabPageLoadTaskComment);
            this.ultraTabTaskInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabTaskInformation.Location = new System.Drawing.Point(0, 0);
            this.ultraTabTaskInformation.Name = "ultraTabTaskInformation";
            this.ultraTabTaskInformation.SharedControlsPage = this.ultraTabSharedControlsPage2;
            this.ultraTabTaskInformation.Size = new System.Drawing.Size(606, 535);
            this.ultraTabTaskInformation.TabIndex = 2;
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance1.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            ultraTab1.Appearance = appearance1;
            ultraTab1.TabPage = this.ultraTabPageTruck;
            ultraTab1.Text = "轨迹图";
            appearance2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            ultraTab2.Appearance = appearance2;
            ultraTab2.TabPage = this.ultraTabPageTrack;
            ultraTab2.Text = "日志";
            appearance3.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance3.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            ultraTab3.Appearance = appearance3;
            ultraTab3.TabPage = this.ultraTabPageComments;
            ultraTab3.Text = "评论";
            appearance4.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance4.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            ultraTab4.Appearance = appearance4;
            ultraTab4.TabPage = this.ultraTabPageLoadTaskComment;
            ultraTab4.Text = "流程处理信息";
            this.ultraTabTaskInformation.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4});
            this.ultraTabTaskInformation.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2003;
            // 
            // ultraTabSharedControlsPage2
            // 
            this.ultraTabSharedControlsPage2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            this.ultraTabSharedControlsPage2.Size = new System.Drawing.Size(602, 512);
            // 
            // FormTaskInformation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(606, 535);
            this.Controls.Add(this.ultraTabTaskInformation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FormTaskInformation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "当前任务：";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormTaskInformation_Load);
            this.Shown += new System.EventHandler(this.FormTaskInformation_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabTaskInformation)).EndInit();
            this.ultraTabTaskInformation.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabTaskInformation;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageTruck;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageTrack;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageComments;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageLoadTaskComment;
    }
}
