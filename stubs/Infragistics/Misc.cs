// Stand-in for Infragistics.Win.Misc (UltraPanel, UltraButton, UltraLabel, UltraFlowLayoutManager) and Infragistics.Win.UltraWinToolTip, built on Windows Forms; not the real library.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.Win.Layout;

namespace Infragistics.Win.Misc
{
    /// <summary>面板：子控件放在 ClientArea 中；鼠标进出时发 MouseEnterElement/MouseLeaveElement</summary>
    public class UltraPanel : UltraControlBase
    {
        private UIElementBorderStyle m_borderStyle;

        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;

        public UltraPanel()
        {
            ClientArea = new Panel();
            Host(ClientArea);
            ResizeRedraw = true;
        }

        public Panel ClientArea { get; private set; }
        public bool AutoScroll { get { return ClientArea.AutoScroll; } set { ClientArea.AutoScroll = value; } }
        public UIElement UIElement { get { return new UIElement(this, ClientRectangle, this); } }

        public UIElementBorderStyle BorderStyle
        {
            get { return m_borderStyle; }
            // Any style other than None and Default gets a one-pixel border, which OnPaint draws
            // dotted for Dotted and solid for every other style; Infragistics draws styles such as
            // Raised or Inset with their own shading, which this stub does not.
            set { m_borderStyle = value; Padding = value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default ? Padding.Empty : new Padding(1); Invalidate(); }
        }

        protected override void OnAppearanceChanged()
        {
            base.OnAppearanceChanged();
            Appearance app = Appearance;
            if (!app.BackColor.IsEmpty && app.BackColor.A == 255) ClientArea.BackColor = app.BackColor;
            if (app.ImageBackground != null) { ClientArea.BackgroundImage = app.ImageBackground; ClientArea.BackgroundImageLayout = ImageLayout.Stretch; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Padding.All != 1) return;
            Color c = Appearance.BorderColor.IsEmpty ? SystemColors.ControlDark : Appearance.BorderColor;
            using (Pen p = new Pen(c) { DashStyle = m_borderStyle == UIElementBorderStyle.Dotted ? System.Drawing.Drawing2D.DashStyle.Dot : System.Drawing.Drawing2D.DashStyle.Solid })
                e.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            MouseEnterElement?.Invoke(this, new UIElementEventArgs(UIElement));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (ClientRectangle.Contains(PointToClient(MousePosition))) return;
            MouseLeaveElement?.Invoke(this, new UIElementEventArgs(UIElement));
        }
    }

