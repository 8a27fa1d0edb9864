/*
 * Adapts a list of BritezaProperty objects to the WinForms PropertyGrid. BritezaPropertyManageCls
 * implements ICustomTypeDescriptor, so the grid asks it for its properties, and it answers with
 * one private BritezaPropertyDescriptor for each visible BritezaProperty. The descriptors read and
 * write BritezaProperty.Value directly and take the displayed type from the value's runtime type.
 * When a property has a KeyDisplayMap, its display values are offered as a closed drop-down
 * through DisplayListConverter. The indexers give code access to the same instances that the grid
 * edits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 属性面板中的一个属性：内部名称、显示名、分组、值；有"内部值-显示值"列表时界面显示显示值，GetKeyValue 返回对应的内部值
    /// </summary>
    public class BritezaProperty
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public object Value { get; set; }
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Setting this to false drops the property from GetProperties, which hides it in the grid
        /// while it stays in the collection.
        /// </summary>
        public bool Visible { get; set; } = true;
        /// <summary>只能选的值：内部值 → 显示值（可为 null）</summary>
        public IDictionary<string, string> KeyDisplayMap { get; set; }

        public BritezaProperty()
        {
        }

        public BritezaProperty(string _strName, string _strDisplayName, object _value)
        {
            Name = _strName;
            DisplayName = _strDisplayName;
            Value = _value;
        }

        /// <summary>保存用的值：值为某个显示值时返回其内部值，否则返回值本身（null 为 ""）</summary>
        public object GetKeyValue()
        {
            // A null Value compares as "". The comparison is exact and case-sensitive, so with the
            // map {"1":"Yes"} the value "Yes" returns "1", while "yes" or "Maybe" is returned
            // unchanged.
            string str = Convert.ToString(Value) ?? "";
            if (KeyDisplayMap != null)
            {
                foreach (KeyValuePair<string, string> kv in KeyDisplayMap)
                {
                    if (kv.Value == str)
                    {
                        return kv.Key;
                    }
                }
            }
            // The original object is returned, not its text, so a value that is not a string keeps
            // its type.
            return Value ?? "";
        }
    }

    /// <summary>
    /// 属性的集合，作为 PropertyGrid.SelectedObject 显示（每个可见的 BritezaProperty 为一行，类型取值的类型）；foreach 得到各 BritezaProperty
    /// </summary>
    public class BritezaPropertyManageCls : CollectionBase, ICustomTypeDescriptor
    {
        public void Add(BritezaProperty _prop)
        {
            // There is no duplicate check on names, so when two properties share a name the string
            // indexer finds the first one added.
            List.Add(_prop);
        }

        public BritezaProperty this[int _nIndex]
        {
            get { return (BritezaProperty)List[_nIndex]; }
        }

        /// <summary>按内部名称（不分大小写）取属性，没有时为 null</summary>
        public BritezaProperty this[string _strName]
        {
            // This is a linear search, so it costs time in proportion to the number of properties.
            get { return List.Cast<BritezaProperty>().FirstOrDefault(p => string.Equals(p.Name, _strName, StringComparison.OrdinalIgnoreCase)); }
        }

        #region ICustomTypeDescriptor
        /// <summary>
        /// These members fall back to the default TypeDescriptor with noCustomTypeDesc set to true,
        /// so the call does not come back into this class's custom implementation.
        /// </summary>
        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type _editorBaseType) { return TypeDescriptor.GetEditor(this, _editorBaseType, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public EventDescriptorCollection GetEvents(Attribute[] _arrAttr) { return TypeDescriptor.GetEvents(this, _arrAttr, true); }
        public PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        /// <summary>
        /// The collection itself is reported as the owner. The descriptors ignore the component
        /// argument they receive and act on their own BritezaProperty.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor _pd) { return this; }

        public PropertyDescriptorCollection GetProperties(Attribute[] _arrAttr)
        {
            // New descriptors are built on every call, so changes to Visible, ReadOnly,
            // KeyDisplayMap or the value's type take effect whenever the grid asks again, for
            // example after a Refresh.
            return new PropertyDescriptorCollection(List.Cast<BritezaProperty>().Where(p => p.Visible)
                .Select(p => (PropertyDescriptor)new BritezaPropertyDescriptor(p)).ToArray());
        }
        #endregion

        private class BritezaPropertyDescriptor : PropertyDescriptor
        {
            private readonly BritezaProperty m_prop;

            /// <summary>
            /// Category and description are passed as attributes, which is how the grid groups rows
            /// and fills its help text. A null category or description becomes "".
            /// </summary>
            public BritezaPropertyDescriptor(BritezaProperty _prop)
                : base(_prop.Name ?? "", new Attribute[] { new CategoryAttribute(_prop.Category ?? ""), new DescriptionAttribute(_prop.Description ?? "") })
            {
                m_prop = _prop;
            }

            public override string DisplayName { get { return string.IsNullOrEmpty(m_prop.DisplayName) ? m_prop.Name : m_prop.DisplayName; } }
            public override Type ComponentType { get { return typeof(BritezaPropertyManageCls); } }
            public override bool IsReadOnly { get { return m_prop.ReadOnly; } }
            /// <summary>
            /// The type follows the current value. A BritezaPropertyText therefore picks up that
            /// class's converter and editor, a bool offers true and false, and a null value is
            /// shown as a string.
            /// </summary>
            public override Type PropertyType { get { return m_prop.Value?.GetType() ?? typeof(string); } }
            public override bool CanResetValue(object _component) { return false; }
            public override object GetValue(object _component) { return m_prop.Value; }
            public override void ResetValue(object _component) { }
            /// <summary>
            /// OnValueChanged notifies any handlers registered through AddValueChanged for this
            /// descriptor.
            /// </summary>
            public override void SetValue(object _component, object _value) { m_prop.Value = _value; OnValueChanged(_component, EventArgs.Empty); }
            public override bool ShouldSerializeValue(object _component) { return false; }

            public override TypeConverter Converter
            {
                // When a map is set, the descriptor uses a converter that lists the map's display
                // values; otherwise it uses the converter for the value's type.
                get { return m_prop.KeyDisplayMap == null ? base.Converter : new DisplayListConverter(m_prop.KeyDisplayMap.Values.ToList()); }
            }
        }

        /// <summary>只能从列表中选的值</summary>
        private class DisplayListConverter : StringConverter
        {
            private readonly List<string> m_lst;
            public DisplayListConverter(List<string> _lst) { m_lst = _lst; }
            public override bool GetStandardValuesSupported(ITypeDescriptorContext _context) { return true; }
            /// <summary>
            /// Marking the list as exclusive makes the drop-down closed, so the user can only pick
            /// a listed display value, not type a new one.
            /// </summary>
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext _context) { return true; }
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext _context) { return new StandardValuesCollection(m_lst); }
        }
    }
}
