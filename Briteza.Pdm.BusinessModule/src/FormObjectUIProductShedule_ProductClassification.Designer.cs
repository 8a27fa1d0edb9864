namespace Briteza.Pdm.BusinessModule
{
    partial class FormObjectUIProductShedule_ProductClassification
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.dataGridProductList = new System.Windows.Forms.DataGridView();
            this.产品名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.产品进度 = new Briteza.Base.SecDevControl.DataGridViewProgressColumn();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbAllPage = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbCurPage = new System.Windows.Forms.TextBox();
            this.btnNext = new Briteza.Base.SecDevControl.BritezaButton();
            this.btnPre = new Briteza.Base.SecDevControl.BritezaButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ugridTmplateDoc = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridProductList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugridTmplateDoc)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridProductList
            // 
            this.dataGridProductList.AllowUserToAddRows = false;
            this.dataGridProductList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridProductList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridProductList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridProductList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridProductList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.产品名称,
            this.产品进度});
            this.dataGridProductList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridProductList.Location = new System.Drawing.Point(3, 17);
            this.dataGridProductList.MultiSelect = false;
            this.dataGridProductList.Name = "dataGridProductList";
            this.dataGridProductList.ReadOnly = true;
            this.dataGridProductList.RowHeadersWidth = 30;
            this.dataGridProductList.RowTemplate.Height = 23;
            this.dataGridProductList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridProductList.Size = new System.Drawing.Size(246, 430);
            this.dataGridProductList.TabIndex = 0;
            this.dataGridProductList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridProductList_CellClick);
            this.dataGridProductList.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridProductList_RowPostPaint);
            // 
            // 产品名称
            // 
            this.产品名称.HeaderText = "产品名称";
            this.产品名称.Name = "产品名称";
            this.产品名称.ReadOnly = true;
            // 
            // 产品进度
            // 
            this.产品进度.HeaderText = "产品进度";
            this.产品进度.Name = "产品进度";
            this.产品进度.ReadOnly = true;
            this.产品进度.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.产品进度.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1MinSize = 200;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2MinSize = 40;
            this.splitContainer1.Size = new System.Drawing.Size(800, 450);
            this.splitContainer1.SplitterDistance = 252;
            this.splitContainer1.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Window;
            this.groupBox1.Controls.Add(this.dataGridProductList);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(252, 450);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "产品进度列表";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lbAllPage);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.tbCurPage);
            this.panel1.Controls.Add(this.btnNext);
            this.panel1.Controls.Add(this.btnPre);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 413);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(544, 37);
            this.panel1.TabIndex = 2;
            // 
            // lbAllPage
            // 
            this.lbAllPage.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lbAllPage.AutoSize = true;
            this.lbAllPage.Location = new System.Drawing.Point(289, 8);
            this.lbAllPage.Name = "lbAllPage";
            this.lbAllPage.Size = new System.Drawing.Size(11, 12);
            this.lbAllPage.TabIndex = 4;
            this.lbAllPage.Text = "1";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(274, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "/";
            // 
            // tbCurPage
            // 
            this.tbCurPage.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.tbCurPage.Location = new System.Drawing.Point(240, 4);
            this.tbCurPage.Name = "tbCurPage";
            this.tbCurPage.Size = new System.Drawing.Size(32, 21);
            this.tbCurPage.TabIndex = 2;
            this.tbCurPage.Text = "1";
            this.tbCurPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbCurPage.TextChanged += new System.EventHandler(this.tbCurPage_TextChanged);
            this.tbCurPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbCurPage_KeyDown);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnNext.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnNext.Location = new System.Drawing.Point(459, 4);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(55, 24);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "下一页";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPre
            // 
            this.btnPre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPre.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnPre.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPre.Location = new System.Drawing.Point(33, 4);
            this.btnPre.MinimumSize = new System.Drawing.Size(40, 0);
            this.btnPre.Name = "btnPre";
            this.btnPre.Size = new System.Drawing.Size(56, 24);
            this.btnPre.TabIndex = 0;
            this.btnPre.Text = "上一页";
            this.btnPre.UseVisualStyleBackColor = true;
            this.btnPre.Click += new System.EventHandler(this.btnPre_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.Window;
            this.groupBox2.Controls.Add(this.ugridTmplateDoc);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(544, 413);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "产品进度详情";
            // 
            // ugridTmplateDoc
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            this.ugridTmplateDoc.DisplayLayout.Appearance = appearance1;
            this.ugridTmplateDoc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugridTmplateDoc.Location = new System.Drawing.Point(3, 17);
            this.ugridTmplateDoc.Name = "ugridTmplateDoc";
            this.ugridTmplateDoc.Size = new System.Drawing.Size(538, 393);
            this.ugridTmplateDoc.TabIndex = 0;
            // 
            // FormObjectUIProductShedule_ProductClassification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.splitContainer1);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "FormObjectUIProductShedule_ProductClassification";
            this.Text = "项目进度";
            this.Load += new System.EventHandler(this.FormObjectUIProductShedule_ProductClassification_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridProductList)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugridTmplateDoc)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridProductList;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupBox1;
        private Briteza.Base.SecDevControl.BritezaUltraGrid ugridTmplateDoc;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private Briteza.Base.SecDevControl.BritezaButton btnNext;
        private Briteza.Base.SecDevControl.BritezaButton btnPre;
        private System.Windows.Forms.TextBox tbCurPage;
        private System.Windows.Forms.DataGridViewTextBoxColumn 产品名称;
        private Briteza.Base.SecDevControl.DataGridViewProgressColumn 产品进度;
        private System.Windows.Forms.Label lbAllPage;
        private System.Windows.Forms.Label label1;
    }
}
