/*
 * Turns configuration objects into rule objects for one target and runs them in the order they
 * were added, appending each failing rule's message. A caller passes the target to the
 * constructor, fills the list through one of the three Add methods and then calls ValidateExecute.
 * Repeated Add calls append to the same list. The OnlyForce and WithoutForce variants filter on
 * each rule's NeedForceValidate, so together they add each recognized rule exactly once.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.Global;
using Briteza.Pdm.Configuration;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// Collects the rule objects for one target and runs all of them, gathering a message for each
    /// failure.
    /// </summary>
    public class PdmValidatePropMgr
    {
        /// <summary>
        /// Filled by the Add methods and read by ValidateExecute; the order of addition is the
        /// order of execution.
        /// </summary>
        private IList<PdmBaseValidateProp> m_lstValidater;
        /// <summary>
        /// Every rule checks this same object, and some rules, such as the custom revision rule,
        /// also set its properties while ValidateExecute runs.
        /// </summary>
        private BritezaObject m_jobjTar;

        public PdmValidatePropMgr(BritezaObject _jobjTar)
        {
            m_jobjTar = _jobjTar;
            m_lstValidater = new List<PdmBaseValidateProp>();
        }

        private void _AddValidater(PdmBaseValidateProp _validater)
        {
            // Recreates the list if the field is null, so adding a rule never fails on a missing
            // list.
            m_lstValidater = m_lstValidater ?? new List<PdmBaseValidateProp>();
            m_lstValidater.Add(_validater);
        }

        private void _AddValidaterOnlyForce(PdmBaseValidateProp _validater)
        {
            m_lstValidater = m_lstValidater ?? new List<PdmBaseValidateProp>();
            // The rule has already been constructed from its configuration before this filter
            // runs; an excluded rule is simply dropped.
            if (_validater.NeedForceValidate)
            {
                m_lstValidater.Add(_validater);
            }
        }

        private void _AddValidaterWithoutForce(PdmBaseValidateProp _validater)
        {
            m_lstValidater = m_lstValidater ?? new List<PdmBaseValidateProp>();
            if (!_validater.NeedForceValidate)
            {
                m_lstValidater.Add(_validater);
            }
        }

        public void AddValidaters(IList<BritezaObject> _lstJobjCfg)
        {
            foreach (BritezaObject jobjCfg in _lstJobjCfg)
            {
                PdmBaseValidateProp validater = _GetValidater(jobjCfg);
                if (validater != null)
                {
                    _AddValidater(validater);
                }
            }
        }

        public void AddValidatersOnlyForce(IList<BritezaObject> _lstJobjCfg)
        {
            foreach (BritezaObject jobjCfg in _lstJobjCfg)
            {
                PdmBaseValidateProp validater = _GetValidater(jobjCfg);
                if (validater != null)
                {
                    _AddValidaterOnlyForce(validater);
                }
            }
        }

        public void AddValidatersWithoutForce(IList<BritezaObject> _lstJobjCfg)
        {
            foreach (BritezaObject jobjCfg in _lstJobjCfg)
            {
                PdmBaseValidateProp validater = _GetValidater(jobjCfg);
                if (validater != null)
                {
                    _AddValidaterWithoutForce(validater);
                }
            }
        }

        /// <summary>
        /// Maps validateType to a rule: 0 not empty, 1 empty, 2 no digits, 3 number, 4 date, 5
        /// custom program, 6 custom revision. Missing, unparsable or unknown types yield null and
        /// are silently skipped.
        /// </summary>
        private PdmBaseValidateProp _GetValidater(BritezaObject _jobjCfg)
        {
            int nValidateType = -1;
            if (!int.TryParse(_jobjCfg.GetPropVal("validateType"), out nValidateType))
            {
                // TryParse sets the out value to 0 on failure, so without this reset a missing or
                // non-numeric validateType would select rule 0 (not empty) instead of no rule.
                nValidateType = -1;
            }
            switch (nValidateType)
            {
                case 0:
                    return new PdmValidatePropNoNull(_jobjCfg);
                case 1:
                    return new PdmValidatePropMustNull(_jobjCfg);
                case 4:
                    return new PdmValidatePropMustDate(_jobjCfg);
                case 3:
                    return new PdmValidatePropMustNumber(_jobjCfg);
                case 2:
                    return new PdmValidatePropNoNumber(_jobjCfg);
                case 5:
                    //自定义程序校验
                    return new PdmValidatePropCustomRule(_jobjCfg);
                case 6:
                    //自定义版本号
                    return new PdmValidatePropCustomRevItr(_jobjCfg);
                default:
                    return null;
            }
        }

        /// <summary>
        /// All rules run even after a failure. With no rules the result is true.
        /// </summary>
        public bool ValidateExecute(out string _strMsg)
        {
            _strMsg = "";
            bool result = true;
            foreach (PdmBaseValidateProp validater in m_lstValidater)
            {
                // If a rule throws, such as the custom revision rule on missing configuration, the
                // loop stops and the messages gathered so far are lost to the caller.
                if (!validater.ValidateProp(m_jobjTar))
                {
                    // Messages are joined with no separator, so any spacing between them must come
                    // from each rule's own GetMsg text.
                    _strMsg += validater.GetMsg(m_jobjTar);
                    result = false;
                }
            }

            return result;
        }
    }
}
