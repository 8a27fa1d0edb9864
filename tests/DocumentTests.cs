/*
 * Runs the client's document features end to end against a server session logged in as admin. Each
 * test makes fresh folders and local temp files with unique names. It drives the real dialogs by
 * queuing a handler with RibbonEditorTests.OnDialog before the call that opens them, then checks
 * server state by reloading or querying. The constructor logs in and creates a per-instance temp
 * directory, and Dispose deletes it recursively together with any check-out or download
 * subfolders. Tests that switch user, change configuration or set system parameters restore them
 * in finally blocks, so later tests start from the same state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.DataHandler;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.ObjectRef;
using Infragistics.Win.UltraWinTree;
using Newtonsoft.Json;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// Documents — upload, check-out/in, auto check-in, clipboard, download, recycle bin — through the running server stand-in.
    /// </summary>
    [Collection("server")]
    public class DocumentTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own directory and
        /// never sees another test's files.
        /// </summary>
        readonly string m_strDir = Path.Combine(Path.GetTempPath(), "pdmdoc_" + Guid.NewGuid().ToString("N"));

        public DocumentTests()
        {
            // Every test starts as admin, and the tests that log in as someone else log back in
            // here too.
            WebLoginMgr.Login("admin", "admin");
            Directory.CreateDirectory(m_strDir);
        }

        public void Dispose() => Directory.Delete(m_strDir, true);

        /// <summary>
        /// The GUID in the file name makes the future document name unique on the server. DocNode's
        /// Single then matches only this test's document, even though documents from earlier runs
        /// remain.
        /// </summary>
        string LocalFile(string _strPrefix, string _strText)
        {
            string strPath = Path.Combine(m_strDir, _strPrefix + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(strPath, _strText);
            return strPath;
        }

        /// <summary>
        /// Depth-first and parent before children, so text boxes and buttons nested in panels are
        /// found, and in a fixed order that CheckOut relies on (tbs[0], tbs[1]).
        /// </summary>
        static IEnumerable<Control> Controls(Control _c) => _c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));

        /// <summary>
        /// Matches the button text exactly. First throws when no such button exists, which fails
        /// the test instead of silently doing nothing.
        /// </summary>
        static void Click(Form _dlg, string _strButton) => Controls(_dlg).OfType<Button>().First(b => b.Text == _strButton).PerformClick();

        /// <summary>
        /// The object returned by Store, not the local one, becomes the node's entity, so later
        /// queries and id comparisons use the server's copy.
        /// </summary>
        static BritezaGraphNode NewFolder()
        {
            BritezaObject obj = new BritezaObject(0, "PdmFolder");
            obj.SetPropVal("name", "F_" + Guid.NewGuid().ToString("N"));
            return new BritezaGraphNode { entity = new WebPersistenceMgr(null).Store(obj) };
        }

        /// <summary>
        /// Each node carries both the document and its PdmFolderDocument relation; tests read the
        /// relation's reference property to tell a borrowed document from an owned one.
        /// </summary>
        static IList<BritezaGraphNode> Docs(BritezaGraphNode _folder) => new WebQueryMgr(null).QueryRelatedGraphNode(null, _folder.entity, "PdmFolderDocument");

        /// <summary>
        /// Single throws both when no document and when more than one document in the folder has
        /// the file's name.
        /// </summary>
        static BritezaGraphNode DocNode(BritezaGraphNode _folder, string _strPath) => Docs(_folder).Single(o => o.entity.GetPropVal("name") == Path.GetFileName(_strPath));

        /// <summary>
        /// A fresh load by id and type, so assertions see what the server holds now rather than the
        /// stale object the test kept.
        /// </summary>
        static BritezaObject Reload(BritezaObject _doc) => new WebPersistenceMgr(null).Load(new BritezaObject(_doc.id, _doc.type));

        /// <summary>
        /// Both md5 helpers lower-case their result, so a difference only in hex letter case cannot
        /// fail a comparison.
        /// </summary>
        static string Md5(BritezaObject _doc) => new PdmDocumentRevRef(_doc).MD5.ToLowerInvariant();

        static string Md5(string _strFile) => CommonFunction.GetMD5HashFromFile(_strFile).ToLowerInvariant();

        /// <summary>Uploads into the folder through the upload dialog (as the document lists open it); null when it did not finish.</summary>
        static BritezaGraph Upload(BritezaGraphNode _folder, params string[] _arrPath)
        {
            // Any message box raised during the upload is answered inside this scope, and its text
            // lands in TestUi.Messages for the tests to inspect.
            using (TestUi.AnswerMessageBoxes())
            using (FormUploadDocument frm = new FormUploadDocument(_folder, "PdmDocumentRev", _arrPath))
            {
                // Queued before ShowDialog, which blocks until this handler has clicked upload
                // and, if needed, closed the dialog.
                RibbonEditorTests.OnDialog<FormUploadDocument>(dlg =>
                {
                    Click(dlg, "上传");
                    // When the upload did not finish (for example nothing to upload, or a refused
                    // name), the dialog is still open; closing it lets ShowDialog return, and
                    // Upload then yields null.
                    if (dlg.DialogResult != DialogResult.OK) dlg.Close();
                });
                return frm.ShowDialog() == DialogResult.OK ? frm.ResultGraph : null;
            }
        }

        /// <summary>
        /// Local files uploaded into a folder become documents with their md5; a changed re-upload is a new iteration of the
        /// same document; an unchanged one is ignored. Same name elsewhere: borrowed when the content is equal, refused when not.
        /// </summary>
        [Fact]
        public void UploadCreatesReuploadIteratesSameNameBorrowsOrIsIgnored()
        {
            // Three folders: the first receives the uploads, f2 receives a same-content borrow,
            // and f3 receives the conflicting upload.
            BritezaGraphNode folder = NewFolder(), f2 = NewFolder(), f3 = NewFolder();
            string a = LocalFile("a_", "one"), b = LocalFile("b_", "two");
            Assert.NotNull(Upload(folder, a, b));
            // Query order is not relied on, so the names are sorted; the prefixes make file a
            // ("a_…") sort before file b ("b_…"), matching the expected array.
            Assert.Equal(new[] { a, b }.Select(Path.GetFileName), Docs(folder).Select(o => o.entity.GetPropVal("name")).OrderBy(o => o));
            BritezaObject docA = DocNode(folder, a).entity;
            Assert.Equal(Md5(a), Md5(docA));

            // New content gives a new md5, which is what makes the next upload an iteration rather
            // than a no-op.
            File.WriteAllText(a, "one, changed");
            Assert.NotNull(Upload(folder, a));
            BritezaObject docA2 = DocNode(folder, a).entity;
            // Same document id, itrno "2", and the md5 of the changed content: one document with a
            // second iteration, not a new document.
            Assert.Equal(new[] { docA.id.ToString(), "2", Md5(a) }, new[] { docA2.id.ToString(), docA2.GetPropVal("itrno"), Md5(docA2) });

            // Cleared so that the Contains below sees only the messages of this upload.
            TestUi.Messages.Clear();
            // File unchanged since the last upload: the dialog does not finish, Upload returns
            // null, and the iteration stays at 2.
            Assert.Null(Upload(folder, a));
            Assert.Contains(TestUi.Messages, m => m.Contains("没有需要上传的文件") && m.Contains("无更改"));
            Assert.Equal("2", DocNode(folder, a).entity.GetPropVal("itrno"));

            // At this point a's content equals the stored current iteration ("one, changed"), so
            // the same name in another folder is borrowed.
            Assert.NotNull(Upload(f2, a));
            BritezaGraphNode borrowed = Assert.Single(Docs(f2));
            // The borrowed node is docA itself (same id), and its folder relation is marked
            // reference = "1".
            Assert.Equal(new[] { docA.id.ToString(), "1" }, new[] { borrowed.entity.id.ToString(), borrowed.relation.GetPropVal("reference") });

            // Now the local content differs from the stored document of the same name, so
            // uploading into f3 is refused and f3 stays empty.
            File.WriteAllText(a, "different");
            TestUi.Messages.Clear();
            Assert.Null(Upload(f3, a));
            Assert.Contains(TestUi.Messages, m => m.Contains("重名但内容不同"));
            Assert.Empty(Docs(f3));
        }

        /// <summary>Checks out through the check-out dialog: downloaded into _strDir, or not downloaded when it is null.</summary>
        static void CheckOut(DocContextHelper _helper, BritezaObject _doc, string _strDir, string _strReason)
        {
            using (TestUi.AnswerMessageBoxes())
            {
                RibbonEditorTests.OnDialog<FormCheckOut>(dlg =>
                {
                    // Relies on Controls' order: the first text box is the target directory, the
                    // second the reason.
                    List<TextBox> tbs = Controls(dlg).OfType<TextBox>().ToList();
                    // A null directory becomes empty text, and the radio button below switches to
                    // check-out without download.
                    tbs[0].Text = _strDir ?? "";
                    tbs[1].Text = _strReason;
                    Controls(dlg).OfType<RadioButton>().First(r => r.Text == (_strDir == null ? "只出库不下载" : "出库并下载")).Checked = true;
                    Click(dlg, "出库");
                    // Closes the dialog if check-out did not confirm, so the call on _helper
                    // returns instead of hanging on an open modal dialog.
                    if (dlg.DialogResult != DialogResult.OK) dlg.Close();
                });
                // Called after the handler is queued because this call is what opens the dialog.
                _helper.CheckOut(_doc);
            }
        }

        static void CheckIn(DocContextHelper _helper, BritezaObject _doc, string _strDescription)
        {
            using (TestUi.AnswerMessageBoxes())
            {
                RibbonEditorTests.OnDialog<FormCheckIn>(dlg =>
                {
                    // The first text box in the dialog is the check-in description.
                    Controls(dlg).OfType<TextBox>().First().Text = _strDescription;
                    Click(dlg, "入库");
                });
                // A refused check-in surfaces as an exception from this call, which the check-in
                // test asserts on.
                _helper.CheckIn(_doc);
            }
        }

        /// <summary>Clicks the check box of _node, as the tree's mouse click reports it.</summary>
        static void ClickCheckBox(UltraTree _tree, UltraTreeNode _node)
        {
            // Scans a 2-pixel grid over the tree: i runs to Height*Width/4, x = (i mod
            // (Width/2))*2, y = (i div (Width/2))*2. With Width 200 there are 100 columns, so i =
            // 150 gives (100, 2). The first point on _node whose UI element is a check box is
            // taken, and First throws when none is visible.
            Point pt = Enumerable.Range(0, _tree.Height * _tree.Width / 4).Select(i => new Point(i % (_tree.Width / 2) * 2, i / (_tree.Width / 2) * 2)).First(p => _tree.GetNodeFromPoint(p) == _node
                && (_tree.UIElement.ElementFromPoint(p) is Infragistics.Win.CheckEditorCheckBoxUIElement || _tree.UIElement.ElementFromPoint(p) is Infragistics.Win.CheckIndicatorUIElement));
            // Raised through the protected OnMouseClick, so the tree's own click handling decides
            // what the click does, as for a real click.
            WorkflowTests.Raise(_tree, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0));
        }

        /// <summary>A new user in the administrators' role (all rights), so that only the document rules stop them.</summary>
        static string NewAdminUser()
        {
            // Eight hex characters of a GUID keep the user name short and unique; it doubles as
            // the staff number used to log in.
            string strName = "u_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            BritezaObject person = new BritezaObject(0, "SysPerson");
            person.AppendProp(new Dictionary<string, string> { ["name"] = strName, ["staffno"] = strName, ["password"] = "pw" });
            // The role node only anchors the link: going by the strategy codes, the role and the
            // already stored person are left as they are, and only the SysRolePerson relation is
            // created.
            BritezaGraphNode role = new BritezaGraphNode { entity = BritezaBaseLoginInfo.m_objCurUseRole, strategy = BritezaStrategyCodes.EntityIgnore | BritezaStrategyCodes.RelationIgnore };
            role.AddChildNode(new BritezaGraphNode
            {
                entity = new WebPersistenceMgr(null).Store(person),
                strategy = BritezaStrategyCodes.EntityIgnore | BritezaStrategyCodes.RelationCreate,
                relation = new BritezaLink { lType = "SysRolePerson" },
            });
            new WebPersistenceMgr(null).BatchDo(null, new BritezaGraph { roots = { role } }, true);
            return strName;
        }

        /// <summary>
        /// Check-out through the dialog (with a reason, downloading to a folder) marks the document checked out by the user;
        /// another user's check-in is refused; check-in of the changed local file is a new iteration with its md5; cancel restores.
        /// </summary>
        [Fact]
        public void CheckOutWithReasonCheckInNewIterationOthersRefusedCancelRestores()
        {
            BritezaGraphNode folder = NewFolder();
            // The out directory lies under m_strDir, so Dispose removes the downloaded copies too.
            string a = LocalFile("c_", "v1"), strOutDir = Path.Combine(m_strDir, "out");
            Upload(folder, a);
            BritezaObject doc = DocNode(folder, a).entity;
            DocContextHelper helper = new DocContextHelper(null);
            CheckOut(helper, doc, strOutDir, "修改尺寸");
            string strLocal = Path.Combine(strOutDir, Path.GetFileName(a));
            // The downloaded copy has the uploaded file's md5, proving the download actually
            // happened.
            Assert.Equal(Md5(a), Md5(strLocal));
            // lifestate "1" marks the document as checked out; "0" is checked in, as the
            // assertions below show.
            Assert.Equal("1", Reload(doc).GetPropVal("lifestate"));
            // Exactly one locker relation, naming admin and carrying the reason typed in the
            // dialog.
            BritezaGraphNode locker = Assert.Single(new WebQueryMgr(null).QueryRelatedGraphNode(null, doc, "PdmDocumentRevLocker"));
            Assert.Equal(new[] { "admin", "修改尺寸" }, new[] { locker.entity.GetPropVal("name"), locker.relation.GetPropVal("reason") });
            // the 3D check-out dialog does not return a root that validation refuses (already checked out)
            using (TestUi.AnswerMessageBoxes())
            using (FormCheckOut3D frm = new FormCheckOut3D(new List<BritezaGraphNode> { new BritezaGraphNode { entity = doc } }, false))
            {
                frm.Show();
                CoreTests.Click(frm, "btnEnter");
                Assert.Empty(frm.LstDocCheckOut);
            }

            // The local copy is changed before check-in so that a successful check-in must produce
            // iteration 2.
            File.WriteAllText(strLocal, "v2");
            string strUser = NewAdminUser();
            try
            {
                // The new user has every right, so only the document rule that the checker must
                // check in can refuse them.
                WebLoginMgr.Login(strUser, "pw");
                Assert.Contains("只有检出人", Assert.Throws<ITMException>(() => CheckIn(helper, doc, "别人入库")).Message);
            }
            finally
            {
                // Restored in finally so that a failed assertion cannot leave the remaining steps
                // and tests running as the other user.
                WebLoginMgr.Login("admin", "admin");
            }
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            {
                // Closing the dialog without confirming acts as a cancel: no success message, and
                // the document stays checked out.
                RibbonEditorTests.OnDialog<FormCheckIn>(dlg => dlg.Close());
                helper.CheckIn(doc);
            }
            Assert.DoesNotContain(TestUi.Messages, m => m.Contains("入库成功"));
            Assert.Equal("1", Reload(doc).GetPropVal("lifestate"));

            CheckIn(helper, doc, "改为 v2");
            BritezaObject doc2 = Reload(doc);
            // Checked in (lifestate "0"), iteration 2, and the md5 of the changed local file.
            Assert.Equal(new[] { "0", "2", Md5(strLocal) }, new[] { doc2.GetPropVal("lifestate"), doc2.GetPropVal("itrno"), Md5(doc2) });

            // A null directory checks out without download; the empty reason is accepted.
            CheckOut(helper, doc2, null, "");
            Assert.Equal("1", Reload(doc).GetPropVal("lifestate"));
            using (TestUi.AnswerMessageBoxes())
            {
                helper.CancelCheckOut(doc2);
            }
            // Cancelling restores lifestate "0" but keeps iteration 2, and the locker relation
            // below is removed.
            Assert.Equal(new[] { "0", "2" }, new[] { Reload(doc).GetPropVal("lifestate"), Reload(doc).GetPropVal("itrno") });
            Assert.Empty(new WebQueryMgr(null).QueryRelatedGraphNode(null, doc, "PdmDocumentRevLocker"));

            // 3D check-out: ticking a drawing does not tick its model that is not allowed (not bound to the folder itself)
            BritezaObject asm = Data.Link(folder.entity, "PdmFolder3DDocument", CoreTests.Obj("Pdm3DDocumentRev", "name", "asm" + Path.GetFileName(a)));
            BritezaObject drw = Data.Link(folder.entity, "PdmFolder3DDocument", Data.Link(Data.Link(asm, "Pdm3DDocumentRevHierarchy", CoreTests.Obj("Pdm3DDocumentRev", "name", "m" + Path.GetFileName(a), "FileType_3D", "Sw_1")),
                "Pdm3DDocumentRevModelDrawing", CoreTests.Obj("Pdm3DDocumentRev", "name", "d" + Path.GetFileName(a), "FileType_3D", "Sw_2")));
            using (TestUi.AnswerMessageBoxes())
            using (FormCheckOut3DDocumentRev frm = new FormCheckOut3DDocumentRev(folder, new List<BritezaGraphNode> { new BritezaGraphNode { entity = asm } }, l => l))
            {
                frm.Show();
                UltraTree tree = Data.Field<UltraTree>(frm, "ultraTree");
                tree.ExpandAll();
                // Tree rows are matched by the graph node stored in their binding cell, since the
                // display text is not used here.
                UltraTreeNode node = CoreTests.AllNodes(tree.Nodes.Cast<UltraTreeNode>()).Single(n => (n.Cells["绑定对象"].Value as BritezaGraphNode).entity.id == drw.id);
                ClickCheckBox(tree, node);
                // A second click on the same box brings it back to where it started, so the tick
                // handling runs both ways. The result must then hold only the assembly and the
                // drawing, not the model.
                ClickCheckBox(tree, node);
                CoreTests.Click(frm, "btnEnter");
                Assert.Equal(new[] { asm.id, drw.id }, frm.LstDocCheckOut.Select(o => o.entity.id));
            }
        }

        /// <summary>
        /// With extraction on, the upload step applies the non-forced property rules only to files that support extraction.
        /// </summary>
        [Fact]
        public void ExtractUploadChecksNonForcedRulesOnlyOnExtractableFiles()
        {
            const string CfgPath = "PDM/Import/ImportValidate.xml";
            WebCommonMgr cfg = new WebCommonMgr(null);
            // The current configuration is kept so that finally can write it back whatever
            // happens.
            string strOld = cfg.ConfigGet(CfgPath), g = Guid.NewGuid().ToString("N");
            try
            {
                // A single non-forced rule (ForceValidate False) on description; neither document
                // below sets a description, so both break it.
                cfg.ConfigSave(CfgPath, "<ImportValidate><Class type=\"Pdm3DDocumentRev\">"
                    + "<Rule validateType=\"0\" propName=\"description\" displayName=\"描述\" ForceValidate=\"False\" /></Class></ImportValidate>");
                // Drops the cached validation configuration so the rule just saved is read;
                // finally does the same after restoring the old text.
                SingleImportValidateCfg.GetInstance().ForceInitWhenNextUse();
                BritezaGraphNode root = new BritezaGraphNode { entity = new BritezaObject(0, "PdmFolder") };
                // One .prt and one .txt name, each with the GUID, so the assertions can find
                // exactly these names in the error message.
                foreach (string strName in new[] { "a" + g + ".prt", "b" + g + ".txt" })
                {
                    BritezaObject doc = new BritezaObject(0, "Pdm3DDocumentRev");
                    doc.SetPropVal("name", strName);
                    root.AddChildNode(new BritezaGraphNode { entity = doc });
                }
                // The upload dialog's merged control result with NeedExtract set, as the dialog
                // would pass it to the step.
                object result = FormUploadDocument.MergeControlResult(new object[] { new { NeedExtract = true } });
                DoUpload_Next_ValidateProp step = new DoUpload_Next_ValidateProp(null, "PdmFolder", "Pdm3DDocumentRev", result, new Dictionary<string, object>(), "", "");
                // The step throws ITMException listing the failing documents. Only the .prt name
                // may appear, because the non-forced rule applies only to files that support
                // extraction.
                string strMsg = Assert.Throws<ITMException>(() => step.DoExecute(new BritezaGraph { roots = { root } })).Message;
                Assert.Contains("a" + g, strMsg);
                Assert.DoesNotContain("b" + g, strMsg);
            }
            finally
            {
                cfg.ConfigSave(CfgPath, strOld);
                SingleImportValidateCfg.GetInstance().ForceInitWhenNextUse();
            }
        }

        /// <summary>Selecting a document in the file graph of a task's folder pane raises AfterFileSelect, on which the host previews it.</summary>
        [Fact]
        public void FileGraphSelectionReachesTheHost()
        {
            BritezaObject doc = new BritezaObject(0, "PdmDocumentRev");
            doc.SetPropVal("name", "g_" + Guid.NewGuid().ToString("N"));
            // Stored first so the graph node carries a server id, as a real task document would.
            doc = new WebPersistenceMgr(null).Store(doc);
            using (FormFileGraph frm = new FormFileGraph(true))
            {
                int nSelected = 0;
                frm.AfterFileSelect += (s, e) => nSelected++;
                frm.Show();
                frm.LoadFileGraph(new BritezaGraph { roots = { new BritezaGraphNode { entity = doc } } }, null);
                // Selecting the node in the grid tree is what raises AfterFileSelect; exactly one
                // event is expected.
                Controls(frm).OfType<BritezaUltraGridTree>().Single().Nodes[0].Selected = true;
                Assert.Equal(1, nSelected);
                frm.Hide();
            }
        }

        /// <summary>Sets (null: removes) a system parameter on the server and drops the client's cached parameters.</summary>
        static void SetParam(string _strApp, string _strKey, string _strValue)
        {
            WebCommonMgr mgr = new WebCommonMgr(null);
            // The parameters are a JSON map from application to a map of key to value; an empty or
            // blank text starts an empty map.
            string strText = mgr.ConfigGet(SysSystemParameterHelper.m_strCfgPath);
            // The outer map is rebuilt with a case-insensitive comparer, so "PDM" and "pdm" name
            // the same application; the inner maps keep the default comparer.
            var dic = new Dictionary<string, Dictionary<string, string>>(string.IsNullOrWhiteSpace(strText) ? new Dictionary<string, Dictionary<string, string>>()
                : JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(strText), StringComparer.OrdinalIgnoreCase);
            if (!dic.ContainsKey(_strApp)) dic[_strApp] = new Dictionary<string, string>();
            // A null value removes the key, which is how callers put a parameter back to unset.
            if (_strValue == null) dic[_strApp].Remove(_strKey); else dic[_strApp][_strKey] = _strValue;
            mgr.ConfigSave(SysSystemParameterHelper.m_strCfgPath, JsonConvert.SerializeObject(dic));
            // Clears the helper's private static cache through reflection, so the next read
            // fetches the parameters just saved.
            typeof(SysSystemParameterHelper).GetField("m_dicParam", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Closing the main window runs the auto check-in (AutoCheckinDocType 1 = documents); the user confirms the list;
        /// a changed checked-out file is checked in as a new iteration, an unchanged one has its check-out cancelled.
        /// </summary>
        [Fact]
        public void ClosingMainWindowAutoChecksInChangedAndCancelsUnchanged()
        {
            BritezaGraphNode folder = NewFolder();
            string a = LocalFile("ac_", "a1"), b = LocalFile("au_", "b1"), strOutDir = Path.Combine(m_strDir, "out");
            Upload(folder, a, b);
            BritezaObject docA = DocNode(folder, a).entity, docB = DocNode(folder, b).entity;
            DocContextHelper helper = new DocContextHelper(null);
            // Both documents are checked out into the same directory, but only a's copy is changed
            // below.
            CheckOut(helper, docA, strOutDir, "");
            CheckOut(helper, docB, strOutDir, "");
            File.WriteAllText(Path.Combine(strOutDir, Path.GetFileName(a)), "a2");

            List<string> lstListed = new List<string>();
            // A WinForms timer ticks on the UI thread, so it still runs while the modal auto
            // check-in dialog is open during Close; it polls every 50 ms.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "自动入库");
                if (dlg == null) return;
                // Stopped at once so that the dialog is handled only once.
                timer.Stop();
                // 只处理本测试出库的文档
                foreach (ListViewItem item in Controls(dlg).OfType<ListView>().First().Items)
                {
                    // Every listed name is recorded so the test can assert that the changed
                    // document was offered.
                    lstListed.Add(item.Text);
                    item.Checked = item.Text == docA.GetPropVal("name") || item.Text == docB.GetPropVal("name");
                }
                Click(dlg, "入库");
            };
            // AutoCheckinDocType "1" selects documents for auto check-in; finally removes the
            // parameter again.
            SetParam("PDM", "AutoCheckinDocType", "1");
            try
            {
                using (TestUi.AnswerMessageBoxes())
                using (FormMainRibbon frm = new FormMainRibbon())
                {
                    frm.Show();
                    timer.Start();
                    // Closing the main window is what runs the auto check-in, and the timer
                    // answers its dialog.
                    frm.Close();
                }
            }
            finally
            {
                timer.Dispose();
                SetParam("PDM", "AutoCheckinDocType", null);
            }
            Assert.Contains(docA.GetPropVal("name"), lstListed);
            BritezaObject a2 = Reload(docA), b2 = Reload(docB);
            // a becomes checked in as iteration 2 with the changed file's md5, while b, unchanged,
            // is back to lifestate "0" at iteration 1 because its check-out was cancelled.
            Assert.Equal(new[] { "0", "2", Md5(Path.Combine(strOutDir, Path.GetFileName(a))) }, new[] { a2.GetPropVal("lifestate"), a2.GetPropVal("itrno"), Md5(a2) });
            Assert.Equal(new[] { "0", "1" }, new[] { b2.GetPropVal("lifestate"), b2.GetPropVal("itrno") });
        }

        /// <summary>A context-menu action as the document tree calls it: [folder → selected documents, form]</summary>
        static void Menu(string _strClass, BritezaGraphNode _folder, params BritezaGraphNode[] _arrSelected)
        {
            // The folder is the root and the selected documents are its children, the shape the
            // document tree passes to its menu actions.
            BritezaGraphNode root = new BritezaGraphNode(_folder);
            _arrSelected.ToList().ForEach(root.AddChildNode);
            // Dispatched by class name through reflection, with the graph and a null form as
            // arguments.
            PdmReflectHelper.ContextMenuClick(_strClass, new object[] { new BritezaGraph { roots = { root } }, null });
        }

        /// <summary>
        /// A cut document moves to the folder it is pasted in and the clipboard empties; a borrowed one stays and gets a
        /// reference link in the target; pasting where the document already is, or with nothing held, is refused.
        /// </summary>
        [Fact]
        public void CutMovesBorrowReferencesAndPasteRefusesDuplicatesAndEmptyClipboard()
        {
            BritezaGraphNode f1 = NewFolder(), f2 = NewFolder();
            string a = LocalFile("x_", "x"), b = LocalFile("y_", "y");
            Upload(f1, a, b);
            BritezaGraphNode nodeA = DocNode(f1, a), nodeB = DocNode(f1, b);

            Menu("CutDocumentClick", f1, nodeA);
            // Cutting sets the clipboard handle type to cut; nothing moves until the paste.
            Assert.Equal(emPdmClipboardHandleTypeEx.剪切, PdmClipboardEx.Instance.GetHandleType());
            Menu("PasteDocumentClick", f2);
            // After the paste f1 keeps only B and f2 holds A, the same document id, so it was
            // moved, not copied.
            Assert.Equal(new[] { nodeB.entity.id }, Docs(f1).Select(o => o.entity.id));
            Assert.Equal(new[] { nodeA.entity.id }, Docs(f2).Select(o => o.entity.id));
            // A cut is used up by one paste, so the clipboard is empty and the next paste with
            // nothing held throws.
            Assert.Null(PdmClipboardEx.Instance.GetClipInfo());
            Assert.Throws<ITMException>(() => Menu("PasteDocumentClick", f1));

            Menu("RefDocumentClick", f1, nodeB);
            Menu("PasteDocumentClick", f2);
            // Pasting a borrowed document adds it to f2 with reference = "1", while it stays in
            // f1.
            Assert.Equal("1", Docs(f2).Single(o => o.entity.id == nodeB.entity.id).relation.GetPropVal("reference"));
            Assert.Contains(Docs(f1), o => o.entity.id == nodeB.entity.id);
            // Unlike a cut, the borrow stays on the clipboard after pasting, and pasting it again
            // into f2 is refused because f2 already has it.
            Assert.Equal(emPdmClipboardHandleTypeEx.借用, PdmClipboardEx.Instance.GetHandleType());
            Assert.Contains("已有文档", Assert.Throws<ITMException>(() => Menu("PasteDocumentClick", f2)).Message);
            // f1 holds B, f2 holds A and B: three folder entries in all, so the refused paste
            // added nothing.
            Assert.Equal(3, Docs(f2).Count + Docs(f1).Count);
            // The clipboard is a shared instance, so it is emptied to keep the held borrow out of
            // other tests.
            PdmClipboardEx.Instance.CleanClip();
        }

        /// <summary>
        /// Runs the SQL query tool on the document's recycle records and clicks a button column (BtnFor*, as the seeded grid
        /// configuration of PdmRecycleBin names them) on the restorable record; the row goes on success (stays when _bRefused).
        /// </summary>
        static void RecycleButton(BritezaObject _doc, string _strColumn, bool _bRefused = false)
        {
            using (FormSqlQueryTool frm = new FormSqlQueryTool())
            {
                frm.Show();
                // Selects only the records of this document.
                Data.Field<TextBox>(frm, "tbSql").Text = "select * from Pdm_RecycleBin where Cur_Objid='" + _doc.id + "'";
                Data.Field<Button>(frm, "btnQuery").PerformClick();
                DataGridView grid = Data.Field<BritezaGrid>(frm, "m_dataGrid").Grid;
                // The row count before the click is the baseline for the assertion below.
                int nRows = grid.Rows.Count;
                // Each row's Tag holds the record's graph node, and exactly one record must be
                // restorable.
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((BritezaGraphNode)r.Tag).entity.GetBoolPropVal("CanRestore"));
                // Invokes the protected OnCellContentClick so the grid raises CellContentClick for
                // the button cell, as a real click would.
                typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns[_strColumn].Index, row.Index) });
                // One row fewer on success; on a refusal the count stays the same.
                Assert.Equal(nRows - (_bRefused ? 0 : 1), grid.Rows.Count);
                frm.Hide();
            }
        }

        /// <summary>
        /// The same query as the tool, run through the SQL manager against "PDM", to check the
        /// records without any UI.
        /// </summary>
        static IList<BritezaObject> RecycleRecords(BritezaObject _doc) =>
            new WebExecuteSqlMgr().ExecuteSql("PDM", "select * from Pdm_RecycleBin where Cur_Objid='" + _doc.id + "'");

        /// <summary>
        /// Deleting a document records it in the recycle bin (the server's default Sys/EnableRecycleObject and RecycleExtend.xml);
        /// in the SQL query tool the recycle records get the 还原/彻底删除 buttons: restore brings the document back into its folder
        /// with its file; purge removes the records.
        /// </summary>
        [Fact]
        public void DeleteMovesToRecycleBinRestoreBringsBackPurgeRemoves()
        {
            BritezaGraphNode folder = NewFolder();
            string a = LocalFile("r_", "recycled");
            Upload(folder, a);
            BritezaGraphNode node = Docs(folder).Single();
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            {
                Menu("DeleteDocumentClick", folder, node);
                Assert.Empty(Docs(folder));
                // The restorable record remembers the folder as its parent (Par_Objid), which is
                // where the restore puts the document back.
                Assert.Equal(folder.entity.id, RecycleRecords(node.entity).Single(o => o.GetBoolPropVal("CanRestore")).GetLongPropVal("Par_Objid"));
                RecycleButton(node.entity, "BtnForRestore");
                // Restoring raises exactly one message.
                Assert.Single(TestUi.Messages);
            }
            BritezaGraphNode restored = Assert.Single(Docs(folder));
            // The restored document keeps its id and its file's md5, and the next assertion shows
            // its records are gone.
            Assert.Equal(new[] { node.entity.id.ToString(), Md5(a) }, new[] { restored.entity.id.ToString(), Md5(restored.entity) });
            Assert.Empty(RecycleRecords(node.entity));

            using (TestUi.AnswerMessageBoxes())
            {
                Menu("DeleteDocumentClick", folder, restored);
                // another user whose role lacks the document's remove right may not purge admin's records
                WebLoginMgr.Login(ViewTests.NewUser(Data.Store(CoreTests.Obj("SysRole", "name", Data.Name("r")))).GetPropVal("staffno"), "pw");
                try
                {
                    RecycleButton(node.entity, "BtnForDelete", true);
                }
                finally
                {
                    WebLoginMgr.Login("admin", "admin");
                }
                Assert.NotEmpty(RecycleRecords(node.entity));
                // Back as admin, the purge succeeds: the records are gone and the folder stays
                // empty.
                RecycleButton(node.entity, "BtnForDelete");
            }
            Assert.Empty(RecycleRecords(node.entity));
            Assert.Empty(Docs(folder));

            // A document with a linked document: its record of that link keeps the link's own type.
            Upload(folder, a);
            // Records and documents were purged above, so this upload gives the folder a single
            // document again.
            node = Docs(folder).Single();
            BritezaObject sub = new WebPersistenceMgr(null).Store(CoreTests.Obj("PdmDocumentRev", "name", "sub_" + CoreTests.Uid()));
            BritezaGraph link = new BritezaGraph();
            // Links the new document to sub through PdmDocumentRevHierarchy and saves the link in
            // one batch.
            link.roots.Add(CoreTests.Node(node.entity, 136, null, CoreTests.Node(sub, 24, "PdmDocumentRevHierarchy")));
            new WebPersistenceMgr(null).BatchDo(null, link, true);
            using (TestUi.AnswerMessageBoxes())
            {
                Menu("DeleteDocumentClick", folder, node);
            }
            // Among the deleted document's records, the one whose parent is sub keeps the link
            // type PdmDocumentRevHierarchy.
            Assert.Equal("PdmDocumentRevHierarchy", RecycleRecords(node.entity).Single(o => o.GetLongPropVal("Par_Objid") == sub.id).GetPropVal("Link_Type"));
        }

        /// <summary>
        /// The document menu's download (通用下载器) saves the current file into the chosen folder with its md5;
        /// the closing question (open the folder?) is answered No.
        /// </summary>
        [Fact]
        public void DownloadSavesTheCurrentFileIntoTheChosenFolder()
        {
            BritezaGraphNode folder = NewFolder();
            // The download directory lies under m_strDir, so Dispose cleans it up.
            string a = LocalFile("d_", "download me"), strDir = Path.Combine(m_strDir, "download");
            Upload(folder, a);
            // 消息框答最后一个按钮（“否”/“确定”）：不打开下载目录
            Timer timer = new Timer { Interval = 50 };
            // Any open message box is answered with its last button; the timer keeps running until
            // finally disposes it.
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()
                .ForEach(box => Controls(box).OfType<Button>().Last().PerformClick());
            timer.Start();
            // Queued before the menu action opens the downloader; the dialog is closed after the
            // download so the action can return.
            RibbonEditorTests.OnDialog<FormCommonDownloader>(dlg =>
            {
                Controls(dlg).OfType<TextBox>().First().Text = strDir;
                Click(dlg, "下载");
                dlg.Close();
            });
            try
            {
                Menu("DownloadDocumentClick", folder, Docs(folder).Single());
            }
            finally
            {
                timer.Dispose();
            }
            // The saved file has the uploaded file's name and md5.
            Assert.Equal(Md5(a), Md5(Path.Combine(strDir, Path.GetFileName(a))));
        }

        /// <summary>
        /// 添加关联文档 on a flow's start page (FormStartTaskWithObject) opens the document picker (FormPdmDocumentSelect), whose
        /// tree lists the folder root, its folders and their documents; a document double-clicked into the list and confirmed is added
        /// to the page.
        /// </summary>
        [Fact]
        public void DocumentPickerListsFoldersAndAddsThePickedDocumentToTheStartPage()
        {
            BritezaGraphNode folder = NewFolder();
            string a = LocalFile("s_", "start"), b = LocalFile("p_", "picked");
            Upload(folder, a, b);
            BritezaObject docA = DocNode(folder, a).entity, docB = DocNode(folder, b).entity;
            using (TestUi.AnswerMessageBoxes())
            using (FormStartTaskWithObject frm = new FormStartTaskWithObject { m_listjobj = new List<BritezaObject> { docA } })
            {
                frm.Show();
                RibbonEditorTests.OnDialog<FormPdmDocumentSelect>(dlg =>
                {
                    try
                    {
                        BritezaUltraTree tree = Controls(dlg).OfType<BritezaUltraTree>().Single();
                        // The tree's root node "通用文档" is the start of the walk.
                        UltraTreeNode node = tree.Nodes.Cast<UltraTreeNode>().Single(n => n.Text == "通用文档");
                        // Walks down two levels: first the folder by its name, then the document,
                        // whose node text is the file name prefixed with "[文档]".
                        foreach (string strName in new[] { folder.entity.GetPropVal("name"), "[文档]" + Path.GetFileName(b) })
                        {
                            // Each level is expanded before its child nodes are searched.
                            node.Expanded = true;
                            node = node.Nodes.Cast<UltraTreeNode>().Single(n => n.Text == strName);
                        }
                        // Brought into view so a point inside the tree can hit the node.
                        node.BringIntoView();
                        // Scans down the column at x = 30 for the first y that lands on the node;
                        // First throws if none does.
                        Point pt = Enumerable.Range(0, tree.Height).Select(y => new Point(30, y)).First(p => tree.GetNodeFromPoint(p) == node);
                        typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 2, pt.X, pt.Y, 0) });
                        Click(dlg, "确定");
                    }
                    finally
                    {
                        // Runs even if a step above throws, so a dialog left open cannot keep
                        // ShowDialog blocking.
                        if (dlg.DialogResult != DialogResult.OK) dlg.Close();
                    }
                });
                // This menu item is what opens the picker handled above.
                Data.Field<ToolStripMenuItem>(frm, "添加文档ToolStripMenuItem").PerformClick();
                // The picked document is appended: docA then docB, in that order.
                Assert.Equal(new[] { docA.id, docB.id }, frm.m_listjobj.Select(o => o.id));
                frm.Hide();
            }
        }

        /// <summary>
        /// A screenshot annotation (添加批注 of a task's document pane: DocContextHelper.AddPostil, a region dragged on the capture
        /// tool) is saved as an image in the cache, uploaded and listed on the document's current iteration.
        /// </summary>
        [Fact]
        public void ScreenshotAnnotationIsStoredAndListedOnTheDocument()
        {
            BritezaGraphNode folder = NewFolder();
            string a = LocalFile("n_", "annotated");
            Upload(folder, a);
            BritezaObject doc = DocNode(folder, a).entity;
            // The capture tool's handler simulates a drag: down at (10, 10), then move and up at
            // (60, 60), marking a 50 by 50 region.
            RibbonEditorTests.OnDialog<Briteza.Base.FormsEx.CaptureImageTool>(dlg =>
            {
                foreach (string strMethod in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
                {
                    int n = strMethod == "OnMouseDown" ? 10 : 60;
                    typeof(Briteza.Base.FormsEx.CaptureImageTool).GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(dlg, new object[] { new MouseEventArgs(MouseButtons.Left, 1, n, n, 0) });
                }
            });
            // Opens the capture tool queued above and uploads the captured image as an annotation
            // of the document.
            new DocContextHelper(null).AddPostil(doc);
            // Exactly one annotation is listed on the document's current iteration.
            Assert.Single(new ScreenShotHelper().GetPostilObjects(new PdmDocumentRevRef(doc, null, null).currentItr));
        }
    }
}
