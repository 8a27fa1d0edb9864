using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.DataHandler;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.ObjectRef;
using Newtonsoft.Json;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// J17-J22, J27: documents — upload, check-out/in, auto check-in, clipboard, download, recycle bin — through the running server stand-in.
    /// </summary>
    [Collection("server")]
    public class DocumentTests
    {
        readonly string m_strDir = Path.Combine(Path.GetTempPath(), "pdmdoc_" + Guid.NewGuid().ToString("N"));

        public DocumentTests()
        {
            WebLoginMgr.Login("admin", "admin");
            Directory.CreateDirectory(m_strDir);
        }

        string LocalFile(string _strName, string _strText)
        {
            string strPath = Path.Combine(m_strDir, _strName);
            File.WriteAllText(strPath, _strText);
            return strPath;
        }

        static BritezaGraphNode NewFolder()
        {
            BritezaObject obj = new BritezaObject(0, "PdmFolder");
            obj.SetPropVal("name", "F_" + Guid.NewGuid().ToString("N"));
            return new BritezaGraphNode { entity = new WebPersistenceMgr(null).Store(obj) };
        }

        static IList<BritezaGraphNode> Docs(BritezaGraphNode _folder) =>
            new WebQueryMgr(null).QueryRelatedGraphNode(null, _folder.entity, "PdmFolderDocument");

        /// <summary>Uploads the files into the folder through the upload dialog (as the document lists open it); null when it did not finish.</summary>
        static BritezaGraph Upload(BritezaGraphNode _folder, params string[] _arrPath)
        {
            using (TestUi.AnswerMessageBoxes())
            using (FormUploadDocument frm = new FormUploadDocument(_folder, "PdmDocumentRev", _arrPath))
            {
                RibbonEditorTests.OnDialog<FormUploadDocument>(dlg =>
                {
                    Controls(dlg).OfType<Button>().First(b => b.Text == "上传").PerformClick();
                    if (dlg.DialogResult != DialogResult.OK)
                    {
                        dlg.Close();
                    }
                });
                return frm.ShowDialog() == DialogResult.OK ? frm.ResultGraph : null;
            }
        }

        static IEnumerable<Control> Controls(Control _c) => _c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));

        static BritezaObject DocNamed(BritezaGraphNode _folder, string _strPath) =>
            Docs(_folder).Select(o => o.entity).Single(o => o.GetPropVal("name") == Path.GetFileName(_strPath));

        static string Md5(BritezaObject _doc) => new PdmDocumentRevRef(_doc).MD5.ToLowerInvariant();

        /// <summary>
        /// J17: local files uploaded into a folder become documents with their md5; a changed re-upload is a new iteration
        /// of the same document, an unchanged one is ignored (nothing to upload).
        /// </summary>
        [Fact]
        public void UploadCreatesDocumentsReuploadMakesNewIterationOrIsIgnored()
        {
            BritezaGraphNode folder = NewFolder();
            string a = LocalFile("a_" + Guid.NewGuid().ToString("N") + ".txt", "one");
            string b = LocalFile("b_" + Guid.NewGuid().ToString("N") + ".txt", "two");
            Assert.NotNull(Upload(folder, a, b));
            Assert.Equal(new[] { Path.GetFileName(a), Path.GetFileName(b) }, Docs(folder).Select(o => o.entity.GetPropVal("name")).OrderBy(o => o));
            BritezaObject docA = DocNamed(folder, a);
            Assert.Equal(CommonFunction.GetMD5HashFromFile(a).ToLowerInvariant(), Md5(docA));

            File.WriteAllText(a, "one, changed");
            Assert.NotNull(Upload(folder, a));
            BritezaObject docA2 = DocNamed(folder, a);
            Assert.Equal(docA.id, docA2.id);
            Assert.Equal("2", docA2.GetPropVal("itrno"));
            Assert.Equal(CommonFunction.GetMD5HashFromFile(a).ToLowerInvariant(), Md5(docA2));

            TestUi.Messages.Clear();
            Assert.Null(Upload(folder, a));
            Assert.NotEmpty(TestUi.Messages);
            Assert.Equal("2", DocNamed(folder, a).GetPropVal("itrno"));
        }

        /// <summary>
        /// J17 same-name rules: a file named like a document elsewhere is borrowed when its content is the same
        /// (reference link to that document), and ignored with a notice when it differs.
        /// </summary>
        [Fact]
        public void SameNameElsewhereIsBorrowedWhenEqualAndIgnoredWhenDifferent()
        {
            BritezaGraphNode f1 = NewFolder(), f2 = NewFolder(), f3 = NewFolder();
            string strName = "s_" + Guid.NewGuid().ToString("N") + ".txt";
            string a = LocalFile(strName, "same");
            Assert.NotNull(Upload(f1, a));
            BritezaObject doc = DocNamed(f1, a);

            Assert.NotNull(Upload(f2, a));
            BritezaGraphNode borrowed = Assert.Single(Docs(f2));
            Assert.Equal(doc.id, borrowed.entity.id);
            Assert.Equal("1", borrowed.relation.GetPropVal("reference"));

            File.WriteAllText(a, "different");
            TestUi.Messages.Clear();
            Assert.Null(Upload(f3, a));
            Assert.NotEmpty(TestUi.Messages);
            Assert.Empty(Docs(f3));
        }

        /// <summary>A new user in the administrators' role (all rights), so that only the document rules stop them.</summary>
        static string NewAdminUser()
        {
            string strName = "u_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            BritezaObject person = new BritezaObject(0, "SysPerson");
            person.SetPropVal("name", strName);
            person.SetPropVal("staffno", strName);
            person.SetPropVal("password", "pw");
            person = new WebPersistenceMgr(null).Store(person);
            BritezaGraphNode role = new BritezaGraphNode { entity = new BritezaObject(BritezaBaseLoginInfo.m_objCurUseRole), strategy = BritezaStrategyCodes.EntityIgnore | BritezaStrategyCodes.RelationIgnore };
            role.AddChildNode(new BritezaGraphNode { entity = person, strategy = BritezaStrategyCodes.EntityIgnore | BritezaStrategyCodes.RelationCreate, relation = new BritezaLink { lType = "SysRolePerson" } });
            new WebPersistenceMgr(null).BatchDo(null, new BritezaGraph { roots = { role } }, true);
            return strName;
        }

        static BritezaObject Reload(BritezaObject _doc) => new WebPersistenceMgr(null).Load(new BritezaObject(_doc.id, _doc.type));

        /// <summary>
        /// J18/J19: check-out through the dialog (with a reason, downloading to a folder) marks the document checked out by the user;
        /// check-in of the changed local file is a new iteration with its md5; another user's check-in is refused; cancel restores.
        /// </summary>
        [Fact]
        public void CheckOutWithReasonCheckInNewIterationOthersRefusedCancelRestores()
        {
            BritezaGraphNode folder = NewFolder();
            string a = LocalFile("c_" + Guid.NewGuid().ToString("N") + ".txt", "v1");
            Upload(folder, a);
            BritezaObject doc = DocNamed(folder, a);
            string strOutDir = Path.Combine(m_strDir, "out");
            DocContextHelper helper = new DocContextHelper(null);
            CheckOut(helper, doc, strOutDir, "修改尺寸");
            string strLocal = Path.Combine(strOutDir, Path.GetFileName(a));
            Assert.Equal(CommonFunction.GetMD5HashFromFile(a), CommonFunction.GetMD5HashFromFile(strLocal));
            Assert.Equal("1", Reload(doc).GetPropVal("lifestate"));
            BritezaGraphNode locker = Assert.Single(new WebQueryMgr(null).QueryRelatedGraphNode(null, doc, "PdmDocumentRevLocker"));
            Assert.Equal("admin", locker.entity.GetPropVal("name"));
            Assert.Equal("修改尺寸", locker.relation.GetPropVal("reason"));

            File.WriteAllText(strLocal, "v2");
            string strUser = NewAdminUser();
            try
            {
                WebLoginMgr.Login(strUser, "pw");
                Assert.Contains("只有检出人", Assert.Throws<ITMException>(() => CheckIn(helper, doc, "别人入库")).Message);
            }
            finally
            {
                WebLoginMgr.Login("admin", "admin");
            }
            Assert.Equal("1", Reload(doc).GetPropVal("lifestate"));

            CheckIn(helper, doc, "改为 v2");
            BritezaObject doc2 = Reload(doc);
            Assert.Equal("0", doc2.GetPropVal("lifestate"));
            Assert.Equal("2", doc2.GetPropVal("itrno"));
            Assert.Equal(CommonFunction.GetMD5HashFromFile(strLocal).ToLowerInvariant(), Md5(doc2));

            CheckOut(helper, doc2, null, "");
            Assert.Equal("1", Reload(doc).GetPropVal("lifestate"));
            using (TestUi.AnswerMessageBoxes())
            {
                helper.CancelCheckOut(doc2);
            }
            Assert.Equal("0", Reload(doc).GetPropVal("lifestate"));
            Assert.Equal("2", Reload(doc).GetPropVal("itrno"));
            Assert.Empty(new WebQueryMgr(null).QueryRelatedGraphNode(null, doc, "PdmDocumentRevLocker"));
        }

        static void CheckIn(DocContextHelper _helper, BritezaObject _doc, string _strDescription)
        {
            using (TestUi.AnswerMessageBoxes())
            {
                RibbonEditorTests.OnDialog<FormCheckIn>(dlg =>
                {
                    Controls(dlg).OfType<TextBox>().First().Text = _strDescription;
                    Controls(dlg).OfType<Button>().First(b => b.Text == "入库").PerformClick();
                });
                _helper.CheckIn(_doc);
            }
        }

        /// <summary>Checks the document out through the check-out dialog: downloaded into _strDir, or not downloaded when it is null.</summary>
        static void CheckOut(DocContextHelper _helper, BritezaObject _doc, string _strDir, string _strReason)
        {
            using (TestUi.AnswerMessageBoxes())
            {
                RibbonEditorTests.OnDialog<FormCheckOut>(dlg =>
                {
                    List<TextBox> tbs = Controls(dlg).OfType<TextBox>().ToList();
                    tbs[0].Text = _strDir ?? "";
                    tbs[1].Text = _strReason;
                    Controls(dlg).OfType<RadioButton>().First(r => r.Text == (_strDir == null ? "只出库不下载" : "出库并下载")).Checked = true;
                    Controls(dlg).OfType<Button>().First(b => b.Text == "出库").PerformClick();
                });
                _helper.CheckOut(_doc);
            }
        }

        /// <summary>Sets (or with null removes) a system parameter on the server and drops the client's cached parameters.</summary>
        static void SetParam(string _strApp, string _strKey, string _strValue)
        {
            WebCommonMgr mgr = new WebCommonMgr(null);
            string strText = mgr.ConfigGet(SysSystemParameterHelper.m_strCfgPath);
            Dictionary<string, Dictionary<string, string>> dic = string.IsNullOrWhiteSpace(strText) ? new Dictionary<string, Dictionary<string, string>>()
                : JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(strText);
            if (!dic.ContainsKey(_strApp)) dic[_strApp] = new Dictionary<string, string>();
            if (_strValue == null) dic[_strApp].Remove(_strKey); else dic[_strApp][_strKey] = _strValue;
            mgr.ConfigSave(SysSystemParameterHelper.m_strCfgPath, JsonConvert.SerializeObject(dic));
            typeof(SysSystemParameterHelper).GetField("m_dicParam", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// J20: closing the main window runs the auto check-in (AutoCheckinDocType 1 = documents): the user confirms the list;
        /// a changed checked-out file is checked in as a new iteration, an unchanged one has its check-out cancelled.
        /// </summary>
        [Fact]
        public void ClosingMainWindowAutoChecksInChangedAndCancelsUnchanged()
        {
            BritezaGraphNode folder = NewFolder();
            string a = LocalFile("ac_" + Guid.NewGuid().ToString("N") + ".txt", "a1");
            string b = LocalFile("au_" + Guid.NewGuid().ToString("N") + ".txt", "b1");
            Upload(folder, a, b);
            BritezaObject docA = DocNamed(folder, a), docB = DocNamed(folder, b);
            string strOutDir = Path.Combine(m_strDir, "out");
            DocContextHelper helper = new DocContextHelper(null);
            CheckOut(helper, docA, strOutDir, "");
            CheckOut(helper, docB, strOutDir, "");
            File.WriteAllText(Path.Combine(strOutDir, Path.GetFileName(a)), "a2");

            List<string> lstListed = new List<string>();
            SetParam("PDM", "AutoCheckinDocType", "1");
            try
            {
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "自动入库");
                    if (dlg == null) return;
                    timer.Stop();
                    // 只处理本测试出库的文档
                    foreach (ListViewItem item in Controls(dlg).OfType<ListView>().First().Items)
                    {
                        lstListed.Add(item.Text);
                        item.Checked = item.Text == docA.GetPropVal("name") || item.Text == docB.GetPropVal("name");
                    }
                    Controls(dlg).OfType<Button>().First(o => o.Text == "入库").PerformClick();
                };
                using (TestUi.AnswerMessageBoxes())
                using (FormMainRibbon frm = new FormMainRibbon())
                {
                    frm.Show();
                    timer.Start();
                    frm.Close();
                    timer.Dispose();
                }
            }
            finally
            {
                SetParam("PDM", "AutoCheckinDocType", null);
            }
            Assert.Contains(docA.GetPropVal("name"), lstListed);
            BritezaObject a2 = Reload(docA), b2 = Reload(docB);
            Assert.Equal(new[] { "0", "2" }, new[] { a2.GetPropVal("lifestate"), a2.GetPropVal("itrno") });
            Assert.Equal(CommonFunction.GetMD5HashFromFile(Path.Combine(strOutDir, Path.GetFileName(a))).ToLowerInvariant(), Md5(a2));
            Assert.Equal(new[] { "0", "1" }, new[] { b2.GetPropVal("lifestate"), b2.GetPropVal("itrno") });
        }
    }
}
