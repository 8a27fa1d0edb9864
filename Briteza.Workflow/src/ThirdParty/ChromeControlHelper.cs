// Stand-in for the embedded Chromium browser control (a host that is not rebuilt): the workflow engine's web pages are shown as their address, with a link that opens them in the system browser.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Briteza.ThirdParty.ChromeControl
{
    /// <summary>浏览器控件：NewChrome 建一个显示网页的控件，Load 换网址，ReFresh 重新载入</summary>
    public static class ChromeControlHelper
    {
        /// <summary>替身浏览器：一个面板，显示网页地址与载入时间，点击地址用系统浏览器打开</summary>
        class BrowserPanel : Panel
        {
            /// <summary>
            /// All three labels dock to the top, so their order on screen comes from the order in
            /// which they are added below.
            /// </summary>
            readonly Label m_labelTitle = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            readonly LinkLabel m_linkUrl = new LinkLabel { Dock = DockStyle.Top, Height = 40, AutoEllipsis = true };
            readonly Label m_labelTime = new Label { Dock = DockStyle.Top, Height = 24, ForeColor = SystemColors.GrayText };
            public string m_strUrl = "";

            public BrowserPanel()
            {
                Dock = DockStyle.Fill;
                BackColor = SystemColors.Window;
                m_labelTitle.Text = "网页（浏览器控件替身，点击地址在浏览器中打开）：";
                // Process.Start is given the address itself, so the operating system opens it with
                // its default handler; any failure is shown in a message box owned by the panel
                // instead of escaping the click handler.
                m_linkUrl.LinkClicked += (s, e) =>
                {
                    try
                    {
                        Process.Start(m_strUrl);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, ex.Message);
                    }
                };
                // Docked controls are laid out starting from the last one added, so the title ends
                // up on top, then the address, then the time.
                Controls.Add(m_labelTime);
                Controls.Add(m_linkUrl);
                Controls.Add(m_labelTitle);
            }

            public void Navigate(string _strUrl)
            {
                // A null address becomes empty, so m_strUrl is never null and ReFresh can pass it
                // straight back in.
                m_strUrl = _strUrl ?? "";
                m_linkUrl.Text = m_strUrl;
                m_labelTime.Text = "载入于 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        /// <summary>
        /// Returns the panel already showing the address; callers see it only as a Control.
        /// </summary>
        public static Control NewChrome(string _strUrl)
        {
            BrowserPanel panel = new BrowserPanel();
            panel.Navigate(_strUrl);
            return panel;
        }

        public static void Load(Control _ctrlChrome, string _strUrl)
        {
            BrowserPanel panel = _ctrlChrome as BrowserPanel;
            // Anything not made by NewChrome, including null, is rejected here, while ReFresh
            // quietly ignores the same case.
            if (panel == null)
            {
                throw new ArgumentException("不是浏览器控件", "_ctrlChrome");
            }
            panel.Navigate(_strUrl);
        }

        public static void ReFresh(Control _ctrlChrome)
        {
            BrowserPanel panel = _ctrlChrome as BrowserPanel;
            if (panel != null)
            {
                panel.Navigate(panel.m_strUrl);
            }
        }
    }
}
