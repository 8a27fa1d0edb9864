// Stand-in for Infragistics.Win.UltraWinTabControl / UltraWinTabs (UltraTabControl, UltraTab, tab pages), built on Windows Forms; not the real library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabCloseButtonVisibility { Default, Always, Never, WhenSelected }
    public enum TabCloseButtonLocation { Default, None, HeaderArea, Tab }
}

namespace Infragistics.Win.UltraWinTabControl
{
    using Infragistics.Win.UltraWinTabs;

    public enum ViewStyle { Default, Standard, Office2003, Office2007, VisualStudio2005 }
    public enum UltraTabControlStyle { Default, Office2007Ribbon }

    public class SelectedTabChangingEventArgs : CancelEventArgs
    {
        public SelectedTabChangingEventArgs(UltraTab _tab) { Tab = _tab; }
        public UltraTab Tab { get; private set; }
    }
    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab _tab, UltraTab _previous) { Tab = _tab; PreviousSelectedTab = _previous; }
        public UltraTab Tab { get; private set; }
        public UltraTab PreviousSelectedTab { get; private set; }
    }
    public class ActiveTabChangedEventArgs : EventArgs
    {
        public ActiveTabChangedEventArgs(UltraTab _tab, UltraTab _previous) { Tab = _tab; PreviousActiveTab = _previous; }
        public UltraTab Tab { get; private set; }
        public UltraTab PreviousActiveTab { get; private set; }
    }
    public class TabClosedEventArgs : EventArgs
    {
        public TabClosedEventArgs(UltraTab _tab) { Tab = _tab; }
        public UltraTab Tab { get; private set; }
    }
    public delegate void SelectedTabChangingEventHandler(object sender, SelectedTabChangingEventArgs e);
    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);
    public delegate void ActiveTabChangedEventHandler(object sender, ActiveTabChangedEventArgs e);
    public delegate void TabClosedEventHandler(object sender, TabClosedEventArgs e);

    /// <summary>页签头所在的区域</summary>
    public class TabHeaderAreaUIElement : UIElement
    {
        public TabHeaderAreaUIElement(Control _control, Rectangle _rect) : base(_control, _rect, null) { }
    }

    /// <summary>一个页签的内容面板</summary>
    public class UltraTabPageControl : Panel
    {
        public UltraTab Tab { get; internal set; }
    }

    /// <summary>所有页签共用的面板（仓库中没有放控件，不显示）</summary>
    public class UltraTabSharedControlsPage : Panel
    {
        /// <summary>
        /// The page is kept hidden here, and SharedControlsPage hides it again, so controls placed
        /// on it are never shown, unlike Infragistics, where controls on the shared page appear on
        /// every tab.
        /// </summary>
        public UltraTabSharedControlsPage() { Visible = false; }
    }

    /// <summary>页签</summary>
    public class UltraTab : IDisposable
    {
        private string m_text = "";
        private bool m_bVisible = true;
        private UltraTabPageControl m_page;
        private Appearance m_appearance;
        internal UltraTabControl m_control;

        public UltraTab() { }
        public UltraTab(string _key, string _text) { Key = _key; m_text = _text ?? ""; }
        public string Key { get; set; }
        public object Tag { get; set; }
        public string Text { get { return m_text; } set { m_text = value ?? ""; m_control?.LayoutTabs(); } }
        public string ToolTipText { get; set; }
        public UltraTabControl TabControl { get { return m_control; } }
        public int Index { get { return m_control == null ? -1 : m_control.Tabs.IndexOf(this); } }

        public UltraTabPageControl TabPage
        {
            get { return m_page; }
            set { m_page = value; if (value != null) value.Tab = this; m_control?.AttachPage(this); }
        }

        public Appearance Appearance
        {
            get { return Appearance.GetOrCreate(ref m_appearance, () => m_control?.LayoutTabs()); }
            set { Appearance.Set(ref m_appearance, value, () => m_control?.LayoutTabs()); }
        }
        internal Appearance AppearanceOrNull { get { return m_appearance; } }

        public bool Visible
        {
            get { return m_bVisible; }
            set { if (m_bVisible == value) return; m_bVisible = value; m_control?.OnTabVisibleChanged(this); }
        }

        /// <summary>是否为选中页签；设为 true 即选中</summary>
        public bool Selected
        {
            get { return m_control != null && m_control.SelectedTab == this; }
            set { if (value && m_control != null) m_control.SelectedTab = this; }
        }
        public bool Active { get { return Selected; } set { Selected = value; } }

        /// <summary>在可见页签中的显示位置</summary>
        public int VisibleIndex
        {
            get { return m_control == null ? -1 : m_control.VisibleOrder.IndexOf(this); }
            set { m_control?.MoveTab(this, value); }
        }

        /// <summary>关闭：隐藏页签并触发 TabClosed</summary>
        public void Close()
        {
            Visible = false;
            m_control?.RaiseTabClosed(this);
        }

        public void Dispose()
        {
            m_control?.Tabs.Remove(this);
            if (m_page != null && !m_page.IsDisposed) m_page.Dispose();
        }

        public override string ToString() { return m_text; }
    }

    public class UltraTabsCollection : IEnumerable<UltraTab>, IEnumerable
    {
        private readonly UltraTabControl m_control;
        private readonly List<UltraTab> m_list = new List<UltraTab>();
        internal UltraTabsCollection(UltraTabControl _control) { m_control = _control; }
        public int Count { get { return m_list.Count; } }
        public UltraTab this[int _index] { get { return m_list[_index]; } }
        public UltraTab this[string _key] { get { return m_list.FirstOrDefault(t => t.Key == _key); } }
        public bool Exists(string _key) { return this[_key] != null; }
        public int IndexOf(UltraTab _tab) { return m_list.IndexOf(_tab); }
        public bool Contains(UltraTab _tab) { return m_list.Contains(_tab); }

        public UltraTab Add() { return Add(null, ""); }
        public UltraTab Add(string _key) { return Add(_key, _key); }
        public UltraTab Add(string _key, string _text) { UltraTab tab = new UltraTab(_key, _text); Add(tab); return tab; }
        public int Add(UltraTab _tab)
        {
            m_list.Add(_tab);
            m_control.OnTabAdded(_tab);
            return m_list.Count - 1;
        }
        public void AddRange(UltraTab[] _tabs) { foreach (UltraTab t in _tabs) Add(t); }
        public void Remove(UltraTab _tab)
        {
            if (!m_list.Remove(_tab)) return;
            m_control.OnTabRemoved(_tab);
        }
        public void RemoveAt(int _index) { Remove(m_list[_index]); }
        public void Clear() { foreach (UltraTab t in m_list.ToList()) Remove(t); }
        public IEnumerator<UltraTab> GetEnumerator() { return m_list.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>页签控件：上方画页签头，下方显示选中页签的 UltraTabPageControl</summary>
    public class UltraTabControl : UltraControlBase
    {
        private readonly List<UltraTab> m_order = new List<UltraTab>();
        private readonly Dictionary<UltraTab, Rectangle> m_tabRects = new Dictionary<UltraTab, Rectangle>();
        private UltraTab m_selected, m_dragTab;
        private UltraTabSharedControlsPage m_shared;
        private Appearance m_headerAppearance, m_activeAppearance;
        private Font m_boldFont;

        public event SelectedTabChangingEventHandler SelectedTabChanging;
        public event SelectedTabChangedEventHandler SelectedTabChanged;
        public event ActiveTabChangedEventHandler ActiveTabChanged;
        public event TabClosedEventHandler TabClosed;

        public UltraTabControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Tabs = new UltraTabsCollection(this);
        }

        public UltraTabsCollection Tabs { get; private set; }
        /// <summary>
        /// ViewStyle and Style are only stored: OnPaint draws the same flat tabs whatever they
        /// hold, while in Infragistics they change how the tabs are drawn.
        /// </summary>
        public ViewStyle ViewStyle { get; set; }
        public UltraTabControlStyle Style { get; set; }
        public TabCloseButtonVisibility TabCloseButtonVisibility { get; set; }
        public TabCloseButtonLocation CloseButtonLocation { get; set; }
        public bool AllowTabClosing { get; set; }
        public bool AllowTabMoving { get; set; }
        /// <summary>
        /// Stored but never read; tab images are drawn as they are, whereas Infragistics treats
        /// this color as transparent in them.
        /// </summary>
        public Color ImageTransparentColor { get; set; }
        public Appearance TabHeaderAreaAppearance
        {
            get { return Appearance.GetOrCreate(ref m_headerAppearance, Invalidate); }
            set { m_headerAppearance = value; Invalidate(); }
        }
        public Appearance ActiveTabAppearance
        {
            get { return Appearance.GetOrCreate(ref m_activeAppearance, Invalidate); }
            set { m_activeAppearance = value; Invalidate(); }
        }

        public UltraTabSharedControlsPage SharedControlsPage
        {
            get { return m_shared; }
            set { m_shared = value; if (value != null) { value.Visible = false; if (!Controls.Contains(value)) Controls.Add(value); } }
        }

        /// <summary>选中页签；用户或代码改变时依次触发 SelectedTabChanging（可取消）、ActiveTabChanged、SelectedTabChanged</summary>
        public UltraTab SelectedTab
        {
            get { return m_selected; }
            set { Select(value, !IsInitializing); }
        }
        public UltraTab ActiveTab { get { return SelectedTab; } set { SelectedTab = value; } }

        /// <summary>页签头区域</summary>
        public UIElement UIElement
        {
            get { return new UIElement(this, ClientRectangle, null, pt => HeaderRect.Contains(pt) ? new TabHeaderAreaUIElement(this, HeaderRect) : null, t => t == typeof(TabHeaderAreaUIElement) ? new TabHeaderAreaUIElement(this, HeaderRect) : null); }
        }

        /// <summary>点（本控件坐标）下的页签</summary>
        public UltraTab TabFromPoint(Point _pt) { return m_tabRects.Where(kv => kv.Value.Contains(_pt)).Select(kv => kv.Key).FirstOrDefault(); }

        internal List<UltraTab> VisibleOrder { get { return m_order.Where(t => t.Visible).ToList(); } }
        private int HeaderHeight { get { return Font.Height + 10; } }
        private Rectangle HeaderRect { get { return new Rectangle(0, 0, ClientSize.Width, HeaderHeight); } }
        private Rectangle PageRect { get { return new Rectangle(0, HeaderHeight, ClientSize.Width, Math.Max(0, ClientSize.Height - HeaderHeight)); } }

        #region 页签增删

        internal void OnTabAdded(UltraTab _tab)
        {
            _tab.m_control = this;
            m_order.Add(_tab);
            if (_tab.TabPage == null) _tab.TabPage = new UltraTabPageControl();
            else AttachPage(_tab);
            if (m_selected == null && _tab.Visible) Select(_tab, false);
            LayoutTabs();
        }

        internal void OnTabRemoved(UltraTab _tab)
        {
            m_order.Remove(_tab);
            if (_tab.TabPage != null && Controls.Contains(_tab.TabPage)) Controls.Remove(_tab.TabPage);
            _tab.m_control = null;
            if (m_selected == _tab) { m_selected = null; Select(VisibleOrder.FirstOrDefault(), !IsInitializing); }
            LayoutTabs();
        }

        internal void AttachPage(UltraTab _tab)
        {
            UltraTabPageControl page = _tab.TabPage;
            if (page == null || _tab.m_control != this) return;
            page.Bounds = PageRect;
            page.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            page.Visible = _tab == m_selected;
            if (!Controls.Contains(page)) Controls.Add(page);
        }

        internal void OnTabVisibleChanged(UltraTab _tab)
        {
            if (!_tab.Visible && m_selected == _tab)
            {
                List<UltraTab> vis = VisibleOrder;
                Select(vis.FirstOrDefault(), !IsInitializing);
            }
            else if (_tab.Visible && m_selected == null) Select(_tab, !IsInitializing);
            LayoutTabs();
        }

        internal void MoveTab(UltraTab _tab, int _visibleIndex)
        {
            List<UltraTab> vis = VisibleOrder;
            if (!m_order.Remove(_tab)) return;
            vis.Remove(_tab);
            _visibleIndex = Math.Max(0, Math.Min(_visibleIndex, vis.Count));
            int pos = _visibleIndex < vis.Count ? m_order.IndexOf(vis[_visibleIndex]) : m_order.Count;
            m_order.Insert(pos, _tab);
            LayoutTabs();
        }

        internal void RaiseTabClosed(UltraTab _tab) { TabClosed?.Invoke(this, new TabClosedEventArgs(_tab)); }

        private void Select(UltraTab _tab, bool _bFire)
        {
            if (_tab == m_selected) return;
            if (_tab != null && (_tab.m_control != this || !_tab.Visible)) return;
            if (_bFire && SelectedTabChanging != null)
            {
                SelectedTabChangingEventArgs args = new SelectedTabChangingEventArgs(_tab);
                SelectedTabChanging(this, args);
                if (args.Cancel) return;
            }
            UltraTab old = m_selected;
            m_selected = _tab;
            if (_tab?.TabPage != null) { _tab.TabPage.Bounds = PageRect; _tab.TabPage.Visible = true; _tab.TabPage.BringToFront(); }
            if (old?.TabPage != null && old.TabPage != _tab?.TabPage) old.TabPage.Visible = false;
            Invalidate();
            if (!_bFire || _tab == null) return;
            ActiveTabChanged?.Invoke(this, new ActiveTabChangedEventArgs(_tab, old));
            SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(_tab, old));
        }

        #endregion

        #region 布局与绘制

        private bool ShowClose(UltraTab _tab)
        {
            // HeaderArea is handled like Tab, so each tab gets its own close glyph; Infragistics
            // shows a single close button at the end of the header area for that location.
            if (!AllowTabClosing || TabCloseButtonVisibility == TabCloseButtonVisibility.Never || CloseButtonLocation == TabCloseButtonLocation.None) return false;
            return TabCloseButtonVisibility != TabCloseButtonVisibility.WhenSelected || _tab == m_selected;
        }

        private Rectangle CloseRect(Rectangle _tabRect) { return new Rectangle(_tabRect.Right - 16, _tabRect.Y + (_tabRect.Height - 12) / 2, 12, 12); }

        internal void LayoutTabs()
        {
            m_tabRects.Clear();
            int x = 2;
            foreach (UltraTab t in VisibleOrder)
            {
                int w = TextRenderer.MeasureText(t.Text, m_boldFont ?? Font).Width + 14;
                if (t.AppearanceOrNull?.GetImage() != null) w += 18;
                if (AllowTabClosing && TabCloseButtonVisibility != TabCloseButtonVisibility.Never) w += 16;
                m_tabRects[t] = new Rectangle(x, 2, w, HeaderHeight - 2);
                x += w + 1;
            }
            Rectangle page = PageRect;
            foreach (UltraTab t in m_order) if (t.TabPage != null && t.TabPage.Bounds != page) t.TabPage.Bounds = page;
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Rectangle page = PageRect;
            // 还没有大小时不改页面大小（Mono 下零大小的页面里的窗口不再显示）
            if (page.Width <= 0 || page.Height <= 0) return;
            foreach (UltraTab t in m_order) if (t.TabPage != null && t.TabPage.Bounds != page) t.TabPage.Bounds = page;
        }

        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); m_boldFont = new Font(Font, FontStyle.Bold); LayoutTabs(); }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); LayoutTabs(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Color headerBack = m_headerAppearance != null && !m_headerAppearance.BackColor.IsEmpty ? m_headerAppearance.BackColor : BackColor;
            using (SolidBrush b = new SolidBrush(headerBack)) g.FillRectangle(b, HeaderRect);
            foreach (KeyValuePair<UltraTab, Rectangle> kv in m_tabRects)
            {
                UltraTab t = kv.Key;
                Rectangle rc = kv.Value;
                bool sel = t == m_selected;
                Appearance app = sel && m_activeAppearance != null && !m_activeAppearance.BackColor.IsEmpty ? m_activeAppearance : t.AppearanceOrNull;
                Color back = sel ? SystemColors.Window : (app != null && !app.BackColor.IsEmpty ? app.BackColor : SystemColors.Control);
                if (sel && app != null && !app.BackColor.IsEmpty) back = app.BackColor;
                using (SolidBrush b = new SolidBrush(back)) g.FillRectangle(b, rc);
                g.DrawRectangle(SystemPens.ControlDark, rc.X, rc.Y, rc.Width - 1, rc.Height - (sel ? 0 : 1));
                int x = rc.X + 6;
                Image img = t.AppearanceOrNull?.GetImage();
                if (img != null) { g.DrawImage(img, new Rectangle(x, rc.Y + (rc.Height - 16) / 2, 16, 16)); x += 18; }
                Color fore = t.AppearanceOrNull != null && !t.AppearanceOrNull.ForeColor.IsEmpty ? t.AppearanceOrNull.ForeColor : ForeColor;
                TextRenderer.DrawText(g, t.Text, sel ? (m_boldFont ?? (m_boldFont = new Font(Font, FontStyle.Bold))) : Font, new Rectangle(x, rc.Y, rc.Right - x, rc.Height), fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
                if (ShowClose(t))
                {
                    Rectangle cr = CloseRect(rc);
                    g.DrawLine(SystemPens.ControlDarkDark, cr.Left + 2, cr.Top + 2, cr.Right - 2, cr.Bottom - 2);
                    g.DrawLine(SystemPens.ControlDarkDark, cr.Right - 2, cr.Top + 2, cr.Left + 2, cr.Bottom - 2);
                }
            }
            g.DrawLine(SystemPens.ControlDark, 0, HeaderHeight - 1, ClientSize.Width, HeaderHeight - 1);
            base.OnPaint(e);
        }

        /// <summary>左键：点关闭按钮关闭页签，否则选中；然后才发 MouseDown</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            UltraTab tab = TabFromPoint(e.Location);
            if (e.Button == MouseButtons.Left && tab != null)
            {
                if (ShowClose(tab) && CloseRect(m_tabRects[tab]).Contains(e.Location)) { tab.Close(); base.OnMouseDown(e); return; }
                SelectedTab = tab;
                m_dragTab = AllowTabMoving ? tab : null;
            }
            base.OnMouseDown(e);
        }

        /// <summary>允许移动时，拖动页签到另一页签上交换位置</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_dragTab == null || e.Button != MouseButtons.Left) return;
            UltraTab over = TabFromPoint(e.Location);
            if (over != null && over != m_dragTab) MoveTab(m_dragTab, over.VisibleIndex);
        }

        protected override void OnMouseUp(MouseEventArgs e) { m_dragTab = null; base.OnMouseUp(e); }

        #endregion
    }
}
