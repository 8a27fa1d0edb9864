// Stand-in for Infragistics.Win (Appearance, ValueListItem, UIElement, shared enums), built on Windows Forms; not the real library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Shared
{
    /// <summary>命名空间占位：仓库只 using 它，不用其中类型</summary>
    internal static class SharedNamespace { }
}

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum GradientStyle { Default, None, Vertical, Horizontal, ForwardDiagonal, BackwardDiagonal, Elliptical, GlassTop25 }
    public enum GradientAlignment { Default, Element, Client, Form }
    public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }
    public enum UIElementBorderStyle { Default, None, Solid, Dotted, FixedSingle }
    public enum HeaderStyle { Default, Standard, WindowsXPCommand, WindowsVista }
    public enum DropDownStyle { Default, DropDown, DropDownList }
    public enum EmbeddableElementDisplayStyle { Default, Standard, Office2003, System }
    public enum UIElementButtonStyle { Default, ButtonSoftFlat, FlatBorderless, VisualStudio2005CaptionButton, WindowsVistaToolbarButton }
    public enum TextTrimming { Default, None, EllipsisCharacter, EllipsisWord }
    public enum ToolTipImage { Default, None, Info, Warning, Error }

    /// <summary>外观：颜色、字体、图片、对齐；变化时通知使用它的控件重画</summary>
    public class Appearance
    {
        private Color m_backColor = Color.Empty, m_foreColor = Color.Empty;
        private object m_image;
        internal event EventHandler Changed;
        public Appearance() { FontData = new FontData(this); }
        public Color BackColor { get { return m_backColor; } set { m_backColor = value; NotifyChanged(); } }
        /// <summary>
        /// Unlike BackColor, ForeColor, Image and the FontData setters, this and the other
        /// auto-properties below raise no Changed event in this stub, so setting BackColor2,
        /// BorderColor, gradients, alignment, trimming or ImageBackground after an Appearance is
        /// attached repaints nothing, whereas the library's Appearance reports a change for each of
        /// its properties.
        /// </summary>
        public Color BackColor2 { get; set; } = Color.Empty;
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public Color BorderColor { get; set; } = Color.Empty;
        public Color ForeColor { get { return m_foreColor; } set { m_foreColor = value; NotifyChanged(); } }
        /// <summary>
        /// Only an Image or an Icon is ever turned into a picture here; an image-list index or key,
        /// which the library resolves through the control's image list, yields null and nothing is
        /// shown.
        /// </summary>
        public object Image { get { return m_image; } set { m_image = value; NotifyChanged(); } }
        public Image ImageBackground { get; set; }
        public FontData FontData { get; private set; }
        public string TextHAlignAsString { get; set; }
        public string TextVAlignAsString { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public Alpha ThemedElementAlpha { get; set; }
        internal void NotifyChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        /// <summary>外观属性的读取：还没有时建一个，它变化时调用 _changed</summary>
        internal static Appearance GetOrCreate(ref Appearance _app, Action _changed)
        {
            if (_app == null) { _app = new Appearance(); _app.Changed += (s, e) => _changed(); }
            return _app;
        }

        /// <summary>外观属性的设置：新外观变化时调用 _changed，设置后也调用一次</summary>
        internal static void Set(ref Appearance _app, Appearance _value, Action _changed)
        {
            _app = _value;
            if (_value != null) _value.Changed += (s, e) => _changed();
            _changed();
        }

        /// <summary>Image 可以是 Image 或 Icon</summary>
        internal Image GetImage() { return m_image as Image ?? (m_image as Icon)?.ToBitmap(); }

        /// <summary>水平对齐（由 TextHAlignAsString 得到）</summary>
        internal HorizontalAlignment HAlign
        {
            get
            {
                switch ((TextHAlignAsString ?? "").ToLowerInvariant())
                {
                    case "center": return HorizontalAlignment.Center;
                    case "right": return HorizontalAlignment.Right;
                    default: return HorizontalAlignment.Left;
                }
            }
        }

        /// <summary>把已设置的颜色和字体用到控件上</summary>
        internal void ApplyTo(Control _ctrl)
        {
            if (_ctrl == null) return;
            // Only an opaque back color, the fore color and the font reach the control in this
            // stub; BackColor2, gradient styles, borders, alpha settings and images are never
            // drawn, unlike the library, which renders them.
            if (!m_backColor.IsEmpty && m_backColor.A == 255) _ctrl.BackColor = m_backColor;
            if (!m_foreColor.IsEmpty) _ctrl.ForeColor = m_foreColor;
            Font font = FontData.CreateFont(_ctrl.Font);
            if (font != null) _ctrl.Font = font;
        }
    }

    /// <summary>外观中的字体设置</summary>
    public class FontData
    {
        private readonly Appearance m_owner;
        private DefaultableBoolean m_bold, m_italic, m_underline;
        private string m_name;
        private float m_size;
        internal FontData(Appearance _owner) { m_owner = _owner; }
        public DefaultableBoolean Bold { get { return m_bold; } set { m_bold = value; m_owner.NotifyChanged(); } }
        public DefaultableBoolean Italic { get { return m_italic; } set { m_italic = value; m_owner.NotifyChanged(); } }
        public DefaultableBoolean Underline { get { return m_underline; } set { m_underline = value; m_owner.NotifyChanged(); } }
        public string Name { get { return m_name; } set { m_name = value; m_owner.NotifyChanged(); } }
        public float SizeInPoints { get { return m_size; } set { m_size = value; m_owner.NotifyChanged(); } }

        /// <summary>以 _base 为底生成字体；没有任何设置时返回 null</summary>
        internal Font CreateFont(Font _base)
        {
            if (m_bold == DefaultableBoolean.Default && m_italic == DefaultableBoolean.Default && m_underline == DefaultableBoolean.Default
                && string.IsNullOrEmpty(m_name) && m_size <= 0) return null;
            _base = _base ?? Control.DefaultFont;
            FontStyle style = _base.Style;
            style = Flag(style, FontStyle.Bold, m_bold);
            style = Flag(style, FontStyle.Italic, m_italic);
            style = Flag(style, FontStyle.Underline, m_underline);
            return new Font(string.IsNullOrEmpty(m_name) ? _base.FontFamily.Name : m_name, m_size > 0 ? m_size : _base.SizeInPoints, style, GraphicsUnit.Point);
        }

        private static FontStyle Flag(FontStyle _style, FontStyle _flag, DefaultableBoolean _val)
        {
            if (_val == DefaultableBoolean.True) return _style | _flag;
            if (_val == DefaultableBoolean.False) return _style & ~_flag;
            return _style;
        }
    }

    /// <summary>下拉列表项：值 + 显示文字</summary>
    public class ValueListItem
    {
        private string m_displayText;
        public ValueListItem() { }
        public ValueListItem(object _dataValue) { DataValue = _dataValue; }
        public ValueListItem(object _dataValue, string _displayText) { DataValue = _dataValue; m_displayText = _displayText; }
        public object DataValue { get; set; }
        public string DisplayText { get { return m_displayText ?? (DataValue == null ? "" : DataValue.ToString()); } set { m_displayText = value; } }
        public object Tag { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public override string ToString() { return DisplayText; }
    }

    /// <summary>列表项集合，变化时通知所属控件</summary>
    public class ValueListItemsCollection : IEnumerable<ValueListItem>, IEnumerable
    {
        private readonly List<ValueListItem> m_list = new List<ValueListItem>();
        internal event EventHandler Changed;
        public int Count { get { return m_list.Count; } }
        public ValueListItem this[int _index] { get { return m_list[_index]; } }
        public ValueListItem Add(object _dataValue) { return Add(new ValueListItem(_dataValue)); }
        public ValueListItem Add(object _dataValue, string _displayText) { return Add(new ValueListItem(_dataValue, _displayText)); }
        public ValueListItem Add(ValueListItem _item) { m_list.Add(_item); Changed?.Invoke(this, EventArgs.Empty); return _item; }
        public void AddRange(ValueListItem[] _items) { m_list.AddRange(_items); Changed?.Invoke(this, EventArgs.Empty); }
        public void Remove(ValueListItem _item) { if (m_list.Remove(_item)) Changed?.Invoke(this, EventArgs.Empty); }
        public void RemoveAt(int _index) { m_list.RemoveAt(_index); Changed?.Invoke(this, EventArgs.Empty); }
        public void Clear() { m_list.Clear(); Changed?.Invoke(this, EventArgs.Empty); }
        public bool Contains(ValueListItem _item) { return m_list.Contains(_item); }
        public int IndexOf(ValueListItem _item) { return m_list.IndexOf(_item); }
        public IEnumerator<ValueListItem> GetEnumerator() { return m_list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
    }

    /// <summary>控件上一块区域（单元格、行、页签头、勾选框……）；由控件按坐标生成</summary>
    public class UIElement
    {
        private readonly Func<Point, UIElement> m_hitTest;
        private readonly Func<Type, UIElement> m_descendant;
        /// <summary>
        /// Built through this constructor an element has no children in this stub: ElementFromPoint
        /// returns the element itself for any point inside Rect and GetDescendant returns null,
        /// while the library's UIElement searches its child elements for both.
        /// </summary>
        public UIElement(Control _control, Rectangle _rect, object _selectableItem) : this(_control, _rect, _selectableItem, null, null) { }
        internal UIElement(Control _control, Rectangle _rect, object _selectableItem, Func<Point, UIElement> _hitTest, Func<Type, UIElement> _descendant)
        {
            Control = _control; Rect = _rect; SelectableItem = _selectableItem; m_hitTest = _hitTest; m_descendant = _descendant;
        }
        public Control Control { get; private set; }
        public Rectangle Rect { get; private set; }
        public object SelectableItem { get; private set; }

        /// <summary>鼠标在控件中的当前位置</summary>
        public Point CurrentMousePosition { get { return Control == null ? Point.Empty : Control.PointToClient(Control.MousePosition); } }

        /// <summary>点（控件坐标）下最深的区域；不在本区域内返回 null</summary>
        public UIElement ElementFromPoint(Point _pt)
        {
            if (!Rect.Contains(_pt)) return null;
            return (m_hitTest == null ? null : m_hitTest(_pt)) ?? this;
        }

        public UIElement GetDescendant(Type _type)
        {
            return m_descendant == null ? null : m_descendant(_type);
        }
    }

    /// <summary>勾选编辑器的勾选框区域</summary>
    public class CheckEditorCheckBoxUIElement : UIElement
    {
        public CheckEditorCheckBoxUIElement(Control _control, Rectangle _rect, object _item) : base(_control, _rect, _item) { }
    }

    /// <summary>勾选指示区域</summary>
    public class CheckIndicatorUIElement : UIElement
    {
        public CheckIndicatorUIElement(Control _control, Rectangle _rect, object _item) : base(_control, _rect, _item) { }
    }

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement _element) { Element = _element; }
        public UIElement Element { get; private set; }
    }
    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    /// <summary>
    /// 各 Ultra 控件的基类：内部托管一个 WinForms 控件（铺满），把它的鼠标、键盘、拖放事件以本控件坐标转发出去
    /// </summary>
    public class UltraControlBase : Control, ISupportInitialize
    {
        private Control m_inner;
        private Appearance m_appearance;
        private bool m_bInit;

        public UltraControlBase() { SetStyle(ControlStyles.ContainerControl, false); }

        /// <summary>控件外观</summary>
        public Appearance Appearance
        {
            get { return m_appearance ?? (Appearance = new Appearance()); }
            set
            {
                if (m_appearance != null) m_appearance.Changed -= Appearance_Changed;
                m_appearance = value;
                if (m_appearance != null) m_appearance.Changed += Appearance_Changed;
                OnAppearanceChanged();
            }
        }

        private void Appearance_Changed(object sender, EventArgs e) { OnAppearanceChanged(); }

        /// <summary>外观变化：把颜色用到内部控件</summary>
        protected virtual void OnAppearanceChanged()
        {
            if (m_appearance == null) return;
            // As in ApplyTo, a back color with alpha below 255 is skipped and gradients, borders
            // and images are ignored in this stub, unlike the library, which paints them.
            if (!m_appearance.BackColor.IsEmpty && m_appearance.BackColor.A == 255) BackColor = m_appearance.BackColor;
            if (!m_appearance.ForeColor.IsEmpty) ForeColor = m_appearance.ForeColor;
            Font font = m_appearance.FontData.CreateFont(Font);
            if (font != null) Font = font;
        }

        public new bool AllowDrop { get { return base.AllowDrop; } set { base.AllowDrop = value; if (m_inner != null) m_inner.AllowDrop = value; } }

        protected bool IsInitializing { get { return m_bInit; } }
        public virtual void BeginInit() { m_bInit = true; }
        public virtual void EndInit() { m_bInit = false; }

        /// <summary>托管内部控件</summary>
        protected void Host(Control _inner)
        {
            m_inner = _inner;
            _inner.Dock = DockStyle.Fill;
            Controls.Add(_inner);
            _inner.MouseDown += (s, e) => OnMouseDown(ToOuter(s, e));
            _inner.MouseUp += (s, e) => OnMouseUp(ToOuter(s, e));
            _inner.MouseMove += (s, e) => OnMouseMove(ToOuter(s, e));
            _inner.MouseClick += (s, e) => OnMouseClick(ToOuter(s, e));
            _inner.MouseDoubleClick += (s, e) => OnMouseDoubleClick(ToOuter(s, e));
            _inner.MouseWheel += (s, e) => OnMouseWheel(ToOuter(s, e));
            _inner.MouseEnter += (s, e) => OnMouseEnter(e);
            _inner.MouseLeave += (s, e) => OnMouseLeave(e);
            _inner.Click += (s, e) => OnClick(e);
            _inner.DoubleClick += (s, e) => OnDoubleClick(e);
            _inner.KeyDown += (s, e) => OnKeyDown(e);
            _inner.KeyUp += (s, e) => OnKeyUp(e);
            _inner.KeyPress += (s, e) => OnKeyPress(e);
            _inner.DragEnter += (s, e) => OnDragEnter(e);
            _inner.DragOver += (s, e) => OnDragOver(e);
            _inner.DragDrop += (s, e) => OnDragDrop(e);
            _inner.DragLeave += (s, e) => OnDragLeave(e);
            _inner.GotFocus += (s, e) => OnGotFocus(e);
            _inner.LostFocus += (s, e) => OnLostFocus(e);
            _inner.Enter += (s, e) => OnEnter(e);
            _inner.Leave += (s, e) => OnLeave(e);
        }

        /// <summary>把子控件坐标的鼠标事件换成本控件坐标</summary>
        protected MouseEventArgs ToOuter(object _sender, MouseEventArgs e)
        {
            Point pt = PointToClient(((Control)_sender).PointToScreen(e.Location));
            return new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
        }

        /// <summary>本控件坐标 → 子控件坐标</summary>
        protected Point ToInner(Control _child, Point _pt)
        {
            return _child.PointToClient(PointToScreen(_pt));
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            if (m_inner != null) m_inner.ContextMenuStrip = ContextMenuStrip;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (m_inner != null && !m_inner.Focused && m_inner.CanFocus) m_inner.Focus();
        }
    }
}

namespace Infragistics.Win.Layout
{
    public enum DefaultableFlowLayoutAlignment { Default, Near, Center, Far }
}
