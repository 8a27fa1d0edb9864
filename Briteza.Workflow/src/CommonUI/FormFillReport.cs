/*
 * Provides the wizard step that edits a flat JSON report as name/value grid rows. RefreshData
 * loads either the report from this step's last Result or the initial object, and writes each
 * property's value into the grid as text. _GetReport rebuilds a JObject from the non-empty names.
 * ValidateData requires at least one entry. Save stores the report in TempResult and {report,
 * template name} in Result.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 报表流程向导的一步：填写报表（JSON 对象，逐项“项目 - 内容”编辑，可加项）。
    /// 结果为 object[]{ 报表 JObject, 报表模板名 }，报表随流程实例存到服务器。
    /// </summary>
    public class FormFillReport : FormStepTabBase
    {
        readonly string m_strReportTemplate;
        readonly JObject m_objInit;
        readonly DataGridView m_grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        /// <param name="_strReportTemplate">报表模板名</param>
        /// <param name="_objInit">初始内容：JObject，或可转成 JSON 对象的对象</param>
        public FormFillReport(string _strReportTemplate, object _objInit)
        {
            m_strReportTemplate = _strReportTemplate ?? "";
            // A null initial value gives an empty report. A JObject is used as is, and anything
            // else is converted with JObject.FromObject.
            m_objInit = _objInit == null ? new JObject() : _objInit as JObject ?? JObject.FromObject(_objInit);
            Text = "填写报表 " + m_strReportTemplate;
            m_grid.Columns.Add("colName", "项目");
            m_grid.Columns.Add("colValue", "内容");
            Controls.Add(m_grid);
        }

        public override void RefreshData(object _obj)
        {
            object[] last = _obj as object[];
            // The last Result is reused only when it has the shape Save produces: two elements,
            // the first a JObject.
            JObject report = last != null && last.Length == 2 && last[0] is JObject ? last[0] as JObject : m_objInit;
            m_grid.Rows.Clear();
            foreach (JProperty prop in report.Properties())
            {
                // String values are shown raw. Other tokens show as JSON text, for example the
                // number 5 as "5" or a nested object as its JSON. After Save, every value becomes
                // a string.
                m_grid.Rows.Add(prop.Name, prop.Value.Type == JTokenType.String ? (string)prop.Value : prop.Value.ToString());
            }
        }

        JObject _GetReport()
        {
            JObject report = new JObject();
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                // Convert.ToString(null) gives "", so rows with an empty or blank name are
                // dropped. A repeated name keeps the later row: rows a=1 and a=2 give {"a":"2"}.
                string strName = Convert.ToString(row.Cells[0].Value).Trim();
                if (!row.IsNewRow && strName.Length > 0)
                {
                    report[strName] = Convert.ToString(row.Cells[1].Value);
                }
            }
            return report;
        }

        public override bool ValidateData(out string _strMsg)
        {
            // EndEdit commits a cell still being edited, so the count includes the last typing.
            m_grid.EndEdit();
            bool bOk = _GetReport().Count > 0;
            _strMsg = bOk ? "" : "报表内容为空，请填写！";
            return bOk;
        }

        public override void Save()
        {
            m_grid.EndEdit();
            TempResult = _GetReport();
            Result = new object[] { TempResult, m_strReportTemplate };
        }

        public override void TempSave()
        {
            // Going back keeps edits in Result, so RefreshData shows them again on return.
            Save();
        }
    }
}
