/*
 * Builds a fixed-size dialog with two name text boxes, two combo boxes, a check box and a
 * condition grid inside the left panel of a split container. The caller passes three dictionaries
 * to the constructor. When the form loads, one combo box gets the public fields of MetaDefine.Type
 * and the other gets the keys of m_dictProp. Both buttons simply close the form.
 */
using Briteza.Base.FormsEx;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Pdm.FormsEx;

namespace Briteza.Pdm.Assistant
{
    public class FormCreateNewPropCfg : BritezaForm
    {
        private Dictionary<string, IList<BritezaObject>> m_dictCondition;
        private Dictionary<string, IList<BritezaObject>> m_dictProp;
        private Dictionary<string, BritezaGraphNode> m_dicObjectProp;

        private IContainer components = null;
        private Label label1;
        private TextBox tbItemCondition;
        private TextBox tbItemProp;
        private Label label2;
        private Label label3;
        private ComboBox cbObjName;
        private ComboBox cbProp;
        private CheckBox cbCopyFromProp;
        private GroupBox groupBox1;
        private Button btnEnter;
        private Button btnCancel;
        private DataGridEx dgCondition;
        private SplitContainer splitContainer1;

        #region "构造函数"
        public FormCreateNewPropCfg()
        { 
            InitializeComponent();
        }

        /// <summary>
        /// Stores the caller's dictionary references rather than copies, so the form and the caller
        /// share the same collections.
        /// </summary>
        public FormCreateNewPropCfg(Dictionary<string, BritezaGraphNode> _dicObjectProp, Dictionary<string, IList<BritezaObject>> _dictCondition, Dictionary<string, IList<BritezaObject>> _dictProp)
        {
            InitializeComponent();

            this.m_dicObjectProp = _dicObjectProp;
            this.m_dictCondition = _dictCondition;
            this.m_dictProp = _dictProp;
        }
        #endregion

        private void FormCreateNewPropCfg_Load(object sender, System.EventArgs e)
        {
            // GetFields returns FieldInfo objects, not strings, so SelectedItem on this combo box
            // yields a FieldInfo.
            this.cbObjName.Items.AddRange(typeof(MetaDefine.Type).GetFields());
            // m_dictProp must be non-null here, and only the three-argument constructor sets it.
            this.cbProp.Items.AddRange(m_dictProp.Keys.ToArray());
        }

        /// <summary>
        /// Only closes the form. Nothing typed or selected is read or stored here.
        /// </summary>
        private void btnEnter_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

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
            this.label1 = new Label();
            this.tbItemCondition = new TextBox();
            this.tbItemProp = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.cbObjName = new ComboBox();
            this.cbProp = new ComboBox();
            this.cbCopyFromProp = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.btnEnter = new Button();
            this.btnCancel = new Button();
            this.splitContainer1 = new SplitContainer();
            this.dgCondition = new DataGridEx();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 22);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "条件名称：";
            // 
            // tbItemCondition
            // 
            this.tbItemCondition.Location = new Point(89, 18);
            this.tbItemCondition.Name = "tbItemCondition";
            this.tbItemCondition.Size = new Size(123, 21);
            this.tbItemCondition.TabIndex = 1;
            // 
            // tbItemProp
            // 
            this.tbItemProp.Location = new Point(308, 18);
            this.tbItemProp.Name = "tbItemProp";
            this.tbItemProp.Size = new Size(123, 21);
            this.tbItemProp.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(228, 22);
            this.label2.Name = "label2";
            this.label2.Size = new Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "属性名称：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(13, 64);
            this.label3.Name = "label3";
            this.label3.Size = new Size(65, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "文件类型：";
            // 
            // cbObjName
            // 
            this.cbObjName.FormattingEnabled = true;
            this.cbObjName.Location = new Point(89, 60);
            this.cbObjName.Name = "cbObjName";
            this.cbObjName.Size = new Size(123, 20);
            this.cbObjName.TabIndex = 5;
            // 
            // cbProp
            // 
            this.cbProp.FormattingEnabled = true;
            this.cbProp.Location = new Point(308, 60);
            this.cbProp.Name = "cbProp";
            this.cbProp.Size = new Size(123, 20);
            this.cbProp.TabIndex = 7;
            // 
            // cbCopyFromProp
            // 
            this.cbCopyFromProp.AutoSize = true;
            this.cbCopyFromProp.Location = new Point(230, 63);
            this.cbCopyFromProp.Name = "cbCopyFromProp";
            this.cbCopyFromProp.Size = new Size(72, 16);
            this.cbCopyFromProp.TabIndex = 8;
            this.cbCopyFromProp.Text = "复制于：";
            this.cbCopyFromProp.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dgCondition);
            this.groupBox1.Location = new Point(15, 105);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(428, 243);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Condition:";
            // 
            // btnEnter
            // 
            this.btnEnter.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnEnter.Location = new Point(83, 381);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new Size(90, 30);
            this.btnEnter.TabIndex = 10;
            this.btnEnter.Text = "确定(&S)";
            this.btnEnter.UseVisualStyleBackColor = true;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new Point(302, 381);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 30);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.tbItemCondition);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.tbItemProp);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            this.splitContainer1.Panel1.Controls.Add(this.cbObjName);
            this.splitContainer1.Panel1.Controls.Add(this.cbProp);
            this.splitContainer1.Panel1.Controls.Add(this.cbCopyFromProp);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.btnEnter);
            this.splitContainer1.Panel1.Controls.Add(this.btnCancel);
            this.splitContainer1.Size = new Size(971, 420);
            this.splitContainer1.SplitterDistance = 473;
            this.splitContainer1.TabIndex = 12;
            // 
            // dgCondition
            // 
            this.dgCondition.AutoSize = true;
            this.dgCondition.BackColor = SystemColors.GradientActiveCaption;
            this.dgCondition.Dock = DockStyle.Fill;
            this.dgCondition.Location = new Point(3, 17);
            this.dgCondition.Name = "dgCondition";
            this.dgCondition.Padding = new Padding(3);
            this.dgCondition.ResultGraphNode = null;
            this.dgCondition.Size = new Size(422, 223);
            this.dgCondition.TabIndex = 0;
            // 
            // FormCreateNewPropCfg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.GradientActiveCaption;
            this.ClientSize = new Size(971, 420);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCreateNewPropCfg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FormCreateNewPropCfg";
            this.Load += new System.EventHandler(this.FormCreateNewPropCfg_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
