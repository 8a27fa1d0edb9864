namespace Briteza.Workflow.CommonUI
{
    partial class FormLoadTaskComment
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
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.britezaUltraGridMessage = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.britezaUltraGridMessage)).BeginInit();
            this.SuspendLayout();
            // 
            // britezaUltraGridMessage
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            this.britezaUltraGridMessage.DisplayLayout.Appearance = appearance1;
            this.britezaUltraGridMessage.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.AlignWithDataRows;
            this.britezaUltraGridMessage.DisplayLayout.GroupByBox.Hidden = true;
            this.britezaUltraGridMessage.DisplayLayout.InterBandSpacing = 10;
            this.britezaUltraGridMessage.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.britezaUltraGridMessage.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.britezaUltraGridMessage.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.britezaUltraGridMessage.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.britezaUltraGridMessage.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.britezaUltraGridMessage.DisplayLayout.Override.CardAreaAppearance = appearance2;
            this.britezaUltraGridMessage.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.ForeColor = System.Drawing.Color.White;
            appearance3.TextHAlignAsString = "Left";
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.britezaUltraGridMessage.DisplayLayout.Override.HeaderAppearance = appearance3;
            this.britezaUltraGridMessage.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            this.britezaUltraGridMessage.DisplayLayout.Override.RowAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.britezaUltraGridMessage.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            this.britezaUltraGridMessage.DisplayLayout.Override.RowSelectorWidth = 12;
            this.britezaUltraGridMessage.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.britezaUltraGridMessage.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(169)))), ((int)(((byte)(226)))));
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(235)))), ((int)(((byte)(254)))));
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.britezaUltraGridMessage.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.britezaUltraGridMessage.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.britezaUltraGridMessage.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.britezaUltraGridMessage.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.britezaUltraGridMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.britezaUltraGridMessage.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.britezaUltraGridMessage.Location = new System.Drawing.Point(0, 0);
            this.britezaUltraGridMessage.Margin = new System.Windows.Forms.Padding(6);
            this.britezaUltraGridMessage.Name = "britezaUltraGridMessage";
            this.britezaUltraGridMessage.Size = new System.Drawing.Size(570, 401);
            this.britezaUltraGridMessage.TabIndex = 21;
            // 
            // FormLoadTaskComment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 401);
            this.Controls.Add(this.britezaUltraGridMessage);
            this.Name = "FormLoadTaskComment";
            this.Text = "流程处理信息";
            ((System.ComponentModel.ISupportInitialize)(this.britezaUltraGridMessage)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Briteza.Base.SecDevControl.BritezaUltraGrid britezaUltraGridMessage;
    }
}
