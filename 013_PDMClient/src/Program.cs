using System;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Pdm.Configuration;

namespace PDMClient
{
    static class Program
    {
        /// <summary>
        /// 登录，然后打开主窗口。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (new FormLogin(true, null).ShowDialog() != DialogResult.OK)
            {
                return;
            }
            FormMainRibbon frm = new FormMainRibbon();
            BritezaBaseAppInfo.m_mainRibbonMgr = frm.m_mainRibbonMgr;
            Application.Run(frm);
        }
    }
}
