/*
 * Drives the PDM client's folder trees, object pages, file pane, Excel batch query and rights
 * helpers against the shared server. Data builds test objects through persistence calls, either
 * storing an object alone or linking it under a parent in a single batch graph. It also reads
 * forms' non-public fields by reflection, and WaitFor pumps window messages until data loaded
 * asynchronously appears. Each test class logs in as admin in its constructor and gives the
 * objects it creates unique names, so tests sharing the database do not see each other's rows.
 * Each form is opened inside TestUi.AnswerMessageBoxes, and the recorded messages are counted
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Briteza.Base.CommonUI;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.BusinessModule;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.WebServiceMgr;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace PdmTests
{
    /// <summary>Test data through the server calls, and the forms' private parts the tests look into.</summary>
    static class Data
    {
        /// <summary>
        /// Prefix, an underscore and the first 10 hex digits of a GUID, e.g. "T_3f9a0c1b2d". This
        /// is short enough for object names and distinct across the tests that share the database.
        /// </summary>
        public static string Name(string _strPrefix) => _strPrefix + "_" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// The tests read the new id from the returned object, not from the one passed in.
        /// </summary>
        public static BritezaObject Store(BritezaObject _obj) => new WebPersistenceMgr(null).Store(_obj);

        /// <summary>Links _child (stored first when new) under _parent by _strRel; returns the child as stored.</summary>
        public static BritezaObject Link(BritezaObject _parent, string _strRel, BritezaObject _child, params string[] _arrRelKeyVal)
        {
            // The trailing arguments are key/value pairs set on the relation, so their count must
            // be even. For example, ("reference", "1", "reference_objid", "42") sets two
            // properties.
            BritezaLink link = new BritezaLink { lType = _strRel };
            for (int i = 0; i < _arrRelKeyVal.Length; i += 2)
            {
                link.SetPropVal(_arrRelKeyVal[i], _arrRelKeyVal[i + 1]);
            }
            // The parent is only an anchor: its entity and relation are both ignored, so it must
            // already exist on the server.
            BritezaGraphNode root = new BritezaGraphNode { entity = _parent, strategy = BritezaStrategyCodes.EntityIgnore | BritezaStrategyCodes.RelationIgnore };
            // A child with id 0 is new and is stored in the same batch. An existing child is left
            // unchanged and only the relation is created, which is how a stored revision gets
            // filed under a second folder or a part.
            root.AddChildNode(new BritezaGraphNode { entity = _child, relation = link, strategy = _child.id == 0 ? BritezaStrategyCodes.EntityStore | BritezaStrategyCodes.RelationCreate : BritezaStrategyCodes.EntityIgnore | BritezaStrategyCodes.RelationCreate });
            // The batch result follows the shape of the graph that was sent, so
            // roots[0].children[0] is the child node, now carrying the server's id.
            return new WebPersistenceMgr(null).BatchDo(null, new BritezaGraph { roots = { root } }, true).roots[0].children[0].entity;
        }

        /// <summary>A new document in _folder with a stored file, as an upload leaves it (deleting it records its file in the recycle bin).</summary>
        public static BritezaObject Doc(BritezaObject _folder)
        {
            // The file's content is its own path, so every upload has different content and a
            // different md5.
            string strPath = Path.Combine(Path.GetTempPath(), Name("d") + ".txt");
            File.WriteAllText(strPath, strPath);
            // RawUpload sends the file, and its md5 is recorded on the new document, which ties
            // the document to the uploaded file.
            return Link(_folder, "PdmFolderDocument", CoreTests.Obj("PdmDocumentRev", "name", Path.GetFileName(strPath), "md5", FileUploadHelper.RawUpload(strPath, null).GetPropVal("md5")));
        }

        /// <summary>
        /// Finds public or private instance fields by name. A wrong name makes GetField return
        /// null, which surfaces as a NullReferenceException; a wrong T surfaces as an
        /// InvalidCastException.
        /// </summary>
        public static T Field<T>(object _obj, string _strName) =>
            (T)_obj.GetType().GetField(_strName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(_obj);

        /// <summary>
        /// A depth-first walk over all descendants, each parent before its children; the control
        /// passed in is not included.
        /// </summary>
        public static IEnumerable<Control> Controls(Control _c) => _c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));

        /// <summary>Pumps messages until _cond holds (at most _ms).</summary>
        public static bool WaitFor(Func<bool> _cond, int _ms = 10000)
        {
            // Tests the condition before each 50 ms pump until the deadline.
            for (DateTime end = DateTime.Now.AddMilliseconds(_ms); DateTime.Now < end; TestUi.Pump(50))
            {
                if (_cond())
                {
                    return true;
                }
            }
            // One last check after the deadline, so a condition met during the final pump still
            // counts.
            return _cond();
        }

        /// <summary>Bound objects of a grid/tree data table, in row order.</summary>
        public static IList<BritezaGraphNode> Rows(DataTable _dt) =>
            _dt.Rows.Cast<DataRow>().Select(r => r["绑定对象"] as BritezaGraphNode).Where(n => n != null).ToList();
    }

    /// <summary>
    /// The document structure tree, folder handlers, object pages (history, where-used, workflows), the
    /// file pane, the batch query from Excel and object rights.
    /// </summary>
    [Collection("server")]
    public class ViewTests
    {
        /// <summary>
        /// Each test starts as admin; Rights switches to another user and logs admin back in before
        /// it returns.
        /// </summary>
        public ViewTests()
        {
            WebLoginMgr.Login("admin", "admin");
        }

        /// <summary>
        /// Searches only the given level, not its descendants. Nodes whose Tag is not a
        /// BritezaGraphNode never match.
        /// </summary>
        static UltraTreeNode Find(UltraTreeNodesCollection _nodes, long _lId) =>
            _nodes.Cast<UltraTreeNode>().FirstOrDefault(n => (n.Tag as BritezaGraphNode)?.entity.id == _lId);

        /// <summary>
        /// The structure tree is held in a private field of the outer folder form, and most
        /// assertions go through it.
        /// </summary>
        static FormPdmFolderTree Tree(FormFolderTree _frm) => Data.Field<FormPdmFolderTree>(_frm, "m_frmPdmFolderTree");

        /// <summary>
        /// The document structure tree lists the server's top folders; a folder expands to its sub-folders and its tab's
        /// document tree lists its documents. Reopened, the tree comes from its cache (expanded as left, new folders not yet
        /// shown) until it is refreshed.
        /// </summary>
        [Fact]
        public void FolderTreeListsFoldersTabShowsDocumentsAndReopensFromCache()
        {
            BritezaObject top = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("T")));
            // The sub-folder uses the hierarchy relation and the document uses the folder-document
            // relation, so the test can check that each appears in its own place.
            BritezaObject sub = Data.Link(top, "PdmFolderHierarchy", CoreTests.Obj("PdmFolder", "name", Data.Name("S")));
            BritezaObject doc = Data.Link(top, "PdmFolderDocument", CoreTests.Obj("PdmDocumentRev", "name", Data.Name("d") + ".txt"));
            // Cleared so that the final Assert.Empty covers only these two forms.
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            {
                using (FormFolderTree frm = new FormFolderTree())
                {
                    frm.Show();
                    // Refresh makes the tree read the server again, so the top folder stored just
                    // before is listed.
                    frm.Refresh();
                    UltraTreeNode nodeTop = Find(Tree(frm).GetRootNode().Nodes, top.id);
                    // Selecting the node drives the association pane's document tab, and expanding
                    // the node lists its sub-folders.
                    Tree(frm).SelectTreeNode(nodeTop.Tag as BritezaGraphNode);
                    nodeTop.Expanded = true;
                    Assert.NotNull(Find(nodeTop.Nodes, sub.id));

                    // For a selected folder, the association pane's current page must be the
                    // document tree; IsType fails on any other page.
                    FormDocAreaTree area = Assert.IsType<FormDocAreaTree>(Data.Field<FormFolderAssociation>(frm, "m_frmFolderAssociation").GetCurForm());
                    // The page's data table stays null until its load has finished, so the test
                    // waits for it.
                    Assert.True(Data.WaitFor(() => Data.Field<DataTable>(area, "m_dataTable") != null));
                    // Only the linked document is listed; the sub-folder does not appear among the
                    // documents.
                    Assert.Equal(new[] { doc.id }, Data.Rows(Data.Field<DataTable>(area, "m_dataTable")).Select(n => n.entity.id));
                    frm.Close();
                }
                // Stored after the first form closed; the reopened tree must not show it before a
                // refresh.
                BritezaObject top2 = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("T")));
                using (FormFolderTree frm = new FormFolderTree())
                {
                    frm.Show();
                    UltraTreeNode nodeTop = Find(Tree(frm).GetRootNode().Nodes, top.id);
                    // Still expanded as the first form left it, with no Refresh called, which
                    // shows the second form took its tree from the cache.
                    Assert.True(nodeTop.Expanded);
                    Assert.NotNull(Find(nodeTop.Nodes, sub.id));
                    // The cached tree lacks the new top folder until the Refresh just below.
                    Assert.Null(Find(Tree(frm).GetRootNode().Nodes, top2.id));
                    frm.Refresh();
                    Assert.NotNull(Find(Tree(frm).GetRootNode().Nodes, top2.id));
                    frm.Close();
                }
            }
            Assert.Empty(TestUi.Messages);
        }

        /// <summary>
        /// The folder tree with object pages lists the top folders; a selected folder's document list page (made from
        /// the SysObjectUICfg rows) shows its documents; the tree's context menu deletes the folder (DeleteFolderClick) and the
        /// tree drops it.
        /// </summary>
        [Fact]
        public void FolderMainTreeShowsDocumentPageAndDeletesThroughItsMenu()
        {
            BritezaObject top = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("T")));
            // A folder holding one document with an uploaded file, so the document list page has
            // one row to show.
            BritezaObject doc = Data.Doc(top);
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (FormFolderMainTree frm = new FormFolderMainTree())
            {
                frm.Show();
                FormObjectTree tree = frm.GetTreeControl();
                UltraTreeNode node = Find(tree.GetRootNode().Nodes, top.id);
                tree.SelectTreeNode(node, true);
                FormObjectUIDocList list = null;
                // Takes the visible document list page from the form's controls. The lambda also
                // assigns list, so the lines below use the same instance that WaitFor saw filled.
                Assert.True(Data.WaitFor(() => (list = Data.Controls(frm).OfType<FormObjectUIDocList>().FirstOrDefault(f => f.Visible)) != null
                    && Data.Field<BritezaUltraGrid>(list, "ultraGridDoc").Rows.Count > 0));
                Assert.Equal(new[] { doc.id }, Data.Field<BritezaUltraGrid>(list, "ultraGridDoc").Rows.Cast<UltraGridRow>().Select(r => (r.Cells["绑定对象"].Value as BritezaGraphNode).entity.id));
                // The tab that hosts the list page shows the document count in brackets; one
                // document gives "文档[1]".
                Assert.Equal("文档[1]", Data.Controls(frm).OfType<UltraTabControl>().SelectMany(t => t.Tabs.Cast<UltraTab>()).Single(t => t.TabPage.Controls[0].Controls.Contains(list)).Text);

                // Builds the node's context menu the way the tree's menu event does, then clicks
                // the item that has the given label.
                BritezaContextMenuStrip menu = tree.On_Briteza_EventLoadMenu(new List<UltraTreeNode> { node });
                menu.Items.OfType<BritezaContextMenuItem>().First(i => i.Text == "删除文件夹").DoClickAction(emBritezaContextMenuItemClickType.ContextMenu);
                // Load returns null for the folder, so the delete reached the server as well as
                // the tree.
                Assert.Null(new WebPersistenceMgr(null).Load(top));
                Assert.Null(Find(tree.GetRootNode().Nodes, top.id));
                frm.Close();
            }
            Assert.Single(TestUi.Messages); // 删除前的确认
        }

        /// <summary>
        /// Names of a folder's direct sub-folders as the server returns them, in the server's
        /// order.
        /// </summary>
        static IList<string> SubFolders(BritezaObject _folder) =>
            PdmWebDRFolderMgr.FolderGetSubFolder(_folder.id).Select(n => n.entity.GetPropVal("name")).ToList();

        /// <summary>Renames a folder in place as the user does: edits the tree node's label and ends the edit.</summary>
        static void RenameInPlace(UltraTreeNode _node, string _strName)
        {
            // The tree node wraps a WinForms TreeNode in the field m_tn, and label editing runs
            // through that TreeNode.
            TreeNode tn = Data.Field<TreeNode>(_node, "m_tn");
            // The label's TextBox appears only once messages are pumped, so it is searched for
            // after the pump.
            tn.BeginEdit();
            TestUi.Pump(100);
            Data.Controls(tn.TreeView).OfType<TextBox>().First().Text = _strName;
            // EndEdit(false) commits the typed text rather than cancelling it, which lets the
            // tree's rename handling run.
            tn.EndEdit(false);
            TestUi.Pump(100);
        }

        /// <summary>
        /// In the document structure tree a folder is created under the selected folder through the tree's configured
        /// context menu (CreateFolderClick and its property dialog), renamed in place and deleted with its documents through
        /// the ribbon command (DeleteFolderClick); a duplicate or invalid name and a delete on the root are refused.
        /// </summary>
        [Fact]
        public void FolderCreatedRenamedAndDeletedFromTheStructureTree()
        {
            BritezaObject top = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("T")));
            // Two unique names: one for creating the folder and one for renaming it later.
            string strNew = Data.Name("N"), strRenamed = Data.Name("R");
            using (TestUi.AnswerMessageBoxes())
            using (FormFolderTree frm = new FormFolderTree())
            {
                frm.Show();
                frm.Refresh();
                FormPdmFolderTree tree = Tree(frm);
                UltraTreeNode nodeTop = Find(tree.GetRootNode().Nodes, top.id);
                tree.SelectTreeNode(nodeTop.Tag as BritezaGraphNode);
                Action<string> create = strName =>
                {
                    // _GetContextParam is private; invoking it gives the same parameter graph the
                    // tree uses for its own menu, describing the selected folder.
                    BritezaGraph param = (BritezaGraph)typeof(FormPdmFolderTree).GetMethod("_GetContextParam", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, null);
                    // The menu is built from the configured entry under domain "PDM" named
                    // "结构树文件夹(选中)", the one for a selected structure-tree folder.
                    BritezaContextMenuStrip menu = BritezaContextMenuStripHelper.GetInstance().GetBritezaContextMenu("PDM", "结构树文件夹(选中)", param, tree, false);
                    // The handler for the property dialog is registered before the click that
                    // opens it. It fills the new folder's name and presses the button whose text
                    // starts with "确定".
                    RibbonEditorTests.OnDialog<FormCreateWithProperty>(dlg =>
                    {
                        Data.Field<BritezaPropertyGrid>(dlg, "propertyGrid").FillData(CoreTests.Obj("PdmFolder", "name", strName));
                        Data.Controls(dlg).OfType<Button>().First(b => b.Text.StartsWith("确定")).PerformClick();
                    });
                    menu.Items.OfType<BritezaContextMenuItem>().First(i => i.Text == "新建文件夹").DoClickAction(emBritezaContextMenuItemClickType.ContextMenu);
                };
                create(strNew);
                // The server now lists exactly one sub-folder under top, with the new name.
                Assert.Equal(new[] { strNew }, SubFolders(top));
                // The id of the server's only sub-folder is used to find the tree node that was
                // added for it.
                UltraTreeNode nodeNew = Find(nodeTop.Nodes, PdmWebDRFolderMgr.FolderGetSubFolder(top.id)[0].entity.id);
                Assert.NotNull(nodeNew);
                // The same name in upper case is still a duplicate, so the check ignores case. The
                // exception message contains "同名文件夹", and the next line confirms nothing was
                // added.
                Assert.Contains("同名文件夹", Assert.Throws<ITMException>(() => create(strNew.ToUpperInvariant())).Message);
                Assert.Single(SubFolders(top));

                // The slash makes the name invalid, so the rename is refused and the server keeps
                // the old name.
                RenameInPlace(nodeNew, "a/b");
                Assert.Equal(new[] { strNew }, SubFolders(top));
                RenameInPlace(nodeNew, strRenamed);
                Assert.Equal(new[] { strRenamed }, SubFolders(top));

                BritezaObject sub = (nodeNew.Tag as BritezaGraphNode).entity;
                // A document with an uploaded file inside the new folder, to check that deleting
                // the folder also removes what it holds.
                BritezaObject doc = Data.Doc(sub);
                tree.SelectTreeNode(nodeNew.Tag as BritezaGraphNode);
                // DeleteFolder acts on the tree's current selection, which is why the new folder's
                // node is selected just before.
                frm.DeleteFolder();
                Assert.Empty(SubFolders(top));
                Assert.Null(Find(nodeTop.Nodes, sub.id));
                // The document is gone too, so the folder's contents were deleted with it.
                Assert.Null(new WebPersistenceMgr(null).Load(doc));

                // With the root selected, the menu parameter is built by the form's private
                // helper, and the handler is called by name, as the ribbon command does.
                tree.SelectTreeNode(tree.GetRootNode().Tag as BritezaGraphNode);
                object[] param2 = (object[])typeof(FormFolderTree).GetMethod("_GetMenuParamFolder", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, null);
                // On the root, DeleteFolderClick throws an ITMException whose message contains
                // "请选择文件夹", and nothing is deleted.
                Assert.Contains("请选择文件夹", Assert.Throws<ITMException>(() => PdmReflectHelper.ContextMenuClick("DeleteFolderClick", param2)).Message);
                frm.Close();
            }
        }

        /// <summary>A document in _folder with two iterations of revision 1, released and revised to revision 2 (one iteration).</summary>
        static BritezaObject[] DocWithHistory(BritezaObject _folder)
        {
            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            // Linked under the folder as a new document, which starts as revision 1 with one
            // iteration.
            BritezaObject rev1 = Data.Link(_folder, "PdmFolderDocument", CoreTests.Obj("PdmDocumentRev", "name", Data.Name("h") + ".txt"));
            // ENGARDE_REVISE on revision 1 adds its second iteration.
            mgr.BatchDo(null, new BritezaGraph { roots = { new BritezaGraphNode { entity = new BritezaObject(rev1.id, rev1.type), strategy = emPersistentStrategy.ENGARDE_REVISE } } }, true);
            BritezaObject rel = new BritezaObject(rev1.id, rev1.type);
            // Setting lifestate to "2" through a partial object, holding only id and type, marks
            // revision 1 released before RELEASED_REVISE runs.
            rel.SetPropVal("lifestate", "2");
            mgr.Update(rel);
            // The revise returns the new revision as its root entity; that is revision 2 with one
            // iteration.
            BritezaObject rev2 = mgr.BatchDo(null, new BritezaGraph { roots = { new BritezaGraphNode { entity = new BritezaObject(rev1.id, rev1.type), strategy = emPersistentStrategy.RELEASED_REVISE } } }, true).roots[0].entity;
            return new[] { rev1, rev2 };
        }

        /// <summary>Shows _node's object pages as the trees do (FormObjectUIMgr from the SysObjectUICfg rows of _strInnerName) and returns the page of type T once loaded.</summary>
        static T Page<T>(FormObjectUIMgr _mgr, BritezaGraphNode _node, BritezaGraphNode _parent, string _strInnerName, Func<T, bool> _loaded) where T : Form
        {
            // ShowUIPage builds the pages configured for _strInnerName; there must be exactly one
            // page of type T, or Single throws.
            _mgr.ShowUIPage(_node, _parent, _strInnerName);
            T page = Data.Controls(_mgr).OfType<T>().Single();
            // The page sits inside the first control of its tab page, which is how its tab is
            // found.
            UltraTab tab = Data.Controls(_mgr).OfType<UltraTabControl>().Single().Tabs.Cast<UltraTab>().Single(t => t.TabPage.Controls[0].Controls.Contains(page));
            // The page's tab is selected, then the test waits until _loaded holds, so the page
            // comes back with its data in place.
            tab.Selected = true;
            Assert.True(Data.WaitFor(() => _loaded(page)));
            return page;
        }

        /// <summary>
        /// The folder tree's document pages, made from the seeded SysObjectUICfg rows: the history page lists every
        /// revision with its iterations in order, the same from an old revision; the where-used page lists the folder paths of
        /// the document, borrowed ones marked, and the part that uses it.
        /// </summary>
        [Fact]
        public void DocumentPagesShowHistoryInOrderAndWhereUsed()
        {
            BritezaObject folder = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("F")));
            BritezaObject[] revs = DocWithHistory(folder);
            BritezaObject folder2 = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("B")));
            // Revision 2 is linked under folder2 as well, as a borrowed reference: the relation
            // gets reference "1" and reference_objid set to the document's id.
            Data.Link(folder2, "PdmFolderDocument", revs[1], "reference", "1", "reference_objid", revs[1].id.ToString());
            BritezaObject product = Data.Store(CoreTests.Obj("PlmProduct", "name", Data.Name("P")));
            BritezaObject part = Data.Link(product, "PdmProductPartLink", CoreTests.Obj("PlmPart", "name", Data.Name("p")));
            // A part in a product uses revision 2, which adds the part's path to the where-used
            // list.
            Data.Link(part, "PdmPartDocument", revs[1]);
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (Form host = new Form())
            using (FormObjectUIMgr mgr = new FormObjectUIMgr())
            {
                host.Controls.Add(mgr);
                host.Show();
                // Opened from the newest revision and then from the old one, the history must list
                // the same rows both times.
                foreach (BritezaObject rev in new[] { revs[1], revs[0] })
                {
                    FormObjectUIHistory_DocAll history = Page<FormObjectUIHistory_DocAll>(mgr, new BritezaGraphNode { entity = rev }, new BritezaGraphNode { entity = folder },
                        "PDM_FolderTree_Prop_Document", f => Data.Field<BritezaUltraGridTree>(f, "ultraGridTree").DataSource is DataTable dt && dt.Rows.Count > 0);
                    IList<BritezaGraphNode> rows = Data.Rows((DataTable)Data.Field<BritezaUltraGridTree>(history, "ultraGridTree").DataSource);
                    // Five rows in this order: revision 1 with iterations 1 and 2, then revision 2
                    // with its single iteration.
                    Assert.Equal(new[] { "PdmDocumentRev:1", "PdmDocumentItr:1", "PdmDocumentItr:2", "PdmDocumentRev:2", "PdmDocumentItr:1" },
                        rows.Select(n => n.entity.type + ":" + n.entity.GetPropVal("revno")));
                    Assert.Equal(new[] { revs[0].id, revs[1].id }, rows.Where(n => n.entity.type == "PdmDocumentRev").Select(n => n.entity.id));
                    // Row 3 is revision 2, the only one marked with "*CURRENTREV" "1".
                    Assert.Equal("1", rows[3].entity.GetPropVal("*CURRENTREV"));
                }

                // The where-used page is opened with no parent node and is ready once its grid has
                // any rows.
                FormObjectUIReference_DocAll used = Page<FormObjectUIReference_DocAll>(mgr, new BritezaGraphNode { entity = revs[1] }, null,
                    "PDM_FolderTree_Prop_Document", f => Data.Field<BritezaUltraGrid>(f, "ultraGrid").Rows.Count > 0);
                string Label(BritezaObject o) => new Briteza.Base.ObjectRef.BritezaObjectRef(o).GetLabel();
                string Row(UltraGridRow r) => (r.Cells["绑定对象"].Value as BritezaGraphNode).entity.GetPropVal("path");
                BritezaUltraGrid grid = Data.Field<BritezaUltraGrid>(used, "ultraGrid");
                // Both sides are sorted, so only the set of three paths is compared, not the
                // grid's row order.
                Assert.Equal(new[]
                {
                    "【文件夹】" + Label(folder) + "->【文档】" + Label(revs[1]),
                    "【零件】" + Label(part) + "->【文档】" + Label(revs[1]),
                    "【文件夹】" + Label(folder2) + "->【文档】" + Label(revs[1]),
                }.OrderBy(t => t), grid.Rows.Cast<UltraGridRow>().Select(Row).OrderBy(t => t));
                // Only the path through folder2, where the document is borrowed, has Reference
                // "YES".
                Assert.Equal("YES", grid.Rows.Cast<UltraGridRow>().Select(r => (r.Cells["绑定对象"].Value as BritezaGraphNode).entity)
                    .Single(o => o.GetPropVal("path").Contains(Label(folder2))).GetPropVal("Reference"));

                // 选中经零件的那行：下方列出零件所在的产品（空版本）
                grid.Rows.Cast<UltraGridRow>().Single(r => Row(r).StartsWith("【零件】")).Selected = true;
                // Selecting the row that goes through the part fills this lower grid with the
                // product that holds the part.
                BritezaUltraGrid gridPart = Data.Field<BritezaUltraGrid>(used, "ultraGridPartLocation");
                Assert.Equal(new[] { "【产品】" + Label(product) + "->【零件】" + Label(part) }, gridPart.Rows.Cast<UltraGridRow>().Select(Row));
                host.Close();
            }
            Assert.Empty(TestUi.Messages);
        }

        /// <summary>A document's page "关联流程" (FormObjectDocFlow, seeded for the structure tree's document pages) lists the flow launched on it.</summary>
        [Fact]
        public void DocumentFlowPageListsTheFlowLaunchedOnIt()
        {
            // NewDocInFolder returns the document and hands back its folder through the out
            // parameter.
            BritezaObject folder, doc = WorkflowTests.NewDocInFolder(".txt", "x", out folder);
            string strTitle = Data.Name("wf");
            // Launches a workflow with a unique title on the document before its pages are opened.
            WorkflowTests.Launch(doc, strTitle);
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (Form host = new Form())
            using (FormObjectUIMgr mgr = new FormObjectUIMgr())
            {
                host.Controls.Add(mgr);
                host.Show();
                // The page counts as loaded once its grid is bound to a table that has rows.
                FormObjectDocFlow page = Page<FormObjectDocFlow>(mgr, new BritezaGraphNode { entity = doc }, new BritezaGraphNode { entity = folder }, "PDM_ObjProp_文档",
                    f => (Data.Field<BritezaUltraGrid>(f, "m_ultraGrid").DataSource as DataTable)?.Rows.Count > 0);
                DataTable dt = (DataTable)Data.Field<BritezaUltraGrid>(page, "m_ultraGrid").DataSource;
                // Each row reads as "title|flow name". Exactly one row is expected: the launched
                // title with the flow "文档审批流程".
                Assert.Equal(new[] { strTitle + "|文档审批流程" }, dt.Rows.Cast<DataRow>().Select(r => r["流程标题"] + "|" + r["流程"]));
                host.Close();
            }
            Assert.Empty(TestUi.Messages);
        }

        /// <summary>The file pane (FormFileArea) previews a document's file through AutoViewHelper; its "批注" field saves to the document.</summary>
        [Fact]
        public void FilePanePreviewsTheDocumentAndSavesItsAnnotation()
        {
            string strText = Data.Name("preview");
            // The document's file contains strText, so a preview TextBox showing that text shows
            // the file was loaded.
            BritezaObject folder, doc = WorkflowTests.NewDocInFolder(".txt", strText, out folder);
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (FormFileArea frm = new FormFileArea("描述"))
            {
                frm.Show();
                frm.LoadFile(doc);
                // The preview is filled asynchronously; the test waits for a TextBox under
                // panelPreview that shows the file's text.
                Assert.True(Data.WaitFor(() => Data.Controls(Data.Field<Panel>(frm, "panelPreview")).OfType<TextBox>().Any(t => t.Text == strText)));
                // The "批注" tab is selected before its TextBox is edited.
                Data.Field<UltraTabControl>(frm, "ultraTabFile").Tabs["批注"].Selected = true;
                Data.Controls(Data.Field<Panel>(frm, "panelWrite")).OfType<TextBox>().Single().Text = "n1";
                Data.Field<Button>(frm, "btnSave").PerformClick();
                // The annotation is saved to the document's description property on the server.
                Assert.Equal("n1", new WebPersistenceMgr(null).Load(doc).GetPropVal("description"));
                frm.Close();
            }
            Assert.Empty(TestUi.Messages);
        }

        /// <summary>
        /// 批量查询下载 reads the picked workbook by the saved Excel mapping and lists each row's stored document, marking a
        /// missing one "系统中该文件不存在".
        /// </summary>
        [Fact]
        public void BatchQueryListsFoundDocumentsAndMarksMissingOnes()
        {
            BritezaObject folder, doc = WorkflowTests.NewDocInFolder(".txt", "x", out folder);
            string strMissing = Data.Name("none");
            // The saved mapping says data starts at Excel row 2, and column "名称" is matched
            // against property name with "等于"; AllowEmpty "0" does not allow an empty value.
            MultiQueryDocExcelConfigHelper.SaveConfig(MultiQueryDocExcelConfigHelper.emDocType.emType_Doc, new MultiQueryDocExcelConfigHelper.ExcelConfigData
                { nBeginRow = 2, lstItem = { CoreTests.Obj("", "ExcelColName", "名称", "MatchProp", "name", "OP", "等于", "AllowEmpty", "0") } });
            // A header row and two data rows, so the document's name lands in Excel row 2 and a
            // name no document has lands in row 3.
            string strXlsx = CoreTests.WriteXlsx(new[] { "名称" }, new[] { doc.GetPropVal("name") }, new[] { strMissing });
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (FormMultiQueryDoc frm = new FormMultiQueryDoc())
            {
                frm.Show();
                // Sets the path the file dialog will return before the click that opens it.
                CoreTests.AnswerFileDialog(strXlsx);
                Data.Field<Button>(frm, "btnSelectAndQuery").PerformClick();
                // Each grid row reads as "Excel row|name|result". Row 2 finds the document and has
                // an empty result; row 3 has an empty name and the "系统中该文件不存在" mark.
                Assert.Equal(new[] { "2|" + doc.GetPropVal("name") + "|", "3||系统中该文件不存在" }, Data.Field<BritezaUltraGrid>(frm, "ugQueryResult").Rows.Cast<UltraGridRow>()
                    .Select(r => r.Cells["Excel行"].Value + "|" + r.Cells["名称"].Value + "|" + r.Cells["查询结果"].Value));
                frm.Close();
            }
            Assert.Empty(TestUi.Messages);
        }

        /// <summary>A new user in _role (password "pw").</summary>
        internal static BritezaObject NewUser(BritezaObject _role)
        {
            // The login name and staff number are the same unique string, and Rights logs in with
            // that name and "pw".
            string strName = Data.Name("u");
            return Data.Link(_role, "SysRolePerson", CoreTests.Obj("SysPerson", "name", strName, "staffno", strName, "password", "pw"));
        }

        /// <summary>
        /// A participant record tying the person to the object through the role; ValidEndDate is
        /// empty unless an end date is given.
        /// </summary>
        static BritezaObject ObjMgr(BritezaObject _person, BritezaObject _role, string _strEnd = "") => CoreTests.Obj("SysObjMgr",
            "PersonID", _person.id.ToString(), "PersonCLASSTYPE", "SysPerson", "RoleID", _role.id.ToString(), "RoleCLASSTYPE", "SysRole", "ValidEndDate", _strEnd);

        /// <summary>[view folder, remove folder, remove document in it] as the first commit's rights helpers answer for _strUser</summary>
        static bool[] Rights(string _strUser, BritezaObject _folder, BritezaObject _doc)
        {
            // Logs in as the user and asks the three helpers. The finally block logs admin back in
            // even if a helper throws, so later steps run as admin.
            WebLoginMgr.Login(_strUser, "pw");
            try
            {
                // Order: view folder, remove folder, remove the document in it.
                return new[] { RightObjFolderHelper.Base.CheckView(_folder, null), RightObjFolderHelper.Base.CheckRemove(_folder, null), RightObjDocumentHelper.Base.CheckRemove(_doc, null) };
            }
            finally
            {
                WebLoginMgr.Login("admin", "admin");
            }
        }

        /// <summary>
        /// An object's participants (set as FormRightManagement saves them, WebRightsFunctionMgr.RefreshObjMgr) have every right
        /// on the folder and what it holds; another member of the same role is refused there but keeps the role's rights elsewhere;
        /// a right ticked for non-participants (SysNonObjMgr) opens only that function; an expired participant is refused.
        /// </summary>
        [Fact]
        public void ObjectRightsLetParticipantsInAndRestrictOthers()
        {
            // A fresh role, so its rights are exactly the ones added below.
            BritezaObject role = Data.Store(CoreTests.Obj("SysRole", "name", Data.Name("r")));
            foreach (string cls in new[] { "PdmFolder", "PdmDocumentRev" })
            {
                // The role gets the View function on folders and documents and nothing else.
                Data.Link(role, "SysRoleRights", CoreTests.Obj("SysRightsFunction", "AppDomain", "PDM", "ModuleName", "FolderMgr", "FunctionSetName", "Base", "FunctionName", "View", "ClassName", cls, "EnableFlag", "1"));
            }
            BritezaObject a = NewUser(role), b = NewUser(role);
            BritezaObject folder = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("F"))), other = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("G")));
            BritezaObject doc = Data.Link(folder, "PdmFolderDocument", CoreTests.Obj("PdmDocumentRev", "name", Data.Name("d") + ".txt"));
            BritezaObject docOther = Data.Link(other, "PdmFolderDocument", CoreTests.Obj("PdmDocumentRev", "name", Data.Name("d") + ".txt"));
            WebRightsFunctionMgr mgr = new WebRightsFunctionMgr(null);
            // Only user a becomes a participant of folder; b is in the same role but is not
            // listed.
            mgr.RefreshObjMgr(folder, new List<BritezaObject> { ObjMgr(a, role) });

            // a has every right on the folder and on its document, Remove included, which the role
            // alone does not grant.
            Assert.Equal(new[] { true, true, true }, Rights(a.GetPropVal("name"), folder, doc));
            // b is refused everything on the folder that has participants, even View, which the
            // role grants.
            Assert.Equal(new[] { false, false, false }, Rights(b.GetPropVal("name"), folder, doc));
            // On the folder without participants, b keeps the role's View right only.
            Assert.Equal(new[] { true, false, false }, Rights(b.GetPropVal("name"), other, docOther));

            // A non-participant right on folder, for View only.
            Data.Store(CoreTests.Obj("SysNonObjMgr", "MgrOBJID", folder.id.ToString(), "MgrOBJCLASSTYPE", "PdmFolder", "ClassName", "PdmFolder",
                "FunctionSetName", "Base", "FunctionName", "View", "ModuleName", "FolderMgr", "AppDomain", "Pdm", "EnableFlag", "1"));
            // b can now view folder, but still cannot remove the folder or its document.
            Assert.Equal(new[] { true, false, false }, Rights(b.GetPropVal("name"), folder, doc));

            // The same participant again, with an end date of yesterday in the "yyyy-MM-dd
            // HH:mm:ss" format.
            mgr.RefreshObjMgr(folder, new List<BritezaObject> { ObjMgr(a, role, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss")) });
            // The expired participant a falls back to the non-participant View right only.
            Assert.Equal(new[] { true, false, false }, Rights(a.GetPropVal("name"), folder, doc));
        }

        /// <summary>
        /// A document double-clicked in the structure tree's search (FormQuery hands it to FormFolderTree.LocationOnTree) is located:
        /// its folder is selected in the tree (alone: the folder selected before, under another parent, is no longer) and the
        /// document in the folder's document tree.
        /// </summary>
        [Fact]
        public void SearchedDocumentIsLocatedInTheStructureTree()
        {
            BritezaObject top = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("T")));
            BritezaObject sub = Data.Link(top, "PdmFolderHierarchy", CoreTests.Obj("PdmFolder", "name", Data.Name("S")));
            BritezaObject doc = Data.Doc(sub);
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (FormFolderTree frm = new FormFolderTree())
            {
                frm.Show();
                frm.Refresh();
                // Selects top first, so locating the document must move the selection to sub and
                // clear top.
                Tree(frm).SelectTreeNode(new BritezaGraphNode { entity = top });
                // Passes the document the way the search form hands over a double-clicked result.
                frm.LocationOnTree(new List<BritezaGraphNode> { new BritezaGraphNode { entity = doc } });
                // The tree's current data is the folder holding the document.
                Assert.Equal(sub.id, Tree(frm).GetCurSelectData().entity.id);
                // Only sub is selected in the tree itself; top, selected before, no longer is.
                Assert.Equal(new[] { sub.id }, Data.Field<UltraTree>(Tree(frm), "ultraTreeFolder").SelectedNodes.Select(n => (n.Tag as BritezaGraphNode).entity.id));
                FormDocAreaTree area = Assert.IsType<FormDocAreaTree>(Data.Field<FormFolderAssociation>(frm, "m_frmFolderAssociation").GetCurForm());
                // In the document tree of the folder's pane, the located document is the one
                // selected.
                Assert.Equal(new[] { doc.id }, Data.Field<BritezaUltraGridTree>(area, "m_ultraTree").SelectedNodes.Cast<UltraTreeNode>()
                    .Select(n => (n.Cells["绑定对象"].Value as BritezaGraphNode).entity.id));
                frm.Close();
            }
            Assert.Empty(TestUi.Messages);
        }

        /// <summary>
        /// F2 on a folder of the document structure tree starts its in-place rename, as the tree edits labels unless told not to:
        /// the name typed is stored, an empty one is refused (the old name comes back); the root 通用文档 is not edited.
        /// </summary>
        [Fact]
        public void FolderRenamedInPlaceAfterF2ButNotTheRoot()
        {
            BritezaObject top = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("T")));
            string strNew = Data.Name("R");
            using (TestUi.AnswerMessageBoxes())
            using (FormFolderTree frm = new FormFolderTree())
            {
                frm.Show();
                frm.Refresh();
                FormPdmFolderTree tree = Tree(frm);
                UltraTreeNode nodeTop = Find(tree.GetRootNode().Nodes, top.id);
                TreeNode tn = Data.Field<TreeNode>(nodeTop, "m_tn");
                // Returns the visible label editor, or null when no edit is running.
                Func<TextBox> edit = () => Data.Controls(tn.TreeView).OfType<TextBox>().FirstOrDefault(t => t.Visible);
                Func<UltraTreeNode, bool> f2 = node =>
                {
                    tree.SelectTreeNode(node.Tag as BritezaGraphNode);
                    // OnKeyDown is protected, so it is invoked by reflection; this sends F2 as a
                    // key press would.
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tn.TreeView, new object[] { new KeyEventArgs(Keys.F2) });
                    // Returns whether an editor appears within a second.
                    return Data.WaitFor(() => edit() != null, 1000);
                };
                Assert.True(f2(nodeTop));
                // An empty name followed by committing the edit.
                edit().Text = "";
                tn.EndEdit(false);
                // The empty name is refused: the editor opens again, and the node keeps its old
                // label.
                Assert.True(Data.WaitFor(() => edit() != null, 1000));
                Assert.Equal(top.GetPropVal("name"), nodeTop.Text);
                edit().Text = strNew;
                tn.EndEdit(false);
                TestUi.Pump(100);
                // The typed name is stored on the server.
                Assert.Equal(strNew, new WebPersistenceMgr(null).Load(top).GetPropVal("name"));
                // F2 on the root node opens no editor within a second.
                Assert.False(f2(tree.GetRootNode()));
                frm.Close();
            }
        }

        /// <summary>
        /// In the folder tree with object pages, a 3D document selected in its folder's 3D list shows its pages below; with its
        /// 文档结构 page open, selecting the other 3D document fills that page again, with the other document.
        /// </summary>
        [Fact]
        public void OpenObjectPageFollowsTheSelected3DDocument()
        {
            BritezaObject folder = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("F")));
            // Two 3D documents linked to the same folder through the 3D relation.
            BritezaObject[] docs = Enumerable.Range(0, 2).Select(i => Data.Link(folder, "PdmFolder3DDocument", CoreTests.Obj("Pdm3DDocumentRev", "name", Data.Name("m") + ".sldprt"))).ToArray();
            // Only the first document is checked out, so only its "检出人" cell is filled.
            PdmWebDRDocument3DLifeStateMgr.Document3DCheckout_Design(new List<BritezaObject> { docs[0] });
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (FormFolderMainTree frm = new FormFolderMainTree())
            {
                frm.Show();
                FormObjectTree tree = frm.GetTreeControl();
                tree.SelectTreeNode(Find(tree.GetRootNode().Nodes, folder.id), true);
                UltraTab Tab(Form _page) => Data.Controls(frm).OfType<UltraTabControl>().SelectMany(t => t.Tabs.Cast<UltraTab>()).Single(t => t.TabPage.Controls[0].Controls.Contains(_page));
                FormObjectUI3DDocList list = Data.Controls(frm).OfType<FormObjectUI3DDocList>().Single();
                Tab(list).Selected = true;
                BritezaUltraGrid grid = Data.Field<BritezaUltraGrid>(list, "ultraGridDoc");
                Assert.True(Data.WaitFor(() => grid.Rows.Count == 2));
                // The check-out cell is filled for docs[0] and empty for docs[1].
                Assert.Equal(new[] { true, false }, docs.Select(d => grid.Rows.Cast<UltraGridRow>().Single(r => (r.Cells["绑定对象"].Value as BritezaGraphNode).entity.id == d.id).Cells["检出人"].Value as string).Select(s => !string.IsNullOrEmpty(s)));
                Func<BritezaObject, FormObjectUI3DStructure_Document3D> structure = doc =>
                {
                    // Clears any selection first, so only one document is selected at a time.
                    grid.Selected.Rows.Clear();
                    grid.Rows.Cast<UltraGridRow>().Single(r => (r.Cells["绑定对象"].Value as BritezaGraphNode).entity.id == doc.id).Selected = true;
                    FormObjectUI3DStructure_Document3D page = null;
                    // Waits until some structure page is bound to this document and returns that
                    // page.
                    Assert.True(Data.WaitFor(() => (page = Data.Controls(frm).OfType<FormObjectUI3DStructure_Document3D>().FirstOrDefault(f => f.GetNodeData().entity.id == doc.id)) != null));
                    return page;
                };
                // Opens the structure page's tab for the first document; the loop then selects
                // each document in turn with that tab open.
                Tab(structure(docs[0])).Selected = true;
                foreach (BritezaObject doc in docs)
                {
                    // For each document, the open structure page refills, and its first node must
                    // be the selected document.
                    BritezaUltraGridTree tv = Data.Field<BritezaUltraGridTree>(structure(doc), "ultraTree");
                    Assert.True(Data.WaitFor(() => tv.Nodes.Count > 0));
                    Assert.Equal(doc.id, (tv.Nodes[0].Cells["绑定对象"].Value as BritezaGraphNode).entity.id);
                }
                frm.Close();
            }
            Assert.Empty(TestUi.Messages);
        }
    }

    /// <summary>Editing an iteration's description from the document history page's iteration menu.</summary>
    [Collection("server")]
    public class DocHistoryMenuTests
    {
        /// <summary>
        /// Each test starts logged in as admin.
        /// </summary>
        public DocHistoryMenuTests()
        {
            WebLoginMgr.Login("admin", "admin");
        }

        /// <summary>
        /// "编辑描述" in the history page's iteration menu ("历史版本(选中)" of FormObjectDocHistory) opens
        /// FormObjectDocEditDescription on the iteration; the text is saved to the iteration and shown in the history.
        /// </summary>
        [Fact]
        public void IterationDescriptionEditedFromHistoryMenuIsSavedAndShown()
        {
            BritezaObject folder, doc = WorkflowTests.NewDocInFolder(".txt", "x", out folder);
            string strText = Data.Name("d");
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (Form host = new Form())
            using (FormObjectUIMgr mgr = new FormObjectUIMgr())
            {
                host.Controls.Add(mgr);
                host.Show();
                // Builds the pages configured for "PDM_ObjProp_文档", then selects the history
                // page's tab.
                mgr.ShowUIPage(new BritezaGraphNode { entity = doc }, new BritezaGraphNode { entity = folder }, "PDM_ObjProp_文档");
                FormObjectDocHistory page = Data.Controls(mgr).OfType<FormObjectDocHistory>().Single();
                Data.Controls(mgr).OfType<UltraTabControl>().Single().Tabs.Cast<UltraTab>().Single(t => t.TabPage.Controls[0].Controls.Contains(page)).Selected = true;
                BritezaUltraGridTree tree = Data.Field<BritezaUltraGridTree>(page, "ultraTree");
                // Iterations are the second level of the tree: the children of the revision nodes.
                IEnumerable<UltraTreeNode> Itrs() => tree.Nodes.Cast<UltraTreeNode>().SelectMany(n => n.Nodes.Cast<UltraTreeNode>());
                Assert.True(Data.WaitFor(() => Itrs().Any()));
                // A new document has exactly one iteration, so Single finds it.
                UltraTreeNode nodeItr = Itrs().Single();
                long lItrId = (nodeItr.Cells["绑定对象"].Value as BritezaGraphNode).entity.id;
                nodeItr.Selected = true;
                // The private m_treeNode is set to the iteration node, so the private parameter
                // builder treats this iteration as the clicked node.
                typeof(FormObjectDocHistory).GetField("m_treeNode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, nodeItr);
                BritezaGraph param = (BritezaGraph)typeof(FormObjectDocHistory).GetMethod("_GetContextMenuParam", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
                // The menu comes from the configured "历史版本(选中)" entry with that parameter.
                BritezaContextMenuStrip menu = BritezaContextMenuStripHelper.GetInstance().GetBritezaContextMenu("PDM", "历史版本(选中)", param, page, false);
                // Registered before the click: the dialog gets the text and is confirmed with
                // btnSure.
                RibbonEditorTests.OnDialog<FormObjectDocEditDescription>(dlg =>
                {
                    Data.Field<RichTextBox>(dlg, "richTextBoxDescription").Text = strText;
                    Data.Field<Infragistics.Win.Misc.UltraButton>(dlg, "btnSure").PerformClick();
                });
                menu.Items.OfType<BritezaContextMenuItem>().First(i => i.Text == "编辑描述").DoClickAction(emBritezaContextMenuItemClickType.ContextMenu);
                // The description is saved on the iteration, loaded here by its id.
                Assert.Equal(strText, new WebPersistenceMgr(null).Load(new BritezaObject(lItrId, "PdmDocumentItr")).GetPropVal("description"));
                // The history page then shows the new text in its "描述" column.
                Assert.True(Data.WaitFor(() => Itrs().Any(n => (n.Cells["描述"].Value as string) == strText)));
                host.Close();
            }
            Assert.Empty(TestUi.Messages);
        }
    }
}
