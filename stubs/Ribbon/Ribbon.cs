// Stand-in for the RibbonWinForms Ribbon control (System.Windows.Forms.Ribbon): a row of tab headers over the selected tab's panels, built on Windows Forms controls.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms
{
    public enum RibbonOrbStyle { Office_2007, Office_2010 }

    public enum RibbonTheme { Normal, Blue }

    /// <summary>
    /// Ribbon 的 Orb 下拉框；设计器只给它设置外观属性。
    /// </summary>
    public class RibbonOrbDropDown : Control
    {
        public int BorderRoundness { get; set; }
    }

    /// <summary>
    /// Tabs / Panels / Items 集合：增删时设置元素的归属并通知 Ribbon 刷新显示。
    /// </summary>
    public class RibbonCollection<T> : Collection<T>
    {
        readonly Action<T, bool> m_attach;
        readonly Action m_changed;

        internal RibbonCollection(Action<T, bool> _attach, Action _changed)
        {
            m_attach = _attach;
            m_changed = _changed;
        }

        protected override void InsertItem(int index, T item)
        {
            m_attach(item, true);
            base.InsertItem(index, item);
            m_changed();
        }

        protected override void SetItem(int index, T item)
        {
            m_attach(this[index], false);
            m_attach(item, true);
            base.SetItem(index, item);
            m_changed();
        }

        protected override void RemoveItem(int index)
        {
            m_attach(this[index], false);
            base.RemoveItem(index);
            m_changed();
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                m_attach(item, false);
            }
            base.ClearItems();
            m_changed();
        }
    }

    public class RibbonTab
    {
        internal Ribbon m_owner;
        string m_text;

        public RibbonTab()
        {
            Panels = new RibbonCollection<RibbonPanel>((p, add) => p.m_ownerTab = add ? this : null, _Changed);
        }

        public RibbonCollection<RibbonPanel> Panels { get; }
        public object Tag { get; set; }
        public string Text { get { return m_text; } set { m_text = value; _Changed(); } }

        /// <summary>
        /// 标签头在 Ribbon 中的位置（Ribbon 坐标），未加入 Ribbon 时为空。
        /// </summary>
        public Rectangle Bounds { get; internal set; }

        internal void _Changed()
        {
            m_owner?._OnTabChanged(this);
        }
    }

    public class RibbonPanel
    {
        internal RibbonTab m_ownerTab;
        string m_text;

        public RibbonPanel()
        {
            Items = new RibbonCollection<RibbonItem>((i, add) => i.m_ownerPanel = add ? this : null, _Changed);
        }

        public RibbonCollection<RibbonItem> Items { get; }
        public object Tag { get; set; }
        public string Text { get { return m_text; } set { m_text = value; _Changed(); } }

        /// <summary>
        /// 面板标题旁的“更多”按钮是否可见；本替身的面板不画这个按钮（调用方都设为 false），只保存该值。
        /// </summary>
        public bool ButtonMoreVisible { get; set; } = true;

        internal void _Changed()
        {
            m_ownerTab?._Changed();
        }
    }

    public abstract class RibbonItem
    {
        internal RibbonPanel m_ownerPanel;
        string m_text;

        public object Tag { get; set; }
        public string Text { get { return m_text; } set { m_text = value; _Changed(); } }

        internal void _Changed()
        {
            m_ownerPanel?._Changed();
        }
    }

    public class RibbonSeparator : RibbonItem
    {
    }

    public class RibbonButton : RibbonItem
    {
        Image m_image;
        Image m_smallImage;

        /// <summary>
        /// 大图标，显示在按钮文字上方。
        /// </summary>
        public Image Image { get { return m_image; } set { m_image = value; _Changed(); } }
        /// <summary>
        /// 小图标：没有大图标时显示它。
        /// </summary>
        public Image SmallImage { get { return m_smallImage; } set { m_smallImage = value; _Changed(); } }

        public event EventHandler Click;

        /// <summary>
        /// 触发 Click，sender 为本按钮（界面上的按钮被点击时也走这里）。
        /// </summary>
        public void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }

        protected virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }
    }

    /// <summary>
    /// 上方一行标签头（自绘），下方显示选中标签的面板：每个面板是一组按钮，底部是面板标题。
    /// </summary>
    public class Ribbon : Control
    {
        readonly Panel m_body = new Panel();
        RibbonTab m_activeTab;
        bool m_bMinimized;
        Font m_tabFont;
        Padding m_tabsMargin = new Padding(12, 4, 20, 0);
        RibbonTheme m_theme = RibbonTheme.Normal;

        public Ribbon()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Tabs = new RibbonCollection<RibbonTab>((t, add) => { t.m_owner = add ? this : null; if (!add) t.Bounds = Rectangle.Empty; }, _OnTabsChanged);
            OrbDropDown = new RibbonOrbDropDown();
            _ApplyTheme();
            // 面板超出宽度时可横向滚动到后面的按钮
            m_body.AutoScroll = true;
            Controls.Add(m_body);
            Dock = DockStyle.Top;
            Height = 130;
        }

        public RibbonCollection<RibbonTab> Tabs { get; }
        /// <summary>
        /// In this stub OrbDropDown only holds its properties and is never shown, and OrbImage and
        /// OrbStyle are only stored, because OnPaint draws tab headers alone; the RibbonWinForms
        /// Ribbon draws an orb button from OrbImage and OrbStyle and opens the drop-down when the
        /// orb is clicked.
        /// </summary>
        public RibbonOrbDropDown OrbDropDown { get; }
        public Image OrbImage { get; set; }
        public RibbonOrbStyle OrbStyle { get; set; }

        /// <summary>
        /// 为 true 时只显示标签头，不显示面板。
        /// </summary>
        public bool Minimized { get { return m_bMinimized; } set { m_bMinimized = value; _LayoutAll(); } }

        /// <summary>
        /// 标签头的字体；未设置时用控件字体。
        /// </summary>
        public Font RibbonTabFont { get { return m_tabFont ?? Font; } set { m_tabFont = value; _LayoutAll(); } }

        /// <summary>
        /// 标签头一行的边距：Left 为第一个标签头的横向起点，Top 为标签头的纵向起点，Bottom 为标签头与面板之间的间距。
        /// </summary>
        public Padding TabsMargin { get { return m_tabsMargin; } set { m_tabsMargin = value; _LayoutAll(); } }

        public RibbonTheme ThemeColor { get { return m_theme; } set { m_theme = value; _ApplyTheme(); _LayoutAll(); } }

        /// <summary>
        /// 当前选中的标签（只能是 Tabs 中的一个，或 null）。
        /// </summary>
        public RibbonTab ActiveTab
        {
            get { return m_activeTab; }
            set
            {
                if (value != null && !Tabs.Contains(value))
                {
                    throw new ArgumentException("该标签不在此 Ribbon 中");
                }
                if (m_activeTab != value)
                {
                    m_activeTab = value;
                    _LayoutAll();
                }
            }
        }

        /// <summary>
        /// 选中下一个标签；没有选中的标签时选中第一个，已是最后一个时不变。
        /// </summary>
        public void ActivateNextTab()
        {
            int index = m_activeTab == null ? 0 : Tabs.IndexOf(m_activeTab) + 1;
            if (index < Tabs.Count)
            {
                ActiveTab = Tabs[index];
            }
        }

        internal void _OnTabsChanged()
        {
            if (m_activeTab != null && !Tabs.Contains(m_activeTab))
            {
                m_activeTab = null;
            }
            _LayoutAll();
        }

        internal void _OnTabChanged(RibbonTab _tab)
        {
            _LayoutHeaders();
            if (_tab == m_activeTab)
            {
                _BuildBody();
            }
        }

        Color m_backColor, m_panelColor, m_titleColor, m_borderColor;

        void _ApplyTheme()
        {
            if (m_theme == RibbonTheme.Blue)
            {
                m_backColor = Color.FromArgb(191, 219, 255);
                m_panelColor = Color.FromArgb(227, 239, 255);
                m_titleColor = Color.FromArgb(194, 216, 241);
                m_borderColor = Color.FromArgb(141, 178, 227);
            }
            else
            {
                m_backColor = SystemColors.Control;
                m_panelColor = SystemColors.ControlLightLight;
                m_titleColor = SystemColors.ControlLight;
                m_borderColor = SystemColors.ControlDark;
            }
            BackColor = m_backColor;
            m_body.BackColor = m_panelColor;
        }

        int _HeaderBottom()
        {
            return m_tabsMargin.Top + RibbonTabFont.Height + 8;
        }

        void _LayoutHeaders()
        {
            int x = m_tabsMargin.Left;
            int h = RibbonTabFont.Height + 8;
            foreach (RibbonTab tab in Tabs)
            {
                int w = TextRenderer.MeasureText(tab.Text ?? "", RibbonTabFont).Width + 20;
                tab.Bounds = new Rectangle(x, m_tabsMargin.Top, w, h);
                x += w + 2;
            }
            Invalidate();
        }

        void _LayoutAll()
        {
            _LayoutHeaders();
            int top = _HeaderBottom() + m_tabsMargin.Bottom;
            m_body.Bounds = new Rectangle(0, top, Width, Math.Max(0, Height - top));
            m_body.Visible = !m_bMinimized;
            _BuildBody();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            _LayoutAll();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            _LayoutAll();
        }

        /// <summary>
        /// 按选中标签的面板重建下方的按钮组。
        /// </summary>
        void _BuildBody()
        {
            m_body.SuspendLayout();
            while (m_body.Controls.Count > 0)
            {
                m_body.Controls[0].Dispose();
            }
            if (m_activeTab != null && !m_bMinimized)
            {
                int titleH = Font.Height + 4;
                int groupH = Math.Max(titleH + 20, m_body.Height - 6);
                int itemH = groupH - titleH - 6;
                int gx = 3;
                foreach (RibbonPanel panel in m_activeTab.Panels)
                {
                    Panel group = _BuildGroup(panel, titleH, itemH);
                    group.Bounds = new Rectangle(gx, 3, group.Width, groupH);
                    m_body.Controls.Add(group);
                    gx += group.Width + 3;
                }
                // 超出宽度时出现横向滚动条：按钮组让出它的高度
                if (gx > m_body.Width)
                {
                    foreach (Control group in m_body.Controls)
                    {
                        group.Height -= SystemInformation.HorizontalScrollBarHeight;
                        foreach (Control ctrl in group.Controls.Cast<Control>().Where(c => c.Dock == DockStyle.None))
                        {
                            ctrl.Height -= SystemInformation.HorizontalScrollBarHeight;
                        }
                    }
                }
            }
            m_body.ResumeLayout();
        }

        Panel _BuildGroup(RibbonPanel _panel, int _titleH, int _itemH)
        {
            Panel group = new Panel { BackColor = m_panelColor, Tag = _panel };
            group.Paint += (s, e) =>
            {
                using (Pen pen = new Pen(m_borderColor))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, group.Width - 1, group.Height - 1);
                }
            };
            int x = 3;
            foreach (RibbonItem item in _panel.Items)
            {
                Control ctrl;
                if (item is RibbonButton rb)
                {
                    Button btn = new Button
                    {
                        Text = rb.Text,
                        Image = rb.Image ?? rb.SmallImage,
                        Tag = rb,
                        FlatStyle = FlatStyle.Flat,
                        BackColor = m_panelColor,
                        TextImageRelation = TextImageRelation.ImageAboveText,
                        ImageAlign = ContentAlignment.TopCenter,
                        TextAlign = ContentAlignment.BottomCenter,
                    };
                    btn.FlatAppearance.BorderSize = 0;
                    btn.Click += (s, e) => rb.PerformClick();
                    int w = Math.Max(TextRenderer.MeasureText(rb.Text ?? "", Font).Width + 12, (btn.Image?.Width ?? 0) + 12);
                    btn.Bounds = new Rectangle(x, 3, Math.Max(w, 40), _itemH);
                    ctrl = btn;
                }
                else
                {
                    ctrl = new Label { BorderStyle = BorderStyle.Fixed3D, Bounds = new Rectangle(x + 2, 5, 2, _itemH - 4), Tag = item };
                }
                group.Controls.Add(ctrl);
                x = ctrl.Right + 3;
            }
            Panel title = new Panel { Dock = DockStyle.Bottom, Height = _titleH, BackColor = m_titleColor };
            title.Controls.Add(new Label { Text = _panel.Text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            group.Controls.Add(title);
            int titleW = TextRenderer.MeasureText(_panel.Text ?? "", Font).Width + 10;
            group.Width = Math.Max(x, titleW);
            return group;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int bottom = _HeaderBottom();
            using (Pen pen = new Pen(m_borderColor))
            using (SolidBrush brush = new SolidBrush(m_panelColor))
            {
                g.DrawLine(pen, 0, bottom - 1, Width, bottom - 1);
                foreach (RibbonTab tab in Tabs)
                {
                    Rectangle r = tab.Bounds;
                    if (tab == m_activeTab)
                    {
                        g.FillRectangle(brush, r.X, r.Y, r.Width, r.Height);
                        g.DrawLine(pen, r.Left, r.Bottom - 1, r.Left, r.Top);
                        g.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                        g.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom - 1);
                    }
                    TextRenderer.DrawText(g, tab.Text ?? "", RibbonTabFont, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }

        /// <summary>
        /// 点击标签头选中该标签。
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            foreach (RibbonTab tab in Tabs)
            {
                if (tab.Bounds.Contains(e.Location))
                {
                    ActiveTab = tab;
                    return;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OrbDropDown.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
