/*
 * Shows one part object in a property grid as a dialog and returns the edited object. On load, the
 * grid is set up from an XML definition and then filled from the object passed to the constructor.
 * OK runs the grid's empty-property check, copies the first result into m_jobjCurObject and closes
 * with DialogResult OK. Cancel closes without changing that field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.FormsEx;



namespace Briteza.Pdm.BusinessModule
{

    /// <summary>
    /// 零件管理器
    /// </summary>
    public class FormPartMgr : BritezaForm
    {
        //当前操作对象
        public BritezaObject m_jobjCurObject;

        private IContainer components;
        private BritezaPropertyGrid britezaPropertyGridPart;
        private Panel panel1;
        private Button buttonCancel;
        private Button buttonSure;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormPartMgr(BritezaObject _jobjPart)
        {
            InitializeComponent();
            
            //设置窗口按系统DPI自动伸缩
            this.britezaPropertyGridPart.AutoScaleMode = AutoScaleMode.Dpi;

            m_jobjCurObject = _jobjPart;
        }

        /// <summary>
        /// 加载窗口
        /// </summary>
        private void FormPartMgr_Load(object sender, EventArgs e)
        {
            try
            {
                britezaPropertyGridPart.Initialize("PDM_零件属性维护.xml", null);
                britezaPropertyGridPart.FillData(m_jobjCurObject, null);
            }
            catch (Exception ex)
            {
                // A failed load is only reported; the dialog stays open with the grid left
                // unfilled.
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 确定操作
        /// </summary>
        private void buttonSure_Click(object sender, EventArgs e)
        {
            //检测属性是否为空
            if (!britezaPropertyGridPart.DetectIsPropertyEmpty())
            {
                // The dialog stays open and DialogResult stays unset, so the user can correct the
                // grid.
                return;
            }

            //更改属性
            IList<BritezaObject> list = britezaPropertyGridPart.GetListResultOfPropGrid();

            // With an empty result list, the object passed in is kept and the dialog still closes
            // with OK.
            if (list.Count > 0)
            {
                m_jobjCurObject = list[0];
            }

            // The caller reads OK from ShowDialog and then takes the edited object from
            // m_jobjCurObject.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.britezaPropertyGridPart = new BritezaPropertyGrid();
            this.panel1 = new Panel();
            this.buttonCancel = new Button();
            this.buttonSure = new Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // britezaPropertyGridPart
            // 
            this.britezaPropertyGridPart.BackColor = SystemColors.GradientActiveCaption;
            this.britezaPropertyGridPart.Dock = DockStyle.Fill;
            this.britezaPropertyGridPart.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.britezaPropertyGridPart.HelpBackColor = SystemColors.GradientActiveCaption;
            this.britezaPropertyGridPart.HelpVisible = false;
            this.britezaPropertyGridPart.LineColor = SystemColors.Control;
            this.britezaPropertyGridPart.Location = new Point(0, 0);
            this.britezaPropertyGridPart.Name = "britezaPropertyGridPart";
            this.britezaPropertyGridPart.PropertySort = PropertySort.Categorized;
            this.britezaPropertyGridPart.Size = new Size(320, 337);
            this.britezaPropertyGridPart.TabIndex = 0;
            this.britezaPropertyGridPart.ToolbarVisible = false;
            this.britezaPropertyGridPart.ViewBackColor = SystemColors.GradientActiveCaption;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonSure);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 337);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(320, 40);
            this.panel1.TabIndex = 1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonCancel.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.buttonCancel.Location = new Point(225, 6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(90, 30);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "取消(&C)";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonSure
            // 
            this.buttonSure.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonSure.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.buttonSure.Location = new Point(125, 6);
            this.buttonSure.Name = "buttonSure";
            this.buttonSure.Size = new Size(90, 30);
            this.buttonSure.TabIndex = 0;
            this.buttonSure.Text = "确定(&S)";
            this.buttonSure.UseVisualStyleBackColor = true;
            this.buttonSure.Click += new EventHandler(this.buttonSure_Click);
            // 
            // FormPartMgr
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(320, 377);
            this.Controls.Add(this.britezaPropertyGridPart);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPartMgr";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "零件属性维护";
            this.Load += new EventHandler(this.FormPartMgr_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
