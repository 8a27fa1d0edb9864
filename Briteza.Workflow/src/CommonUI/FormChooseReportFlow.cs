/*
 * Provides the wizard step that lists startable flow templates from WebWorkflowMgr.GetCanStartFlow
 * whose note is blank or the report value. The template list is loaded once, on the first
 * RefreshData. Every RefreshData call reselects the template whose "no" matches the object passed
 * in, which is this step's last Result, and otherwise selects the first entry. Save stores the
 * selected template object as Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Workflow.WebServiceMgr;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>报表流程向导的一步：选流程模板（适用于任意对象、即 note 为空的模板，及报表流程、即 note 为“报表”的模板）。结果为所选模板（type GetCanStartTask）。</summary>
    public class FormChooseReportFlow : FormStepTabBase
    {
        readonly ListBox m_listFlow = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Text" };
        IList<BritezaObject> m_listTemplate;

        class FlowItem
        {
            public BritezaObject m_objFlow;
            public string Text { get { return m_objFlow.GetPropVal("no") + " " + m_objFlow.GetPropVal("name"); } }
        }

        public FormChooseReportFlow()
        {
            Text = "选择流程";
            Controls.Add(m_listFlow);
        }

        public override void RefreshData(object _obj)
        {
            // Later visits to this step reuse the loaded list and only reselect.
            if (m_listTemplate == null)
            {
                m_listTemplate = new WebWorkflowMgr(null).GetCanStartFlow().Where(o => string.IsNullOrWhiteSpace(o.GetPropVal("note")) || o.GetPropVal("note") == "报表").ToList();
                m_listFlow.Items.Clear();
                foreach (BritezaObject flow in m_listTemplate)
                {
                    m_listFlow.Items.Add(new FlowItem { m_objFlow = flow });
                }
            }
            BritezaObject objLast = _obj as BritezaObject;
            for (int i = 0; i < m_listFlow.Items.Count; i++)
            {
                // Matching is by the "no" property. If several entries share it, the last match
                // stays selected.
                if (objLast != null && (m_listFlow.Items[i] as FlowItem).m_objFlow.GetPropVal("no") == objLast.GetPropVal("no"))
                {
                    m_listFlow.SelectedIndex = i;
                }
            }
            // Default to the first template when no previous choice matches. With an empty list,
            // nothing is selected and ValidateData fails.
            if (m_listFlow.SelectedIndex < 0 && m_listFlow.Items.Count > 0)
            {
                m_listFlow.SelectedIndex = 0;
            }
        }

        public override bool ValidateData(out string _strMsg)
        {
            _strMsg = m_listFlow.SelectedItem == null ? "请选择流程！" : "";
            return m_listFlow.SelectedItem != null;
        }

        public override void Save()
        {
            // Relies on ValidateData having ensured a selection. A null SelectedItem would throw
            // here.
            Result = (m_listFlow.SelectedItem as FlowItem).m_objFlow;
        }

        public override void TempSave()
        {
            TempResult = m_listFlow.SelectedItem == null ? null : (m_listFlow.SelectedItem as FlowItem).m_objFlow;
        }
    }
}
