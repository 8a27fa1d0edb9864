using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.EngineIntegration;
using Newtonsoft.Json.Linq;
using Xunit;
using static PdmTests.WorkflowTests;

namespace PdmTests
{
    /// <summary>
    /// The NX helper exe (UG8 and UG10, UG10 through the file-type dispatch), the DRS sync tool from a task's documents,
    /// MCS code matching and write-back, the jrjpdm link of a document and the Web PDM link.
    /// </summary>
    [Collection("server")]
    public class IntegrationTests
    {
        static string NewFile(string _name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "nx" + NewKey());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, _name);
            File.WriteAllText(path, "NX");
            return path;
        }

        /// <summary>
        /// Extract_SameExt picks the UG10 UGHelper for .prt by the file-type config; it and the UG8 UGHelper run the helper exe,
        /// which answers one node per file in the input order with the title-block values of the extract rules.
        /// </summary>
        [Fact]
        public void UgExtractGivesOneNodePerFileInOrder()
        {
            WebLoginMgr.Login("admin", "admin");
            IList<string> files = new[] { NewFile("B200_壳体.prt"), NewFile("A100_轴.prt") };

            IList<BritezaGraphNode> nodes = DrawingIntegration.Extract_SameExt(files, "PlmPart");
            Assert.Equal(files, nodes.Select(n => n.entity.GetPropVal("*fullpath*")));
            Assert.Equal(new[] { "B200", "A100" }, nodes.Select(n => n.entity.GetPropVal("IdentityNo")));
            Assert.Equal("轴", nodes[1].entity.GetPropVal("Name"));

            IList<BritezaGraphNode> nodes8 = new Briteza.Integration.UG8_x64.UGHelper().Extract(files, new List<BritezaObject>());
            Assert.Equal(files, nodes8.Select(n => n.entity.GetPropVal("*fullpath*")));

            string missing = Path.Combine(Path.GetTempPath(), NewKey() + ".prt");
            ITMException ex = Assert.Throws<ITMException>(() => DrawingIntegration.Extract_SameExt(new[] { files[0], missing }, "PlmPart"));
            Assert.Contains(missing, ex.Message);
            Assert.Contains(missing, File.ReadAllText(Path.Combine(SinglePathMgr.GetInstance().GetBasePath_App(), "Log", "NX10.0_x64ExtractErr.log")));
        }

        /// <summary>
        /// A signature payload reaches the helper exe keyed by the drawing's path (an unknown path is refused by it),
        /// and the property write-back of a downloaded .prt does not break the download.
        /// </summary>
        [Fact]
        public void SignatureReachesTheHelperWithTheFileKeysAndPrtDownloadRewriteRuns()
        {
            WebLoginMgr.Login("admin", "admin");
            string file = NewFile("C300_盖.prt");
            BritezaObject sign = new BritezaObject(0, "SysESignature");
            sign.SetPropVal("signContent", "张三");
            new Briteza.Integration.UG10_x64.UGHelper().Signature(new Dictionary<string, IList<BritezaObject>> { [file] = new List<BritezaObject> { sign } });
            string missing = Path.Combine(Path.GetTempPath(), NewKey() + ".prt");
            ITMException ex = Assert.Throws<ITMException>(() => DrawingIntegration.Signature_SameExt(new Dictionary<string, IList<BritezaObject>> { [missing] = new List<BritezaObject> { sign } }));
            Assert.Contains(missing, ex.Message);

            BritezaObject doc = NewDocInFolder("D400_座.prt", "NX", out _);
            PdmDocumentHelper.RewriteDoc(doc, file, PdmDocumentHelper.emDownloadType.下载);
        }

        /// <summary>
        /// From a task's related-documents pane, "发放至发图系统" opens FormDocToDRS; 发放 writes the parameter files, runs the
        /// sync tool (stand-in, which checks the downloaded files and logs) and marks the revision as sent on the server.
        /// </summary>
        [Fact]
        public void TaskDocumentSentToDrsWritesParameterFilesAndIsMarkedSent()
        {
            WebLoginMgr.Login("admin", "admin");
            BritezaObject doc = NewDocInFolder("发图.txt", "发图内容", out _);
            string title = "发图-" + NewKey();
            Launch(doc, title);
            string cache = SinglePathMgr.GetInstance().GetCacheIntegrationPath_App();
            DateTime before = DateTime.Now.AddSeconds(-1);
            FromTodo(title, info =>
            {
                FormRelatedDocs pane = Assert.IsType<FormRelatedDocs>(info.m_formTab);
                ToolStripItem send = Find<BritezaUltraGridTree>(pane, "utRelatedDocs").ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "发放至发图系统(&S)");
                Modal<FormDocToDRS>(() => send.PerformClick(), dlg => Click(dlg, "发放(&R)"));
            });
            string folder = Directory.GetDirectories(cache, "IntegDrsParam*").Single(d => Directory.GetCreationTime(d) >= before);
            JObject param = JObject.Parse(File.ReadAllText(Path.Combine(folder, "1.json")));
            Assert.Contains(doc.GetPropVal("name"), param.ToString());
            Assert.Contains("错误 0 个", File.ReadAllText(Path.Combine(folder, "DrsSync.log")));
            Assert.Equal("1", new WebPersistenceMgr(null).Load(new BritezaObject(doc.id, doc.type)).GetPropVal("IsSendDRS"));
        }

        /// <summary>
        /// The parts' "MCS编码匹配" menu item (MatchMCSCode) opens FormPdmMatchMcs; 执行匹配 finds the MCS code stored for one part and none for the other,
        /// 反写匹配结果 saves the code to the matched part only.
        /// </summary>
        [Fact]
        public void McsMatchFindsTheStoredCodeAndUpdateSavesItToThePart()
        {
            WebLoginMgr.Login("admin", "admin");
            BritezaGraph graph = new BritezaGraph();
            foreach (string name in new[] { "有码零件", "无码零件" })
            {
                BritezaObject part = new BritezaObject(0, "PlmPart");
                part.SetPropVal("name", name + NewKey());
                graph.roots.Add(new BritezaGraphNode { entity = new WebPersistenceMgr(null).Store(part) });
            }
            BritezaObject coded = graph.roots[0].entity, uncoded = graph.roots[1].entity;
            string code = "MCS-" + NewKey();
            new WebExecuteSqlMgr(null).ExecuteSql("PDM", string.Format("insert into MCS_Code (OBJID, name, MDM_OBJID, CodeType_OBJID) values ({0}, '{1}', {0}, 1)", coded.id, code));

            bool updated = false;
            using (TestUi.AnswerMessageBoxes())
            {
                BritezaGraphNode selected = new BritezaGraphNode();
                graph.roots.ForEach(selected.AddChildNode);
                Modal<FormPdmMatchMcs>(() => updated = PdmReflectHelper.ContextMenuClick("MatchMcsCodeClick", new object[] { new BritezaGraph { roots = { selected } }, null })
                    == emBritezaContextMenuItemDoneType.Done, dlg =>
                {
                    Click(dlg, "执行匹配");
                    ListView list = Find<ListView>(dlg);
                    Assert.Equal(new[] { code, "" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
                    Click(dlg, "反写匹配结果");
                });
            }
            Assert.True(updated);
            Assert.Equal(code, new WebPersistenceMgr(null).Load(new BritezaObject(coded.id, "PlmPart")).GetPropVal("britezaCode"));
            Assert.Equal("", new WebPersistenceMgr(null).Load(new BritezaObject(uncoded.id, "PlmPart")).GetPropVal("britezaCode"));
        }

        /// <summary>
        /// DocContextHelper.HyperLink puts the document's jrjpdm link (document, its folder, then the tree's root: the child-to-parent path that
        /// FormFolderTree locates) on the clipboard; the start program's parse gives that path back, and refuses a link of another scheme.
        /// </summary>
        [Fact]
        public void DocumentHyperLinkParsesBackToItsLocation()
        {
            WebLoginMgr.Login("admin", "admin");
            BritezaObject doc = NewDocInFolder("链接.txt", "x", out BritezaObject folder);
            using (TestUi.AnswerMessageBoxes())
            using (Form frm = new Form())
            {
                new DocContextHelper(frm).HyperLink(doc);
            }
            string link = Clipboard.GetText();
            Assert.StartsWith("jrjpdm://PDM/", link);
            IList<BritezaGraphNode> path = BritezaIEProtocolHelper.ParseProtocolInfo_HyperLink(link, out emProtocolApp app);
            Assert.Equal(emProtocolApp.PDM, app);
            Assert.Equal(new[] { "PdmDocumentRev:" + doc.id, "PdmFolder:" + folder.id, "PdmFolder:0" }, path.Select(n => n.entity.type + ":" + n.entity.id));
            Assert.Throws<ITMException>(() => BritezaIEProtocolHelper.ParseProtocolInfo_HyperLink("http://PDM/PdmFolder:1", out app));
        }

        /// <summary>
        /// The Web PDM ribbon item (FormPdmWebJump, opened as the main window opens it) hands the server's Web PDM address to the desktop's browser (xdg-open runs
        /// $BROWSER, here a script noting its argument) and closes.
        /// </summary>
        [Fact]
        public void WebPdmLinkOpensTheServersAddressInTheBrowser()
        {
            WebLoginMgr.Login("admin", "admin");
            string strOut = Path.Combine(Path.GetTempPath(), "web" + NewKey());
            File.WriteAllText(strOut + ".sh", "#!/bin/sh\necho \"$1\" > '" + strOut + "'\n");
            Process.Start("chmod", "+x " + strOut + ".sh").WaitForExit();
            Environment.SetEnvironmentVariable("BROWSER", strOut + ".sh");
            TestUi.Messages.Clear();
            try
            {
                using (TestUi.AnswerMessageBoxes())
                using (FormMainRibbon frm = new FormMainRibbon())
                {
                    frm.Show();
                    Form web = (Form)frm.m_mainRibbonMgr.ClickRibbonItem(new RibbonItemInfo
                    { m_strDisplayName = "Web PDM", m_strAssemblyName = "Briteza.Pdm.CommonUI.dll", m_strClass = typeof(FormPdmWebJump).FullName });
                    Assert.Empty(TestUi.Messages);
                    Assert.True(web.IsDisposed);
                    frm.Hide();
                }
                for (int i = 0; i < 50 && !File.Exists(strOut); i++) TestUi.Pump(100);
                Assert.Equal(PdmAppUrlInfo.GetWebPdmUrl(), File.ReadAllText(strOut).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("BROWSER", null);
            }
        }
    }
}
