/*
 * Shows an import preview of a graph that the caller passes in. On load it embeds a borderless
 * FormPdmExtractBOM_InputPreview, built from that graph, which fills the upper panel. The bottom
 * panel holds one OK button that closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Base.FormsEx;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.CommonUI;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 文件夹导入预览窗口
    /// </summary>
    public class FormTemplateFolder_InputPreview : Form
    {
        /// <summary>
        /// This is kept from the constructor until Load, when it is handed to the embedded preview
        /// form.
        /// </summary>
        private BritezaGraph m_graphPreview;

        public FormTemplateFolder_InputPreview(BritezaGraph _graphPreview)
        {
            InitializeComponent();

            this.m_graphPreview = _graphPreview;
        }

        /// <summary>
        /// 加载窗口
        /// </summary>
        private void FormTemplateFolder_InputPreview_Load(object sender, EventArgs e)
        {
            FormPdmExtractBOM_InputPreview cForm = new FormPdmExtractBOM_InputPreview(this.m_graphPreview);
            // A form can be added to another control's Controls only when it is not top-level;
            // without this line the Add below throws.
            cForm.TopLevel = false;
            cForm.FormBorderStyle = FormBorderStyle.None;
            cForm.Dock = DockStyle.Fill;
            cForm.Visible = true;
            this.panel1.Controls.Add(cForm);
        }

        /// <summary>
        /// 点击确定按钮
        /// </summary>
        private void btnSure_Click(object sender, EventArgs e)
        {
            // Only closes the window; no result value is set here.
            this.Close();
        }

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
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnSure = new System.Windows.Forms.Button();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(721, 593);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnSure);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 593);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(721, 40);
            this.panel2.TabIndex = 1;
            // 
            // btnSure
            // 
            this.btnSure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSure.Location = new System.Drawing.Point(628, 3);
            this.btnSure.Name = "btnSure";
            this.btnSure.Size = new System.Drawing.Size(81, 30);
            this.btnSure.TabIndex = 0;
            this.btnSure.Text = "确定";
            this.btnSure.UseVisualStyleBackColor = true;
            this.btnSure.Click += new System.EventHandler(this.btnSure_Click);
            // 
            // FormTemplateFolder_InputPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(223)))), ((int)(((byte)(239)))));
            this.ClientSize = new System.Drawing.Size(721, 633);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Name = "FormTemplateFolder_InputPreview";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "导入预览";
            this.Load += new System.EventHandler(this.FormTemplateFolder_InputPreview_Load);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnSure;
    }
}
