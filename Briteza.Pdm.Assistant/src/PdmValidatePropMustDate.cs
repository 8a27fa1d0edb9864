/*
 * Passes when the configured property's value parses as a date with DateTime.TryParse under the
 * current culture. A null or empty value fails, and the initial DateTime.Now is overwritten.
 */
using System;
using Briteza.Base.Object;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 必须为日期的校验
    /// </summary>
    class PdmValidatePropMustDate : PdmBaseValidateProp
    {
        internal PdmValidatePropMustDate(BritezaObject _jobjCfg)
            : base(_jobjCfg)
        {
        }

        internal override bool ValidateProp(BritezaObject _jobjTar)
        {
            string strTarProp = m_jobjCfg.GetPropVal("propName");
            string strValue = _jobjTar.GetPropVal(strTarProp);
            DateTime d = DateTime.Now;
            return DateTime.TryParse(strValue, out d);
        }
    }
}
