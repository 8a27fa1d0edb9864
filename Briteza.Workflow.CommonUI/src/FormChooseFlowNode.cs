/*
 * A wizard step that takes the flow chosen in the previous step and asks the workflow web service
 * which nodes the flow's start node can go to. It then embeds, as child forms inside the group
 * boxes, either a multi-node or a single-node picker, plus a CC list when the flow's first node
 * allows one. ValidateData copies the picker's selection into fields, and Save packs those fields
 * with the title text into Result. The first element of Result says which layout follows.
 * RefreshFromPrev must therefore run before ValidateData, and ValidateData before Save.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.SecDevControl;
using Briteza.Base.Object;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Base.Global;

namespace Briteza.Workflow.CommonUI
{
    public partial class FormChooseFlowNode : FormStepTabBase, IStepControl
    {
        /// <summary>
        /// Set by RefreshFromPrev; its "no" property is the flow number that both the node lookup
        /// and the CC node id are built from.
        /// </summary>
        BritezaObject m_jflow = null;
        FormCCList m_frmCC = null;

        /// <summary>
        /// These four fields stay unset until ValidateData fills them, and Save only copies them
        /// into Result.
        /// </summary>
        IDictionary<string, string> m_dictToNodesUser;
        string m_strToNodes;
        string m_strToNode;
        string m_strToNodeUser;

        /// <summary>
        /// Set by _SetStartToNodes. It picks the picker type, the cast used in ValidateData, and
        /// whether Result has 5 or 6 elements.
        /// </summary>
        bool m_bIsDivideFlow = false;
        Form m_frmNode = null;

        int m_nToNodeID = 0;
        string m_strCC2Person = "";
        public FormChooseFlowNode()
        {
            InitializeComponent();
        }

        public override void RefreshData(object _obj)
        {
        }

        /// <summary>
        /// The previous step must pass a BritezaObject whose type is "GetCanStartTask", compared
        /// ignoring case with the current culture. The node choices and the CC panel are then
        /// rebuilt for that flow.
        /// </summary>
        public override void RefreshFromPrev(object _obj)
        {
            if (_obj == null || !(_obj is BritezaObject))
                throw new ITMException(emErrorCodeLevel.Error, "数据异常，请联系开发人员！");

            BritezaObject jobj = _obj as BritezaObject;
            if (!jobj.type.Equals("GetCanStartTask", StringComparison.CurrentCultureIgnoreCase))
                throw new ITMException(emErrorCodeLevel.Error, "数据异常，请联系开发人员！");

            m_jflow = jobj;
            WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
            IList<BritezaObject> lstNode = webWorkflowMgr.GetStartNodeToNodes(m_jflow.GetPropVal("no"));

            _SetStartToNodes(lstNode);

            _SetCCList();
        }

        private void _SetCCList()
        {
            // The node id is the flow number with "01" appended as text, e.g. flow "12" gives
            // 1201; a non-numeric "no" makes int.Parse throw.
            int nodeID = int.Parse(m_jflow.GetPropVal("no") + "01");
            WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
            BritezaObject jobjNode = webWorkflowMgr.GetNodeInformation(nodeID);

            string ccrole = jobjNode.GetPropVal("ccrole");

            // Clearing first means each call replaces the hosted CC form instead of stacking a
            // second one.
            gbCC.Controls.Clear();
            // When ccrole is "0", no CC form exists, so the CC list of an earlier flow is cleared.
            if (ccrole == "0")
            {
                gbCC.Enabled = false;
                m_frmCC = null;
                m_strCC2Person = "";
            }
            else
            {
                gbCC.Enabled = true;
                m_frmCC = new FormCCList(nodeID, ccrole);
                // A Form must have TopLevel set to false before it can be added to another
                // control's Controls collection; otherwise WinForms throws.
                m_frmCC.TopLevel = false;
                m_frmCC.Visible = true;
                m_frmCC.Dock = DockStyle.Fill;
                gbCC.Controls.Add(m_frmCC);
            }
        }

        private void _SetStartToNodes(IList<BritezaObject> _lstNode)
        {
            gbNodes.Controls.Clear();

            m_bIsDivideFlow = false;
            foreach (BritezaObject jobj in _lstNode)
            {
                // One entry with node id "0" is enough to mark the flow as divided, so the scan
                // stops at the first match.
                if (jobj.GetPropVal("nodeid").Equals("0"))
                {
                    m_bIsDivideFlow = true;
                    break;
                }
            }

            if (m_bIsDivideFlow)
                m_frmNode = new FormStartToMultiNodes(_lstNode);
            else
                m_frmNode = new FormStartToSingleNode(_lstNode);

            m_frmNode.TopLevel = false;
            m_frmNode.Visible = true;
            m_frmNode.Dock = DockStyle.Fill;
            gbNodes.Controls.Add(m_frmNode);
        }

        public override bool ValidateData(out string _strMsg)
        {
            _strMsg     =   "";
            if (m_bIsDivideFlow)
            {
                // The method returns false when no node or no receiver is chosen; on success it
                // fills the user dictionary and node list that Save sends.
                if (!(m_frmNode as FormStartToMultiNodes).GetToNodesAccepters(out m_dictToNodesUser, out m_strToNodes))
                {
                    _strMsg = "没有选择提交节点或者提交的节点没有选择接收人！";
                    return false;
                }
            }
            else
            {
                m_nToNodeID = (m_frmNode as FormStartToSingleNode).ToNodeID;
                m_strToNode = (m_frmNode as FormStartToSingleNode).ToNodeName;
                m_strToNodeUser = (m_frmNode as FormStartToSingleNode).AcceptersStaffno;
                
                // A node id of 0 means no node was picked.
                if (m_nToNodeID == 0 || string.IsNullOrEmpty(m_strToNodeUser))
                {
                    _strMsg = "没有选择提交节点或者提交的节点没有选择接收人！";
                    return false;
                }
            }

            // Without a CC form, m_strCC2Person keeps the empty value set by _SetCCList or by the
            // field initializer.
            if (m_frmCC != null)
            {
                m_strCC2Person = m_frmCC.StrCCtoPersons;
            }
            return true;
        }

        public override void Save()
        {
            if (m_bIsDivideFlow)
            {
                // FormLaunchFlowOfReport._GetNodeInfo reads these exact positions: 5 elements when
                // the first is true, 6 when it is false.
                Result = new object[] { true, tbTitle.Text, m_dictToNodesUser, m_strToNodes, m_strCC2Person };
            }
            else
            {
                Result = new object[] { false, tbTitle.Text, m_strToNodeUser, m_strToNode, m_nToNodeID, m_strCC2Person };
            }
        }

        public override void TempSave()
        {
        }
    }
}
