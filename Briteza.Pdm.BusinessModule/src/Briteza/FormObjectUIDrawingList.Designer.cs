namespace Briteza
{
    using System.Drawing;
    using Briteza.Base.SecDevControl;
    using Briteza.Pdm.FormsEx;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;

    namespace Pdm
    {
        namespace BusinessModule
        {
            partial class FormObjectUIDrawingList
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
                    Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
                    Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
                    Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
                    Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
                    Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
                    Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
                    this.ultraGridDoc = new BritezaUltraGrid();
                    ((System.ComponentModel.ISupportInitialize)(this.ultraGridDoc)).BeginInit();
                    this.SuspendLayout();
                    // 
                    // ultraGridDoc
                    // 
                    this.ultraGridDoc.AllowDrop = true;
                    appearance34.BackColor = Color.White;
                    appearance34.BackColor2 = Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
                    appearance34.BackGradientStyle = GradientStyle.ForwardDiagonal;
                    this.ultraGridDoc.DisplayLayout.Appearance = appearance34;
                    this.ultraGridDoc.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
                    this.ultraGridDoc.DisplayLayout.EmptyRowSettings.Style = EmptyRowStyle.HideRowSelector;
                    this.ultraGridDoc.DisplayLayout.GroupByBox.Hidden = true;
                    this.ultraGridDoc.DisplayLayout.InterBandSpacing = 10;
                    this.ultraGridDoc.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
                    this.ultraGridDoc.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
                    this.ultraGridDoc.DisplayLayout.Override.AllowGroupBy = DefaultableBoolean.False;
                    this.ultraGridDoc.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
                    this.ultraGridDoc.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
                    appearance30.BackColor = Color.Transparent;
                    this.ultraGridDoc.DisplayLayout.Override.CardAreaAppearance = appearance30;
                    this.ultraGridDoc.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
                    appearance31.BackColor = Color.FromArgb(61, 149, 255);
                    appearance31.BackColor2 = Color.FromArgb(1, 68, 208);
                    appearance31.BackGradientStyle = GradientStyle.Vertical;
                    appearance31.ForeColor = Color.White;
                    appearance31.TextHAlignAsString = "Left";
                    appearance31.ThemedElementAlpha = Alpha.Transparent;
                    this.ultraGridDoc.DisplayLayout.Override.HeaderAppearance = appearance31;
                    this.ultraGridDoc.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
                    appearance32.BorderColor = Color.FromArgb(1, 68, 208);
                    this.ultraGridDoc.DisplayLayout.Override.RowAppearance = appearance32;
                    appearance28.BackColor = Color.FromArgb(61, 149, 255);
                    appearance28.BackColor2 = Color.FromArgb(1, 68, 208);
                    appearance28.BackGradientStyle = GradientStyle.Vertical;
                    this.ultraGridDoc.DisplayLayout.Override.RowSelectorAppearance = appearance28;
                    this.ultraGridDoc.DisplayLayout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.ListIndex;
                    this.ultraGridDoc.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
                    this.ultraGridDoc.DisplayLayout.Override.RowSelectorStyle = Infragistics.Win.HeaderStyle.Standard;
                    this.ultraGridDoc.DisplayLayout.Override.RowSizing = RowSizing.AutoFree;
                    this.ultraGridDoc.DisplayLayout.Override.RowSpacingBefore = 2;
                    appearance7.BackColor = Color.FromArgb(129, 169, 226);
                    appearance7.BackColor2 = Color.FromArgb(221, 235, 254);
                    appearance7.BackGradientStyle = GradientStyle.Vertical;
                    appearance7.ForeColor = Color.Black;
                    this.ultraGridDoc.DisplayLayout.Override.SelectedRowAppearance = appearance7;
                    this.ultraGridDoc.DisplayLayout.Override.SelectTypeRow = SelectType.Single;
                    this.ultraGridDoc.DisplayLayout.RowConnectorStyle = RowConnectorStyle.Solid;
                    this.ultraGridDoc.DisplayLayout.TabNavigation = TabNavigation.NextControlOnLastCell;
                    this.ultraGridDoc.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.ultraGridDoc.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                    this.ultraGridDoc.Location = new System.Drawing.Point(0, 0);
                    this.ultraGridDoc.Margin = new System.Windows.Forms.Padding(6);
                    this.ultraGridDoc.Name = "ultraGridDoc";
                    this.ultraGridDoc.Size = new System.Drawing.Size(600, 360);
                    this.ultraGridDoc.TabIndex = 24;
                    this.ultraGridDoc.InitializeRow += this.ultraGridDoc_InitializeRow;
                    this.ultraGridDoc.AfterSelectChange += this.ultraGridDoc_AfterSelectChange;
                    // 
                    // FormObjectUIDrawingList
                    // 
                    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
                    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                    this.BackColor = System.Drawing.Color.White;
                    this.ClientSize = new System.Drawing.Size(600, 360);
                    this.Controls.Add(this.ultraGridDoc);
                    this.Margin = new System.Windows.Forms.Padding(3);
                    this.Name = "FormObjectUIDrawingList";
                    this.Text = "FormObjectUIDrawingList";
                    this.Load += FormObjectUIDrawingList_Load;

                    this.ultraGridDoc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGridDoc_MouseDown);
                    this.ultraGridDoc.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraGridDoc_MouseDoubleClick);
                    ((System.ComponentModel.ISupportInitialize)(this.ultraGridDoc)).EndInit();
                    this.ResumeLayout(false);
                }

                #endregion
                private BritezaUltraGrid ultraGridDoc;
            }
        }
    }
}
