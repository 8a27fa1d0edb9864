/*
 * Chooses a code match rule for a data object and fetches the stored record for a rule by name.
 * The rules and their Term conditions come from the configuration graph given to the constructor.
 * GetMatchRuleName walks the rules in order and tests each Term against the data object's property
 * values. It joins the results into a Boolean expression and returns the name of the first rule
 * whose expression is true. GetMatchRuleObj maps a name to a record from the code web service.
 * Both the rule list and the name dictionary are loaded once, on first use, and never refreshed.
 */
using Briteza.Base.Global;
using Briteza.Pdm.WebServiceMgr;
using System;
using System.Collections.Generic;
using Briteza.Base.Object;
using System.Data;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Base.WebServiceMgr;


namespace Briteza.Pdm.CommonUI
{
    public class McsMatchRuleMgr
    {
        //完整的配置树
        private BritezaGraphNode m_jnodeMatchRuleCfg = null;

        //匹配规则属性列表
        private IList<BritezaGraphNode> m_lstMatchRule = null;

        /// <summary>
        /// Rule records from the web service, keyed by their "name" property; null until
        /// InitAllMcsRule runs.
        /// </summary>
        private Dictionary<string, BritezaObject> m_dicMatchRuleNameObj = null;

        public McsMatchRuleMgr(BritezaGraphNode _jnodeMatchRuleCfg)
        {
            m_jnodeMatchRuleCfg = _jnodeMatchRuleCfg;
        }

        public void InitAllMcsRule()
        {
            //查询现有匹配规则
            IList<BritezaObject> lstMatchRuleCfg = McsWebCodeToolMgr.QueryCodeMatchRule();

            //遍历jobj初始化到map集合中
            m_dicMatchRuleNameObj = new Dictionary<string, BritezaObject>();
            foreach (BritezaObject jobjMatchRule in lstMatchRuleCfg)
            {
                // When several records share a name, only the first one the query returns is kept.
                if (!m_dicMatchRuleNameObj.ContainsKey(jobjMatchRule.GetPropVal("name")))
                {
                    m_dicMatchRuleNameObj.Add(jobjMatchRule.GetPropVal("name"), jobjMatchRule);
                }
            }
        }

