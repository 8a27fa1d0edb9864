/*
 * Hosts a configured report form as one step of a step tab, fills it with report JSON and
 * parameters, and hands its result back to the step tab. The constructor only stores the template
 * key, the parameters and the initial JSON. RefreshData builds the embedded form, gives it data
 * and parameters, then asks it to refresh. Save and TempSave need RefreshData to have run first,
 * because the embedded form is only created there. Both place the same result in Result as a
 * two-element array: the report JSON first, then the template key.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.SecDevControl;
using Briteza.Workflow.Configuration;
using Newtonsoft.Json.Linq;
using Briteza.Workflow.FormEx;
using Briteza.Base.Global;
namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 填写winform的报表
    /// </summary>
    public class FormFillWinformReport : FormStepTabBase, IStepControl
    {
        private string m_strReportTemplate; //报表模板
        private string[] m_strParams; //报表参数
        private JObject m_initReport; //客户端初始化的报表json

        private FormWfReportBase m_frmReport;//报表

        private IContainer components = null;

        public FormFillWinformReport()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_initReport">初始化报表报表</param>
        /// <param name="_strReportTemplate">报表模板</param>
        /// <param name="_strParams">报表其它参数</param>
        public FormFillWinformReport(object _initReport, string _strReportTemplate,params string[] _strParams)
        {
            InitializeComponent();
            m_strReportTemplate = _strReportTemplate;
            m_strParams = _strParams;
            // The as-cast leaves m_initReport null when the argument is not a JObject, so
            // RefreshData's fallback then passes null to SetVal.
            m_initReport = _initReport as JObject; //FormReport是json，
        }
        #region 界面初始化
        //初始化报表
        private void _InitReport()
        {
            // The template key is looked up as a form in the assembly configuration. A missing
            // form, or one that does not derive from FormWfReportBase, stops the step with an
            // ITMException.
            Form frm = SingletonBase<SingleAssemblyCfgMgr>.Instance.GetForm(m_strReportTemplate);
            if (frm==null || !(frm is FormWfReportBase))
            {
                throw new ITMException(emErrorCodeLevel.Error, "窗口配置异常，且配置的窗口必须继承于[FormReportBase]！");
            }

            m_frmReport = (frm as FormWfReportBase);
            m_frmReport.Visible = true;
            m_frmReport.Dock = DockStyle.Fill;
            // TopLevel must be false before the form is added to Controls, because Windows Forms
            // rejects adding a top-level form as a child control.
            m_frmReport.TopLevel = false;
            m_frmReport.FormBorderStyle = FormBorderStyle.None;
            // Clearing first means each RefreshData call shows only the newly created form in
            // place of any earlier one.
            Controls.Clear();
            Controls.Add(m_frmReport);
        }
        #endregion

        #region 预制函数
        public override void RefreshData(object _obj)
        {
            // The embedded form is recreated on every call, so edits held by a previous instance
            // are not carried over.
            _InitReport();
            if (_obj != null && _obj is object[])
            {
                object[] objArray = _obj as object[];
                // Only an array shaped like this step's own Result (a JObject, then the template
                // key) restores saved data. For example, passing back { reportJson, "key" } shows
                // reportJson, while any other value falls through to m_initReport.
                if (objArray != null && objArray.Length == 2 && objArray[0] is JObject)
                {
                    m_frmReport.SetVal(objArray[0] as JObject);
                    m_frmReport.SetParams(m_strParams);
                    m_frmReport.RefreshData();
                    return;
                }
            }
            m_frmReport.SetVal(m_initReport);
            //设置报表参数
            m_frmReport.SetParams(m_strParams);
            m_frmReport.RefreshData();
        }

        //上一步来的数据
        public override void RefreshFromPrev(object _obj)
        {
            
        }

        /// <summary>
        /// Accepts the step unconditionally with an empty message.
        /// </summary>
        public override bool ValidateData(out string _strMsg)
        {
            _strMsg = "";
            return true;
        }

        //完成时调用，当ValidateData通过后会调用
        /// <summary>
        /// 保存报表数据
        /// </summary>
        public override void Save()
        {
            //报表的保存
            m_frmReport.Save();
            TempResult = m_frmReport.Result;
            // The launch dialog's _GetReport reads this exact shape: it needs length 2 and a
            // JObject at index 0.
            Result = new object[] { TempResult, m_strReportTemplate };
        }

        //暂存时调用
        public override void TempSave()
        {
            //报表的保存
            m_frmReport.Save();
            // Temporary saving produces the same Result as a full Save.
            TempResult = m_frmReport.Result;
            Result = new object[] { TempResult, m_strReportTemplate };

        }
        #endregion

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
            //
            // FormFillWinformReport
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "FormFillReport";

        }
    }
}
