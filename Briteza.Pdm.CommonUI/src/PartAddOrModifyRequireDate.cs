/*
 * Lets a user pick a record in a code query dialog and copies its values into a property
 * collection. InitFormCustom must supply that collection first, because PartAddOrModifyGetDate
 * loops over it. The dialog's select handler builds a new object, storing each configured code
 * property under its rewrite name. After the dialog closes, each property in the collection takes
 * the value stored under its own name.
 */
using System;
using System.Windows.Forms;
using Briteza.Base.SecDevControl;
using Briteza.Base.FormsEx;

using Briteza.Base.Object;


namespace Briteza.Pdm.CommonUI
{
    public class PartAddOrModifyRequireDate
    {
        protected BritezaPropertyManageCls m_pmc;
        protected BritezaProperty m_curProp;

        protected string m_strParam;
        private BritezaObject m_SelectObj;

        public void InitFormCustom(BritezaPropertyManageCls _pmc, BritezaProperty _curProp)
        {
            try
            {
                m_pmc = _pmc;
                m_curProp = _curProp;
            }
            catch (Exception exp1)
            {
                BritezaFormMessage.Show(exp1);
            }
        }

        public BritezaObject PartAddOrModifyGetDate(string str)
        {
            try
            {
                // Cleared so that closing the dialog without a selection returns null, not an
                // earlier pick.
                m_SelectObj = null;
                FormMcsCodeQuery obj = new FormMcsCodeQuery("PartAddOrModify_SolidWorks");

                obj.Briteza_EventCodeSelect += new FormMcsCodeQuery.delegateSelectObject(_Frm_Briteza_EventCodeSelect);
                obj.ShowDialog();
                if (m_SelectObj != null)
                {
                    foreach (BritezaProperty prop in m_pmc)
                    {
                        // Looked up by the rewrite names set in the handler, not by the query's
                        // code property names.
                        prop.Value = m_SelectObj.GetPropVal(prop.Name);
                    }
                    return m_SelectObj;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exp1)
            {
                // Any failure is shown to the user and returns null, the same result as no
                // selection.
                BritezaFormMessage.Show(exp1);
                return null;
            }
        }

        private bool _Frm_Briteza_EventCodeSelect(BritezaObject _objSel, ObjCodeQueryRewriteProp _cfgRewrite)
        {
            // A fresh object per selection, so values from an earlier selection do not carry over.
            m_SelectObj = new BritezaObject();
            foreach (ObjCodeQueryRewritePropItem item in _cfgRewrite.lstItem)
            {
                string rewriteProp = item.rewriteProp;
                string val = _objSel.GetPropVal(item.codeProp);
                m_SelectObj.SetPropVal(rewriteProp, val);
            }
            return true;
        }
    }
}
