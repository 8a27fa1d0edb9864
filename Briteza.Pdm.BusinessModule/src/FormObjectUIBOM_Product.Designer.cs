namespace Briteza.Pdm.BusinessModule
{
    partial class FormObjectUIBOM_Product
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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("                                     \r\n\r\n        \r\n", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormObjectUIBOM_Product));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.panelBotton = new System.Windows.Forms.Panel();
            this.groupBoxBOM = new System.Windows.Forms.GroupBox();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnExportLeft = new Briteza.Base.SecDevControl.BritezaButton();
            this.btnExportCom = new Briteza.Base.SecDevControl.BritezaButton();
            this.btnExportRight = new Briteza.Base.SecDevControl.BritezaButton();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnCom = new System.Windows.Forms.Button();
            this.cbAllBom = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbBomVersion = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.labelBOM = new System.Windows.Forms.Label();
            this.ultraFlowLayoutManager1 = new Infragistics.Win.Misc.UltraFlowLayoutManager(this.components);
            this.toolTip = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.panelBotton.SuspendLayout();
            this.groupBoxBOM.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbAllBom)).BeginInit();
            this.ultraPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbBomVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFlowLayoutManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelBotton
            // 
            this.panelBotton.Controls.Add(this.groupBoxBOM);
            this.panelBotton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBotton.Location = new System.Drawing.Point(0, 50);
            this.panelBotton.Name = "panelBotton";
            this.panelBotton.Size = new System.Drawing.Size(904, 371);
            this.panelBotton.TabIndex = 2;
            // 
            // groupBoxBOM
            // 
            this.groupBoxBOM.Controls.Add(this.panelLeft);
            this.groupBoxBOM.Controls.Add(this.panelRight);
            this.groupBoxBOM.Controls.Add(this.panel3);
            this.groupBoxBOM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxBOM.Location = new System.Drawing.Point(0, 0);
            this.groupBoxBOM.Name = "groupBoxBOM";
            this.groupBoxBOM.Size = new System.Drawing.Size(904, 371);
            this.groupBoxBOM.TabIndex = 0;
            this.groupBoxBOM.TabStop = false;
            this.groupBoxBOM.Text = "BOM预览";
            // 
            // panelLeft
            // 
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(3, 23);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(898, 321);
            this.panelLeft.TabIndex = 0;
            this.panelLeft.SizeChanged += new System.EventHandler(this.panelLeft_SizeChanged);
            // 
            // panelRight
            // 
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(901, 23);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(0, 321);
            this.panelRight.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnExportLeft);
            this.panel3.Controls.Add(this.btnExportCom);
            this.panel3.Controls.Add(this.btnExportRight);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(3, 344);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(898, 24);
            this.panel3.TabIndex = 2;
            // 
            // btnExportLeft
            // 
            this.btnExportLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnExportLeft.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExportLeft.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExportLeft.Location = new System.Drawing.Point(0, 0);
            this.btnExportLeft.Name = "btnExportLeft";
            this.btnExportLeft.Size = new System.Drawing.Size(898, 24);
            this.btnExportLeft.TabIndex = 0;
            this.btnExportLeft.Text = "导出";
            this.btnExportLeft.ToolTipMsg = "";
            this.btnExportLeft.UseVisualStyleBackColor = true;
            this.btnExportLeft.Click += new System.EventHandler(this.btnExportLeft_Click);
            // 
            // btnExportCom
            // 
            this.btnExportCom.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnExportCom.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExportCom.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExportCom.Location = new System.Drawing.Point(898, 0);
            this.btnExportCom.Name = "btnExportCom";
            this.btnExportCom.Size = new System.Drawing.Size(0, 24);
            this.btnExportCom.TabIndex = 1;
            this.btnExportCom.Text = "对比结果输出";
            this.btnExportCom.ToolTipMsg = "";
            this.btnExportCom.UseVisualStyleBackColor = true;
            this.btnExportCom.Click += new System.EventHandler(this.btnExportCom_Click);
            // 
            // btnExportRight
            // 
            this.btnExportRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnExportRight.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExportRight.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExportRight.Location = new System.Drawing.Point(898, 0);
            this.btnExportRight.Name = "btnExportRight";
            this.btnExportRight.Size = new System.Drawing.Size(0, 24);
            this.btnExportRight.TabIndex = 2;
            this.btnExportRight.Text = "导出";
            this.btnExportRight.ToolTipMsg = "";
            this.btnExportRight.UseVisualStyleBackColor = true;
            this.btnExportRight.Click += new System.EventHandler(this.btnExportRight_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panel2);
            this.panelTop.Controls.Add(this.panel1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(904, 50);
            this.panelTop.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.Controls.Add(this.btnRefresh);
            this.panel2.Controls.Add(this.btnDel);
            this.panel2.Controls.Add(this.btnAdd);
            this.panel2.Controls.Add(this.btnCom);
            this.panel2.Controls.Add(this.cbAllBom);
            this.panel2.Controls.Add(this.ultraPanel1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(276, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.panel2.Size = new System.Drawing.Size(628, 50);
            this.panel2.TabIndex = 1;
            this.panel2.SizeChanged += new System.EventHandler(this.panel2_SizeChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.AutoSize = true;
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnRefresh.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRefresh.Location = new System.Drawing.Point(5, 10);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(70, 30);
            this.btnRefresh.TabIndex = 4;
            this.btnRefresh.Text = "刷新";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnDel
            // 
            this.btnDel.AutoSize = true;
            this.btnDel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnDel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDel.Location = new System.Drawing.Point(80, 10);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(70, 30);
            this.btnDel.TabIndex = 5;
            this.btnDel.Text = "删除";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.AutoSize = true;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAdd.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAdd.Location = new System.Drawing.Point(155, 10);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(87, 30);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.Text = "新增基线";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnCom
            // 
            this.btnCom.AutoSize = true;
            this.btnCom.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCom.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCom.Location = new System.Drawing.Point(247, 10);
            this.btnCom.Name = "btnCom";
            this.btnCom.Size = new System.Drawing.Size(70, 30);
            this.btnCom.TabIndex = 8;
            this.btnCom.Text = "对比";
            this.btnCom.UseVisualStyleBackColor = true;
            this.btnCom.Click += new System.EventHandler(this.btnCom_Click);
            // 
            // cbAllBom
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Control;
            appearance1.TextVAlignAsString = "Middle";
            this.cbAllBom.Appearance = appearance1;
            this.cbAllBom.BackColor = System.Drawing.SystemColors.Control;
            this.cbAllBom.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
            this.cbAllBom.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cbAllBom.Location = new System.Drawing.Point(322, 11);
            this.cbAllBom.Name = "cbAllBom";
            this.cbAllBom.Nullable = false;
            this.cbAllBom.NullText = "无版本信息";
            this.cbAllBom.Size = new System.Drawing.Size(188, 28);
            this.cbAllBom.TabIndex = 4;
            this.cbAllBom.ValueChanged += new System.EventHandler(this.cbAllBom_ValueChanged);
            // 
            // ultraPanel1
            // 
            appearance2.ImageBackground = global::Briteza.Pdm.BusinessModule.Properties.Resources.问号提示;
            this.ultraPanel1.Appearance = appearance2;
            this.ultraPanel1.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.ultraPanel1.Location = new System.Drawing.Point(515, 15);
            this.ultraPanel1.Name = "ultraPanel1";
            this.ultraPanel1.Size = new System.Drawing.Size(20, 20);
            this.ultraPanel1.TabIndex = 9;
            ultraToolTipInfo1.ToolTipText = "                                     \r\n\r\n        \r\n";
            ultraToolTipInfo1.ToolTipTextFormatted = resources.GetString("ultraToolTipInfo1.ToolTipTextFormatted");
            this.toolTip.SetUltraToolTip(this.ultraPanel1, ultraToolTipInfo1);
            this.ultraPanel1.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.ultraPanel1_MouseEnterElement);
            this.ultraPanel1.MouseLeaveElement += new Infragistics.Win.UIElementEventHandler(this.ultraPanel1_MouseLeaveElement);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbBomVersion);
            this.panel1.Controls.Add(this.labelBOM);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(276, 50);
            this.panel1.TabIndex = 0;
            // 
            // cbBomVersion
            // 
            appearance3.BackColor = System.Drawing.SystemColors.Control;
            appearance3.TextVAlignAsString = "Middle";
            this.cbBomVersion.Appearance = appearance3;
            this.cbBomVersion.BackColor = System.Drawing.SystemColors.Control;
            this.cbBomVersion.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
            this.cbBomVersion.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cbBomVersion.Location = new System.Drawing.Point(82, 10);
            this.cbBomVersion.Name = "cbBomVersion";
            this.cbBomVersion.Nullable = false;
            this.cbBomVersion.NullText = "无版本信息";
            this.cbBomVersion.Size = new System.Drawing.Size(188, 28);
            this.cbBomVersion.TabIndex = 9;
            this.cbBomVersion.ValueChanged += new System.EventHandler(this.cbBomVersion_ValueChanged);
            // 
            // labelBOM
            // 
            this.labelBOM.AutoSize = true;
            this.labelBOM.Location = new System.Drawing.Point(4, 13);
            this.labelBOM.Name = "labelBOM";
            this.labelBOM.Size = new System.Drawing.Size(79, 20);
            this.labelBOM.TabIndex = 0;
            this.labelBOM.Text = "BOM版本:";
            // 
            // ultraFlowLayoutManager1
            // 
            this.ultraFlowLayoutManager1.ContainerControl = this.panel2;
            this.ultraFlowLayoutManager1.HorizontalAlignment = Infragistics.Win.Layout.DefaultableFlowLayoutAlignment.Near;
            // 
            // toolTip
            // 
            this.toolTip.ContainingControl = this;
            // 
            // FormObjectUIBOM_Product
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(904, 421);
            this.Controls.Add(this.panelBotton);
            this.Controls.Add(this.panelTop);
            this.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "FormObjectUIBOM_Product";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "";
            this.Load += new System.EventHandler(this.FormObjectUISnapshot_Product_Load);
            this.SizeChanged += new System.EventHandler(this.FormObjectUIBOM_Product_SizeChanged);
            this.panelBotton.ResumeLayout(false);
            this.groupBoxBOM.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbAllBom)).EndInit();
            this.ultraPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbBomVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFlowLayoutManager1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelBotton;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.GroupBox groupBoxBOM;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCom;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Panel panel1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbAllBom;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbBomVersion;
        private Infragistics.Win.Misc.UltraFlowLayoutManager ultraFlowLayoutManager1;
        private System.Windows.Forms.Label labelBOM;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelRight;
        private Infragistics.Win.Misc.UltraPanel ultraPanel1;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTip;
        private System.Windows.Forms.Panel panel3;
        private Briteza.Base.SecDevControl.BritezaButton btnExportLeft;
        private Briteza.Base.SecDevControl.BritezaButton btnExportCom;
        private Briteza.Base.SecDevControl.BritezaButton btnExportRight;
    }
}
