/*
 * Writes an assigned code back onto an object and fills the object with the data linked to that
 * code. Rewrite first validates through a type-specific AbstractRewriteCode and then clears the
 * object's properties. It looks up the meta class and field map for the rule's code type and reads
 * the row joined to the code in MCS_Code. It copies the mapped values and saves the object in a
 * one-node graph. Any failure is reported as false with a message rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Pdm.Configuration;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    public class RewriteCodeMgr
    {
        private BritezaObject m_jobj = null;

        private String m_strField = "";

        private string m_strCode = "";

        private BritezaObject m_jobjCodeRule = null;

        public RewriteCodeMgr(BritezaObject _jobj, String _strField,String _strCode, BritezaObject _jobjCodeRule)
        {
            m_jobj = _jobj;

            m_strField = _strField;

            m_strCode = _strCode;

            m_jobjCodeRule = _jobjCodeRule;
        }

        /// <summary>
        /// Picks the type-specific validator; PlmPart is the only supported type and any other type
        /// throws.
        /// </summary>
        private Boolean _Validate()
        {
            AbstractRewriteCode jrwc = null; 

            //组件
            if (m_jobj.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                jrwc = new RewiteCode_Part(m_jobj, m_strField, m_strCode);
            }
            else
            {
                //抛出异常
                throw new ITMException(emErrorCodeLevel.SysDefError, String.Format("类型[{0}]不支持验证编码", m_jobj.type));
            }

            return jrwc.Validate();
        }

        public bool Rewrite(out String _strErr)
        {
            _strErr = "";
            // Every exception below, including those for an unsupported type or missing data,
            // becomes false with its message in _strErr.
            try
            {
                if (!_Validate())
                {
                    _strErr = "父子结构中存在相同编码，存在循环嵌套的问题，不允许反写！";

                    return false;
                }

                // After this, only the code field and the mapped values set below are on the
                // object when it is saved.
                m_jobj.DelAllProp();

                //先赋编码
                m_jobj.SetPropVal(m_strField, m_strCode);

                WebPersistenceMgr wpm = new WebPersistenceMgr(null);
                WebQueryMgr wqm = new WebQueryMgr(null);

                MetaClass mc = null;

                //取反写映射，模板编码--> 实体属性 
                IList<KeyValuePair<string, string>> lstReWriteCodeMap;

                // The rule's CodeType_OBJID selects the meta class whose table holds the code's
                // data, plus the pairs of table column to object property.
                if (!SingletonBase<SingleMcsCodeTypeItemMgr>.Instance.GetReWriteCodeMap(m_jobjCodeRule.GetLongPropVal("CodeType_OBJID"), out mc, out lstReWriteCodeMap))
                {
                    throw new ITMException(emErrorCodeLevel.Unknown, "获取编码关联数据异常，请联系开发人员！");
                }

                string strTmp = "tempCodeKey";

                //有效的mcs编码规则
                string strSql = "select b.name as " + strTmp + ", a.* from " + mc.tableName +
                    " a right join MCS_Code b on a.OBJID = b.MDM_OBJID where b.name = '" + (m_strCode ?? "").Replace("'", "''") + "'";

                IList<BritezaObject> lst_jobj = new WebExecuteSqlMgr(null).ExecuteSql(BritezaBaseAppInfo.m_strAppInnerName, strSql);

                // Zero rows (unknown code) and several rows both stop the rewrite.
                if (lst_jobj == null || lst_jobj.Count != 1)
                {
                    throw new ITMException(emErrorCodeLevel.Unknown, "获取编码关联数据异常，请联系开发人员！");
                }

                BritezaObject jobj = lst_jobj[0];

                foreach (KeyValuePair<string, string> kvp in lstReWriteCodeMap)
                {
                    if (kvp.Value.Equals("sourceType", StringComparison.CurrentCultureIgnoreCase))
                    {
                        continue;
                    }

                    // Empty source values are skipped, so those properties stay unset after the
                    // clear above.
                    if (String.IsNullOrEmpty(jobj.GetPropVal(kvp.Key)))
                    {
                        continue;
                    }

                    m_jobj.SetPropVal(kvp.Value, jobj.GetPropVal(kvp.Key));
                }

                // The code field is set last to the name stored in MCS_Code, which replaces any
                // mapped value written to the same property.
                m_jobj.SetPropVal(m_strField, jobj.GetPropVal(strTmp));

                BritezaGraphNode jgnode = new BritezaGraphNode();

                jgnode.entity = m_jobj;

                jgnode.strategy = emBatchDoStrategy.eRefreshUpdateDirect;

                BritezaGraph jgraph = new BritezaGraph();

                jgraph.roots.Add(jgnode);

                wpm.BatchDo(null, jgraph, true);

                return true;
            }
            catch (Exception ex)
            {
                _strErr = ex.Message;

                return false;
            }
        }
    }
}
