/*
 * Hosts one FormAddinPackage per add-in as a tab. On load it opens a tab for each add-in in the
 * local configuration. Adding a tab asks for a name that must be new, then builds an empty add-in;
 * removing a tab deletes the add-in on the server and drops its name. m_dctMap holds the names
 * used for the duplicate check, so it must follow the tabs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.CommonUI;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.WebServiceMgr;


namespace Briteza.Pdm.Assistant
{
    public partial class FormAddinPackageMgr : BritezaForm
    {
        /// <summary>
        /// Keys compare case-insensitively, so "MyAddin" and "myaddin" count as the same name when
        /// validating.
        /// </summary>
        private Dictionary<string, BritezaAddin> m_dctMap;
        public FormAddinPackageMgr()
        {
            InitializeComponent();
            m_dctMap = new Dictionary<string, BritezaAddin>(StringComparer.OrdinalIgnoreCase);

        }

        private void FormAddinPackageMgr_Load(object sender, EventArgs e)
        {
            try
            {
                // Tab handlers are attached before any tabs exist, including when no add-ins are
                // installed and the method returns early.
                tabPanel.BritezaEvent_AddTab += TabPanel_BritezaEvent_AddTab;
                tabPanel.BritezaEvent_RemoveTab += TabPanel_BritezaEvent_RemoveTab;


                var dctInstallAddins = SingleAddinLocalCfg.Instance.MapAddins;
                if (dctInstallAddins.Count == 0)
                {
                    return;
                }
                foreach (var itemAddin in dctInstallAddins)
                {
                    m_dctMap[itemAddin.Key] = itemAddin.Value;
                    tabPanel.AddTab(itemAddin.Key, _GetForm(itemAddin.Value));
                }

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        private void TabPanel_BritezaEvent_RemoveTab(string _strLabel,Form _frm)
        {
            PdmWebCommonModuleMgr.AddinDelete(_strLabel);
            if (_strLabel != null)
            {
                m_dctMap.Remove(_strLabel);
            }
        }
        private bool TabPanel_BritezaEvent_AddTab(out string _strLabel, out Form _frm)
        {
            _strLabel = "";
            _frm = null;
            // Allows one or more characters from a CJK ideograph range, Latin letters, digits or
            // underscore; spaces and punctuation fail.
            Regex rg = new Regex(@"^[一-龥_a-zA-Z0-9]+$");
            FormInputMsg frm = new FormInputMsg("插件名称", "", false, false, rg);
            frm.SetNoticeInfo("仅允许汉字、字母、数字和下划线，并且不能与已有的插件名称重复！");
            // The validate hook rejects any name already in m_dctMap.
            frm.BritezaEvent_Validate += Frm_BritezaEvent_Validate;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                _strLabel = frm.NewVal;
                BritezaAddin addin = new BritezaAddin();
                addin.Name = frm.NewVal;
                if (addin.Name != null)
                {
                    // Recording the name at once makes the next add dialog reject it as a
                    // duplicate.
                    m_dctMap[addin.Name] = addin;
                }
                _frm = _GetForm(addin);
                return true;
            }

            return false;
        }

        private bool Frm_BritezaEvent_Validate(string _str)
        {
            // True means the name is free.
            return !m_dctMap.ContainsKey(_str);
        }

        private BritezaForm _GetForm(BritezaAddin _addin)
        {
            return new FormAddinPackage(_addin);
        }
    }
}
