/*
 * Shows the records passed in as list rows and picks a match rule for each one. The rule is chosen
 * by evaluating the Term conditions of the config's MatchRule children, then resolved by name
 * against the rules that McsWebCodeToolMgr.QueryCodeMatchRule returns. The match button asks
 * McsWebCodeToolMgr.MatchCodeSingle for candidate codes row by row and colours the code cell by
 * the outcome. The write-back button saves the code of each single-match row into that row's
 * record through a batch update. Each row keeps its state in a dataItem held in ListViewItem.Tag,
 * so the list is the only link between the load, match and update steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.WebServiceMgr;


namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 手工编码匹配
    /// </summary>
    public partial class FormPdmMatchMcs : BritezaForm
    {

        /// <summary>
        /// 是否发生过编码刷写
        /// </summary>
        public bool isMatchCodeUpdated = false;

        /// <summary>
        /// Match configuration node; its "Col" children define the extra list columns and its
        /// "MatchRule" children define the ordered rule conditions.
        /// </summary>
        BritezaGraphNode m_nodeMatchCfg = null;
        /// <summary>
        /// Rule condition nodes in configuration order; _GetMatchRuleName tests them in this order
        /// and the first one that passes wins. Static, so it holds whatever the most recent
        /// constructor set.
        /// </summary>
        static IList<BritezaGraphNode> m_lstNodeMatchRuleCfg = null;
        IList<BritezaObject> m_lstPdmData = null;
        /// <summary>
        /// Set only after btnExeMatch_Click finishes; _InitButton uses it to switch between the
        /// before-match and after-match button sets.
        /// </summary>
        bool m_bMatched = false;
        /// <summary>
        /// Server-side rule objects keyed by their "name" property, filled by _InitData before any
        /// row is built.
        /// </summary>
        Dictionary<string, BritezaObject> m_dicMatchRuleNameObj = null;


        /// <summary>
        /// Per-row state kept in the row's Tag: the source record, its resolved rule, and the match
        /// outcome filled in by btnExeMatch_Click.
        /// </summary>
        class dataItem
        {
            public int nIndex = -1;
            public string strMatchRuleName = "";
            public string strUnMatchDetail = "";
            public string strMatchCode = "";
            public BritezaObject objData;
            public BritezaObject objMatchRule;
            public BritezaObject objMatched;
            public IList<BritezaObject> lstObjMatched;
            public bool bMatch;
        }

        public FormPdmMatchMcs(BritezaGraphNode _nodeMatchCfg, IList<BritezaObject> _lstPdmData)
        {
            InitializeComponent();
            m_nodeMatchCfg = _nodeMatchCfg;
            m_lstNodeMatchRuleCfg = m_nodeMatchCfg.GetChildByType("MatchRule");
            m_lstPdmData = _lstPdmData;           
        }

        private void FormPdmMatchMcs_Load(object sender, EventArgs e)
        {
            try
            {
                // Order matters: _InitData must fill the rule dictionary before _InitListRow calls
                // _GetMatchRuleObj. Any exception, including a bad rule expression from
                // _GetMatchRuleName, is shown and closes the form.
                _InitData();
                _InitButton();
                _InitListCol();
                _InitListRow();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this,ex.Message,emMessageType.Error);
                this.Close();
            }
        }

        private void _InitData()
        {
            IList<BritezaObject> lstRule = McsWebCodeToolMgr.QueryCodeMatchRule();
            m_dicMatchRuleNameObj = new Dictionary<string, BritezaObject>();
            foreach (BritezaObject objRule in lstRule)
            {
                // When two server rules share a name, the first one returned is kept and later
                // ones are ignored.
                if (m_dicMatchRuleNameObj.ContainsKey(objRule.GetPropVal("name")))
                {
                    continue;
                }
                m_dicMatchRuleNameObj.Add(objRule.GetPropVal("name"), objRule);
            }
        }

        private void _InitButton()
        {
            // Before matching, only "execute match" is enabled. After matching, it is disabled and
            // the view, write-back and export buttons are enabled, so matching runs once per form.
            if (!m_bMatched)
            {
                btnViewMatchRule.Enabled = false;
                btnViewMatchResult.Enabled = false;
                btnExeUpdate.Enabled = false;
                btnUnMatchRequire.Enabled = false;
                btnUnMatchExcel.Enabled = false;
                btnExeMatch.Enabled = true;
            }
            else
            {
                btnViewMatchRule.Enabled = true;
                btnViewMatchResult.Enabled = true;
                btnExeUpdate.Enabled = true;
                btnUnMatchRequire.Enabled = true;
                btnUnMatchExcel.Enabled = true;
                btnExeMatch.Enabled = false;
            }
        }

        private void _InitListCol()
        {
            listViewMatchData.Columns.Clear();
            // The three fixed columns come first, so the match code is always at SubItems[2],
            // which btnExeMatch_Click colours and fills.
            listViewMatchData.Columns.Add("-1", "序号", 60);
            listViewMatchData.Columns.Add("-2", "匹配规则", 180);
            listViewMatchData.Columns.Add("-3", "匹配编码", 120);
            IList<BritezaGraphNode> lstCol = m_nodeMatchCfg.GetChildByType("Col");
            foreach (BritezaGraphNode nodeCol in lstCol)
            {
                int nWidth = 100;
                int.TryParse(nodeCol.entity.GetPropVal("width"), out nWidth);
                listViewMatchData.Columns.Add(nodeCol.entity.GetPropVal("innerName"), nodeCol.entity.GetPropVal("displayName"), nWidth);
            }
        }

        private void _InitListRow()
        {
            listViewMatchData.Items.Clear();
            IList<BritezaGraphNode> lstCol = m_nodeMatchCfg.GetChildByType("Col");
            int nIndex = 0;
            foreach (BritezaObject objData in m_lstPdmData)
            {                
                nIndex++;
                // The item text is the 1-based row number; subitems must be added in column order:
                // rule name, code, then each Col in the order _InitListCol added them.
                ListViewItem item = listViewMatchData.Items.Add(nIndex.ToString());
                
                dataItem data = new dataItem();
                item.Tag = data;
                data.nIndex = nIndex;
                data.objData = objData;

                // Lets each subitem keep its own ForeColor and BackColor instead of inheriting the
                // item style, which the red rule text and the coloured code cell rely on.
                item.UseItemStyleForSubItems = false;

                string strMatchRuleName = _GetMatchRuleName(objData);
                //匹配规则名称
                data.strMatchRuleName = strMatchRuleName;
                ListViewItem.ListViewSubItem subItemRuleName = item.SubItems.Add(strMatchRuleName);

                //匹配规则对象
                BritezaObject objRule = _GetMatchRuleObj(data.strMatchRuleName);
                data.objMatchRule = objRule;
                //匹配前规则不存在
                if (objRule == null) 
                {
                    subItemRuleName.ForeColor = Color.Red;
                    // The prefix only changes the displayed text; data.strMatchRuleName keeps the
                    // plain name.
                    subItemRuleName.Text = "[无此规则]" + subItemRuleName.Text;
                }
                //匹配编码
                item.SubItems.Add("");
                //自定义列值
                foreach (BritezaGraphNode nodeCol in lstCol)
                { 
                    item.SubItems.Add(objData.GetPropVal(nodeCol.entity.GetPropVal("innerName")));
                }
            }
        }

        /// <summary>
        /// Tests the rule conditions in order and returns the first passing rule's name. A rule
        /// with no Term children passes for every record. Otherwise each Term becomes True or
        /// False, the results are joined into a text expression with the Terms' brackets and and/or
        /// words, and DataTable.Compute evaluates it. Returns an empty name when no rule passes.
        /// </summary>
        private string _GetMatchRuleName(BritezaObject _objData)
        {
            foreach (BritezaGraphNode nodeRuleCfg in m_lstNodeMatchRuleCfg)
            {
                string strRuleName = nodeRuleCfg.entity.GetPropVal("name");

                //最后一个是默认的，没有条件，都匹配要返回
                IList<BritezaGraphNode> lstTerm = nodeRuleCfg.GetChildByType("Term");
                if (lstTerm.Count == 0)
                {
                    return strRuleName;
                }

                bool bPass = true;
                IList<bool> lstCheckPass = new List<bool>();                
                foreach (BritezaGraphNode nodeTerm in lstTerm)
                {                    
                    bool bCheckNowPass = false;
                    string strProp = nodeTerm.entity.GetPropVal("prop"); 
                    string strValue  = _objData.GetPropVal(strProp);
                    string strValue1 = nodeTerm.entity.GetPropVal("value1");
                    string strValue2 = nodeTerm.entity.GetPropVal("value2");
                    string strOp     = nodeTerm.entity.GetPropVal("op");
                    int nOp = -1;
                    int.TryParse(strOp, out nOp);
                    if (nOp == -1)
                    {
                        bCheckNowPass = false;
                        break;
                    }
                    switch ((emCONDITIONOP)nOp)
                    {
                        case emCONDITIONOP.大于:
                            {
                                // Comparisons are culture-sensitive text comparisons, not numeric
                                // ones: for example, "10" compared with "9" gives a negative
                                // result because '1' sorts before '9'.
                                bCheckNowPass = (string.Compare(strValue, strValue1) > 0);
                                break;
                            }
                        case emCONDITIONOP.小于:
                            {
                                bCheckNowPass = (string.Compare(strValue, strValue1) < 0);
                                break;
                            }
                        case emCONDITIONOP.大于等于:
                            {
                                bCheckNowPass = (string.Compare(strValue, strValue1) >= 0);
                                break;
                            }
                        case emCONDITIONOP.小于等于:
                            {
                                bCheckNowPass = (string.Compare(strValue, strValue1) <= 0);
                                break;
                            }
                        case emCONDITIONOP.不等于:
                            {
                                bCheckNowPass = (string.Compare(strValue, strValue1) != 0);
                                break;
                            }
                        case emCONDITIONOP.区间:
                            {
                                // The range includes both ends: the value passes when value1 <=
                                // value <= value2 in text order.
                                bCheckNowPass = (string.Compare(strValue, strValue1) >= 0 && string.Compare(strValue, strValue2) <= 0);
                                break;
                            }
                        case emCONDITIONOP.包含:
                            {
                                bCheckNowPass = (strValue.IndexOf(strValue1) != -1);
                                break;
                            }
                        case emCONDITIONOP.不包含:
                            {
                                bCheckNowPass = (strValue.IndexOf(strValue1) == -1);
                                break;
                            }
                        case emCONDITIONOP.开头包含:
                            {
                                // Passes only when value1 occurs at position 0, which is a
                                // starts-with test.
                                bCheckNowPass = (strValue.IndexOf(strValue1) == 0);
                                break;
                            }
                        case emCONDITIONOP.结尾包含:
                            {
                                // An ends-with test: for value "AB-01" and value1 "01",
                                // LastIndexOf gives 3 and 5 - 2 = 3, so it passes. The length
                                // check rejects a value shorter than value1.
                                bCheckNowPass = (strValue.LastIndexOf(strValue1) == strValue.Length - strValue1.Length) && strValue.Length >= strValue1.Length;
                                break;
                            }
                        // Every other op value, including the equals op, is treated as an exact
                        // text match.
                        default://等于
                            {
                                bCheckNowPass = (string.Compare(strValue, strValue1) == 0);
                                break;
                            }
                    }
                    lstCheckPass.Add(bCheckNowPass);
                }

                //转换总条件
                string strCondition = "";
                // Each Term adds its leftSplitter, its True/False result and its rightSplitter,
                // then its own logic word joins it to the next Term. For example, results True,
                // False, True with "(" on the first, ")" on the second, logic "or" then "and" give
                // "(True or False) and True".
                for (int j = 0; j < lstTerm.Count; j++)
                {
                    string strLeft = lstTerm[j].entity.GetPropVal("leftSplitter");
                    string strRight = lstTerm[j].entity.GetPropVal("rightSplitter");
                    string strLogic = lstTerm[j].entity.GetPropVal("logic").ToLower();
                    // Any logic value other than "or", including an empty one, is treated as
                    // "and".
                    if (!strLogic.Equals("or", StringComparison.CurrentCultureIgnoreCase))
                    {
                        strLogic = "and";
                    }
                    strCondition += strLeft;
                    strCondition += lstCheckPass[j];
                    strCondition += strRight;
                    // No joining word goes after the last Term, so the last Term's logic value is
                    // ignored.
                    if (j != lstCheckPass.Count-1)
                    {
                        strCondition += " ";
                        strCondition += strLogic;
                        strCondition += " ";
                    }
                }
                try
                {
                    DataTable dt = new DataTable();
                    bPass = (bool)dt.Compute(strCondition, "");
                }
                catch (Exception ex)
                {
                    // Includes the rule node's JSON and the built expression so that a bad bracket
                    // setup can be traced. Because the exception propagates, loading stops and the
                    // form closes.
                    throw new Exception(string.Format("解析表达式条件错误:{0}\r\n表达式：{2}\r\n当前:{1}",ex.Message,nodeRuleCfg.ToJson(),strCondition));
                }
                if (bPass)
                {
                    return strRuleName;
                }
                else
                {
                    continue;
                }
            }

            return "";
        }

        /// <summary>
        /// A null result marks the row as having no usable rule: the rule text turns red here and
        /// btnExeMatch_Click later turns the code cell pink.
        /// </summary>
        private BritezaObject _GetMatchRuleObj(string _strMatchRuleName)
        {
            if (m_dicMatchRuleNameObj.ContainsKey(_strMatchRuleName))
            {
                return m_dicMatchRuleNameObj[_strMatchRuleName];
            }
            return null;
        }

        private void btnViewMatchRule_Click(object sender, EventArgs e)
        { 
        }

        private void btnViewMatchResult_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Matches rows one at a time, scrolling each row into view. The code cell turns pink when
        /// the rule is missing, red when there are no candidates or the call fails, yellow when
        /// there are several, and green-yellow with the code filled in when there is exactly one. A
        /// failing row does not stop the loop.
        /// </summary>
        private void btnExeMatch_Click(object sender, EventArgs e)
        {
            int nMatchCount = listViewMatchData.Items.Count;
            for (int i = 0; i < nMatchCount; i++)
            {
                listViewMatchData.EnsureVisible(i);
                dataItem data = listViewMatchData.Items[i].Tag as dataItem;
                if (data.objMatchRule == null)
                {
                    listViewMatchData.Items[i].SubItems[2].BackColor =  Color.Pink;
                    data.bMatch = false;
                    data.strUnMatchDetail = string.Format("匹配规则不存在，无法进行匹配!");
                    continue;
                }

                try
                {
                    // One server call per row, using the row's record and its resolved rule
                    // object.
                    IList<BritezaObject> lstMatched = McsWebCodeToolMgr.MatchCodeSingle(data.objData, data.objMatchRule);
                    if (lstMatched.Count == 0)
                    {
                        listViewMatchData.Items[i].SubItems[2].BackColor = Color.Red;
                        data.bMatch = false;
                        data.strUnMatchDetail = string.Format("该对象在当前规则下没有匹配到任何编码!");
                    }
                    else if (lstMatched.Count > 1)
                    {
                        listViewMatchData.Items[i].SubItems[2].BackColor = Color.Yellow;
                        // Several candidates still count as bMatch, but objMatched stays null, so
                        // btnExeUpdate_Click skips the row until a single code has been chosen.
                        data.bMatch = true;
                        data.strUnMatchDetail = string.Format("匹配多个对象!请选择一个!");
                        data.lstObjMatched = lstMatched;
                    }
                    else
                    {
                        listViewMatchData.Items[i].SubItems[2].BackColor = Color.GreenYellow;
                        listViewMatchData.Items[i].SubItems[2].Text = lstMatched[0].GetPropVal("britezaCode");
                        data.bMatch = true;
                        data.objMatched = lstMatched[0];
                        data.strMatchCode = lstMatched[0].GetPropVal("britezaCode");
                    }
                }
                catch(Exception ex)
                {
                    listViewMatchData.Items[i].SubItems[2].BackColor = Color.Red;
                    data.bMatch = false;
                    data.strUnMatchDetail = string.Format("调用接口错误:{0}",ex.Message);
                    // The exception text is shown in the code cell itself, as well as being stored
                    // in strUnMatchDetail.
                    listViewMatchData.Items[i].SubItems[2].Text = ex.Message;
                    continue;
                }
            }
            // Set even when every row failed, which permanently disables re-matching for this
            // form.
            m_bMatched = true;
            _InitButton();
        }

        /// <summary>
        /// Builds one graph node per single-match row around that row's own record object and saves
        /// them all in one BatchDo call. Success disables this button and sets isMatchCodeUpdated,
        /// which MatchMCSCode returns to its caller.
        /// </summary>
        private void btnExeUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                BritezaGraph graphUpdate = new BritezaGraph();
                int nMatchCount = listViewMatchData.Items.Count;
                for (int i = 0; i < nMatchCount; i++)
                {
                    dataItem data = listViewMatchData.Items[i].Tag as dataItem;
                    // Rejects red, pink and yellow rows; only rows with exactly one matched object
                    // are written.
                    if (data.bMatch == false || data.objMatched == null)
                    {
                        continue;
                    }
                    BritezaGraphNode nodeUpd = new BritezaGraphNode();
                    nodeUpd.entity = data.objData;
                    // Writes the code into the caller's record object, into the property that the
                    // rule's CodeMapThirdProp names; graphUpdate saves it below.
                    nodeUpd.entity.SetPropVal(data.objMatchRule.GetPropVal("CodeMapThirdProp"), data.strMatchCode);
                    // Every node uses the eRefreshUpdateDirect batch strategy.
                    nodeUpd.strategy = emBatchDoStrategy.eRefreshUpdateDirect;
                    graphUpdate.roots.Add(nodeUpd);
                }
                if (graphUpdate.roots.Count == 0)
                {
                    // The thrown message is shown by the catch below; nothing is saved and the
                    // button stays enabled.
                    throw new Exception("当前没有可更新的对象!请重新设置规则匹配!");
                }
                new Base.WebServiceMgr.WebPersistenceMgr(null).BatchDo(null, graphUpdate, true);
                // Disabled after a successful save so that the same codes are not written twice.
                btnExeUpdate.Enabled = false;
                MessageBox.Show("更新完成!");
                isMatchCodeUpdated = true;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this,ex);
                return;
            }
        }

        private void btnUnMatchRequire_Click(object sender, EventArgs e)
        { 
           
        }

        private void btnUnMatchExcel_Click(object sender, EventArgs e)
        { 
        }


    }
}
