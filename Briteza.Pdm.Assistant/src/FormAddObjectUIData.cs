/*
 * Dialog that edits the six fields of one SysObjectUICfg row and saves them with a single server
 * call when OK is clicked. The constructor chosen decides the mode: an interface position creates
 * a new row, and an existing object edits that row. Load fills the assembly list and, in edit
 * mode, the fields; choosing an assembly refills the class list. btnOK validates the input, builds
 * a fresh object holding only these fields, and stores or updates it. It closes with
 * DialogResult.OK only when the call succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 新建或修改一条对象界面配置(SysObjectUICfg)：名称、描述、程序集、类、参数。
    /// 新建的配置挂在给定的界面位置(InnerName)下，未启用（IsEnable = "0"，出现在未启用列表中）；
    /// 确定时直接保存到服务器，保存成功后 DialogResult 为 OK。
    /// </summary>
    public class FormAddObjectUIData : BritezaForm
    {
        /// <summary>修改的配置行；新建时为 null</summary>
        private BritezaObject m_objCfg;

        /// <summary>界面位置</summary>
        private string m_strInnerName;

        /// <summary>
        /// 新建：界面位置 _strInnerName 下的一条配置
        /// </summary>
        public FormAddObjectUIData(string _strInnerName)
        {
            m_strInnerName = _strInnerName;
            InitializeComponent();
            this.Text = "添加配置模块";
        }

        /// <summary>
        /// 修改已有的配置行
        /// </summary>
        public FormAddObjectUIData(BritezaObject _objCfg)
        {
            m_objCfg = _objCfg;
            // In edit mode the position comes from the row itself and is shown read-only, so it is
            // saved back unchanged.
            m_strInnerName = _objCfg.GetPropVal("InnerName");
            InitializeComponent();
            this.Text = "修改配置模块";
        }

        private void FormAddObjectUIData_Load(object sender, EventArgs e)
        {
            try
            {
                // Any failure while listing assemblies or filling fields is shown in a message,
                // and the form stays open, possibly partly filled.
                foreach (string assembly in new AssemblyHandler().GetAssemblyName())
                {
                    this.cmbAssemblyName.Items.Add(assembly);
                }
                this.textInnerName.Text = m_strInnerName;
                if (m_objCfg != null)
                {
                    this.textName.Text = m_objCfg.GetPropVal("name");
                    this.textDescription.Text = m_objCfg.GetPropVal("Description");
                    this.cmbAssemblyName.Text = m_objCfg.GetPropVal("AssemblyName");
                    this.cmbAssemblyClass.Text = m_objCfg.GetPropVal("AssemblyClass");
                    this.textParam.Text = m_objCfg.GetPropVal("param");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void cmbAssemblyName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 程序集读不出类时类列表为空，仍可手工输入
            this.cmbAssemblyClass.Items.Clear();
            try
            {
                foreach (string cls in new AssemblyHandler().GetClassName(this.cmbAssemblyName.Text).ClassName)
                {
                    this.cmbAssemblyClass.Items.Add(cls);
                }
            }
            catch
            {
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Checked in the order name, assembly, class. The first one that is empty after
            // trimming shows a warning and leaves the dialog open.
            if (this.textName.Text.Trim() == "")
            {
                BritezaFormMessage.Show(this, "名称不能为空！", emMessageType.Warning);
                return;
            }
            if (this.cmbAssemblyName.Text.Trim() == "")
            {
                BritezaFormMessage.Show(this, "程序集名称不能为空！", emMessageType.Warning);
                return;
            }
            if (this.cmbAssemblyClass.Text.Trim() == "")
            {
                BritezaFormMessage.Show(this, "程序集类名不能为空！", emMessageType.Warning);
                return;
            }
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Example: new mode gives id 0 and type SysObjectUICfg. Edit mode copies id and
                // type from m_objCfg but none of its other properties.
                BritezaObject obj = m_objCfg == null ? new BritezaObject(0, "SysObjectUICfg") : new BritezaObject(m_objCfg.id, m_objCfg.type);
                obj.SetPropVal("name", this.textName.Text.Trim());
                // Description and param are stored as typed, without trimming, unlike the three
                // required fields.
                obj.SetPropVal("Description", this.textDescription.Text);
                obj.SetPropVal("InnerName", m_strInnerName);
                obj.SetPropVal("AssemblyName", this.cmbAssemblyName.Text.Trim());
                obj.SetPropVal("AssemblyClass", this.cmbAssemblyClass.Text.Trim());
                obj.SetPropVal("param", this.textParam.Text);
                WebPersistenceMgr mgr = new WebPersistenceMgr(null);
                if (m_objCfg == null)
                {
                    obj.SetPropVal("IsEnable", "0");
                    // The stored object returned by the server, with its id, replaces the null
                    // m_objCfg.
                    m_objCfg = mgr.Store<BritezaObject>(obj);
                }
                else
                {
                    // 只写本窗口的属性，IsEnable 等保持不变；服务器返回的值写回调用方的对象
                    m_objCfg.AppendProp(mgr.Update<BritezaObject>(obj).properties, true);
                }
                // Reached only after the server call succeeded. On an exception the message is
                // shown and the dialog stays open for another try.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // Restored whether the save succeeded or failed.
                this.Cursor = Cursors.Default;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #region 窗体设计器生成的代码
        private TextBox textInnerName;
        private TextBox textName;
        private TextBox textDescription;
        private ComboBox cmbAssemblyName;
        private ComboBox cmbAssemblyClass;
        private TextBox textParam;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Lays out six label/edit pairs in rows 34 pixels apart: for i = 2 (description), the
        /// label sits at y = 20 + 2 * 34 = 88 and its box at y = 84. AcceptButton and CancelButton
        /// let Enter and Esc run the OK and Cancel handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.textInnerName = new TextBox();
            this.textName = new TextBox();
            this.textDescription = new TextBox();
            this.cmbAssemblyName = new ComboBox();
            this.cmbAssemblyClass = new ComboBox();
            this.textParam = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            string[] labels = { "界面位置：", "名称：", "描述：", "程序集：", "类：", "参数：" };
            Control[] edits = { this.textInnerName, this.textName, this.textDescription, this.cmbAssemblyName, this.cmbAssemblyClass, this.textParam };
            for (int i = 0; i < labels.Length; i++)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Location = new Point(15, 20 + i * 34);
                label.Text = labels[i];
                edits[i].Location = new Point(100, 16 + i * 34);
                edits[i].Size = new Size(330, 21);
                this.Controls.Add(label);
                this.Controls.Add(edits[i]);
            }
            this.textInnerName.ReadOnly = true;
            this.cmbAssemblyName.SelectedIndexChanged += new EventHandler(this.cmbAssemblyName_SelectedIndexChanged);
            // 
            // btnOK / btnCancel
            // 
            this.btnOK.Location = new Point(110, 230);
            this.btnOK.Size = new Size(90, 30);
            this.btnOK.Text = "确定(&S)";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Location = new Point(260, 230);
            this.btnCancel.Size = new Size(90, 30);
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            // 
            // FormAddObjectUIData
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(450, 275);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddObjectUIData";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.FormAddObjectUIData_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
