/*
 * A login or switch-user dialog. The constructor fills the user name from BritezaBaseLoginInfo
 * and, while no server address is stored, loads it from ServerSetting.xml in the application
 * folder. OK passes the trimmed user name and the password as typed to Login, which calls
 * WebLoginMgr.Login and then the optional after-login action; if either throws, the message is
 * shown and the dialog stays open, otherwise it closes with OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Base.FormsEx
{
    /// <summary>
    /// 登录：用户名和密码由服务器校验，成功后登录信息记入 BritezaBaseLoginInfo。
    /// 服务器地址读自程序目录下的 ServerSetting.xml。
    /// </summary>
    public class FormLogin : BritezaForm
    {
        public TextBox m_txtUser = new TextBox { Left = 90, Top = 20, Width = 180 };
        public TextBox m_txtPwd = new TextBox { Left = 90, Top = 55, Width = 180, UseSystemPasswordChar = true };
        public Button m_btnOK = new Button { Text = "登录", Left = 90, Top = 95, Width = 80 };
        Button m_btnCancel = new Button { Text = "取消", Left = 190, Top = 95, Width = 80, DialogResult = DialogResult.Cancel };
        bool m_bStart;
        Action m_afterLogin;

        /// <param name="_bStart">程序启动时的登录；否则为切换用户</param>
        /// <param name="_afterLogin">登录成功后执行，可为 null</param>
        public FormLogin(bool _bStart, Action _afterLogin)
        {
            m_bStart = _bStart;
            m_afterLogin = _afterLogin;
            Text = _bStart ? "登录" : "切换用户";
            ClientSize = new Size(300, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Text = "用户名", Left = 20, Top = 23, Width = 60 });
            Controls.Add(new Label { Text = "密码", Left = 20, Top = 58, Width = 60 });
            Controls.AddRange(new Control[] { m_txtUser, m_txtPwd, m_btnOK, m_btnCancel });
            AcceptButton = m_btnOK;
            CancelButton = m_btnCancel;
            m_txtUser.Text = BritezaBaseLoginInfo.m_strUser;
            m_btnOK.Click += (s, e) =>
            {
                try
                {
                    Login(m_txtUser.Text.Trim(), m_txtPwd.Text);
                    DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    BritezaFormMessage.Show(this, ex);
                }
            };
            // Once a non-empty address is stored, later dialogs skip the file; a missing or
            // malformed file makes XmlDocument.Load throw out of the constructor.
            if (BritezaBaseLoginInfo.m_strServiceIP.Length == 0)
            {
                ReadServerSetting(SinglePathMgr.GetInstance().GetBasePath_App() + "\\ServerSetting.xml");
            }
        }

        /// <summary>
        /// 读服务器地址：&lt;ServerSetting PreHttp="http://" ServiceIP="主机:端口" ServiceFolder="pdm" /&gt;
        /// </summary>
        public static void ReadServerSetting(string _strFile)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps XmlDocument from fetching any external DTD or entity the file
            // refers to.
            doc.XmlResolver = null;
            doc.Load(_strFile);
            // Only these three attributes of the root element are read; the rest of the file is
            // ignored.
            BritezaBaseLoginInfo.m_strPreHttp = XmlHelper.ReadAttributeNoCase(doc.DocumentElement, "PreHttp");
            BritezaBaseLoginInfo.m_strServiceIP = XmlHelper.ReadAttributeNoCase(doc.DocumentElement, "ServiceIP");
            BritezaBaseLoginInfo.m_strServiceFolder = XmlHelper.ReadAttributeNoCase(doc.DocumentElement, "ServiceFolder");
        }

        /// <summary>
        /// 服务器校验通过才替换当前登录信息；失败时抛出服务器的消息。
        /// </summary>
        public void Login(string _strUser, string _strPwd)
        {
            WebLoginMgr.Login(_strUser, _strPwd);
            // Reached only if WebLoginMgr.Login returned without throwing; an exception from the
            // action still leaves the dialog open even though the login itself succeeded.
            m_afterLogin?.Invoke();
        }
    }
}
