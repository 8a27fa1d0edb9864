/*
 * Logs in as admin, creates a new folder, uploads a temporary .prt file into it through the upload
 * dialog, and then starts the async task watcher. It polls the stored document until its pdf_objid
 * is set, then downloads that file and checks its content.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonUI;
using Xunit;

namespace PdmTests
{
    /// <summary>A PDF attached to an uploaded document by the background task of the upload pipeline.</summary>
    [Collection("server")]
    public class ReportAndPdfTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the login runs before every test.
        /// </summary>
        public ReportAndPdfTests() => WebLoginMgr.Login("admin", "admin");

        /// <summary>
        /// Uploading an NX part (.prt, listed in ConvertPdfCfg.json) queues AsyncDoUpload_AttachPdfFile's TaskActionAttachPdf2Doc;
        /// when the task watcher runs it, the NX helper's PDF is uploaded and set as the document's pdf_objid.
        /// </summary>
        [Fact]
        public void UploadedPartGetsThePdfOfTheNxHelperAttached()
        {
            // The directory name varies by key while the part name stays fixed; got.pdf is later
            // downloaded into the same directory.
            string prt = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pdf_" + WorkflowTests.NewKey())).FullName, "E500_支架.prt");
            File.WriteAllText(prt, "NX " + prt);
            BritezaObject folder = new BritezaObject(0, "PdmFolder");
            folder.SetPropVal("name", "F_" + WorkflowTests.NewKey());
            // Store returns the persisted folder, whose identity the dialog node and the later
            // relation query rely on.
            folder = new WebPersistenceMgr(null).Store(folder);
            using (TestUi.AnswerMessageBoxes())
            using (FormUploadDocument frm = new FormUploadDocument(new BritezaGraphNode { entity = folder }, "PdmDocumentRev", new[] { prt }))
            {
                RibbonEditorTests.OnDialog<FormUploadDocument>(dlg =>
                {
                    WorkflowTests.Click(dlg, "上传");
                    // Closing the dialog when the click did not produce OK lets ShowDialog return,
                    // so the assertion fails instead of the test waiting.
                    if (dlg.DialogResult != DialogResult.OK) dlg.Close();
                });
                Assert.Equal(DialogResult.OK, frm.ShowDialog());
            }
            // Single throws unless exactly one folder-document relation exists after the upload.
            BritezaObject doc = new WebQueryMgr(null).QueryRelatedGraphNode(null, folder, "PdmFolderDocument").Single().entity;

            AsyncTaskWatcher.Instance.Start();
            long pdf = 0;
            // Reloads the document up to 300 times, 100 ms apart (about 30 s), because the
            // background task writes pdf_objid; the loop exits once it is nonzero.
            for (int i = 0; i < 300 && pdf == 0; i++, Thread.Sleep(100))
            {
                pdf = new WebPersistenceMgr(null).Load(new BritezaObject(doc.id, doc.type)).GetLongPropVal("pdf_objid");
            }
            // The watcher is stopped before the assertions, so it also stops when polling timed
            // out.
            AsyncTaskWatcher.Instance.Stop();
            Assert.NotEqual(0L, pdf);
            string got = new WebFileUpDownMgr().DownLoadFileBySysFileID(Path.Combine(Path.GetDirectoryName(prt), "got.pdf"), pdf);
            Assert.StartsWith("%PDF", File.ReadAllText(got));
            Assert.Contains("NX stand-in PDF of E500_", File.ReadAllText(got));
        }
    }
}
