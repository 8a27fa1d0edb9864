/*
 * Integration tests that store, link, query and remove PDM objects through the client managers,
 * run a hand-built SQL check, and drive real WinForms forms to check their grids, trees and Excel
 * import. Each test logs in, then builds objects with Obj and Node, persists them with
 * WebPersistenceMgr.Store or BatchDo, and reads them back with WebQueryMgr, WebExecuteSqlMgr or
 * the form's own controls. Names carry a fresh Uid suffix, so a test can pick out its own rows
 * among data left by other tests and earlier runs. Forms are found by control name with Find,
 * filled with Fill and driven with Click, while TestUi handles message boxes and pumping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonUI;
using Infragistics.Win.UltraWinTree;
using NPOI.XSSF.UserModel;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// Persistence and queries through the client managers against the server stand-in, the SQL the first commit
    /// sends, and the grid controls filled from shipped layouts by first-commit forms.
    /// </summary>
    [Collection("server")]
    public class CoreTests
    {
        /// <summary>
        /// xUnit builds a new instance for each Fact, so this login runs before every test.
        /// </summary>
        public CoreTests()
        {
            WebLoginMgr.Login("admin", "admin");
        }

        /// <summary>
        /// The first 8 hex digits of a new Guid, so names from one run are very unlikely to match
        /// stored data from another.
        /// </summary>
        internal static string Uid() => Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>Stored objects of _strClass whose _strProp equals _strVal</summary>
        internal static IList<BritezaObject> Query(string _strClass, string _strProp, string _strVal) =>
            new WebQueryMgr(null).QueryObject<BritezaObject>(_strClass, new List<BritezaFilterItem> { new BritezaFilterItem { propName = _strProp, op = emCONDITIONOP.EQ, propValue = _strVal } });

        /// <summary>
        /// Searches every descendant of _root. Single throws when no control or more than one
        /// control has that name, so a renamed or duplicated control fails at lookup.
        /// </summary>
        internal static T Find<T>(Control _root, string _strName) where T : Control => (T)_root.Controls.Find(_strName, true).Single();

        /// <summary>
        /// _kv alternates property name and value, e.g. Obj("PdmFolder", "name", "X",
        /// "description", "d") sets two properties. The id stays unset, so Store or BatchDo treats
        /// the object as new.
        /// </summary>
        internal static BritezaObject Obj(string _strType, params string[] _kv)
        {
            BritezaObject obj = new BritezaObject { type = _strType };
            for (int i = 0; i < _kv.Length; i += 2) obj.SetPropVal(_kv[i], _kv[i + 1]);
            return obj;
        }

        /// <summary>
        /// A root node gets no relation. Children are added in argument order, and the tests later
        /// index GetAllNodes on that order.
        /// </summary>
        internal static BritezaGraphNode Node(BritezaObject _obj, int _nStrategy, string _strRel = null, params BritezaGraphNode[] _children)
        {
            BritezaGraphNode node = new BritezaGraphNode { entity = _obj, strategy = _nStrategy, relation = _strRel == null ? null : new BritezaLink { lType = _strRel } };
            foreach (BritezaGraphNode child in _children) node.AddChildNode(child);
            return node;
        }

        /// <summary>Writes the rows (first row = header) as the first sheet of an .xlsx file, every cell as text</summary>
        internal static string WriteXlsx(params string[][] _rows)
        {
            // A new temp path for each call, so two syncs in one test never share a file.
            string strPath = Path.Combine(Path.GetTempPath(), "pdmtest_" + Uid() + ".xlsx");
            XSSFWorkbook wb = new XSSFWorkbook();
            NPOI.SS.UserModel.ISheet sheet = wb.CreateSheet("Sheet1");
            for (int r = 0; r < _rows.Length; r++)
            {
                NPOI.SS.UserModel.IRow row = sheet.CreateRow(r);
                // Every cell goes through the string overload, so a level such as "1.1" is stored
                // as text, not as the number 1.1.
                for (int c = 0; c < _rows[r].Length; c++) row.CreateCell(c).SetCellValue(_rows[r][c]);
            }
            // The stream is closed after Write, so the form can open the file.
            using (FileStream fs = File.Create(strPath)) wb.Write(fs);
            return strPath;
        }

        /// <summary>Answers the next open-file dialog (Mono's CommonDialog form) with _strPath</summary>
        internal static void AnswerFileDialog(string _strPath)
        {
            // A WinForms timer ticks only while messages are pumped on this thread. Call this
            // before the action that opens the dialog; the modal dialog's own message loop then
            // drives the ticks.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The dialog is matched by the suffix of its type's full name. Interval doubles as
                // a state flag: the first tick that sees the dialog only raises it to 1000, and
                // the next tick answers.
                Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName.EndsWith("CommonDialog+DialogForm"));
                // The dialog is answered a second after it shows: Mono's file view makes thumbnails of the folder's images on a thread
                // that calls into the dialog, and closing the dialog while it does so deadlocks.
                if (dlg != null && timer.Interval == 50) timer.Interval = 1000;
                else if (dlg != null)
                {
                    // Stopped first, so no further tick runs while the click closes the dialog.
                    timer.Stop();
                    // The exact ComboBox type with DropDown style is the editable file-name box; a
                    // subclass or a drop-down list is skipped. First throws if the dialog has no
                    // such box.
                    dlg.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = _strPath;
                    ((Button)dlg.AcceptButton).PerformClick();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Depth-first pre-order: each control, then all of its descendants.
        /// </summary>
        internal static IEnumerable<Control> All(Control _c) => _c.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        internal static void Click(Control _root, string _strButton) => Find<Button>(_root, _strButton).PerformClick();

        /// <summary>Types into text boxes and picks combo items (or types, if the combo lacks the item): name, value, name, value ...</summary>
        internal static void Fill(Control _root, params string[] _kv)
        {
            // _kv holds pairs: a control name, then the value for it.
            for (int i = 0; i < _kv.Length; i += 2)
            {
                Control c = Find<Control>(_root, _kv[i]);
                // Choosing an existing item raises the combo's selection events, as a user's pick
                // does; any other control, or a value the combo lacks, is set through Text.
                if (c is ComboBox cb && cb.Items.Contains(_kv[i + 1])) cb.SelectedItem = _kv[i + 1];
                else c.Text = _kv[i + 1];
            }
        }

        /// <summary>The tree node whose Tag is the stored object _lId (or a graph node of it)</summary>
        internal static UltraTreeNode NodeOf(Control _root, string _strTree, long _lId) => AllNodes(Find<UltraTree>(_root, _strTree).Nodes.Cast<UltraTreeNode>())
            .SingleOrDefault(n => ((n.Tag as BritezaObject) ?? (n.Tag as BritezaGraphNode)?.entity)?.id == _lId);

        /// <summary>
        /// Pre-order over the whole tree, so NodeOf can match a Tag at any depth.
        /// </summary>
        internal static IEnumerable<UltraTreeNode> AllNodes(IEnumerable<UltraTreeNode> _nodes) => _nodes.SelectMany(n => new[] { n }.Concat(AllNodes(n.Nodes.Cast<UltraTreeNode>())));

        /// <summary>
        /// Objects related to _folder through PdmParentFolder, sorted by name so asserts do not
        /// depend on the order the server returns.
        /// </summary>
        static IList<string> ChildNames(BritezaObject _folder) =>
            new WebQueryMgr(null).QueryRelatedGraphNode(null, _folder, "PdmParentFolder").Select(n => n.entity.GetPropVal("name")).OrderBy(s => s).ToList();

        [Fact]
        public void StoreUpdateLoadRemoveKeepsPropertiesTheCallerDidNotSend()
        {
            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            BritezaObject stored = mgr.Store(Obj("PdmFolder", "name", "F_" + Uid(), "description", "d1"));
            // A nonzero id shows the object was saved and that Store returned the saved copy.
            Assert.NotEqual(0, stored.id);

            // as FormEmpSignatureCfg saves: a new object with id, type and only the changed property
            BritezaObject upd = new BritezaObject(stored.id, "PdmFolder");
            // The key differs in case from "description" and "NAME" below, so the asserts also
            // show that property names match regardless of case.
            upd.SetPropVal("Description", "d2");
            mgr.Update(upd);
            BritezaObject loaded = mgr.Load(new BritezaObject(stored.id, "PdmFolder"));
            // The update sent only the description, yet the name is still there.
            Assert.Equal(stored.GetPropVal("name"), loaded.GetPropVal("NAME"));
            Assert.Equal("d2", loaded.GetPropVal("description"));

            mgr.Remove(loaded);
            // Load gives null for a removed object rather than throwing.
            Assert.Null(mgr.Load(new BritezaObject(stored.id, "PdmFolder")));
        }

        [Fact]
        public void FolderTreeSavedWithStrategyCodesReadsBackByRoleGraphAndReverseQuery()
        {
            string g = Uid();
            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            BritezaGraph graph = new BritezaGraph();
            // Builds R with children A and B, and A1 under A.
            graph.roots.Add(Node(Obj("PdmFolder", "name", "R" + g), 129, null,
                Node(Obj("PdmFolder", "name", "A" + g), 17, "PdmFolderHierarchy", Node(Obj("PdmFolder", "name", "A1" + g), 17, "PdmFolderHierarchy")),
                Node(Obj("PdmFolder", "name", "B" + g), 17, "PdmFolderHierarchy")));
            BritezaGraph saved = mgr.BatchDo(null, graph, true);
            // Indexes rely on GetAllNodes being pre-order: R, A, A1, B.
            BritezaObject root = saved.roots[0].entity, a = saved.GetAllNodes()[1].entity, a1 = saved.GetAllNodes()[2].entity, b = saved.GetAllNodes()[3].entity;
            Assert.All(new[] { root, a, a1, b }, o => Assert.NotEqual(0, o.id));

            // Only direct children come back: A1 is absent because it sits under A.
            Assert.Equal(new[] { "A" + g, "B" + g }, ChildNames(root));
            BritezaGraph down = new WebQueryMgr(null).QueryObjectGraph(null, root, new List<string> { "PdmFolderHierarchy" });
            Assert.Equal(new[] { "R" + g, "A" + g, "A1" + g, "B" + g }, down.GetAllNodes().Select(n => n.entity.GetPropVal("name")));
            // the location of a folder as FormFolderList finds it: from the top folder down (reversed, it is the path the tree locates)
            IList<BritezaGraphNode> path = FolderLocationHelper.GetFolderLocation(new WebQueryMgr(null).ReverseQueryObjectGraph(null, a1, new List<string> { "PdmFolderHierarchy" }));
            // The path runs from the top folder R down to A1, so its first id is R's.
            Assert.Equal(new[] { root.id, a.id, a1.id }, path.Select(n => n.entity.id));

            // anchor 136, update 130, delete with its relation 68
            BritezaObject rename = new BritezaObject(a.id, "PdmFolder");
            rename.SetPropVal("name", "A2" + g);
            BritezaGraph edit = new BritezaGraph();
            // rename carries only the id and the new name; B goes with its relation to R.
            edit.roots.Add(Node(root, 136, null, Node(rename, 130, "PdmFolderHierarchy"), Node(b, 68, "PdmFolderHierarchy")));
            mgr.BatchDo(null, edit, true);
            // B is gone and A shows its new name, still under R.
            Assert.Equal(new[] { "A2" + g }, ChildNames(root));
            Assert.Null(mgr.Load(new BritezaObject(b.id, "PdmFolder")));
            // A1 is still under A, so updating A's name kept A's own links.
            Assert.Equal(new[] { "A1" + g }, ChildNames(a));
        }

        /// <summary>FormFolderFormExcel syncs a folder from Excel through TryBatchDo: a second sync adds the new row, updates the changed one, keeps the rest</summary>
        [Fact]
        public void ExcelFolderSyncAddsNewUpdatesChangedAndKeepsUnchangedFolders()
        {
            string g = Uid();
            BritezaObject parent = new WebPersistenceMgr(null).Store(Obj("PdmFolder", "name", "P" + g));
            // Counts the messages before the sync, then requires exactly one new message, "导入成功!",
            // so any error or warning box fails the test.
            void Sync(string _strXlsx)
            {
                int nMsg = TestUi.Messages.Count;
                using (TestUi.AnswerMessageBoxes())
                using (FormFolderFormExcel frm = new FormFolderFormExcel(new BritezaGraphNode { entity = parent }))
                {
                    frm.Show();
                    Fill(frm, "textBoxExcelPathFile", _strXlsx);
                    Click(frm, "btnSync");
                    // Pumps messages so work queued by the click finishes before the form is
                    // disposed.
                    TestUi.Pump(300);
                }
                Assert.Equal(new[] { "导入成功!" }, TestUi.Messages.Skip(nMsg));
            }
            Sync(WriteXlsx(new[] { "层级", "名称", "描述" }, new[] { "1", "F1" + g, "d1" }, new[] { "1.1", "F11" + g, "d11" }, new[] { "2", "F2" + g, "d2" }));
            BritezaGraph first = new WebQueryMgr(null).QueryObjectGraph(null, parent, new List<string> { "PdmFolderHierarchy" });
            // Skip(1) drops the parent itself. ToDictionary throws on a repeated name, so a
            // duplicated folder fails here.
            Dictionary<string, BritezaObject> before = first.GetAllNodes().Skip(1).ToDictionary(n => n.entity.GetPropVal("name"), n => n.entity);
            Assert.Equal(new[] { "F1" + g, "F11" + g, "F2" + g }.OrderBy(s => s), before.Keys.OrderBy(s => s));
            Assert.Equal(new[] { "F11" + g }, ChildNames(before["F1" + g]));

            // Compared with the first sheet, F2's description changes and F3 is new.
            Sync(WriteXlsx(new[] { "层级", "名称", "描述" }, new[] { "1", "F1" + g, "d1" }, new[] { "1.1", "F11" + g, "d11" }, new[] { "2", "F2" + g, "d2x" }, new[] { "3", "F3" + g, "d3" }));
            BritezaGraph second = new WebQueryMgr(null).QueryObjectGraph(null, parent, new List<string> { "PdmFolderHierarchy" });
            Dictionary<string, BritezaObject> after = second.GetAllNodes().Skip(1).ToDictionary(n => n.entity.GetPropVal("name"), n => n.entity);
            Assert.Equal(new[] { "F1" + g, "F11" + g, "F2" + g, "F3" + g }.OrderBy(s => s), after.Keys.OrderBy(s => s));
            // Every folder from the first sync keeps its id, so changed rows were updated in
            // place, not recreated.
            Assert.All(before, kv => Assert.Equal(kv.Value.id, after[kv.Key].id));
            Assert.Equal("d2x", after["F2" + g].GetPropVal("description"));
            Assert.Equal("d11", after["F11" + g].GetPropVal("description"));
        }

        /// <summary>The borrowed-3D-file check of DoUpload_Prev_ValidateProp: N'..' literals, '..'+name, UNION all; a bad statement comes back as ITMException</summary>
        [Fact]
        public void UploadNameCheckSqlRunsAsWrittenAndSqlErrorsComeBackAsItmException()
        {
            string g = Uid();
            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            // The document's FileType_3D of prt and its materialno are what the query below
            // filters on.
            BritezaObject doc = mgr.Store(Obj("Pdm3DDocumentRev", "name", "n1" + g, "materialno", "m" + g, "FileType_3D", "prt"));
            BritezaGraph link = new BritezaGraph();
            // Linking under a folder puts the document's ObjID into PDM_FOLDER3DDOCUMENT, which
            // the subquery requires.
            link.roots.Add(Node(Obj("PdmFolder", "name", "P" + g), 129, null, Node(doc, 24, "PdmFolder3DDocument")));
            mgr.BatchDo(null, link, true);

            string strSql = "";
            // One select per name, joined with "UNION all". Tracing the stored document n1
            // (materialno m): for n1 the name matches, so the case gives ''. For n2 the name
            // differs and the materialno matches, so it gives the text with n2 first and the
            // stored name n1 appended by '+name'.
            foreach (string name in new[] { "n1" + g, "n2" + g })
            {
                strSql += (strSql.Length > 0 ? "UNION all " : "") + "select ( case when name = N'" + name + "' \r\nand materialno=N'm" + g + "'"
                    + " then ''\r\nwhen materialno=N'm" + g + "'" + " then '原文件：" + name + "；借用文件：'+name end)notice \r\n"
                    + "from Pdm_3DDocumentRev where materialno=N'm" + g + "' and FileType_3D=N'prt'\r\n"
                    + "and ObjID in (select b_objid from PDM_FOLDER3DDOCUMENT union select b_objid from Pdm_Part3DDocument)";
            }
            IList<BritezaObject> rows = new WebExecuteSqlMgr(null).ExecuteSql("PDM", strSql);
            // Two rows, one per select; only the n2 row has a non-blank notice.
            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { "原文件：n2" + g + "；借用文件：n1" + g }, rows.Select(o => o.GetPropVal("notice")).Where(s => !string.IsNullOrWhiteSpace(s)));

            // A server-side SQL error comes back as ITMException, and its message names the bad
            // column.
            ITMException ex = Assert.Throws<ITMException>(() => new WebExecuteSqlMgr(null).ExecuteSql("PDM", "select nosuchcol from PDM_DOCUMENTREV"));
            Assert.Contains("nosuchcol", ex.Message);
        }

        /// <summary>FormPrintLogManage fills its BritezaUltraGrid from PDM_打印日志管理.xml with the stored print audits</summary>
        [Fact]
        public void PrintLogGridShowsStoredAuditsInTheLayoutsColumns()
        {
            string g = Uid();
            // The second audit shares the suffix but has a different operation; the grid must show
            // only the first.
            new WebPersistenceMgr(null).Store(Obj("SysAudit", "Objname", "doc" + g, "Objtype", "PdmDocumentRev", "Operation", "打印[流程中]", "Operator", "admin"));
            new WebPersistenceMgr(null).Store(Obj("SysAudit", "Objname", "other" + g, "Operation", "下载"));
            using (FormPrintLogManage frm = new FormPrintLogManage())
            {
                frm.Show();
                BritezaUltraGrid grid = Find<BritezaUltraGrid>(frm, "ugPrintLog");
                // Visible column keys, in layout order.
                Assert.Equal(new[] { "对象名称", "对象类型", "操作", "操作者", "计算机", "时间", "描述" },
                    grid.DisplayLayout.Bands[0].Columns.Where(c => !c.Hidden).Select(c => c.Key));
                // Filters by the test's suffix, so the other audit would be caught if the form
                // showed it.
                var rows = grid.Rows.All.Where(r => r.Cells["对象名称"].Text.EndsWith(g)).ToList();
                Assert.Equal("doc" + g, Assert.Single(rows).Cells["对象名称"].Text);
                Assert.Equal("打印[流程中]", rows[0].Cells["操作"].Text);
                Assert.Equal("admin", rows[0].Cells["操作者"].Text);
                frm.Hide();
            }
        }

        /// <summary>FormFileGraph fills its BritezaUltraGridTree from PDM_FormFileGraph.xml with a queried document hierarchy</summary>
        [Fact]
        public void FileGraphTreeShowsTheDocumentHierarchyInTheLayoutsColumns()
        {
            string g = Uid();
            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            // The lifestate values 2 and 0 are checked below against the status text the layout
            // shows.
            BritezaObject top = mgr.Store(Obj("PdmDocumentRev", "name", "top" + g, "lifestate", "2"));
            BritezaObject sub = mgr.Store(Obj("PdmDocumentRev", "name", "sub" + g, "lifestate", "0"));
            BritezaGraph link = new BritezaGraph();
            // top is the anchor and sub is linked beneath it, so the queried graph has one root
            // with one child.
            link.roots.Add(Node(top, 136, null, Node(sub, 24, "PdmDocumentRevHierarchy")));
            mgr.BatchDo(null, link, true);
            BritezaGraph graph = new WebQueryMgr(null).QueryObjectGraph(null, top, new List<string> { "PdmDocumentRevHierarchy" });
            using (FormFileGraph frm = new FormFileGraph(true))
            {
                frm.Show();
                frm.LoadFileGraph(graph, null);
                BritezaUltraGridTree tree = Find<BritezaUltraGridTree>(frm, "utFileGraph");
                // Only the top document is a root; sub appears as its child node.
                UltraTreeNode node = Assert.Single(tree.Nodes.Cast<UltraTreeNode>());
                Assert.Equal("top" + g, node.Cells["名称"].Text);
                Assert.Equal("发布", node.Cells["状态"].Text);
                UltraTreeNode child = Assert.Single(node.Nodes.Cast<UltraTreeNode>());
                Assert.Equal("sub" + g, child.Cells["名称"].Text);
                Assert.Equal("设计", child.Cells["状态"].Text);
                frm.Hide();
            }
        }
    }
}
