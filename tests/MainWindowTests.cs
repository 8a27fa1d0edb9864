/*
 * Writes a RibbonSetting.xml with one tab and one panel holding an embedded item, a hidden item
 * and a window item, and reloads the ribbon manager from it. FormMainRibbon is then shown, and the
 * test checks three things. The hidden item must have no button. Clicking the embedded item by
 * display name and then by inner name must leave a single tab page that holds a MainForm. The
 * window item must open a visible top-level form without adding a tab page.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Configuration;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.Configuration;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// The main window builds its ribbon from RibbonSetting.xml and opens an item's class by reflection.
    /// </summary>
    [Collection("server")]
    public class MainWindowTests
    {
        [Fact]
        public void RibbonItemsOpenTheirClassesEmbeddedOrAsWindows()
        {
            // The file must be written before ReloadData below, which builds the ribbon from it;
            // the window item also names its assembly without the .dll ending.
            File.WriteAllText(SinglePathMgr.GetInstance().GetBasePath_App() + "/RibbonSetting.xml", @"<Ribbon><Table InterName=""Sys"" DisplayName=""系统"">
  <Panel InterName=""Cfg"" DisplayName=""配置"">
    <Item InterName=""Embed"" DisplayName=""内嵌"" AssemblyName=""Briteza.Pdm.CommonUI.dll"" Class=""Briteza.Pdm.CommonUI.MainForm"" IsEmbedTab=""True"" />
    <Item InterName=""Hidden"" DisplayName=""隐藏"" _Hide=""True"" />
    <Item InterName=""Window"" DisplayName=""窗口"" AssemblyName=""Briteza.Pdm.CommonUI"" Class=""Briteza.Pdm.CommonUI.MainForm"" />
  </Panel></Table></Ribbon>");
            WebLoginMgr.Login("admin", "admin");
            SingleRibbonMgr.GetInstance().ReloadData();
            using (FormMainRibbon frm = new FormMainRibbon())
            {
                // Set so the ClickRibbonBtn calls below go through this window's manager.
                BritezaBaseAppInfo.m_mainRibbonMgr = frm.m_mainRibbonMgr;
                frm.Show();
                Assert.Equal(new[] { "内嵌", "窗口" }, frm.m_ribbon.Tabs[0].Panels[0].Items.Select(i => i.Text));

                (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("内嵌");
                (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("Embed");
                // Two clicks on the same item, first by display name and then by inner name, must
                // still give exactly one page.
                TabPage page = Assert.Single(frm.m_tabControl.TabPages.Cast<TabPage>());
                Assert.IsType<MainForm>(page.Controls[0]);

                Form window = (Form)frm.m_mainRibbonMgr.ClickRibbonBtn("窗口");
                Assert.True(window.Visible && window.TopLevel);
                Assert.Single(frm.m_tabControl.TabPages.Cast<TabPage>());
                window.Dispose();
                frm.Hide();
            }
        }
    }
}
