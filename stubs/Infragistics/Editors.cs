// Stand-in for Infragistics.Win.UltraWinEditors (UltraTextEditor, UltraComboEditor, editor buttons), built on Windows Forms TextBox/ComboBox; not the real library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>编辑器上的按钮</summary>
    public class EditorButtonBase
    {
        private bool m_bVisible = true;
        internal Action m_changed;
        public string Key { get; set; }
        public object Tag { get; set; }
        public bool Visible { get { return m_bVisible; } set { m_bVisible = value; m_changed?.Invoke(); } }
    }

    public class EditorButton : EditorButtonBase
    {
        private string m_text = "";
        private Appearance m_appearance;
        public EditorButton() { }
        public EditorButton(string _key) { Key = _key; }
        public string Text { get { return m_text; } set { m_text = value ?? ""; m_changed?.Invoke(); } }
        /// <summary>
        /// ButtonStyle is stored here but never read, so every editor button is drawn as a plain
        /// Windows Forms button, whereas Infragistics draws editor buttons according to this style.
        /// </summary>
        public UIElementButtonStyle ButtonStyle { get; set; }
        public Appearance Appearance
        {
            get { if (m_appearance == null) { m_appearance = new Appearance(); m_appearance.Changed += (s, e) => m_changed?.Invoke(); } return m_appearance; }
            set { m_appearance = value; if (value != null) value.Changed += (s, e) => m_changed?.Invoke(); m_changed?.Invoke(); }
        }
        internal Appearance AppearanceOrNull { get { return m_appearance; } }
    }

    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButtonBase _button) { Button = _button; }
        public EditorButtonBase Button { get; private set; }
    }
    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    public class EditorButtonsCollection : IEnumerable<EditorButtonBase>, IEnumerable
    {
        private readonly List<EditorButtonBase> m_list = new List<EditorButtonBase>();
        private readonly Action m_changed;
        internal EditorButtonsCollection(Action _changed) { m_changed = _changed; }
        public int Count { get { return m_list.Count; } }
        public EditorButtonBase this[int _index] { get { return m_list[_index]; } }
        public EditorButtonBase this[string _key] { get { return m_list.FirstOrDefault(b => b.Key == _key); } }
        public int Add(EditorButtonBase _button) { _button.m_changed = m_changed; m_list.Add(_button); m_changed(); return m_list.Count - 1; }
        public void Remove(EditorButtonBase _button) { if (m_list.Remove(_button)) m_changed(); }
        public void Clear() { m_list.Clear(); m_changed(); }
        public IEnumerator<EditorButtonBase> GetEnumerator() { return m_list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
    }

    /// <summary>文本编辑器：TextBox + 右侧按钮；为空且无焦点时显示 NullText</summary>
    public class UltraTextEditor : UltraControlBase
    {
        private readonly TextBox m_tb;
        private readonly FlowLayoutPanel m_buttons;
        private readonly Label m_null;
        private Appearance m_nullAppearance;

        public event EventHandler ValueChanged;
        public event EditorButtonEventHandler EditorButtonClick;

        public UltraTextEditor()
        {
            m_tb = new TextBox { BorderStyle = BorderStyle.FixedSingle };
            m_buttons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };
            m_null = new Label { AutoSize = false, ForeColor = SystemColors.GrayText, BackColor = Color.Transparent, Visible = false, Location = new Point(3, 3) };
            m_null.Click += (s, e) => m_tb.Focus();
            ButtonsRight = new EditorButtonsCollection(BuildButtons);
            Host(m_tb);
            Controls.Add(m_buttons);
            m_tb.Controls.Add(m_null);
            m_tb.TextChanged += (s, e) => { UpdateNullText(); OnTextChanged(e); ValueChanged?.Invoke(this, EventArgs.Empty); };
            m_tb.GotFocus += (s, e) => UpdateNullText();
            m_tb.LostFocus += (s, e) => UpdateNullText();
            Size = new Size(100, m_tb.PreferredHeight);
        }

        public EditorButtonsCollection ButtonsRight { get; private set; }
        public override string Text { get { return m_tb == null ? base.Text : m_tb.Text; } set { if (m_tb == null) base.Text = value; else m_tb.Text = value ?? ""; } }
        public object Value { get { return m_tb.Text; } set { m_tb.Text = value == null || value == DBNull.Value ? "" : value.ToString(); } }
        public bool ReadOnly { get { return m_tb.ReadOnly; } set { m_tb.ReadOnly = value; } }
        public bool Multiline { get { return m_tb.Multiline; } set { m_tb.Multiline = value; } }
        public ScrollBars Scrollbars { get { return m_tb.ScrollBars; } set { m_tb.ScrollBars = value; } }
        public char PasswordChar { get { return m_tb.PasswordChar; } set { m_tb.PasswordChar = value; } }
        public int MaxLength { get { return m_tb.MaxLength; } set { m_tb.MaxLength = value; } }
        public string SelectedText { get { return m_tb.SelectedText; } set { m_tb.SelectedText = value; } }
        public void SelectAll() { m_tb.SelectAll(); }
        public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; m_tb.BackColor = value; } }
        public override Color ForeColor { get { return base.ForeColor; } set { base.ForeColor = value; m_tb.ForeColor = value; } }

        /// <summary>内容为空时的提示文字</summary>
        public string NullText { get { return m_null.Text; } set { m_null.Text = value ?? ""; UpdateNullText(); } }
        public Appearance NullTextAppearance
        {
            get { if (m_nullAppearance == null) NullTextAppearance = new Appearance(); return m_nullAppearance; }
            set
            {
                m_nullAppearance = value;
                if (value != null) value.Changed += (s, e) => ApplyNullAppearance();
                ApplyNullAppearance();
            }
        }
        private void ApplyNullAppearance()
        {
            if (m_nullAppearance != null && !m_nullAppearance.ForeColor.IsEmpty) m_null.ForeColor = m_nullAppearance.ForeColor;
        }

        private void UpdateNullText()
        {
            m_null.Size = new Size(Math.Max(0, m_tb.ClientSize.Width - 6), Math.Max(0, Math.Min(m_tb.ClientSize.Height - 3, Font.Height + 2)));
            m_null.Visible = !string.IsNullOrEmpty(m_null.Text) && m_tb.TextLength == 0 && !m_tb.Focused;
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); if (m_tb != null) UpdateNullText(); }

        private void BuildButtons()
        {
            m_buttons.SuspendLayout();
            foreach (Control c in m_buttons.Controls.Cast<Control>().ToList()) c.Dispose();
            m_buttons.Controls.Clear();
            foreach (EditorButtonBase b in ButtonsRight)
            {
                if (!b.Visible) continue;
                EditorButton eb = b as EditorButton;
                Button btn = new Button { Margin = Padding.Empty, Width = 24, Height = Math.Max(20, m_tb.Height), Text = eb?.Text ?? "", UseVisualStyleBackColor = true };
                Image img = eb?.AppearanceOrNull?.GetImage();
                if (img != null) { btn.Image = img; btn.Width = Math.Max(24, img.Width + 8); }
                else if (btn.Text.Length > 0) btn.Width = Math.Max(24, TextRenderer.MeasureText(btn.Text, Font).Width + 10);
                EditorButtonBase target = b;
                btn.Click += (s, e) => EditorButtonClick?.Invoke(this, new EditorButtonEventArgs(target));
                m_buttons.Controls.Add(btn);
            }
            m_buttons.Visible = m_buttons.Controls.Count > 0;
            m_buttons.ResumeLayout();
        }
    }

    /// <summary>下拉框：ComboBox，项为 ValueListItem（DataValue + DisplayText）</summary>
    public class UltraComboEditor : UltraControlBase
    {
        private readonly ComboBox m_cb;
        private DropDownStyle m_style = DropDownStyle.DropDown;
        private bool m_bSync;
        private object m_lastItem;
        private string m_lastText = "";

        public event EventHandler ValueChanged;
        public event EventHandler SelectionChanged;

        public UltraComboEditor()
        {
            m_cb = new ComboBox { DrawMode = DrawMode.OwnerDrawFixed, DropDownStyle = ComboBoxStyle.DropDown };
            Items = new ValueListItemsCollection();
            Items.Changed += (s, e) => SyncItems();
            Host(m_cb);
            m_cb.SelectedIndexChanged += (s, e) => { if (m_bSync) return; SelectionChanged?.Invoke(this, EventArgs.Empty); CheckValueChanged(); };
            m_cb.TextChanged += (s, e) => { if (m_bSync) return; OnTextChanged(e); CheckValueChanged(); };
            m_cb.DrawItem += Cb_DrawItem;
            Size = new Size(120, m_cb.PreferredHeight);
        }

        public ValueListItemsCollection Items { get; private set; }
        public bool Nullable { get; set; } = true;
        /// <summary>
        /// The combo never draws this text; it is only stored, unlike Infragistics, which shows
        /// NullText in the editor while its value is empty.
        /// </summary>
        public string NullText { get; set; }
        /// <summary>
        /// The display style is stored but ignored, so the control always looks like a standard
        /// ComboBox, whereas Infragistics changes the editor's rendering by this setting.
        /// </summary>
        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }
        public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; m_cb.BackColor = value; } }

        public DropDownStyle DropDownStyle
        {
            get { return m_style; }
            set { m_style = value; m_cb.DropDownStyle = value == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        public ValueListItem SelectedItem
        {
            get { return m_cb.SelectedItem as ValueListItem; }
            set { m_cb.SelectedItem = value != null && Items.Contains(value) ? value : null; if (value == null) m_cb.SelectedIndex = -1; }
        }
        public int SelectedIndex { get { return m_cb.SelectedIndex; } set { m_cb.SelectedIndex = value; } }
        public string SelectedText { get { return m_cb.SelectedText; } set { m_cb.SelectedText = value; } }
        public override string Text { get { return m_cb == null ? base.Text : m_cb.Text; } set { if (m_cb == null) base.Text = value; else m_cb.Text = value ?? ""; } }

        /// <summary>选中项的 DataValue；没有选中项时为输入的文字（空为 null）。设置时选中 DataValue 相等的项</summary>
        public object Value
        {
            get { ValueListItem item = SelectedItem; return item != null ? item.DataValue : (string.IsNullOrEmpty(m_cb.Text) ? null : m_cb.Text); }
            set
            {
                ValueListItem item = Items.FirstOrDefault(i => Equals(i.DataValue, value));
                if (item != null) SelectedItem = item;
                else { m_cb.SelectedIndex = -1; if (m_style != DropDownStyle.DropDownList) m_cb.Text = value == null ? "" : value.ToString(); }
            }
        }

        /// <summary>选中项或文字变了才发 ValueChanged（选中和文字变化常常一起来）</summary>
        private void CheckValueChanged()
        {
            object item = m_cb.SelectedItem;
            string text = m_cb.Text ?? "";
            if (item == m_lastItem && text == m_lastText) return;
            m_lastItem = item; m_lastText = text;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>项集合变化后重填 ComboBox，尽量保留选中项</summary>
        private void SyncItems()
        {
            object sel = m_cb.SelectedItem;
            m_bSync = true;
            try
            {
                m_cb.BeginUpdate();
                m_cb.Items.Clear();
                m_cb.Items.AddRange(Items.Cast<object>().ToArray());
                m_cb.EndUpdate();
                if (sel != null && Items.Contains(sel as ValueListItem)) m_cb.SelectedItem = sel;
            }
            finally { m_bSync = false; }
            if (sel != null && m_cb.SelectedItem != sel) SelectionChanged?.Invoke(this, EventArgs.Empty);
            CheckValueChanged();
        }

        private void Cb_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= m_cb.Items.Count) { e.DrawBackground(); return; }
            ValueListItem item = m_cb.Items[e.Index] as ValueListItem;
            bool sel = (e.State & DrawItemState.Selected) != 0;
            Appearance app = item?.Appearance;
            Color back = !sel && app != null && !app.BackColor.IsEmpty ? app.BackColor : (sel ? SystemColors.Highlight : m_cb.BackColor);
            Color fore = !sel && app != null && !app.ForeColor.IsEmpty ? app.ForeColor : (sel ? SystemColors.HighlightText : m_cb.ForeColor);
            using (SolidBrush b = new SolidBrush(back)) e.Graphics.FillRectangle(b, e.Bounds);
            int x = e.Bounds.X + 2;
            Image img = app?.GetImage();
            if (img != null) { e.Graphics.DrawImage(img, new Rectangle(x, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16)); x += 18; }
            TextRenderer.DrawText(e.Graphics, item?.DisplayText ?? m_cb.Items[e.Index].ToString(), e.Font, new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height), fore,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
        }
    }
}
