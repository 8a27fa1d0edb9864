/*
 * Supplies the part-specific relation list that the AbstractRewriteCode base class works with when
 * a part's code is rewritten.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Base.CommonDataInfo;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    //组件编码反写
    public class RewiteCode_Part : AbstractRewriteCode
    {
        public RewiteCode_Part(BritezaObject _jobj, string _strCodeFieldName, string _strCode)
            : base(_jobj, _strCodeFieldName, _strCode)
        {
        }

        /// <summary>
        /// Returns a new list on each call that holds only the PdmPartPartLink relation name.
        /// </summary>
        protected override IList<string> _SetRelation()
        {
            List<string> lstRelation = new List<string>();

            lstRelation.Add("PdmPartPartLink");

            return lstRelation;
        }
    }
}
