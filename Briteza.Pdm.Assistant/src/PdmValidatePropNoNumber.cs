/*
 * Fails if the configured property's value contains a digit anywhere, so "Part2" fails while
 * "Part" passes. In .NET, \d also matches Unicode decimal digits, not only 0 to 9.
 */
using Briteza.Base.Object;
using System.Text.RegularExpressions;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 必须不包含数字的校验
    /// </summary>
    class PdmValidatePropNoNumber : PdmBaseValidateProp
    {
        internal PdmValidatePropNoNumber(BritezaObject _jobjCfg)
            : base(_jobjCfg)
        {
        }

        internal override bool ValidateProp(BritezaObject _jobjTar)
        {
            string strTarProp = m_jobjCfg.GetPropVal("propName");
            string strName = _jobjTar.GetPropVal(strTarProp);
            Regex rg = new Regex("\\d");
            return !rg.IsMatch(strName);
        }
    }
}
