/*
 * Decides whether a code may be written back to an object. It loads the object's structure in both
 * directions over the relations a subclass supplies, then looks for any other node that already
 * carries the same code. Subclasses only choose the relations; Validate does the querying and the
 * comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 编码反写前的校验：对象沿 _SetRelation 给出的结构关系向上（各级父）、向下（各级子）展开，
    /// 其中若有别的对象的编码字段已是要写的编码，写入后父子结构中会出现相同编码（循环嵌套），不允许反写。
    /// </summary>
    public abstract class AbstractRewriteCode
    {
        protected BritezaObject m_jobj;
        protected string m_strCodeFieldName;
        protected string m_strCode;

        /// <summary>
        /// Null field name and code become empty strings, so Validate can test the code with
        /// IsNullOrEmpty alone.
        /// </summary>
        public AbstractRewriteCode(BritezaObject _jobj, string _strCodeFieldName, string _strCode)
        {
            m_jobj = _jobj;
            m_strCodeFieldName = _strCodeFieldName ?? "";
            m_strCode = _strCode ?? "";
        }

        /// <summary>组成父子结构的关系</summary>
        protected abstract IList<string> _SetRelation();

        /// <summary>可以反写时为 true</summary>
        public bool Validate()
        {
            // With no object or no code there is nothing to clash with, so write-back is allowed.
            if (m_jobj == null || string.IsNullOrEmpty(m_strCode))
            {
                return true;
            }
            IList<string> lstRelation = _SetRelation();
            WebQueryMgr wqm = new WebQueryMgr(null);
            BritezaObject objKey = new BritezaObject(m_jobj.id, m_jobj.type);
            List<BritezaGraphNode> lstNode = new List<BritezaGraphNode>();
            BritezaGraph graphDown = wqm.QueryObjectGraph(null, objKey, lstRelation, null, false);
            BritezaGraph graphUp = wqm.ReverseQueryObjectGraph(null, objKey, lstRelation, null, false);
            if (graphDown != null) lstNode.AddRange(graphDown.GetAllNodes());
            if (graphUp != null) lstNode.AddRange(graphUp.GetAllNodes());
            // The object shows up in its own graphs, so it is skipped by id plus case-insensitive
            // type. Codes also compare case-insensitively: if a child's code field reads "a-1" and
            // m_strCode is "A-1", Validate returns false.
            return !lstNode.Any(o => o.entity != null
                && !(o.entity.id == m_jobj.id && string.Equals(o.entity.type, m_jobj.type, StringComparison.OrdinalIgnoreCase))
                && string.Equals(o.entity.GetPropVal(m_strCodeFieldName), m_strCode, StringComparison.OrdinalIgnoreCase));
        }
    }
}
