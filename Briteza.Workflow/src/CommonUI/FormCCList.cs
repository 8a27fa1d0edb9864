/*
 * Lists every SysPerson as a checkable item for choosing copy-to recipients and exposes the
 * checked staff numbers as a comma-joined string. The list is loaded in OnLoad, and a failure
 * there shows a message instead of throwing. Manual checking is enabled only for copy types "1"
 * and "3". When a starter is given as "staffno,name", the matching person is moved to the top and
 * labelled as the starter. Nobody is checked initially.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 抄送人选择（嵌在启动、提交窗口中）：勾选要抄送的人。抄送方式（节点的 ccrole）为 2（只自动抄送）时不可手工选择。
    /// 给了流程发起人时，发起人排在最前面。
    /// </summary>
    public class FormCCList : BritezaForm
    {
        readonly int m_nNodeID;
        readonly string m_strCCType;
        readonly string m_strStarterStaffno = "";
        readonly string m_strStarterName = "";
        readonly CheckedListBox m_listPerson = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        readonly Label m_labelInfo = new Label { Dock = DockStyle.Top, Height = 22 };
        IList<BritezaObject> m_listAll = new List<BritezaObject>();

        /// <param name="_nNodeID">节点号</param>
        /// <param name="_strCCType">抄送方式（WorkflowEnum.CCRole 的值）</param>
        public FormCCList(int _nNodeID, string _strCCType)
        {
            m_nNodeID = _nNodeID;
            // A null copy type becomes "0", which is not a manual type, so the list is disabled.
            m_strCCType = _strCCType ?? "0";
            Text = "抄送";
            FormBorderStyle = FormBorderStyle.None;
            Controls.Add(m_listPerson);
            Controls.Add(m_labelInfo);
        }

        /// <param name="_strStarter">流程发起人："工号,姓名"</param>
        public FormCCList(int _nNodeID, string _strStarter, string _strCCType) : this(_nNodeID, _strCCType)
        {
            // Only the first comma splits. A null or empty starter gives an empty staff number,
            // which turns off starter ordering and labelling.
            string[] parts = (_strStarter ?? "").Split(',');
            m_strStarterStaffno = parts[0].Trim();
            m_strStarterName = parts.Length > 1 ? parts[1].Trim() : "";
        }

        /// <summary>勾选的抄送人工号，逗号分隔</summary>
        public string StrCCtoPersons
        {
            get
            {
                // Staff numbers follow list order, so a checked starter comes first. With nothing
                // checked the result is "".
                return string.Join(",", m_listPerson.CheckedItems.Cast<PersonItem>().Select(p => p.m_objPerson.GetPropVal("staffno")));
            }
        }

        class PersonItem
        {
            public BritezaObject m_objPerson;
            public bool m_bStarter;

            public override string ToString()
            {
                return (m_bStarter ? "[流程发起人]" : "") + m_objPerson.GetPropVal("name") + "(" + m_objPerson.GetPropVal("staffno") + ")";
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // Every other value, including "0" and "2", still loads the people but disables
                // the list so nothing can be checked.
                bool bHand = m_strCCType == "1" || m_strCCType == "3";
                m_labelInfo.Text = bHand ? "勾选抄送人：" : "本节点由系统自动抄送";
                m_listPerson.Enabled = bHand;
                m_listAll = new WebQueryMgr(null).QueryObject<BritezaObject>("SysPerson", null, null);
                m_listPerson.Items.Clear();
                // OrderByDescending on a bool puts true first. Because the sort is stable,
                // everyone else keeps the query's order.
                foreach (BritezaObject person in m_listAll.OrderByDescending(p => p.GetPropVal("staffno") == m_strStarterStaffno && m_strStarterStaffno != ""))
                {
                    m_listPerson.Items.Add(new PersonItem { m_objPerson = person, m_bStarter = m_strStarterStaffno != "" && person.GetPropVal("staffno") == m_strStarterStaffno });
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
