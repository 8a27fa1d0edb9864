/*
 * Entry point of the PDM client. It registers the link protocol when needed, shows the login
 * dialog and then runs the ribbon main window; a jrjpdm: link given as the first argument is
 * parsed into a node path for the document tree to open.
 */
using System;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.Configuration;

namespace PDMClient
{
    static class Program
    {
        /// <summary>
        /// 登录，然后打开主窗口。参数是 jrjpdm:// 链接时，打开文档结构树并定位到链接的对象。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (PdmBaseParamInfo.NeedInitPdmRegInfo(Application.ExecutablePath))
            {
                try
                {
                    PdmBaseParamInfo.InitPdmRegInfo(Application.ExecutablePath);
                }
                catch (Exception ex)
                {
                    // 没有写注册表的权限时链接协议不可用，程序照常运行
                    Console.Error.WriteLine(ex.Message);
                }
            }
            if (new FormLogin(true, null).ShowDialog() != DialogResult.OK)
            {
                return;
            }
            FormMainRibbon frm = new FormMainRibbon();
            // Published globally before Run so that other code can reach the ribbon through
            // BritezaBaseAppInfo.
            BritezaBaseAppInfo.m_mainRibbonMgr = frm.m_mainRibbonMgr;
            if (args.Length > 0 && args[0].StartsWith("jrjpdm:", StringComparison.OrdinalIgnoreCase))
            {
                PdmBaseParamInfo.m_lstNodeLocationPath = BritezaIEProtocolHelper.ParseProtocolInfo_HyperLink(args[0], out emProtocolApp app);
                // The tree button is clicked only once the window is shown, after the path above
                // has been stored.
                frm.Shown += (s, e) => frm.m_mainRibbonMgr.ClickRibbonBtn("文档结构树");
            }
            Application.Run(frm);
        }
    }
}
