/*
 * Lets the user search codes of one code type and pick one for a caller to write back. On Load,
 * the named query configuration is fetched, and the write-back settings are built from it. The
 * columns become the code column plus each distinct code property the write-back items use, and a
 * first query runs with an empty key. _Query fills the list by reading each column's property from
 * every returned code object. _Select passes the chosen object and the write-back settings to
 * Briteza_EventCodeSelect, and the handler's answer decides whether the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// MCS 编码查询：按配置（MCS 编码查询配置，如 "PartAddOrModify_SolidWorks"）列出该编码类型的编码，可按关键字查询；
    /// 选定一个编码后触发 Briteza_EventCodeSelect（编码对象与反写配置），处理方返回 true 时关闭窗口（DialogResult.OK）。
    /// </summary>
    public class FormMcsCodeQuery : BritezaForm
    {
        /// <summary>
        /// The handler returns true to accept the selection and close the form, or false to keep
        /// the form open.
        /// </summary>
        public delegate bool delegateSelectObject(BritezaObject _objSel, ObjCodeQueryRewriteProp _cfgRewrite);

        public event delegateSelectObject Briteza_EventCodeSelect;

        /// <summary>
        /// This is the configuration name given to the constructor and used once on Load to fetch
        /// m_objCfg.
        /// </summary>
        private readonly string m_strCfgName;
        private BritezaObject m_objCfg;
        /// <summary>
        /// This is built from m_objCfg on Load and handed unchanged to every
        /// Briteza_EventCodeSelect call.
        /// </summary>
        private ObjCodeQueryRewriteProp m_cfgRewrite;
        /// <summary>
        /// These are the property names shown as columns, in order. The same list is used to read
        /// each row's cell values, so a column's header and its cells always come from the same
        /// property.
        /// </summary>
        private readonly List<string> m_lstCol = new List<string>();

        private readonly TextBox m_txtKey = new TextBox { Width = 240 };
        private readonly ListView m_lv = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };

        public FormMcsCodeQuery(string _strCfgName)
        {
            m_strCfgName = _strCfgName;
            Text = "编码查询";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(640, 460);
            FlowLayoutPanel panelTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            Button btnQuery = new Button { Text = "查询", Width = 80 };
            btnQuery.Click += (s, e) => _Query();
            panelTop.Controls.Add(new Label { Text = "编码/名称：", AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            panelTop.Controls.Add(m_txtKey);
            panelTop.Controls.Add(btnQuery);
            FlowLayoutPanel panelBottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnCancel = new Button { Text = "取消", Width = 80, DialogResult = DialogResult.Cancel };
            Button btnOK = new Button { Text = "确定", Width = 80 };
            btnOK.Click += (s, e) => _Select();
            panelBottom.Controls.Add(btnCancel);
            panelBottom.Controls.Add(btnOK);
            m_lv.DoubleClick += (s, e) => _Select();
            Controls.Add(m_lv);
            Controls.Add(panelTop);
            Controls.Add(panelBottom);
            // Query is the accept button, so pressing Enter in the key box runs a search instead
            // of selecting a code.
            AcceptButton = btnQuery;
            CancelButton = btnCancel;
            Load += FormMcsCodeQuery_Load;
        }

        private void FormMcsCodeQuery_Load(object sender, EventArgs e)
        {
            try
            {
                // If fetching or parsing the configuration fails, the catch below shows the error
                // and closes the form before it is used.
                m_objCfg = McsWebCodeToolMgr.GetCodeQueryCfg(m_strCfgName);
                m_cfgRewrite = new ObjCodeQueryRewriteProp(m_objCfg);
                // 列：编码，再是反写用到的编码属性
                m_lstCol.Add("britezaCode");
                // Blank entries are not filtered out here. For example, code properties ["Name",
                // "name", "britezaCode", "Spec"] become the columns [britezaCode, Name, Spec]. The
                // code column is skipped because the list already holds it, ignoring case, and
                // Distinct keeps the first spelling of Name.
                m_lstCol.AddRange(m_cfgRewrite.lstItem.Select(o => o.codeProp).Where(o => !m_lstCol.Contains(o, StringComparer.OrdinalIgnoreCase)).Distinct(StringComparer.OrdinalIgnoreCase));
                foreach (string strCol in m_lstCol)
                {
                    // The column key is the property name; only the code column gets a readable
                    // header.
                    m_lv.Columns.Add(strCol, strCol.Equals("britezaCode", StringComparison.OrdinalIgnoreCase) ? "编码" : strCol, 120);
                }
                // The initial query uses the empty key text, so the list is filled as soon as the
                // form opens.
                _Query();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                Close();
            }
        }

        private void _Query()
        {
            try
            {
                // The code type comes from the configuration's CodeType_OBJID property, and the
                // search key is trimmed. A query error is shown but leaves the form open, with the
                // earlier rows still present.
                IList<BritezaObject> lstCode = McsWebCodeToolMgr.QueryCode(m_objCfg.GetLongPropVal("CodeType_OBJID"), m_txtKey.Text.Trim());
                m_lv.BeginUpdate();
                m_lv.Items.Clear();
                foreach (BritezaObject objCode in lstCode)
                {
                    // A missing property value shows as an empty cell, and the code object rides
                    // in Tag for _Select.
                    ListViewItem item = new ListViewItem(m_lstCol.Select(o => objCode.GetPropVal(o) ?? "").ToArray()) { Tag = objCode };
                    m_lv.Items.Add(item);
                }
                m_lv.EndUpdate();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _Select()
        {
            if (m_lv.SelectedItems.Count == 0)
            {
                BritezaFormMessage.Show(this, "请选择一个编码！", emMessageType.Warning);
                return;
            }
            BritezaObject objSel = (BritezaObject)m_lv.SelectedItems[0].Tag;
            // With no subscriber, any selection is accepted. With a subscriber, only a true result
            // closes the form.
            if (Briteza_EventCodeSelect == null || Briteza_EventCodeSelect(objSel, m_cfgRewrite))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