        /// <summary>
        /// 获取编码匹配规则名称
        /// </summary>
        /// <param name="_jobjData">取值的数据对象</param>
        /// <returns></returns>
        public string GetMatchRuleName(BritezaObject _jobjData)
        {
            //m_lstMatchRule：jrj编码配置在最上面，所以优先匹配
            m_lstMatchRule = m_lstMatchRule ?? m_jnodeMatchRuleCfg.GetChildByType("MatchRule");
            // Rules are tried in child order and the first match wins, so an earlier rule shadows
            // a later one whose conditions also hold.
            foreach (BritezaGraphNode jnodeMatchRule in m_lstMatchRule)
            {
                string strCfgName = jnodeMatchRule.entity.GetPropVal("name");
                IList<BritezaGraphNode> lstTerm = jnodeMatchRule.GetChildByType("Term");
                // A rule with no Term children matches any object, so no rule after it is reached.
                if (lstTerm.Count == 0)
                {
                    return strCfgName;
                }
                bool blRlt = true;
                IList<bool> lstEachTermRlt = new List<bool>();
                //计算每一条条件
                foreach (BritezaGraphNode jnodeTerm in lstTerm)
                {
                    bool blEachTermRlt = false;
                    string strTermInnerCode = jnodeTerm.entity.GetPropVal("prop");
                    // The term's "prop" names the data object property that is tested against
                    // value1, and also against value2 for BETWEEN.
                    string objectVal = _jobjData.GetPropVal(strTermInnerCode);
                    string strTermPropVal1 = jnodeTerm.entity.GetPropVal("value1");
                    string strTermPropVal2 = jnodeTerm.entity.GetPropVal("value2");
                    string strTermOp = jnodeTerm.entity.GetPropVal("op");

                    int intTermOp = -1;
                    int.TryParse(strTermOp, out intTermOp);
                    if (intTermOp == -1)
                    {
                        blEachTermRlt = false;
                        break;
                    }

                    switch ((emCONDITIONOP)intTermOp)
                    {
                        case emCONDITIONOP.MORETHAN:
                            // String.Compare compares text, not numbers: for "10" against "9" it
                            // compares '1' with '9', so "10" counts as less than "9".
                            blEachTermRlt = String.Compare(objectVal, strTermPropVal1) > 0;
                            break;
                        case emCONDITIONOP.LESSTHAN:
                            blEachTermRlt = String.Compare(objectVal, strTermPropVal1) < 0;
                            break;
                        case emCONDITIONOP.EQUORMORETHAN:
                            blEachTermRlt = String.Compare(objectVal, strTermPropVal1) >= 0;
                            break;
                        case emCONDITIONOP.EQUORLESSTHAN:
                            blEachTermRlt = String.Compare(objectVal, strTermPropVal1) <= 0;
                            break;
                        case emCONDITIONOP.NOTEQUTO:
                            blEachTermRlt = String.Compare(objectVal, strTermPropVal1) != 0;
                            break;
                        case emCONDITIONOP.BETWEEN:
                            // BETWEEN is inclusive at both ends: with value1 "A100" and value2
                            // "A199", "A150" and both bounds match.
                            blEachTermRlt = String.Compare(objectVal, strTermPropVal1) >= 0 && String.Compare(objectVal, strTermPropVal2) <= 0;
                            break;
                        case emCONDITIONOP.CONTAINS:
                            blEachTermRlt = objectVal.IndexOf(strTermPropVal1) != -1;
                            break;
                        case emCONDITIONOP.NOTCONTAINS:
                            blEachTermRlt = objectVal.IndexOf(strTermPropVal1) == -1;
                            break;
                        case emCONDITIONOP.STARTWITH:
                            blEachTermRlt = objectVal.IndexOf(strTermPropVal1) == 0;
                            break;
                        case emCONDITIONOP.ENDWITH:

                            // The last occurrence must start exactly where a suffix of that length
                            // would: for "AB-01" and "01", LastIndexOf gives 3, which equals 5 -
                            // 2, so the term is true.
                            blEachTermRlt = objectVal.LastIndexOf(strTermPropVal1) == (objectVal.Length - strTermPropVal1.Length) && objectVal.Length >= strTermPropVal1.Length;

                            break;
                        default:
                            blEachTermRlt = String.Compare(objectVal, strTermPropVal1) == 0;
                            break;
                    }
                    lstEachTermRlt.Add(blEachTermRlt);
                }
                //拼装表达式
                string expression = "";
                // Each term becomes leftSplitter, True or False, then rightSplitter, and its logic
                // word links it to the next term, so the last term's logic is unused. Terms A
                // (leftSplitter "(", logic "or"), B (rightSplitter ")", logic "and") and C with
                // results true, false, true give "(True or False) and True".
                for (int i = 0; i < lstTerm.Count; i++)
                {
                    string strLeftSplitter = lstTerm[i].entity.GetPropVal("leftSplitter");
                    string strRightSplitter = lstTerm[i].entity.GetPropVal("rightSplitter");
                    string strLogic = lstTerm[i].entity.GetPropVal("logic").ToLower();
                    // Any value other than or, including an empty one, joins with and.
                    if (!strLogic.Equals("or", StringComparison.CurrentCultureIgnoreCase))
                    {
                        strLogic = "and";
                    }
                    expression += strLeftSplitter;
                    expression += lstEachTermRlt[i].ToString();
                    expression += strRightSplitter;
                    if (i != lstEachTermRlt.Count - 1)
                    {
                        expression += " ";
                        expression += strLogic;
                        expression += " ";
                    }
                }
                try
                {
                    DataTable dt = new DataTable();
                    // DataTable.Compute reads True and False as Boolean literals and and/or as
                    // operators; unbalanced splitters or other invalid text throw here.
                    blRlt = (bool)dt.Compute(expression, "");
                }
                catch (Exception ex)
                {
                    // The message carries the parser error, then the expression, then the rule
                    // node as JSON, which is why the placeholders appear out of order.
                    throw new Exception(String.Format("解析表达式条件错误:{0}\r\n表达式：{2}\r\n当前:{1}", ex.Message, jnodeMatchRule.ToJson(), expression));
                }
                //如果表达式匹配上
                if (blRlt)
                {
                    return strCfgName;
                }
            }
            //匹配不到编码匹配规则，返回默认配置
            return "默认jrj编码匹配配置";
        }

        /// <summary>
        /// Loads the name dictionary on the first call and returns the record for the given name,
        /// or null for an unknown name.
        /// </summary>
        public BritezaObject GetMatchRuleObj(string _strMatchRuleName)
        {
            if (m_dicMatchRuleNameObj == null)
            {
                InitAllMcsRule();
            }
            if (m_dicMatchRuleNameObj.ContainsKey(_strMatchRuleName))
            {
                return m_dicMatchRuleNameObj[_strMatchRuleName];
            }
            return null;
        }
    }
}
