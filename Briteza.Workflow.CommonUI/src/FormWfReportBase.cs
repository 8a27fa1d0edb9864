/*
 * Base for report forms that the fill step embeds: it holds the report JSON, which Result exposes,
 * together with the parameters given by the host. The host calls SetVal, SetParams and RefreshData
 * in that order, and later calls Save and reads Result. The virtual members (Report, Save,
 * RefreshData, Validate) do nothing in this class, and Validate always accepts. Subclasses fill in
 * the actual loading, editing and saving of m_result.
 */
using System.ComponentModel;
using Briteza.Workflow.FormEx;
using Newtonsoft.Json.Linq;

namespace Briteza.Workflow.CommonUI
{
    public class FormWfReportBase : BritezaFormWFTask
    {
        /// <summary>
        /// 报表结果
        /// </summary>
        protected JObject m_result = null;
        /// <summary>
        /// 报表模板（用于界面初始化）
        /// </summary>
        protected string m_reportTemplate;
        /// <summary>
        /// 报表参数
        /// </summary>
        protected string[] m_strParams;

        private IContainer components = null;

        public FormWfReportBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_obj">报表结果（用于界面初始化）</param>
        public FormWfReportBase(JObject _obj)
        {
            // Stores the given JSON as the starting result, and a later SetVal replaces it.
            m_result = _obj;

        }

        /// <summary>
        /// 返回报表
        /// </summary>
        public JObject Result { get { return m_result; } }

        /// <summary>
        /// 设置报表
        /// </summary>
        public virtual void Report()
        {

        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="_strParams">报表参数</param>
        public void SetParams(string[] _strParams)
        {
            // Keeps the array reference exactly as passed, which may be empty or null.
            m_strParams = _strParams;
        }

        /// <summary>
        /// 数据校验
        /// </summary>
        /// <param name="_strErr">校验失败信息</param>
        /// <returns>校验失败信息名为空串时返回true</returns>
        public virtual bool Validate(out string _strErr)
        {
            _strErr = "";
            return true;
        }

        /// <summary>
        /// 保存报表
        /// </summary>
        public virtual void Save()
        {

        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public virtual void RefreshData()
        {
            
        }

        /// <summary>
        /// 设置报表数据
        /// </summary>
        /// <param name="_obj">报表数据</param>
        public void SetVal(JObject _obj)
        {
            // Writes the same field that Result returns, so unless an override of Save replaces
            // m_result, Result gives back exactly what SetVal received.
            m_result = _obj;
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
            this.components = new System.ComponentModel.Container();
            //
            // FormWfReportBase
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "FormReportBase";

        }
    }
}
