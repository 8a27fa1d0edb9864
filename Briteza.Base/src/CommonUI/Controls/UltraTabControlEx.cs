/*
 * Extension that embeds a plain Form as the content of a new Infragistics tab, storing the form in
 * the tab's Tag so callers can get it back from the tab.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;

namespace Briteza.Base.FormsEx.UltraControl
{
    /// <summary>
    /// 页签控件的扩展方法
    /// </summary>
    public static class UltraTabControlEx
    {
        /// <summary>加一个页签并把普通窗体嵌进去（去掉边框、铺满、显示）</summary>
        /// <param name="_strKey">页签键；为 null 时自动生成</param>
        public static UltraTab UltraTabControlAddNormalForm(this UltraTabControl _tabControl, string _strKey, string _strText, Form _form)
        {
            // A null key is replaced by a new GUID in "N" format (32 hex digits, no dashes), so
            // tabs added without a key do not clash.
            UltraTab tab = _tabControl.Tabs.Add(_strKey ?? Guid.NewGuid().ToString("N"), _strText);
            tab.Tag = _form;
            if (_form != null)
            {
                // TopLevel must be false before a form can be added as a child control. A null
                // form still produces an empty tab.
                _form.TopLevel = false;
                _form.FormBorderStyle = FormBorderStyle.None;
                _form.Dock = DockStyle.Fill;
                tab.TabPage.Controls.Add(_form);
                _form.Show();
            }
            return tab;
        }
    }
}
