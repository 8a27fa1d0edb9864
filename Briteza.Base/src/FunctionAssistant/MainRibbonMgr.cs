/*
 * Runs the main window's ribbon buttons from their RibbonItemInfo settings. A click first reuses
 * an embedded tab showing the same item, or the same class when a method is set; otherwise it
 * loads the assembly from the application folder, creates the class by reflection and then calls
 * its method, embeds the form as a new tab page, or shows it as a window owned by the main window.
 * Exceptions from reflected constructors and methods reach the caller unwrapped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Briteza.Base.CommonUI;
using Briteza.Base.Configuration;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;

namespace Briteza.Base.FunctionAssistant
{
    /// <summary>
    /// 主窗口 Ribbon 按钮的执行：按配置从程序目录的程序集里反射创建类，内嵌为页签、弹出窗口或调用其公共方法。
    /// </summary>
    public class MainRibbonMgr
    {
        // 主窗口的全部按钮
        public IList<RibbonItemInfo> m_lstRibbonItem = new List<RibbonItemInfo>();
        Form m_frmMain;
        TabControl m_tabControl;

        public MainRibbonMgr(Form _frmMain, TabControl _tabControl)
        {
            m_frmMain = _frmMain;
            m_tabControl = _tabControl;
        }

        /// <summary>
        /// 点击显示名称或真实名称为 _strName 的按钮。
        /// </summary>
        public object ClickRibbonBtn(string _strName)
        {
            // The first item whose display name or internal name equals _strName is used.
            RibbonItemInfo item = m_lstRibbonItem.FirstOrDefault(i => i.m_strDisplayName == _strName || i.m_strInterName == _strName);
            if (item == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, "主界面没有配置按钮[" + _strName + "]");
            }
            return ClickRibbonItem(item);
        }

        public object ClickRibbonItem(RibbonItemInfo _item)
        {
            // Mono 把窗口事件（如 Load）里没接住的异常交给 Application.ThreadException，无人处理时退出整个程序：
            // 打开窗口、执行方法期间由主窗口显示这样的异常，程序照常运行
            ThreadExceptionEventHandler onError = (s, e) => BritezaFormMessage.Show(m_frmMain, e.Exception);
            Application.ThreadException += onError;
            try
            {
                return _ClickRibbonItem(_item);
            }
            finally
            {
                Application.ThreadException -= onError;
            }
        }

        object _ClickRibbonItem(RibbonItemInfo _item)
        {
            // 已内嵌的同一个类的窗口：按钮直接切换过去，方法在这个窗口上执行
            foreach (TabPage page in m_tabControl.TabPages)
            {
                RibbonItemInfo open = page.Tag as RibbonItemInfo;
                // Without a method only the same item reuses its tab; with one, any open tab of
                // the same class and assembly is reused, so the method runs on the form already
                // shown.
                if (open == _item || (_item.m_strMethod.Length > 0 && open.m_strClass == _item.m_strClass && open.m_strAssemblyName == _item.m_strAssemblyName))
                {
                    m_tabControl.SelectedTab = page;
                    if (_item.m_strMethod.Length > 0)
                    {
                        return _Invoke(page.Controls[0], page.Controls[0].GetType(), _item);
                    }
                    (page.Controls[0] as BritezaFormInUltralTab)?.RibbonClick();
                    return page.Controls[0];
                }
            }
            string file = _item.m_strAssemblyName;
            // A name without .dll or .exe gets .dll appended, e.g. Demo becomes Demo.dll; a
            // missing class makes GetType throw.
            if (!file.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) && !file.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            {
                file += ".dll";
            }
            Type type = Assembly.LoadFrom(Path.Combine(SinglePathMgr.GetInstance().GetBasePath_App(), file)).GetType(_item.m_strClass, true);
            try
            {
                // A method name the type lacks gives null, and the class is then treated as a
                // plain form.
                MethodInfo method = _item.m_strMethod.Length == 0 ? null : type.GetMethod(_item.m_strMethod);
                // Static methods, and methods of non-form classes, run without any window; an
                // instance method gets a fresh instance.
                if (method != null && (method.IsStatic || !typeof(Form).IsAssignableFrom(type)))
                {
                    return _Invoke(method.IsStatic ? null : Activator.CreateInstance(type), type, _item);
                }
                Form frm = (Form)Activator.CreateInstance(type);
                // A form whose IsRibbonItemShow returns false is disposed and reported as a
                // missing permission.
                if (frm is BritezaForm && !(frm as BritezaForm).IsRibbonItemShow())
                {
                    frm.Dispose();
                    throw new ITMException(emErrorCodeLevel.Warning, "没有[" + _item.m_strDisplayName + "]的权限");
                }
                if (frm is FormObjectTreeMain)
                {
                    (frm as FormObjectTreeMain).m_lstParam = _item.m_lstParam;
                }
                // Forms with a method are always embedded, so later clicks on that class find them
                // in the tab loop above.
                if (_item.m_bIsEmbedTab || method != null)
                {
                    TabPage page = new TabPage(_item.m_strDisplayName) { Tag = _item };
                    // TopLevel must be false before a form can be added as a child control of the
                    // tab page.
                    frm.TopLevel = false;
                    frm.FormBorderStyle = FormBorderStyle.None;
                    frm.Dock = DockStyle.Fill;
                    page.Controls.Add(frm);
                    m_tabControl.TabPages.Add(page);
                    m_tabControl.SelectedTab = page;
                    frm.Show();
                    (frm as BritezaFormInUltralTab)?.RibbonClick();
                }
                else
                {
                    try
                    {
                        frm.Show(m_frmMain);
                    }
                    catch (ObjectDisposedException) when (frm.IsDisposed)
                    {
                        // 载入时已做完事并自行关闭的窗口（如 FormPdmWebJump）：Mono 的 Show 在关闭后报已释放
                    }
                }
                return method != null ? _Invoke(frm, type, _item) : frm;
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                // Activator.CreateInstance wraps constructor exceptions in
                // TargetInvocationException; the inner one is rethrown so the caller sees the
                // original message.
                throw ex.InnerException;
            }
        }

        object _Invoke(object _target, Type _type, RibbonItemInfo _item)
        {
            MethodInfo method = _type.GetMethod(_item.m_strMethod);
            try
            {
                // A method with parameters gets the item's parameter list as its single argument;
                // a parameterless one gets none.
                return method.Invoke(_target, method.GetParameters().Length == 0 ? null : new object[] { _item.m_lstParam });
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw ex.InnerException;
            }
        }
    }

    /// <summary>
    /// 主窗口的一个 Ribbon 按钮：所在 tab 和 panel，打开的程序集、类、方法和参数。
    /// </summary>
    public class RibbonItemInfo
    {
        public string m_strTabInterName = "";
        public string m_strTab = "";
        public string m_strPanel = "";
        public string m_strInterName = "";
        public string m_strDisplayName = "";
        public string m_strAssemblyName = "";
        public string m_strClass = "";
        /// <summary>
        /// True opens the form as a tab page instead of a separate window.
        /// </summary>
        public bool m_bIsEmbedTab;
        public string m_strMethod = "";
        public bool m_bInitShow;
        public List<string> m_lstParam = new List<string>();
    }
}
