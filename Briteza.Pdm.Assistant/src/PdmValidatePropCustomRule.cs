/*
 * Runs a rule implemented elsewhere by loading the assembly, class and method named in the rule
 * configuration, and passes it the target object and the configuration object.
 */
using Briteza.Base.Object;
using Briteza.Pdm.Configuration;
using System.Reflection;
using Briteza.Base.DataHandler;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 自定义规则校验--通过反射调用自定义的校验程序
    /// </summary>
    class PdmValidatePropCustomRule : PdmBaseValidateProp
    {
        internal PdmValidatePropCustomRule(BritezaObject _jobjCfg)
            : base(_jobjCfg)
        {
        }

        internal override bool ValidateProp(BritezaObject _jobjTar)
        {
            object[] param = {_jobjTar,m_jobjCfg};
            // The invoked method must return a bool, since its result is unboxed directly.
            return (bool)ReflectHelper.InvokeAssemblyMethod(
                m_jobjCfg.GetPropVal("AssemblyName"), m_jobjCfg.GetPropVal("AssemblyClass"),
                m_jobjCfg.GetPropVal("AssemblyMethod"), param);
        }
    }
}
