/*
 * Edits a flow report as name-value rows in a grid and keeps it as a JObject in m_result. Save
 * rebuilds m_result from the grid, Validate calls Save and rejects an empty report, and
 * RefreshData fills the grid back from m_result. When a task is set, OnLoad calls RefreshUI, which
 * reads the report from MongoDB for the task's flow instance and makes the grid read-only.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Briteza.Workflow.WebServiceMgr;
using Newtonsoft.Json.Linq;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 流程报表窗口（配置键 WfReport）：报表的各项逐行“项目 - 内容”填写，可加项。
    /// 作为任务窗口的节点页时只读显示任务所在流程实例的报表。
    /// </summary>
    public class FormWfReport : FormWfReportBase
    {
        readonly DataGridView m_grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        public FormWfReport()
        {
            m_grid.Columns.Add("colName", "项目");
            m_grid.Columns.Add("colValue", "内容");
            Controls.Add(m_grid);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_objTask != null)
            {
                RefreshUI();
            }
        }

        /// <summary>流程实例的报表：表单报表（WFFormData），没有时为报表流程存的报表（form）</summary>
        public override void RefreshUI()
        {
            WebMongodbMgr mgr = new WebMongodbMgr();
            string strKey = m_objTask.GetPropVal("wfinstanceid");
            JArray reports = JArray.Parse(mgr.MongoDBFind(strKey, "WFFormData"));
            // If WFFormData has no entries the form collection is read instead; the first entry is
            // used, and m_result is null when there is none or it is not an object.
            m_result = (reports.Count > 0 ? reports : JArray.Parse(mgr.MongoDBFind(strKey, "form"))).FirstOrDefault() as JObject;
            m_grid.ReadOnly = true;
            m_grid.AllowUserToAddRows = false;
            RefreshData();
        }

        public override void RefreshData()
        {
            m_grid.Rows.Clear();
            // A null m_result shows an empty grid; string values appear unquoted, and other values
            // appear as JSON text.
            foreach (JProperty prop in (m_result ?? new JObject()).Properties())
            {
                m_grid.Rows.Add(prop.Name, prop.Value.Type == JTokenType.String ? (string)prop.Value : prop.Value.ToString());
            }
        }

        public override bool Validate(out string _strErr)
        {
            Save();
            // Save always sets a fresh m_result first, so this count check never meets null.
            _strErr = m_result.Count > 0 ? "" : "报表内容为空，请填写！";
            return m_result.Count > 0;
        }

        public override void Save()
        {
            // EndEdit commits a cell still being edited so its value is read.
            m_grid.EndEdit();
            m_result = new JObject();
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                string strName = Convert.ToString(row.Cells[0].Value).Trim();
                // The blank new row and rows without a name are skipped; a repeated name keeps the
                // later row's value, and an empty value cell becomes an empty string.
                if (!row.IsNewRow && strName.Length > 0)
                {
                    m_result[strName] = Convert.ToString(row.Cells[1].Value);
                }
            }
        }
    }
}
