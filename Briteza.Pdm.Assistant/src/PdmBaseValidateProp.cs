/*
 * Base for checks on one property of a target object, driven by a configuration object that the
 * instance keeps. The constructor reads the force-validate flag once. Subclasses implement
 * ValidateProp, and GetMsg builds the failure text from the same configuration.
 */
using Briteza.Base.Object;
using Briteza.Pdm.Global;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.DataHandler;
using System.Windows.Forms;
using Briteza.Pdm.Assistant;

namespace Briteza.Pdm.Assistant
{
    abstract class PdmBaseValidateProp
    {
        //检查配置
        protected BritezaObject m_jobjCfg;

        public static string ForceValidate = "ForceValidate";

        public bool NeedForceValidate;
        internal PdmBaseValidateProp(BritezaObject _jobjCfg)
        {
            this.m_jobjCfg = _jobjCfg;
            this.NeedForceValidate = this.m_jobjCfg.GetBoolPropVal(ForceValidate);
        }

        /// <summary>
        /// 属性检查
        /// </summary>
        /// <param name="_jobjTar"></param>
        /// <returns></returns>
        internal abstract bool ValidateProp(BritezaObject _jobjTar);

        /// <summary>
        /// 获取检查信息
        /// </summary>
        /// <param name="_jobjTar"></param>
        /// <returns></returns>
        internal string GetMsg(BritezaObject _jobjTar)
        {
            string strErrMsg = this.m_jobjCfg.GetPropVal("errMessage");

            if (string.IsNullOrWhiteSpace(strErrMsg))
            {
                // With no errMessage, the text falls back to the name of the validateType enum
                // value. int.Parse throws if that setting is not an integer string.
                strErrMsg = ((emImportValidateType)int.Parse(this.m_jobjCfg.GetPropVal("validateType"))).ToString();
            }

            // Each message ends in CRLF, so messages for several objects can be appended one per
            // line.
            return string.Format("对象[{0}]的属性[{1}]数据不符合要求:{2}\r\n", new BritezaObjectRef(_jobjTar).GetLabel(), this.m_jobjCfg.GetPropVal("displayName"), strErrMsg);
        }
    }
}
