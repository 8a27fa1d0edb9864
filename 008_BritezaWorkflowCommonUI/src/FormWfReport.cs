using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 流程报表窗口（配置键 WfReport）：报表的各项逐行“项目 - 内容”填写，可加项。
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

        public override void RefreshData()
        {
            m_grid.Rows.Clear();
            foreach (JProperty prop in (m_result ?? new JObject()).Properties())
            {
                m_grid.Rows.Add(prop.Name, prop.Value.Type == JTokenType.String ? (string)prop.Value : prop.Value.ToString());
            }
        }

        public override bool Validate(out string _strErr)
        {
            Save();
            _strErr = m_result.Count > 0 ? "" : "报表内容为空，请填写！";
            return m_result.Count > 0;
        }

        public override void Save()
        {
            m_grid.EndEdit();
            m_result = new JObject();
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                string strName = Convert.ToString(row.Cells[0].Value).Trim();
                if (!row.IsNewRow && strName.Length > 0)
                {
                    m_result[strName] = Convert.ToString(row.Cells[1].Value);
                }
            }
        }
    }
}
