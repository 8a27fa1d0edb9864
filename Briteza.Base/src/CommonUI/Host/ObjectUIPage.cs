/*
 * Turns one SysObjectUICfg row into an embedded page form, and gives callers one set of calls
 * whether or not that form derives from FormObjectUIBase. Create loads the configured assembly and
 * class by reflection, falls back to a plain form with an error label, and hooks the page's events
 * to an IObjectUIPageHost. SetData, Show, Reload, ReloadWhenShow and SyncMemory call
 * FormObjectUIBase members directly when m_frmBase is set. Otherwise they look up same-named
 * public methods through _Invoke, each with its own fallback. Static helpers query the enabled
 * config rows for an inner name and build the key used to compare row sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 对象页宿主收到的页事件。
    /// </summary>
    internal interface IObjectUIPageHost
    {
        void OnPageSelectChanged(ObjectUIPage _page, IList<BritezaGraphNode> _lstNode, IList<object> _lstParam);
        void OnPageObjectDeleted(ObjectUIPage _page, BritezaGraphNode _node);
        void OnPageObjectRefreshMemory(ObjectUIPage _page, BritezaGraphNode _node);
        void OnPageRefreshNodes(ObjectUIPage _page, IList<BritezaGraphNode> _lstNode);
        void OnPageDocLocation(ObjectUIPage _page, IList<BritezaGraphNode> _lstNodeCur2Root);
        void OnPageRefreshAll(ObjectUIPage _page, BritezaGraphNode _nodeParent);
        void OnPageIgnoreContextMenu(ObjectUIPage _page);
        void OnPageReturnBack(ObjectUIPage _page);
        /// <summary>
        /// Lets a reflection-hooked page ask for the hosting form through its
        /// Briteza_EventGetFatherForm event.
        /// </summary>
        Form GetFatherForm();
    }

    /// <summary>
    /// 一个对象页：由 SysObjectUICfg 配置行（assemblyname、assemblyclass、name、param）反射创建的窗口。
    /// FormObjectUIBase 的子类直接调用；其他对象页（如 SetValue/ShowMe 形式的对象页）按方法名和事件名反射调用。
    /// </summary>
    internal class ObjectUIPage
    {
        /// <summary>
        /// The config row that built this page; its name, param, assemblyname and assemblyclass are
        /// read later.
        /// </summary>
        public BritezaObject m_objCfg;
        public Form m_form;
        /// <summary>
        /// Non-null only when m_form derives from FormObjectUIBase; every call below branches on
        /// it.
        /// </summary>
        public FormObjectUIBase m_frmBase;
        /// <summary>
        /// The first node from the last SetData; GetTabName and IsShowing depend on it.
        /// </summary>
        public BritezaGraphNode m_nodeData;
        IObjectUIPageHost m_host;

        #region 配置
        /// <summary>内部名称为 _strInnerName 的启用配置行（按建立的先后）</summary>
        public static IList<BritezaObject> QueryCfg(string _strInnerName)
        {
            // An empty name returns an empty list without a server call, so callers can pass a
            // default name that was never derived.
            if (string.IsNullOrEmpty(_strInnerName))
            {
                return new List<BritezaObject>();
            }
            IList<BritezaFilterItem> lstFilter = new List<BritezaFilterItem>
            {
                BritezaFilterItem.CreateFilterItem(1, "SysObjectUICfg", "InnerName", emCONDITIONOP.Equal, _strInnerName)
            };
            return FilterEnable(new WebQueryMgr(null).QueryObject<BritezaObject>("SysObjectUICfg", lstFilter, null)).OrderBy(o => o.id).ToList();
        }

        /// <summary>只留启用（IsEnable 为是）的配置行</summary>
        public static IList<BritezaObject> FilterEnable(IEnumerable<BritezaObject> _lstCfg)
        {
            // Null input or null rows yield nothing; a row counts only when IsEnable reads as
            // true.
            return (_lstCfg ?? new List<BritezaObject>()).Where(o => o != null &&
                o.GetBoolPropVal("IsEnable")).ToList();
        }

        /// <summary>配置行的唯一标识（用于判断两组配置是否相同）</summary>
        public static string CfgKey(BritezaObject _objCfg)
        {
            // Example: id 12, assembly "A", class "N.C" and name "Props" give "12|A|N.C|Props".
            // Changing any of these four gives a different key, but param takes no part.
            return _objCfg.id + "|" + _objCfg.GetPropVal("assemblyname") + "|" + _objCfg.GetPropVal("assemblyclass") + "|" + _objCfg.GetPropVal("name");
        }
        #endregion

        #region 创建
        public static ObjectUIPage Create(BritezaObject _objCfg, IObjectUIPageHost _host)
        {
            ObjectUIPage page = new ObjectUIPage { m_objCfg = _objCfg, m_host = _host };
            try
            {
                // Failures here include a missing file, an unknown class, a class that is not a
                // Form and exceptions thrown by its constructor.
                page.m_form = _CreateForm(_objCfg.GetPropVal("assemblyname"), _objCfg.GetPropVal("assemblyclass"));
            }
            catch (Exception ex)
            {
                // 配置的类建不出来：页签里显示原因，其余对象页照常
                Exception exReal = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                // Constructor failures arrive wrapped in TargetInvocationException, so the inner
                // message is shown; the plain placeholder Form has none of the hooked methods or
                // events.
                page.m_form = new Form();
                page.m_form.Controls.Add(new Label
                {
                    Dock = DockStyle.Fill,
                    Text = string.Format("对象界面[{0}]（{1}, {2}）无法创建：{3}", _objCfg.GetPropVal("name"),
                        _objCfg.GetPropVal("assemblyname"), _objCfg.GetPropVal("assemblyclass"), exReal.Message)
                });
            }
            // Real pages and the placeholder alike become borderless children that fill their tab.
            page.m_form.TopLevel = false;
            page.m_form.FormBorderStyle = FormBorderStyle.None;
            page.m_form.Dock = DockStyle.Fill;
            page.m_frmBase = page.m_form as FormObjectUIBase;
            // Hooked after m_frmBase is set, because that decides between direct and reflection
            // hooking.
            page._HookEvents();
            return page;
        }

        private static Form _CreateForm(string _strAssembly, string _strClass)
        {
            if (string.IsNullOrWhiteSpace(_strAssembly) || string.IsNullOrWhiteSpace(_strClass))
            {
                throw new ITMException(emErrorCodeLevel.Error, "配置没有填写程序集或类名");
            }
            string file = _strAssembly.Trim();
            // A name without .dll or .exe gets .dll, e.g. "Pdm.UI" loads "Pdm.UI.dll" from the
            // application base folder.
            if (!file.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) && !file.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            {
                file += ".dll";
            }
            Assembly assembly = Assembly.LoadFrom(Path.Combine(SinglePathMgr.GetInstance().GetBasePath_App(), file));
            // Class lookup ignores case and throws when the type is missing; CreateInstance needs
            // a public parameterless constructor.
            Type type = assembly.GetType(_strClass.Trim(), true, true);
            Form frm = Activator.CreateInstance(type) as Form;
            if (frm == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("类[{0}]不是窗口", _strClass));
            }
            return frm;
        }
        #endregion

        #region 调用
        /// <summary>页签名：对象页可以按数据改写配置的名称</summary>
        public string GetTabName()
        {
            string strName = m_objCfg.GetPropVal("name");
            // Pages not derived from FormObjectUIBase, or not yet given data, keep the configured
            // name.
            if (m_frmBase != null && m_nodeData != null)
            {
                return m_frmBase.InitTabName(strName);
            }
            return strName;
        }

        /// <summary>交给对象页要显示的对象；下次 Show 时加载</summary>
        public void SetData(BritezaGraphNode _nodeData, IList<BritezaGraphNode> _lstNode, BritezaGraphNode _nodeParent, BritezaObject _objSnapshot)
        {
            m_nodeData = _nodeData;
            if (m_frmBase != null)
            {
                // Direct pages get only the first node, the parent, the snapshot and the row's
                // param text; the node list is not passed.
                m_frmBase.InitDataBeforeShow(_nodeData, _nodeParent, _objSnapshot, m_objCfg.GetPropVal("param"));
                return;
            }
            // Reflection pages always receive a list, even when only one node was given.
            IList<BritezaGraphNode> lstNode = _lstNode ?? (_nodeData == null ? new List<BritezaGraphNode>() : new List<BritezaGraphNode> { _nodeData });
            // The four-argument SetValue is tried only when there is a snapshot; a page without
            // it, or a call with no snapshot, gets the three-argument form.
            if (_objSnapshot == null || !_Invoke("SetValue", lstNode, _nodeParent, _objSnapshot))
            {
                _Invoke("SetValue", lstNode, _nodeParent);
            }
            // RefreshWhenShow is called when the page has it, so loading waits for the next Show.
            _Invoke("RefreshWhenShow");
        }

        public void Show()
        {
            if (m_frmBase != null)
            {
                m_frmBase.ShowMe();
            }
            else if (!_Invoke("ShowMe"))
            {
                // A reflection page without ShowMe is simply made visible.
                m_form.Visible = true;
            }
        }

        /// <summary>立即重新加载</summary>
        public void Reload()
        {
            if (m_frmBase != null)
            {
                m_frmBase.RefreshShow();
            }
            else
            {
                _Invoke("RefreshShow");
            }
        }

        /// <summary>下次显示时重新加载</summary>
        public void ReloadWhenShow()
        {
            if (m_frmBase != null)
            {
                m_frmBase.RefreshWhenShow();
            }
            else
            {
                _Invoke("RefreshWhenShow");
            }
        }

        /// <summary>别处改了对象的内存数据：界面中同一对象随之刷新（不支持的对象页在下次显示时重新加载）</summary>
        public void SyncMemory(BritezaGraphNode _node)
        {
            if (m_frmBase != null)
            {
                m_frmBase.RefreshData_Memory(_node);
            }
            else
            {
                // Pages without memory sync reload on their next show instead.
                ReloadWhenShow();
            }
        }

        public bool DoLocation(IList<BritezaGraphNode> _lstPathRoot2Leaf)
        {
            // Only FormObjectUIBase pages can locate a path; the others always report false.
            return m_frmBase != null && m_frmBase.Virtual_DoLocation(_lstPathRoot2Leaf);
        }

        public bool IsShowing(BritezaGraphNode _node)
        {
            // Keys compare case-insensitively; no data or a null node never matches.
            return _node != null && m_nodeData != null && string.Equals(m_nodeData.GetKeyString(), _node.GetKeyString(), StringComparison.OrdinalIgnoreCase);
        }

        public void Close()
        {
            // The IsDisposed check lets Close run twice without touching a disposed form.
            if (!m_form.IsDisposed)
            {
                m_form.Close();
                m_form.Dispose();
            }
        }

        /// <summary>按名称调用公共方法（参数个数和类型都要匹配）；没有这个方法返回 false</summary>
        private bool _Invoke(string _strMethod, params object[] _args)
        {
            // The first public instance method with the given name and argument count whose
            // parameters accept each argument wins. A null argument fits any non-value-type
            // parameter, e.g. (list, node, null) fits SetValue(IList<BritezaGraphNode>,
            // BritezaGraphNode, BritezaObject).
            MethodInfo method = m_form.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m =>
                m.Name == _strMethod && m.GetParameters().Length == _args.Length &&
                m.GetParameters().Select((p, i) => _args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(_args[i])).All(b => b));
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(m_form, _args);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                // The page's own exception is rethrown so callers see it instead of the reflection
                // wrapper.
                throw ex.InnerException;
            }
            return true;
        }
        #endregion

        #region 事件
        private void _HookEvents()
        {
            // For FormObjectUIBase pages only these three events are hooked; the remaining host
            // calls are reached only from reflection pages.
            if (m_frmBase != null)
            {
                m_frmBase.Briteza_EventSelectChanged += (f, l, p) => m_host.OnPageSelectChanged(this, l, p);
                m_frmBase.Briteza_EventObjectDeleted += (f, n) => m_host.OnPageObjectDeleted(this, n);
                m_frmBase.Briteza_EventObjectRefreshMemory += (f, n) => m_host.OnPageObjectRefreshMemory(this, n);
                return;
            }
            // SetValue/ShowMe 形式的对象页：按事件名挂上（事件不存在就不挂）
            _HookEvent("Briteza_EventRefreshJnodes", "_OnRefreshNodes");
            _HookEvent("Briteza_EventDocLocation", "_OnDocLocation");
            _HookEvent("Briteza_EventRefreshAll", "_OnRefreshAll");
            _HookEvent("Briteza_EventReturnBack", "_OnReturnBack");
            _HookEvent("Briteza_EventGetFatherForm", "_OnGetFatherForm");
            // This one is a public delegate field rather than an event, so the handler is combined
            // into the field's value directly.
            FieldInfo field = m_form.GetType().GetField("Briteza_EventIgnoreFormContextMenuStrip", BindingFlags.Public | BindingFlags.Instance);
            if (field != null && typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                // With throwOnBindFailure false, a signature mismatch returns null instead of
                // throwing, and nothing is hooked.
                Delegate handler = Delegate.CreateDelegate(field.FieldType, this, "_OnIgnoreContextMenu", false, false);
                if (handler != null)
                {
                    field.SetValue(m_form, Delegate.Combine((Delegate)field.GetValue(m_form), handler));
                }
            }
        }

        private void _HookEvent(string _strEvent, string _strHandler)
        {
            EventInfo evt = m_form.GetType().GetEvent(_strEvent, BindingFlags.Public | BindingFlags.Instance);
            if (evt == null)
            {
                return;
            }
            Delegate handler = Delegate.CreateDelegate(evt.EventHandlerType, this, _strHandler, false, false);
            if (handler != null)
            {
                evt.AddEventHandler(m_form, handler);
            }
        }

        /// <summary>
        /// These handlers are bound by name in _HookEvents, so renaming them or changing their
        /// parameters unhooks the page without any error.
        /// </summary>
        public void _OnRefreshNodes(IList<BritezaGraphNode> _lstNode) { m_host.OnPageRefreshNodes(this, _lstNode); }
        public void _OnDocLocation(IList<BritezaGraphNode> _lstNodeCur2Root) { m_host.OnPageDocLocation(this, _lstNodeCur2Root); }
        public void _OnRefreshAll(BritezaGraphNode _nodeParent) { m_host.OnPageRefreshAll(this, _nodeParent); }
        public void _OnReturnBack() { m_host.OnPageReturnBack(this); }
        public Form _OnGetFatherForm() { return m_host.GetFatherForm(); }
        public void _OnIgnoreContextMenu() { m_host.OnPageIgnoreContextMenu(this); }
        #endregion
    }
}
