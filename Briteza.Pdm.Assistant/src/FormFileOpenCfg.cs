/*
 * A dialog for editing per-file-type program launch settings. When the grid loads, it builds
 * read-only name, type and extension columns, a button column for the program path and a parameter
 * column, then fills the rows from the SingleFileOpenCfg singleton. The button column's handler
 * opens an .exe picker and writes the chosen path into the clicked row's entity. Save passes the
 * same list back to the singleton and closes the form; Close disposes it without saving.
 */
using Infragistics.Win.UltraWinTabControl;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.Configuration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Briteza.Pdm.Assistant
{
    public class FormFileOpenCfg : Form
    {
        private IContainer components = null;
        private BritezaGrid gridMain;
        private Panel panel1;
        private BritezaButton btnSave;
        private BritezaButton btnCancel;

        /// <summary>
        /// 清单
        /// </summary>
        IList<BritezaObject> m_listFileTypeConfig = new List<BritezaObject>();
        public FormFileOpenCfg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs from the grid's Load event, so it sees the grid's docked width; the columns are
        /// configured before the rows are filled.
        /// </summary>
        private void britezaGrid1_Load(object sender, EventArgs e)
        {
            InitControl();
            InitData();
        }
        /// <summary>
        /// 初始化表格
        /// </summary>
        public void InitControl()
        {
            BritezaGridCfg gridCfg = new BritezaGridCfg();
          
            // Keys are the property names read from each configuration object; values are the
            // column headers.
            Dictionary<string, string> dic = new Dictionary<string, string>() { { "name", "名称" }, { "type", "类型" }, { "fileext", "文件后缀" } };
            foreach (var item in dic)
            {
                gridCfg.ColCfgs.Add(new BritezaGridColumnCfg() { InnerName = item.Key, DisplayName = item.Value, Readonly = true });
            }
            // The grid loads the button handler by reflection, from a DLL named after this
            // namespace in the folder of this form's assembly. The "+" in AssemblyClass is the runtime
            // name of the nested type, so renaming or moving BtnClick breaks the button. The width
            // fills what the other columns leave: at 874 pixels wide, 874 - 3*120 - 45 - 120 =
            // 349.
            gridCfg.ColCfgs.Add(new BritezaGridColumnCfg() { InnerName = "exePath", DisplayName = "程序路径", Width = this.gridMain.Width - dic.Count*120-45-120, DataType = (int)EnumDataType.按钮, AssemblyName = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location)+"\\"+this.GetType().Namespace+".dll", AssemblyClass = this.GetType().FullName + "+BtnClick" });
            gridCfg.ColCfgs.Add(new BritezaGridColumnCfg() { InnerName = "cmd", DisplayName = "参数"});


            this.gridMain.Init(gridCfg, true);
        }
        /// <summary>
        /// Grid script for the program-path button. DoAction relies on JGrid and CurCellRowIndex
        /// being set before ReturnVal is read.
        /// </summary>
        public class BtnClick : IBritezaGridBaseScript
        {
            /// <summary>
            ///返回当前行数据
            /// </summary>
            public BritezaGraphNode CurRowData
            {
                get;
                set;
            }
            /// <summary>
            ///返回当前表格
            /// </summary>
            public BritezaGrid JGrid
            {
                get;
                set;
            }
            /// <summary>
            /// 返回当前列配置
            /// </summary>
            public BritezaGridColumnCfg JGridCurColCfg
            {
                get;
                set;
            }
            /// <summary>
            ///返回当前的值
            /// </summary>
            public object CurVal
            {
                get;
                set;
            }
            /// <summary>
            ///返回当前行索引
            /// </summary>
            public int CurCellRowIndex
            {
                get;
                set;
            }
            /// <summary>
            ///返回当前列索引
            /// </summary>
            public int CurCellColumnIndex
            {
                get;
                set;
            }
            public object ReturnVal
            {
                // Each read of ReturnVal opens a new file dialog, so reading it is not free of
                // side effects.
                get { return this.DoAction(); }
            }
            public object DoAction()
            {
                OpenFileDialog selectTemplateDialog = new OpenFileDialog();
                selectTemplateDialog.Title = "请选择程序";
                selectTemplateDialog.Filter = "可执行程序|*.exe";
                // On cancel the current value is returned, so the cell keeps its previous path.
                if (selectTemplateDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return this.CurVal;
                }
                else
                {
                    var insertFilePath = selectTemplateDialog.FileName;
                    var jGrdi = this.JGrid;
                    // GetDataByRowIndex takes a list of indices; only the clicked row is passed.
                    var di = new List<int>();
                    di.Add(this.CurCellRowIndex);

                    var retList = jGrdi.GetDataByRowIndex(di);
                    foreach (var item in retList)
                    {
                        // The path is stored on the row's entity and also returned as the new cell
                        // value.
                        item.entity.SetPropVal("exePath", insertFilePath);
                    }
                    return insertFilePath;
                }
            }
            public System.Drawing.Image BtnImage
            {
                get;
                set;
            }
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        public  void InitData()
        {
            // Replaces the empty list from the field initializer; this same reference is what
            // btnSave_Click passes to SaveCfg.
            m_listFileTypeConfig = SingleFileOpenCfg.GetInstance().GetCfg();
            this.gridMain.FillData(m_listFileTypeConfig);
        }
  
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes by disposing without calling SaveCfg.
            this.Dispose();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Dispose runs only if SaveCfg does not throw; on failure the form stays open and
                // shows the exception message as an error.
                SingleFileOpenCfg.GetInstance().SaveCfg(this.m_listFileTypeConfig);
                this.Dispose();
            }
            catch (Exception eee)
            {
                BritezaFormMessage.Show(this, eee.Message, Briteza.Base.Global.emMessageType.错误);
            }
        }

        /// <summary>
        /// Disposes designer components only on an explicit dispose, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid fills the client area above a 40-pixel bottom panel holding
        /// right-docked Save and Close buttons. Wiring the grid's Load event here is what triggers
        /// column and data setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridMain = new BritezaGrid();
            this.panel1 = new Panel();
            this.btnSave = new BritezaButton();
            this.btnCancel = new BritezaButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridMain
            // 
            this.gridMain.AutoScroll = true;
            this.gridMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.gridMain.BackColor = Color.FromArgb(206, 223, 239);
            this.gridMain.Dock = DockStyle.Fill;
            this.gridMain.Location = new Point(0, 0);
            this.gridMain.Name = "gridMain";
            this.gridMain.Size = new Size(874, 414);
            this.gridMain.TabIndex = 0;
            this.gridMain.Load += new EventHandler(this.britezaGrid1_Load);
            // 
            // panel1
            // 
            this.panel1.BackColor = SystemColors.GradientActiveCaption;
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 414);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(874, 40);
            this.panel1.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Dock = DockStyle.Right;
            this.btnSave.FlatStyle = FlatStyle.Popup;
            this.btnSave.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnSave.Location = new Point(694, 0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(90, 40);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "保存";
            this.btnSave.ToolTipMsg = "";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = DockStyle.Right;
            this.btnCancel.FlatStyle = FlatStyle.Popup;
            this.btnCancel.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new Point(784, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 40);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "关闭";
            this.btnCancel.ToolTipMsg = "";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // FormFileOpenCfg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(874, 454);
            this.Controls.Add(this.gridMain);
            this.Controls.Add(this.panel1);
            this.Name = "FormFileOpenCfg";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "命令行配置";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
