/*
 * Passes when the configured property has at least one non-whitespace character; a value made only
 * of spaces fails just like a missing one.
 */
using Briteza.Base.Object;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 必须不为空的属性校验
    /// </summary>
    class PdmValidatePropNoNull : PdmBaseValidateProp
    {
        internal PdmValidatePropNoNull(BritezaObject _jobjCfg)
            : base(_jobjCfg)
        {
        }

        internal override bool ValidateProp(BritezaObject _jobjTar)
        {
            string strTarProp = m_jobjCfg.GetPropVal("propName");
            return !string.IsNullOrWhiteSpace(_jobjTar.GetPropVal(strTarProp));
        }
    }
}
