/*
 * Passes when the configured property's value parses as a double under the current culture, so
 * "1e3", "-2.5" or a padded " 7 " are accepted while empty values fail.
 */
using Briteza.Base.Object;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 必须为数字的校验
    /// </summary>
    class PdmValidatePropMustNumber : PdmBaseValidateProp
    {
        internal PdmValidatePropMustNumber(BritezaObject _jobjCfg)
            : base(_jobjCfg)
        {
        }

        internal override bool ValidateProp(BritezaObject _jobjTar)
        {
            string strTarProp = m_jobjCfg.GetPropVal("propName");
            string strValue = _jobjTar.GetPropVal(strTarProp);
            double value = 0;
            return double.TryParse(strValue, out value);
        }
    }
}