    /// <summary>按钮</summary>
    public class UltraButton : Button, ISupportInitialize
    {
        private Appearance m_appearance;
        public UltraButton() { UseVisualStyleBackColor = true; }
        public Appearance Appearance
        {
            get { if (m_appearance == null) Appearance = new Appearance(); return m_appearance; }
            set { m_appearance = value; if (value != null) { value.Changed += (s, e) => Apply(); Apply(); } }
        }
        private void Apply() { m_appearance.ApplyTo(this); Image img = m_appearance.GetImage(); if (img != null) Image = img; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>标签</summary>
    public class UltraLabel : Label, ISupportInitialize
    {
        private Appearance m_appearance;
        private UIElementBorderStyle m_borderInner;
        public Appearance Appearance
        {
            get { if (m_appearance == null) Appearance = new Appearance(); return m_appearance; }
            set { m_appearance = value; if (value != null) { value.Changed += (s, e) => Apply(); Apply(); } }
        }
        private void Apply()
        {
            m_appearance.ApplyTo(this);
            Image img = m_appearance.GetImage();
            if (img != null) Image = img;
            HorizontalAlignment h = m_appearance.HAlign;
            // Only a vertical alignment of "Middle" is recognised, so bottom alignment ends up at
            // the top here, whereas an Infragistics label also places its text at the bottom.
            bool middle = string.Equals(m_appearance.TextVAlignAsString, "Middle", StringComparison.OrdinalIgnoreCase);
            TextAlign = h == HorizontalAlignment.Center ? (middle ? ContentAlignment.MiddleCenter : ContentAlignment.TopCenter)
                : h == HorizontalAlignment.Right ? (middle ? ContentAlignment.MiddleRight : ContentAlignment.TopRight)
                : (middle ? ContentAlignment.MiddleLeft : ContentAlignment.TopLeft);
        }
        public UIElementBorderStyle BorderStyleInner
        {
            get { return m_borderInner; }
            set { m_borderInner = value; BorderStyle = value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>流式布局：把 ContainerControl 的子控件从左到右、按行排列</summary>
    public class UltraFlowLayoutManager : Component, ISupportInitialize
    {
        private Control m_container;
        private DefaultableFlowLayoutAlignment m_hAlign;
        private int m_hGap = 5, m_vGap = 5;
        private bool m_bInit, m_bArranging;

        public UltraFlowLayoutManager() { }
        public UltraFlowLayoutManager(IContainer _container) { _container?.Add(this); }

        public Control ContainerControl
        {
            get { return m_container; }
            set
            {
                if (m_container != null) { m_container.Layout -= Container_Layout; m_container.ControlAdded -= Container_Changed; m_container.ControlRemoved -= Container_Changed; }
                m_container = value;
                if (value != null) { value.Layout += Container_Layout; value.ControlAdded += Container_Changed; value.ControlRemoved += Container_Changed; }
                Arrange();
            }
        }
        public DefaultableFlowLayoutAlignment HorizontalAlignment { get { return m_hAlign; } set { m_hAlign = value; Arrange(); } }
        public int HorizontalGap { get { return m_hGap; } set { m_hGap = value; Arrange(); } }
        public int VerticalGap { get { return m_vGap; } set { m_vGap = value; Arrange(); } }

        public void BeginInit() { m_bInit = true; }
        public void EndInit() { m_bInit = false; Arrange(); }

        private void Container_Layout(object sender, LayoutEventArgs e) { Arrange(); }
        private void Container_Changed(object sender, ControlEventArgs e) { Arrange(); }

        /// <summary>按行排列可见子控件，行宽不够时换行</summary>
        public void Arrange()
        {
            if (m_container == null || m_bInit || m_bArranging) return;
            m_bArranging = true;
            try
            {
                Rectangle area = m_container.DisplayRectangle;
                area = new Rectangle(area.X + m_container.Padding.Left, area.Y + m_container.Padding.Top, area.Width - m_container.Padding.Horizontal, area.Height - m_container.Padding.Vertical);
                Control[] ctrls = m_container.Controls.Cast<Control>().Where(c => c.Visible || !m_container.Visible).ToArray();
                int y = area.Y + m_vGap, i = 0;
                while (i < ctrls.Length)
                {
                    int w = m_hGap, h = 0, start = i;
                    while (i < ctrls.Length && (i == start || w + ctrls[i].Width + m_hGap <= area.Width)) { w += ctrls[i].Width + m_hGap; h = Math.Max(h, ctrls[i].Height); i++; }
                    int x = area.X + m_hGap;
                    if (m_hAlign == DefaultableFlowLayoutAlignment.Center) x = area.X + Math.Max(m_hGap, (area.Width - w) / 2 + m_hGap);
                    else if (m_hAlign == DefaultableFlowLayoutAlignment.Far) x = area.X + Math.Max(m_hGap, area.Width - w + m_hGap);
                    for (int k = start; k < i; k++)
                    {
                        Point pt = new Point(x, y + (h - ctrls[k].Height) / 2);
                        if (ctrls[k].Location != pt) ctrls[k].Location = pt;
                        x += ctrls[k].Width + m_hGap;
                    }
                    y += h + m_vGap;
                }
            }
            finally { m_bArranging = false; }
        }
    }
}

namespace Infragistics.Win.UltraWinToolTip
{
    /// <summary>提示信息</summary>
    public class UltraToolTipInfo
    {
        public UltraToolTipInfo() { }
        public UltraToolTipInfo(string _toolTipText, ToolTipImage _image, string _title, DefaultableBoolean _enabled)
        {
            ToolTipText = _toolTipText; ToolTipImage = _image; ToolTipTitle = _title; Enabled = _enabled;
        }
        public string ToolTipText { get; set; }
        /// <summary>带格式的提示（标签会去掉后显示）</summary>
        public string ToolTipTextFormatted { get; set; }
        public string ToolTipTitle { get; set; }
        public ToolTipImage ToolTipImage { get; set; }
        public DefaultableBoolean Enabled { get; set; }

        /// <summary>要显示的文字：ToolTipText 非空白时用它，否则用去掉标签的格式文字</summary>
        internal string DisplayText
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(ToolTipText)) return ToolTipText;
                string s = ToolTipTextFormatted ?? "";
                s = Regex.Replace(s, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, "<[^>]*>", "");
                return System.Net.WebUtility.HtmlDecode(s).Trim();
            }
        }
    }

    /// <summary>提示管理器：为控件登记提示，ShowToolTip/HideToolTip 显示或隐藏</summary>
    public class UltraToolTipManager : Component
    {
        private readonly System.Collections.Generic.Dictionary<Control, UltraToolTipInfo> m_infos = new System.Collections.Generic.Dictionary<Control, UltraToolTipInfo>();
        private readonly ToolTip m_tip = new ToolTip();
        private Control m_shownOn;

        public UltraToolTipManager() { }
        public UltraToolTipManager(IContainer _container) { _container?.Add(this); }
        public Control ContainingControl { get; set; }

        public void SetUltraToolTip(Control _control, UltraToolTipInfo _info) { if (_info == null) m_infos.Remove(_control); else m_infos[_control] = _info; }
        public UltraToolTipInfo GetUltraToolTip(Control _control) { UltraToolTipInfo info; return m_infos.TryGetValue(_control, out info) ? info : null; }

        /// <summary>在控件下方显示它登记的提示</summary>
        public void ShowToolTip(Control _control)
        {
            UltraToolTipInfo info = GetUltraToolTip(_control);
            if (info == null || info.Enabled == DefaultableBoolean.False) return;
            string text = info.DisplayText;
            if (string.IsNullOrEmpty(text)) return;
            HideToolTip();
            // The info's ToolTipImage is never passed on, so only title and text appear; an
            // Infragistics tooltip also shows the chosen image.
            m_tip.ToolTipTitle = info.ToolTipTitle ?? "";
            m_tip.Show(text, _control, 0, _control.Height + 2);
            m_shownOn = _control;
        }

        public void HideToolTip()
        {
            if (m_shownOn == null) return;
            if (!m_shownOn.IsDisposed) m_tip.Hide(m_shownOn);
            m_shownOn = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) m_tip.Dispose();
            base.Dispose(disposing);
        }
    }
}
