/*
 * Builds context menus from an XML configuration file and, on click, runs the handler method an
 * item names, found by reflection. The helper singleton reads the file once into a dictionary
 * keyed by lowercased "app|key", each entry holding a tree of item configurations. LoadContextMenu
 * turns one tree into menu items that share the menu's parameter list.
 * BritezaContextMenuItemInvokeMgr instead finds an item by name anywhere in the tree and runs it
 * without a menu, using its own parameters. The handler gets a copy of the parameters, the menu or
 * null, the item, and how it was invoked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 按配置建的右键菜单；菜单项点击时运行配置的处理类方法。DoubleItem 为配置为双击执行的菜单项（没有时为 null）
    /// </summary>
    public class BritezaContextMenuStrip : ContextMenuStrip
    {
        /// <summary>
        /// The app and key the menu was built from, with null stored as empty.
        /// </summary>
        public string m_strApp = "";
        public string m_strKey = "";
        /// <summary>交给处理方法的参数</summary>
        public List<object> m_lstParam = new List<object>();

        /// <summary>
        /// Set by the helper to the first double item met while building. An item's children are
        /// checked before the item itself, and hidden items count only when they are shown.
        /// </summary>
        public BritezaContextMenuItem DoubleItem { get; internal set; }
    }

    /// <summary>
    /// 右键菜单项：处理方法为 assembly 中 class 的 method，签名
    /// (List&lt;object&gt; 参数, BritezaContextMenuStrip 菜单, BritezaContextMenuItem 菜单项, emBritezaContextMenuItemClickType 调用方式)，
    /// 返回 emBritezaContextMenuItemDoneType；非静态方法时先建类的实例
    /// </summary>
    public class BritezaContextMenuItem : ToolStripMenuItem
    {
        public string m_strItemName = "";
        public string m_strAssembly = "";
        public string m_strClass = "";
        public string m_strMethod = "";

        /// <summary>
        /// Copies name, assembly, class and method from the configuration. Default assembly and
        /// method were already filled in when the file was read.
        /// </summary>
        internal BritezaContextMenuItem(ContextMenuItemCfg _cfg) : base(_cfg.m_strName)
        {
            m_strItemName = _cfg.m_strName;
            m_strAssembly = _cfg.m_strAssembly;
            m_strClass = _cfg.m_strClass;
            m_strMethod = _cfg.m_strMethod;
        }

        /// <summary>所在菜单（直接按名执行时为 null）</summary>
        public BritezaContextMenuStrip Menu { get; internal set; }

        /// <summary>交给处理方法的参数（直接按名执行时由调用方给出）</summary>
        internal List<object> m_lstParam = new List<object>();

        /// <summary>运行处理方法</summary>
        public emBritezaContextMenuItemDoneType DoClickAction(emBritezaContextMenuItemClickType _clickType = emBritezaContextMenuItemClickType.DoubleClick)
        {
            // An item configured without a class does nothing and reports None.
            if (string.IsNullOrEmpty(m_strClass))
            {
                return emBritezaContextMenuItemDoneType.None;
            }
            // Lookup is by name among public static and instance methods. If the name is
            // overloaded, GetMethod throws AmbiguousMatchException.
            Type type = ControlReflect.FindType(m_strAssembly, m_strClass);
            MethodInfo method = type.GetMethod(m_strMethod, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            if (method == null)
            {
                throw new MissingMethodException(m_strClass, m_strMethod);
            }
            // Instance handlers get a new object from the parameterless constructor on every call,
            // so nothing carries over between clicks.
            object obj = method.IsStatic ? null : Activator.CreateInstance(type);
            object ret;
            try
            {
                // The parameter list is copied so the handler can change it without touching the
                // stored list. Menu takes priority; an item built by the invoke manager has no
                // Menu and uses its own list.
                ret = method.Invoke(obj, new object[] { new List<object>(Menu != null ? Menu.m_lstParam : m_lstParam), Menu, this, _clickType });
            }
            catch (TargetInvocationException ex)
            {
                // Unwrapping the reflection exception lets callers and the click handler see the
                // handler's own error.
                throw ex.InnerException ?? ex;
            }
            // A handler returning void, or any other type, counts as Done.
            return ret is emBritezaContextMenuItemDoneType ? (emBritezaContextMenuItemDoneType)ret : emBritezaContextMenuItemDoneType.Done;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Clicking a submenu parent only opens its drop-down. Handlers run only for leaf
            // items.
            if (HasDropDownItems)
            {
                return;
            }
            try
            {
                DoClickAction(emBritezaContextMenuItemClickType.ContextMenu);
            }
            catch (Exception ex)
            {
                // Handler errors are shown against the form owning the menu, when there is one,
                // instead of escaping the click event.
                BritezaFormMessage.Show(Owner == null ? null : Owner.FindForm(), ex);
            }
        }
    }

    /// <summary>
    /// 右键菜单配置（程序 Config 目录下的 ContextMenuCfg.xml）：
    /// &lt;ContextMenus&gt;&lt;Menu app="PDM" key="菜单名"&gt;&lt;Item name="菜单项" assembly=".." class=".." method="DoAction" double="0" hide="0"/&gt;&lt;Separator/&gt;
    /// &lt;Item name="子菜单"&gt;&lt;Item .../&gt;&lt;/Item&gt;&lt;/Menu&gt;&lt;/ContextMenus&gt;
    /// </summary>
    public class BritezaContextMenuStripHelper
    {
        public const string CfgFileName = "ContextMenuCfg.xml";
        public const string DefaultAssembly = "Briteza.Pdm.ContextMenu.dll";
        public const string DefaultMethod = "DoAction";

        /// <summary>
        /// Created on the first GetInstance call and reused after that.
        /// </summary>
        private static BritezaContextMenuStripHelper m_instance;
        /// <summary>
        /// Null until the file is read successfully. After that the file is not read again for the
        /// life of the instance.
        /// </summary>
        private Dictionary<string, List<ContextMenuItemCfg>> m_dicMenu;

        public static BritezaContextMenuStripHelper GetInstance()
        {
            return m_instance ?? (m_instance = new BritezaContextMenuStripHelper());
        }

        /// <summary>按对象图和窗体建菜单：处理方法收到的参数为 [对象图, 窗体]</summary>
        /// <param name="_bShowHideItem">也显示配置为隐藏的菜单项</param>
        public BritezaContextMenuStrip GetBritezaContextMenu(string _strApp, string _strKey, BritezaGraph _graphParam, Form _form, bool _bShowHideItem)
        {
            // The handler's parameter list is [graph, form], in that order.
            return LoadContextMenu(_strApp, _strKey, new List<object> { _graphParam, _form }, _bShowHideItem);
        }

        /// <summary>按菜单名建菜单；没有配置时为空菜单。处理方法收到的参数为 _lstParam（null 时为空列表）</summary>
        /// <param name="_bShowHideItem">也显示配置为隐藏的菜单项</param>
        public BritezaContextMenuStrip LoadContextMenu(string _strApp, string _strKey, IList<object> _lstParam, bool _bShowHideItem = false)
        {
            BritezaContextMenuStrip menu = new BritezaContextMenuStrip { m_strApp = _strApp ?? "", m_strKey = _strKey ?? "" };
            if (_lstParam != null)
            {
                menu.m_lstParam.AddRange(_lstParam);
            }
            List<ContextMenuItemCfg> lstCfg;
            // A missing app/key gives an empty menu rather than an error. Both sides go through
            // _MenuId, so the match ignores case. A missing file still throws from _GetMenus.
            if (_GetMenus().TryGetValue(_MenuId(_strApp, _strKey), out lstCfg))
            {
                _AddItems(menu, menu.Items, lstCfg, _bShowHideItem);
            }
            return menu;
        }

        private void _AddItems(BritezaContextMenuStrip _menu, ToolStripItemCollection _items, List<ContextMenuItemCfg> _lstCfg, bool _bShowHideItem)
        {
            // Hidden items are skipped together with their whole submenu unless _bShowHideItem is
            // set.
            foreach (ContextMenuItemCfg cfg in _lstCfg.Where(c => _bShowHideItem || !c.m_bHide))
            {
                if (cfg.m_bSeparator)
                {
                    // 不以分隔线开头，也不连续两条
                    if (_items.Count > 0 && !(_items[_items.Count - 1] is ToolStripSeparator))
                    {
                        _items.Add(new ToolStripSeparator());
                    }
                    continue;
                }
                BritezaContextMenuItem item = new BritezaContextMenuItem(cfg) { Menu = _menu };
                _items.Add(item);
                if (cfg.m_lstChild.Count > 0)
                {
                    // Children go into the item's drop-down but keep the top menu, so they share
                    // its parameters and can become its DoubleItem.
                    _AddItems(_menu, item.DropDownItems, cfg.m_lstChild, _bShowHideItem);
                }
                if (cfg.m_bDouble && _menu.DoubleItem == null)
                {
                    _menu.DoubleItem = item;
                }
            }
            // Removing a trailing separator, together with the checks above, keeps every level
            // from starting, ending or doubling on a separator. For example, Sep, A, Sep, Sep, B,
            // Sep gives A, Sep, B.
            if (_items.Count > 0 && _items[_items.Count - 1] is ToolStripSeparator)
            {
                _items.RemoveAt(_items.Count - 1);
            }
        }

        /// <summary>按菜单名、菜单项名找菜单项配置（含子菜单）；没有时为 null</summary>
        internal ContextMenuItemCfg FindItem(string _strApp, string _strKey, string _strItemName)
        {
            List<ContextMenuItemCfg> lstCfg;
            if (!_GetMenus().TryGetValue(_MenuId(_strApp, _strKey), out lstCfg))
            {
                return null;
            }
            // The search is depth-first, item before children, over all levels including hidden
            // items. The first name match wins, so a duplicate name resolves to the earliest in
            // file order.
            return _Flatten(lstCfg).FirstOrDefault(c => !c.m_bSeparator && string.Equals(c.m_strName, _strItemName, StringComparison.OrdinalIgnoreCase));
        }

        private static IEnumerable<ContextMenuItemCfg> _Flatten(IEnumerable<ContextMenuItemCfg> _lst)
        {
            foreach (ContextMenuItemCfg cfg in _lst)
            {
                yield return cfg;
                foreach (ContextMenuItemCfg child in _Flatten(cfg.m_lstChild))
                {
                    yield return child;
                }
            }
        }

        private static string _MenuId(string _strApp, string _strKey)
        {
            // For example, app "PDM" and key "Folder" give "pdm|folder". A null part counts as
            // empty.
            return ((_strApp ?? "") + "|" + (_strKey ?? "")).ToLowerInvariant();
        }

        /// <summary>读取菜单配置（首次使用时）</summary>
        private Dictionary<string, List<ContextMenuItemCfg>> _GetMenus()
        {
            if (m_dicMenu != null)
            {
                return m_dicMenu;
            }
            Dictionary<string, List<ContextMenuItemCfg>> dic = new Dictionary<string, List<ContextMenuItemCfg>>();
            string strPath = Path.Combine(SinglePathMgr.GetInstance().GetDefaultPath_App(), CfgFileName);
            if (!File.Exists(strPath))
            {
                // A missing file throws on every call, because m_dicMenu stays null until a read
                // succeeds.
                throw new FileNotFoundException("右键菜单配置文件不存在:" + strPath, strPath);
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(strPath);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name.Equals("Menu", StringComparison.OrdinalIgnoreCase))
                {
                    // A later Menu with the same app and key, ignoring case, replaces an earlier
                    // one.
                    dic[_MenuId(XmlHelper.ReadAttributeNoCase(node, "app"), XmlHelper.ReadAttributeNoCase(node, "key"))] = _ReadItems(node);
                }
            }
            return m_dicMenu = dic;
        }

        /// <summary>
        /// Non-element nodes such as comments are skipped. Separator makes a separator entry, and
        /// any other element name is read as an item, with its own children read recursively as a
        /// submenu.
        /// </summary>
        private static List<ContextMenuItemCfg> _ReadItems(XmlNode _node)
        {
            List<ContextMenuItemCfg> lst = new List<ContextMenuItemCfg>();
            foreach (XmlNode node in _node.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                if (node.Name.Equals("Separator", StringComparison.OrdinalIgnoreCase))
                {
                    lst.Add(new ContextMenuItemCfg { m_bSeparator = true });
                    continue;
                }
                ContextMenuItemCfg cfg = new ContextMenuItemCfg
                {
                    m_strName = XmlHelper.ReadAttributeNoCase(node, "name"),
                    m_strAssembly = XmlHelper.ReadAttributeNoCase(node, "assembly"),
                    m_strClass = XmlHelper.ReadAttributeNoCase(node, "class"),
                    m_strMethod = XmlHelper.ReadAttributeNoCase(node, "method"),
                    m_bDouble = XmlHelper.ReadAttributeNoCase(node, "double").ConvertToBool(),
                    m_bHide = XmlHelper.ReadAttributeNoCase(node, "hide").ConvertToBool(),
                    m_lstChild = _ReadItems(node),
                };
                // Defaults apply to every item, submenu parents included, so each entry carries an
                // assembly and method even without a class.
                if (cfg.m_strAssembly.Length == 0)
                {
                    cfg.m_strAssembly = DefaultAssembly;
                }
                if (cfg.m_strMethod.Length == 0)
                {
                    cfg.m_strMethod = DefaultMethod;
                }
                lst.Add(cfg);
            }
            return lst;
        }
    }

    /// <summary>菜单项配置</summary>
    internal class ContextMenuItemCfg
    {
        public string m_strName = "";
        public string m_strAssembly = "";
        public string m_strClass = "";
        public string m_strMethod = "";
        /// <summary>
        /// Only the first such item found while building a menu becomes its DoubleItem.
        /// </summary>
        public bool m_bDouble;
        /// <summary>
        /// Hidden items are left out of built menus unless asked for, but FindItem still finds
        /// them.
        /// </summary>
        public bool m_bHide;
        /// <summary>
        /// Separator entries set only this flag; their other fields keep their defaults.
        /// </summary>
        public bool m_bSeparator;
        public List<ContextMenuItemCfg> m_lstChild = new List<ContextMenuItemCfg>();
    }

    /// <summary>
    /// 不弹菜单，按菜单名、菜单项名直接执行菜单项（当前应用 BritezaBaseAppInfo.m_strAppInnerName 的菜单配置）
    /// </summary>
    public class BritezaContextMenuItemInvokeMgr
    {
        private readonly string m_strMenuKey;
        private readonly string m_strItemName;

        public BritezaContextMenuItemInvokeMgr(string _strMenuKey, string _strItemName)
        {
            // Nulls are turned into empty strings before the lookup.
            m_strMenuKey = _strMenuKey ?? "";
            m_strItemName = _strItemName ?? "";
        }

        /// <summary>执行菜单项；菜单或菜单项没有配置时报错</summary>
        public emBritezaContextMenuItemDoneType DoInvoke(IList<object> _lstParam)
        {
            // The app part comes from the current application's inner name, so the same menu key
            // can hold different items per application.
            ContextMenuItemCfg cfg = BritezaContextMenuStripHelper.GetInstance().FindItem(BritezaBaseAppInfo.m_strAppInnerName, m_strMenuKey, m_strItemName);
            if (cfg == null)
            {
                throw new ITMException(emErrorCodeLevel.Warning, string.Format("右键菜单 {0} 中没有菜单项 {1}", m_strMenuKey, m_strItemName));
            }
            // The item is built without a Menu, so the handler receives null as the menu and this
            // item's own parameter list.
            BritezaContextMenuItem item = new BritezaContextMenuItem(cfg);
            if (_lstParam != null)
            {
                item.m_lstParam.AddRange(_lstParam);
            }
            return item.DoClickAction(emBritezaContextMenuItemClickType.Invoke);
        }
    }
}
