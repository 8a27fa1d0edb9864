/*
 * Defines the editing kinds for property panel entries, together with the wrapper value used for
 * kinds the default grid editors cannot handle. For the input drop-down, multi-line and custom
 * kinds, BritezaPropertyGrid stores a BritezaPropertyText, which carries the text and its
 * BritezaPropertyCfg. The class attributes make the PropertyGrid handle that value through
 * BritezaPropertyTextConverter and BritezaPropertyTextEditor. Both read the config's m_type to
 * decide between suggestions, a drop-down text box or a modal call into a class found by
 * reflection, and every edit produces a new BritezaPropertyText that shares the same config.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Base.Global
{
    /// <summary>属性面板中一个属性的编辑方式（SysObjectPropCfg.WndType 为其数值，须从 0 连续）</summary>
    public enum emPropertyGridValueType
    {
        /// <summary>
        /// These numbers are the stored WndType values. BritezaPropertyGrid treats any number not
        /// defined here as 文本.
        /// </summary>
        文本 = 0,
        /// <summary>只能从 WndMapData（"内部值:显示值;..."）中选</summary>
        下拉列表 = 1,
        /// <summary>可从 WndMapData 中选，也可输入</summary>
        可输入下拉 = 2,
        日期 = 3,
        日期时间 = 4,
        整数 = 5,
        小数 = 6,
        是否 = 7,
        /// <summary>点按钮运行 AssemblyName/AssemblyClass 的 AssemblyMethod(AssemblyParam) 取值</summary>
        自定义 = 8,
        多行文本 = 9,
    }
}

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 属性面板中需要专门编辑方式（可输入下拉、多行文本、自定义）的属性的值：文本加上该属性的配置。
    /// ToString() 为文本
    /// </summary>
    [TypeConverter(typeof(BritezaPropertyTextConverter))]
    [Editor(typeof(BritezaPropertyTextEditor), typeof(UITypeEditor))]
    public class BritezaPropertyText
    {
        public string Text = "";
        /// <summary>
        /// This back-reference gives the converter and editor access to the map, type and script
        /// settings. It is fixed for the life of the value.
        /// </summary>
        internal BritezaPropertyCfg m_cfg;

        internal BritezaPropertyText(BritezaPropertyCfg _cfg, string _strText)
        {
            m_cfg = _cfg;
            Text = _strText ?? "";
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>一个属性的配置（SysObjectPropCfg 行或属性配置文件的一项）</summary>
    internal class BritezaPropertyCfg
    {
        /// <summary>
        /// These are the property this config drives and the collection that property belongs to;
        /// both are passed to a custom class's InitFormCustom.
        /// </summary>
        public BritezaProperty m_prop;
        public BritezaPropertyManageCls m_pmc;
        public emPropertyGridValueType m_type;
        public string m_strClassName = "";
        public bool m_bAllowEmpty = true;
        public string m_strDefaultValue = "";
        /// <summary>内部值 → 显示值（WndMapData）</summary>
        public Dictionary<string, string> m_dicMap = new Dictionary<string, string>();
        /// <summary>
        /// These are used only by the custom kind: the assembly and class to locate, the method and
        /// its string argument, and which property of a returned BritezaObject to read as the text.
        /// </summary>
        public string m_strAssembly = "", m_strClass = "", m_strMethod = "", m_strParam = "", m_strDisName = "";
    }

    /// <summary>文本与 BritezaPropertyText 互转；可输入下拉时给出可选值</summary>
    public class BritezaPropertyTextConverter : StringConverter
    {
        private static BritezaPropertyText _Cur(ITypeDescriptorContext _context)
        {
            // The current wrapper is read through the descriptor rather than taken from the value
            // being converted. Without a context or descriptor this returns null, and the members
            // below then fall back to plain string behaviour.
            return _context == null || _context.PropertyDescriptor == null ? null : _context.PropertyDescriptor.GetValue(_context.Instance) as BritezaPropertyText;
        }

        public override object ConvertFrom(ITypeDescriptorContext _context, CultureInfo _culture, object _value)
        {
            BritezaPropertyText cur = _Cur(_context);
            // Typed text becomes a new wrapper that keeps the current config. Without a current
            // wrapper, the base StringConverter handles the input.
            return _value is string && cur != null ? new BritezaPropertyText(cur.m_cfg, (string)_value) : base.ConvertFrom(_context, _culture, _value);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext _context)
        {
            BritezaPropertyText cur = _Cur(_context);
            return cur != null && cur.m_cfg.m_type == emPropertyGridValueType.可输入下拉;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext _context)
        {
            // Not exclusive, so the user may type text that is not among the suggestions.
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext _context)
        {
            BritezaPropertyText cur = _Cur(_context);
            if (cur == null)
            {
                return new StandardValuesCollection(new object[0]);
            }
            // The suggestions are the WndMapData display values, each wrapped with the same
            // config. A chosen suggestion is later saved as its inner key through _GetKeyValue.
            return new StandardValuesCollection(cur.m_cfg.m_dicMap.Values.Select(s => (object)new BritezaPropertyText(cur.m_cfg, s)).ToArray());
        }
    }

    /// <summary>多行文本：下拉一个多行文本框；自定义：建 AssemblyClass 的实例（有 InitFormCustom(属性集合, 属性) 时先调），调 AssemblyMethod 取值</summary>
    public class BritezaPropertyTextEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext _context)
        {
            BritezaPropertyText cur = _context == null || _context.PropertyDescriptor == null ? null : _context.PropertyDescriptor.GetValue(_context.Instance) as BritezaPropertyText;
            if (cur == null)
            {
                return UITypeEditorEditStyle.None;
            }
            // Multi-line text gets a drop-down and the custom kind gets a modal "..." button.
            // Every other kind gets no editor button.
            return cur.m_cfg.m_type == emPropertyGridValueType.多行文本 ? UITypeEditorEditStyle.DropDown
                : cur.m_cfg.m_type == emPropertyGridValueType.自定义 ? UITypeEditorEditStyle.Modal : UITypeEditorEditStyle.None;
        }

        public override object EditValue(ITypeDescriptorContext _context, IServiceProvider _provider, object _value)
        {
            BritezaPropertyText cur = _value as BritezaPropertyText;
            if (cur == null)
            {
                return _value;
            }
            BritezaPropertyCfg cfg = cur.m_cfg;
            if (cfg.m_type == emPropertyGridValueType.多行文本)
            {
                // When no editor service is available, the value is returned unchanged.
                IWindowsFormsEditorService svc = _provider == null ? null : _provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (svc == null)
                {
                    return _value;
                }
                using (TextBox tb = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 120, AcceptsReturn = true, Text = cur.Text })
                {
                    // DropDownControl returns when the drop-down closes. The box's text then
                    // becomes the new value, even when the user did not change it.
                    svc.DropDownControl(tb);
                    return new BritezaPropertyText(cfg, tb.Text);
                }
            }
            if (cfg.m_type != emPropertyGridValueType.自定义)
            {
                return _value;
            }
            try
            {
                // The class is located, created with its parameterless constructor, and given
                // InitFormCustom if it defines that method, so it can read the other properties
                // before its method is called.
                Type type = ControlReflect.FindType(cfg.m_strAssembly, cfg.m_strClass);
                object obj = Activator.CreateInstance(type);
                MethodInfo init = type.GetMethod("InitFormCustom", new[] { typeof(BritezaPropertyManageCls), typeof(BritezaProperty) });
                if (init != null)
                {
                    init.Invoke(obj, new object[] { cfg.m_pmc, cfg.m_prop });
                }
                // An overload taking one string is preferred and receives AssemblyParam; otherwise
                // a parameterless overload is used. If no such method exists, the result is null,
                // which keeps the old value.
                MethodInfo method = type.GetMethod(cfg.m_strMethod, new[] { typeof(string) });
                object ret = method != null ? method.Invoke(obj, new object[] { cfg.m_strParam })
                    : type.GetMethod(cfg.m_strMethod, Type.EmptyTypes)?.Invoke(obj, null);
                if (ret == null)
                {
                    // A null result keeps the old value, so the called method can cancel by
                    // returning null.
                    return _value;
                }
                BritezaObject objRet = ret as BritezaObject;
                // For a BritezaObject result, the text is read from the property named by
                // AssemblyDisName, or from the property with this property's name when
                // AssemblyDisName is empty. Any other result is converted to text.
                return new BritezaPropertyText(cfg, objRet != null ? objRet.GetPropVal(cfg.m_strDisName.Length > 0 ? cfg.m_strDisName : cfg.m_prop.Name) : Convert.ToString(ret));
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside reflected calls arrive wrapped in
                // TargetInvocationException, so the inner exception is shown instead. The old
                // value is kept.
                BritezaFormMessage.Show(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
                return _value;
            }
        }
    }
}
