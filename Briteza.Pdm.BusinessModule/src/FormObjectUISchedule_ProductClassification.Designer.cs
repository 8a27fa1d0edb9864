namespace Briteza.Pdm.BusinessModule
{
    partial class FormObjectUISchedule_ProductClassification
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataTemplateDoc = new System.Windows.Forms.DataGridView();
            this.menuStripDoc = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.定位ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbPercent = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.所属产品 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.所属文件夹 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.文件名称 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.完成进度 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataTemplateDoc)).BeginInit();
            this.menuStripDoc.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataTemplateDoc
            // 
            this.dataTemplateDoc.AllowUserToAddRows = false;
            this.dataTemplateDoc.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataTemplateDoc.BackgroundColor = System.Drawing.SystemColors.GradientActiveCaption;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataTemplateDoc.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataTemplateDoc.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataTemplateDoc.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.所属产品,
            this.所属文件夹,
            this.文件名称,
            this.完成进度});
            this.dataTemplateDoc.ContextMenuStrip = this.menuStripDoc;
            this.dataTemplateDoc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataTemplateDoc.GridColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.dataTemplateDoc.Location = new System.Drawing.Point(0, 0);
            this.dataTemplateDoc.MultiSelect = false;
            this.dataTemplateDoc.Name = "dataTemplateDoc";
            this.dataTemplateDoc.RowTemplate.Height = 23;
            this.dataTemplateDoc.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataTemplateDoc.Size = new System.Drawing.Size(692, 277);
            this.dataTemplateDoc.TabIndex = 0;
            this.dataTemplateDoc.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataTemplateDoc_CellClick);
            this.dataTemplateDoc.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataTemplateDoc_RowPostPaint);
            // 
            // menuStripDoc
            // 
            this.menuStripDoc.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.menuStripDoc.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.定位ToolStripMenuItem});
            this.menuStripDoc.Name = "menuStripDoc";
            this.menuStripDoc.Size = new System.Drawing.Size(101, 26);
            // 
            // 定位ToolStripMenuItem
            // 
            this.定位ToolStripMenuItem.Name = "定位ToolStripMenuItem";
            this.定位ToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.定位ToolStripMenuItem.Text = "定位";
            this.定位ToolStripMenuItem.Click += new System.EventHandler(this.定位ToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbPercent);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(692, 81);
            this.panel1.TabIndex = 1;
            // 
            // lbPercent
            // 
            this.lbPercent.AutoSize = true;
            this.lbPercent.Location = new System.Drawing.Point(72, 38);
            this.lbPercent.Name = "lbPercent";
            this.lbPercent.Size = new System.Drawing.Size(41, 12);
            this.lbPercent.TabIndex = 3;
            this.lbPercent.Text = "百分比";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "当前进度：";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dataTemplateDoc);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 81);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(692, 277);
            this.panel2.TabIndex = 2;
            // 
            // 所属产品
            // 
            this.所属产品.HeaderText = "所属产品";
            this.所属产品.Name = "所属产品";
            this.所属产品.ReadOnly = true;
            // 
            // 所属文件夹
            // 
            this.所属文件夹.HeaderText = "所属文件夹";
            this.所属文件夹.Name = "所属文件夹";
            this.所属文件夹.ReadOnly = true;
            // 
            // 文件名称
            // 
            this.文件名称.FillWeight = 200F;
            this.文件名称.HeaderText = "文件名称";
            this.文件名称.Name = "文件名称";
            this.文件名称.ReadOnly = true;
            // 
            // 完成进度
            // 
            this.完成进度.HeaderText = "完成进度";
            this.完成进度.Name = "完成进度";
            this.完成进度.ReadOnly = true;
            // 
            // FormObjectUISchedule_ProductClassification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 358);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "FormObjectUISchedule_ProductClassification";
            this.Text = "项目进度";
            this.Load += new System.EventHandler(this.FormObjectUISchedule_ProductClassification_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataTemplateDoc)).EndInit();
            this.menuStripDoc.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataTemplateDoc;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbPercent;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ContextMenuStrip menuStripDoc;
        private System.Windows.Forms.ToolStripMenuItem 定位ToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn 所属产品;
        private System.Windows.Forms.DataGridViewTextBoxColumn 所属文件夹;
        private System.Windows.Forms.DataGridViewTextBoxColumn 文件名称;
        private System.Windows.Forms.DataGridViewTextBoxColumn 完成进度;
    }
}
