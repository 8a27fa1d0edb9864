/*
 * Tests the ribbon layout editor on RibbonSetting.xml: MainMgr reading the file, MainMgr saving it
 * with a backup, and MainForm's buttons opening FormUpdateDelete. Each test first overwrites the
 * file with Layout, so no test depends on what another left behind. OnDialog is armed before the
 * click that opens a modal dialog, because PerformClick only returns once that dialog has closed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Pdm.CommonUI;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// The ribbon layout editor (MainMgr, MainForm and its dialogs) on RibbonSetting.xml in the test's own folder.
    /// </summary>
    public class RibbonEditorTests
    {
        static readonly string m_strXml = SinglePathMgr.GetInstance().GetBasePath_App() + "/RibbonSetting.xml";
        static readonly string m_strBackup = SinglePathMgr.GetInstance().GetCachePath_App() + "/RibbonSetting.backup";
        /// <summary>
        /// The first tab has a blank inner name, the second is named Common, and the Tools tab
        /// holds an empty panel. Reading must drop all three, leaving one tab whose one panel has
        /// three items.
        /// </summary>
        const string Layout = @"<Ribbon>
  <Table InterName="" "" DisplayName=""Blank""><Panel InterName=""p"" DisplayName=""p""><Item InterName=""x"" DisplayName=""x"" /></Panel></Table>
  <Table InterName=""Common"" DisplayName=""Common""><Panel InterName=""通用"" DisplayName=""通用""><Item InterName=""y"" DisplayName=""y"" /></Panel></Table>
  <Table InterName=""Tools"" DisplayName=""工具"">
    <Panel InterName=""Empty"" DisplayName=""Empty"" />
    <Panel InterName=""Cfg"" DisplayName=""配置"">
      <Item InterName=""Ribbon配置"" DisplayName=""Ribbon配置"" AssemblyName=""Briteza.Pdm.CommonUI.dll"" Class=""Briteza.Pdm.CommonUI.MainForm"" IsEmbedTab=""True"" Param=""1,2"" InitShow=""1"" DomainName=""d"" />
      <Item InterName=""分隔符"" />
      <Item InterName=""Other"" DisplayName=""其他"" />
    </Panel>
  </Table>
</Ribbon>";

        [Fact]
        public void ReadSkipsBlankTabsCommonOnlyTabsAndEmptyPanels()
        {
            File.WriteAllText(m_strXml, Layout);
            MainMgr mgr = new MainMgr();
            Assert.True(mgr.ReadRibbonSettingXml(m_strXml));
            RibbonTabData tab = Assert.Single(mgr.m_lstRibbonTab);
            Assert.Equal("工具", tab.m_strDisplayName);
            RibbonPanelData panel = Assert.Single(tab.m_lstRibbonPanel);
            Assert.Equal(new[] { "Ribbon配置", "分隔符", "Other" }, panel.m_lstRibbonItem.Select(i => i.m_strInterName));
            Assert.True(panel.m_lstRibbonItem[0].m_bIsEmbedTab && panel.m_lstRibbonItem[0].m_bInitShow);
            // The same manager reads a missing file and must return false and leave no tabs from
            // the earlier read.
            Assert.False(mgr.ReadRibbonSettingXml(m_strXml + ".missing"));
            Assert.Empty(mgr.m_lstRibbonTab);
        }

        [Fact]
        public void SaveBacksUpTheFileAsItWasAndWritesTheEditedLayout()
        {
            File.WriteAllText(m_strXml, Layout);
            MainMgr mgr = new MainMgr();
            mgr.ReadRibbonSettingXml(m_strXml);
            // Removes "Other", the third item of the Cfg panel.
            mgr.m_lstRibbonTab[0].m_lstRibbonPanel[0].m_lstRibbonItem.RemoveAt(2);
            mgr.SaveRibbonSettingXml();
            // The backup must be the file as it was before saving, since it still holds the Blank
            // tab that reading skips.
            Assert.Contains("\"Other\"", File.ReadAllText(m_strBackup));
            Assert.Contains("Blank", File.ReadAllText(m_strBackup));
            Assert.DoesNotContain("\"Other\"", File.ReadAllText(m_strXml));
            MainMgr reread = new MainMgr();
            reread.ReadRibbonSettingXml(m_strXml);
            // Two items remain, Ribbon配置 and the separator 分隔符.
            Assert.Equal(2, reread.m_lstRibbonTab[0].m_lstRibbonPanel[0].m_lstRibbonItem.Count);
            // Attributes that the editor does not show must survive the save.
            Assert.Contains("DomainName=\"d\"", File.ReadAllText(m_strXml));
            Assert.Contains("Param=\"1,2\"", File.ReadAllText(m_strXml));
        }

        /// <summary>
        /// A click on a ribbon button opens FormUpdateDelete; editing renames the button, deleting removes it.
        /// </summary>
        [Fact]
        public void ButtonClickOpensUpdateDeleteWhichEditsAndDeletes()
        {
            File.WriteAllText(m_strXml, Layout);
            using (MainForm form = new MainForm())
            {
                form.Show();
                Ribbon ribbon = form.Controls.OfType<Ribbon>().First();
                // The items are looked up again on every call, so each assertion sees the ribbon
                // as it is now. Of the three items, 分隔符 is not a RibbonButton, so there are two
                // buttons and Button(1) is "Other", which is m_lstRibbonItem[2].
                RibbonButton Button(int i) => ribbon.Tabs[0].Panels[0].Items.OfType<RibbonButton>().ElementAt(i);
                Assert.Equal(2, ribbon.Tabs[0].Panels[0].Items.OfType<RibbonButton>().Count());

                // Armed before the click because the dialog is modal: the timer handler runs
                // inside the dialog's message loop while PerformClick is still waiting.
                OnDialog<FormUpdateDelete>(dlg => { dlg.m_editor.m_txts[0].Text = "改名"; dlg.m_btnUpdate.PerformClick(); });
                Button(1).PerformClick();
                Assert.Equal("改名", form.mgr.m_lstRibbonTab[0].m_lstRibbonPanel[0].m_lstRibbonItem[2].m_strDisplayName);
                Assert.Equal("改名", Button(1).Text);

                OnDialog<FormUpdateDelete>(dlg => dlg.m_btnDelete.PerformClick());
                Button(1).PerformClick();
                Assert.Single(ribbon.Tabs[0].Panels[0].Items.OfType<RibbonButton>());
                form.Hide();
            }
        }

        /// <summary>
        /// Runs _act on the next modal dialog of type T once it is shown.
        /// </summary>
        internal static void OnDialog<T>(Action<T> _act) where T : Form
        {
            // Polls every 50 ms and stops only after a visible form of type T turns up; forms of
            // that type that are not shown are ignored.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dlg != null)
                {
                    timer.Stop();
                    _act(dlg);
                }
            };
            timer.Start();
        }
    }
}
