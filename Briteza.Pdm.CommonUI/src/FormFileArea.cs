/*
 * Shows a preview of one object and, on a second tab, editable text boxes for the properties named
 * in the constructor string. The constructor stores that string; LoadFile must run next, setting
 * the object and building both panels. Save copies each text box back to its property and updates
 * the object. Save-and-preview also clears the cached view, rebuilds the preview and switches to
 * its tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Pdm.Print;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Configuration;
using Briteza.Base.XmlConfigForReportCommon;
using Briteza.Base.CommonUI;
using Briteza.Base.Assistant;
using Infragistics.Win;
using Briteza.Base.DataHandler;
using Briteza.Base.WebService;
using Briteza.Pdm.Report;
using Briteza.Base.Configuration.ExcelPrint;
using Briteza.Pdm.Configuration;
using Briteza.Base.ViewEx;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonDataInfo;
namespace Briteza.Pdm.CommonUI
{
    public partial class FormFileArea : BritezaForm
    {
        /// <summary>
        /// Set by LoadFile; both button handlers use it, so they need LoadFile to have run.
        /// </summary>
        private BritezaObject m_objFile;
        /// <summary>
        /// Display names separated by ASCII ';' or full-width '；'. When empty, the "批注" tab is
        /// hidden and _LoadWrite builds nothing.
        /// </summary>
        string m_strParam1;
        public FormFileArea(string _strParam1)
        {
            InitializeComponent();
            m_strParam1 = _strParam1;
        }
        private void FormFileArea_Load(object sender, EventArgs e)
        {
            ultraTabFile.Tabs["批注"].Visible = !String.IsNullOrEmpty(this.m_strParam1);
        }
        public void LoadFile(BritezaObject _jobjFile)
        {
            m_objFile = _jobjFile;
            _LoadPreview();
            _LoadWrite();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                _SaveWrite();
            }
            catch (Exception _e)
            {
                BritezaFormMessage.Show(this, _e);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        private void _SaveWrite()
        {
            MetaClass _mc;
            MetaDictionary.GetInstance().GetMetaClass(m_objFile.type, out _mc);
            // Only TextBox controls are read, so the spacer panels and labels added by _LoadWrite
            // are skipped. Each Tag holds the internal name that _LoadWrite stored.
            foreach (var item in panelWrite.Controls)
            {
                if (item is TextBox)
                {
                    string _strInternalName = (item as TextBox).Tag.ToString();
                    string _strVal = (item as TextBox).Text;
                    m_objFile.SetPropVal(_strInternalName, _strVal);
                }
            }
            m_objFile.RemoveEmptyPropVal();
            // The changed values are written on the object first, then sent through
            // BritezaObjectRef.Update.
            new BritezaObjectRef(m_objFile).Update();
        }
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                _SaveWrite();//保存
                // The cached view for the object is cleared before _LoadPreview asks for it again,
                // so this must come after the save and before the reload.
                AutoViewHelper.GetInstance().ClearFormAutoViewCache(m_objFile);
                _LoadPreview();//显示
                ultraTabFile.Tabs["预览"].Selected = true;
            }
            catch (Exception _e)
            {
                BritezaFormMessage.Show(this, _e);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        private void _LoadPreview()
        {
            // Removes the previous view so that repeated loads do not stack controls.
            panelPreview.Controls.Clear();
            panelPreview.Controls.Add(AutoViewHelper.GetInstance().GetFormAutoView(m_objFile, "FormFileArea"));

        }
        private void _LoadWrite()
        {
            if (String.IsNullOrEmpty(m_strParam1))
            {
                return;
            }
            panelWrite.Controls.Clear();
            MetaClass _mc;
            MetaDictionary.GetInstance().GetMetaClass(m_objFile.type, out _mc);
            // Trailing separators are trimmed so the split yields no empty last entry, and spaces
            // are removed; "A; B；" becomes "A;B" and then ["A","B"].
            string _strInput = m_strParam1.TrimEnd(";；".ToCharArray()).Replace(" ", "");
            IList<string> _listInputRemark = _strInput.Split(";；".ToCharArray()).ToList();
            // Every control docks to Top, and a later-added docked control lands above earlier
            // ones. Looping backwards therefore puts the first name at the top, and adding spacer,
            // text box, then label places each label above its box.
            for (int i = _listInputRemark.Count() - 1; i >= 0; i--)
            {
                string _strDisplayName = _listInputRemark[i];
                // Names that match no property are skipped without notice.
                MetaProperty _mp = _mc.GetPropertyByDisplayName(_strDisplayName);
                if (_mp != null)
                {
                    Panel _panel = new Panel();
                    _panel.Height = 16;
                    _panel.Dock = DockStyle.Top;
                    panelWrite.Controls.Add(_panel);
                    TextBox _txt = new TextBox();
                    // The internal name is kept in Tag so that _SaveWrite knows which property to
                    // set.
                    _txt.Tag = _mp.internalName;
                    _txt.Text = m_objFile.GetPropVal(_mp.field);
                    _txt.Multiline = true;
                    _txt.Dock = DockStyle.Top;
                    _txt.Height = 48;
                    panelWrite.Controls.Add(_txt);
                    Label _lbl = new Label();
                    _lbl.Text = _mp.displayName;
                    _lbl.Dock = DockStyle.Top;
                    panelWrite.Controls.Add(_lbl);
                }
            }
        }





    }
}
