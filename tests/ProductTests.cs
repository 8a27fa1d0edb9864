/*
 * Exercises the product and folder screens end to end against the server: the product tree with
 * its BOM version, compare and child-BOM pages, BOM extraction from folders, rights dialogs, role
 * membership, person/role/department maintenance and project progress. Product and AddParts build
 * a class, a product and its working BOM through ProductInputEBom, and ProductUpgradeBOM turns
 * that BOM into baselines; Children reads back what the server holds for a baseline or the working
 * BOM. The tests open the real forms and reach their private controls through Data.Field. Modal
 * dialogs are driven by RibbonEditorTests.OnDialog handlers, which are registered before the click
 * that opens the dialog. Message boxes are answered inside TestUi.AnswerMessageBoxes and land in
 * TestUi.Messages, which each test clears before it checks them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Briteza.Base.CommonUI;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.BusinessModule;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.Global;
using Briteza.Pdm.WebServiceMgr;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// The product structure tree, BOM baselines, child BOM editing, folders into products, project progress,
    /// role members, person/role/department maintenance.
    /// </summary>
    [Collection("server")]
    public class ProductTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this constructor runs once per test.
        /// </summary>
        public ProductTests()
        {
            // Each test starts as admin, even when an earlier test logged in as another user.
            WebLoginMgr.Login("admin", "admin");
        }

        /// <summary>A product under a new top product class, with the given parts (name, child names...) in its working BOM.</summary>
        static BritezaObject Product(out BritezaObject _cls, params string[][] _arrParts)
        {
            // The class is stored first so that the product can be linked under it.
            _cls = Data.Store(CoreTests.Obj("PlmProductClassification", "name", Data.Name("C")));
            // Linking through PlmProductClassProduct makes the product a child of the class, and
            // the product tree then lists it under that class.
            BritezaObject product = Data.Link(_cls, "PlmProductClassProduct", CoreTests.Obj("PlmProduct", "name", Data.Name("P")));
            AddParts(product, _arrParts);
            return product;
        }

        /// <summary>Merges parts into the product's working BOM: each array is a top part followed by its children.</summary>
        static void AddParts(BritezaObject _product, params string[][] _arrParts)
        {
            // Each array becomes one top part on PdmProductPartLink with its remaining names as
            // children on PdmPartPartLink. For example, { "A", "A1" } gives part A with child A1,
            // and a one-name array gives a top part with no children.
            List<BritezaGraphNode> lst = _arrParts.Select(a =>
            {
                BritezaGraphNode top = new BritezaGraphNode { entity = CoreTests.Obj("PlmPart", "name", a[0]), relation = new BritezaLink { lType = "PdmProductPartLink" } };
                foreach (string strChild in a.Skip(1))
                {
                    top.AddChildNode(new BritezaGraphNode { entity = CoreTests.Obj("PlmPart", "name", strChild), relation = new BritezaLink { lType = "PdmPartPartLink" } });
                }
                return top;
            }).ToList();
            // Snapshot id 0 addresses the working BOM. Merge mode keeps the parts already there:
            // after ProductTreeListsClassAndProductAndItsPageLoadsEachBaseline adds b, the working
            // BOM holds a, a1 and b.
            PdmWebDRProductMgr.ProductInputEBom(_product.id, 0, lst, emGraphMergeMode.Merge);
        }

        /// <summary>
        /// Matches nodes whose Tag is a graph node carrying the given entity id. Nodes with any
        /// other Tag are skipped, and the result is null when no node matches.
        /// </summary>
        static UltraTreeNode Find(IEnumerable<UltraTreeNode> _nodes, long _lId) => _nodes.FirstOrDefault(n => (n.Tag as BritezaGraphNode)?.entity.id == _lId);

        /// <summary>
        /// Pre-order walk that yields the node itself first and then each subtree; callers use
        /// Skip(1) to leave out the root.
        /// </summary>
        static IEnumerable<UltraTreeNode> All(UltraTreeNode _node) => new[] { _node }.Concat(_node.Nodes.Cast<UltraTreeNode>().SelectMany(All));

        /// <summary>Shows the product structure tree, expands the product class and selects the product (its pages open).</summary>
        static void SelectProduct(FormProductMainTree _frm, BritezaObject _cls, BritezaObject _product)
        {
            _frm.Show();
            // The tree is refreshed before its nodes are searched.
            _frm.Refresh();
            FormObjectTree tree = _frm.GetTreeControl();
            // The class node is looked for at every depth of the tree.
            UltraTreeNode nodeCls = Find(tree.GetTree().Nodes.Cast<UltraTreeNode>().SelectMany(All), _cls.id);
            // The class is expanded before the product is looked for among its direct children.
            nodeCls.Expanded = true;
            tree.SelectTreeNode(Find(nodeCls.Nodes.Cast<UltraTreeNode>(), _product.id), true);
        }

        /// <summary>
        /// Names are sorted so that assertions do not depend on the order of nodes in the tree.
        /// </summary>
        static IList<string> Names(IEnumerable<UltraTreeNode> _nodes) => _nodes.Select(n => (n.Tag as BritezaGraphNode).entity.GetPropVal("name")).OrderBy(s => s).ToList();

        /// <summary>
        /// The product structure tree lists a product class with its product; the product's "BOM版本" page (from the
        /// SysObjectUICfg rows) lists the empty version and the baselines with the current one preselected, and loads the BOM
        /// as each baseline holds it.
        /// </summary>
        [Fact]
        public void ProductTreeListsClassAndProductAndItsPageLoadsEachBaseline()
        {
            string a = Data.Name("A"), a1 = Data.Name("A1"), b = Data.Name("B");
            BritezaObject cls;
            BritezaObject product = Product(out cls, new[] { a, a1 });
            // The baseline is taken before b is added, so it holds only a and a1 while the working
            // BOM later gains b.
            BritezaObject sn = PdmWebDRProductMgr.ProductUpgradeBOM(product.id, 0, true);
            AddParts(product, new[] { b });
            // Earlier messages are cleared so that the final Assert.Empty sees only message boxes
            // raised by this test.
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (FormProductMainTree frm = new FormProductMainTree())
            {
                SelectProduct(frm, cls, product);

                FormObjectUISnapshot_Product page = null;
                // The page appears only once the product is selected, and its combo may still be
                // empty at first, so the test waits for both.
                Assert.True(Data.WaitFor(() => (page = Data.Controls(frm).OfType<FormObjectUISnapshot_Product>().FirstOrDefault()) != null
                    && Data.Field<UltraComboEditor>(page, "cbBomVersion").Items.Count > 0));
                UltraComboEditor combo = Data.Field<UltraComboEditor>(page, "cbBomVersion");
                // The combo lists the empty version, id 0, ahead of the baseline.
                Assert.Equal(new long[] { 0, sn.id }, combo.Items.Cast<ValueListItem>().Select(i => (i.DataValue as BritezaObject).id));
                // ProductUpgradeBOM was called with true, and the page is expected to preselect
                // that baseline.
                Assert.Equal(sn.id, (combo.SelectedItem.DataValue as BritezaObject).id);

                Button load = Data.Field<Button>(page, "btnLoad");
                FormObjectTree bom = Data.Field<FormObjectTree>(page, "m_frmObjectTree");
                // With the baseline selected, Load shows only the two parts it holds.
                load.PerformClick();
                Assert.Equal(new[] { a, a1 }.OrderBy(s => s), Names(All(bom.GetRootNode()).Skip(1)));
                // Item 0, the empty version, loads the working BOM, which includes b.
                combo.SelectedItem = combo.Items[0];
                load.PerformClick();
                Assert.Equal(new[] { a, a1, b }.OrderBy(s => s), Names(All(bom.GetRootNode()).Skip(1)));
                frm.Close();
            }
            Assert.Empty(TestUi.Messages);
        }

        /// <summary>
        /// The BOM version dialog (the product menu's "BOM版本") adds baselines (each new one current), opens the compare dialog on the selected
        /// and the current one (the two renamed alike), refuses to delete the current one while others exist, deletes an older one, and sets
        /// the empty version current again.
        /// </summary>
        [Fact]
        public void BomVersionDialogAddsDeletesAndSetsCurrent()
        {
            BritezaObject cls;
            BritezaObject product = Product(out cls, new[] { Data.Name("A") });
            WebSnapshotMgr mgr = new WebSnapshotMgr(null);
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            MenuDialog<FormProductBomVersion>("ProductBomVersionClick", product, frm =>
            {
                UltraComboEditor combo = Data.Field<UltraComboEditor>(frm, "cbBomVersion");
                Button Btn(string _strName) => Data.Field<Button>(frm, _strName);
                // Two upgrades give two baselines; the assertions below expect the later one to be
                // current.
                Btn("btnUpgradeBOM").PerformClick();
                Btn("btnUpgradeBOM").PerformClick();
                IList<BritezaObject> lstSn = mgr.GetAllSnapshot((short)SnapshotType.ProductBOM, product);
                Assert.Equal(2, lstSn.Count);
                // Baselines are told apart by id, and the lower id is the older one.
                BritezaObject snOld = lstSn.OrderBy(o => o.id).First(), snNew = lstSn.OrderBy(o => o.id).Last();
                Assert.Equal(snNew.id, mgr.GetCurrentSnapshot((short)SnapshotType.ProductBOM, product).id);
                Assert.Equal(new long[] { 0, snOld.id, snNew.id }, combo.Items.Cast<ValueListItem>().Select(i => (i.DataValue as BritezaObject).id));
                Assert.Equal(snNew.id, (combo.SelectedItem.DataValue as BritezaObject).id);
                // The current baseline is selected and more than one baseline exists, so Delete
                // starts disabled.
                Assert.False(Btn("btnBOMDelete").Enabled);

                // Selecting the older baseline makes it the target of both the compare and the
                // delete that follow.
                combo.SelectedItem = combo.Items.Cast<ValueListItem>().Single(i => (i.DataValue as BritezaObject).id == snOld.id);
                // The older baseline is renamed to the newer one's name, so the compare dialog
                // must pick its two sides by object and not by name.
                BritezaObject same = new BritezaObject(snOld.id, snOld.type);
                same.SetPropVal("name", snNew.GetPropVal("name"));
                new WebPersistenceMgr(null).Update(same);
                long[] compared = null;
                // The handler is registered before the click, records each side's selected id (0
                // when nothing is selected) and closes the modal dialog so the click returns.
                RibbonEditorTests.OnDialog<FormProductBomVerCompare>(dlg =>
                {
                    compared = new[] { "ucombLeft", "ucombRight" }.Select(c => (Data.Field<UltraComboEditor>(dlg, c).SelectedItem?.DataValue as BritezaObject)?.id ?? 0).ToArray();
                    dlg.Close();
                });
                Btn("btnVerCompare").PerformClick();
                Assert.Equal(new[] { snOld.id, snNew.id }, compared);
                // Delete acts on the selected older baseline; the newer, current one must survive.
                Btn("btnBOMDelete").PerformClick();
                Assert.Equal(new[] { snNew.id }, mgr.GetAllSnapshot((short)SnapshotType.ProductBOM, product).Select(o => o.id));

                // The empty version (id 0) is selected and made current, which leaves either no
                // current baseline or one with id 0.
                combo.SelectedItem = combo.Items[0];
                Btn("btnSetAsCurVer").PerformClick();
                BritezaObject cur = mgr.GetCurrentSnapshot((short)SnapshotType.ProductBOM, product);
                Assert.True(cur == null || cur.id == 0);
                Assert.Equal(0, (combo.SelectedItem.DataValue as BritezaObject).id);
            });
            // Built with true as its second argument, the dialog keeps its delete button hidden.
            using (FormProductBomVersion frm = new FormProductBomVersion(product, true))
            {
                frm.Show();
                Assert.False(Data.Field<Button>(frm, "btnBOMDelete").Visible);
                frm.Hide();
            }
        }

        /// <summary>
        /// Runs the context-menu handler _strClass on _obj (the selected tree node, as the trees hand it on) and _act on the modal
        /// dialog T that it opens; the dialog is closed after _act, and what _act threw is thrown here.
        /// </summary>
        static void MenuDialog<T>(string _strClass, BritezaObject _obj, Action<T> _act) where T : Form
        {
            // The handler runs inside the modal loop that ContextMenuClick starts. An exception is
            // stored, the dialog is closed in finally so the modal call can return, and the stored
            // exception is thrown afterwards.
            Exception failure = null;
            RibbonEditorTests.OnDialog<T>(dlg => { try { _act(dlg); } catch (Exception ex) { failure = ex; } finally { dlg.Close(); } });
            // The handler receives a graph whose single root is the object, as a tree hands over
            // its selected node, with null as the second argument.
            PdmReflectHelper.ContextMenuClick(_strClass, new object[] { new BritezaGraph { roots = { new BritezaGraphNode { entity = _obj } } }, null });
            if (failure != null) throw failure;
        }

        /// <summary>
        /// The product's "BOM对比" page compares two baselines by the class's match rule: a part only in the right one is
        /// light green there with a "无" placeholder on the left; a part whose quantity changed is paired unmarked, each side
        /// showing its own quantity.
        /// </summary>
        [Fact]
        public void BomComparePageShowsPartOnlyInOneBaselineOnItsSide()
        {
            string a = Data.Name("A"), a1 = Data.Name("A1"), c = Data.Name("C");
            BritezaObject cls;
            BritezaObject product = Product(out cls, new[] { a, a1 });
            // sn1 holds a with child a1; c is added after it, so only sn2 holds c.
            BritezaObject sn1 = PdmWebDRProductMgr.ProductUpgradeBOM(product.id, 0, true);
            AddParts(product, new[] { c });
            BritezaObject sn2 = PdmWebDRProductMgr.ProductUpgradeBOM(product.id, 0, true);
            // sn1 gets a name of its own so the two baselines can be told apart in the page's
            // combo.
            sn1.SetPropVal("name", "V1");
            new WebPersistenceMgr(null).Update(sn1);
            // a1 is taken from sn2 as a's only child there, so the quantity edit below touches sn2
            // only.
            BritezaGraphNode nodeA1 = Children(sn2, Children(sn2, product, "PdmProductPartLink").Single(n => n.entity.GetPropVal("name") == a).entity, "PdmPartPartLink").Single();
            nodeA1.relation.SetPropVal("count", "5");
            // The relation is saved under its parent part (objIdA) within sn2, so sn1 keeps a1
            // with no count.
            PdmWebDRPartMgr.PartUpdateChild(nodeA1.relation.objIdA, sn2.id, new List<BritezaGraphNode> { nodeA1 });
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (FormProductMainTree frm = new FormProductMainTree())
            {
                SelectProduct(frm, cls, product);
                UltraTab tab = null;
                // The tab may not exist right after selection, so the test waits for it before
                // selecting it.
                Assert.True(Data.WaitFor(() => (tab = Data.Controls(frm).OfType<UltraTabControl>().SelectMany(t => t.Tabs.Cast<UltraTab>()).FirstOrDefault(t => t.Text == "BOM对比")) != null));
                tab.Selected = true;
                FormObjectUIBOM_Product page = null;
                Assert.True(Data.WaitFor(() => (page = Data.Controls(frm).OfType<FormObjectUIBOM_Product>().FirstOrDefault()) != null
                    && Data.Field<UltraComboEditor>(page, "cbBomVersion").Items.Count == 3));
                UltraComboEditor combo = Data.Field<UltraComboEditor>(page, "cbBomVersion");
                // sn1 becomes the left side; the right side is expected to show sn2.
                combo.SelectedItem = combo.Items.Cast<ValueListItem>().Single(i => (i.DataValue as BritezaObject).id == sn1.id);
                Data.Field<Button>(page, "btnCom").PerformClick();
                UltraTreeNode left = Data.Field<FormObjectTree>(page, "m_frmObjectTree").GetRootNode(), right = Data.Field<FormObjectTree>(page, "m_frmObjectTreeRight").GetRootNode();
                // Each row is formatted as name, relation count and colour. The count is empty
                // where none is set, and LightGreen is compared by ARGB because a colour built
                // from values has a different Name than the known colour.
                string Row(UltraTreeNode _n) => (_n.Tag as BritezaGraphNode).entity.GetPropVal("name") + ":" + (_n.Tag as BritezaGraphNode).relation?.GetPropVal("count") + ":" + (_n.Override.NodeAppearance.BackColor.ToArgb() == Color.LightGreen.ToArgb() ? "green" : _n.Override.NodeAppearance.BackColor.Name);
                // On the left, the part missing there is shown as the "无" placeholder, and a1 has
                // no count.
                Assert.Equal(new[] { a + "::White", a1 + "::White", "无::White" }, All(left).Skip(1).Select(Row));
                // On the right, a1 shows its count of 5 and c, present only in sn2, is green.
                Assert.Equal(new[] { a + "::White", a1 + ":5:White", c + "::green" }, All(right).Skip(1).Select(Row));
                frm.Close();
            }
            Assert.Empty(TestUi.Messages);
        }

        /// <summary>
        /// "提取BOM" on a product folder extracts its NX models (the stand-in gives a part per file) and imports them into
        /// the product's BOM: merge keeps the parts there, replace leaves only the extracted ones.
        /// </summary>
        [Fact]
        public void ExtractBomOfProductFolderImportsIntoProductMergedOrReplaced()
        {
            string old = Data.Name("O"), code = Data.Name("K");
            BritezaObject cls;
            BritezaObject product = Product(out cls, new[] { old });
            // The folder is stored with FolderType "1" and linked to the product through
            // PdmProductFolderLink.
            BritezaGraphNode folder = new BritezaGraphNode { entity = Data.Link(product, "PdmProductFolderLink", CoreTests.Obj("PdmFolder", "name", Data.Name("F"), "FolderType", "1")) };
            // The model is named code_轴.prt inside a fresh directory named after the code.
            string file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), code)).FullName, code + "_轴.prt");
            File.WriteAllText(file, "nx");
            // Registers the extract dialog handler, runs ExtractFolderClick on the folder and
            // returns the sorted names of the product's top parts in the working BOM (Children
            // with a null snapshot). The handler extracts as PROASM3D, picks rbMix or rbReplace,
            // imports, and closes the dialog itself if the import did not set OK, so the modal
            // call always returns.
            IList<string> Bom(bool _bMerge)
            {
                RibbonEditorTests.OnDialog<FormDrawingExtractTool>(dlg =>
                {
                    Data.Field<ComboBox>(dlg, "cbExtractType").SelectedItem = emExtractType.PROASM3D;
                    Data.Field<Button>(dlg, "btnExtract").PerformClick();
                    Data.Field<RadioButton>(dlg, _bMerge ? "rbMix" : "rbReplace").Checked = true;
                    Data.Field<Button>(dlg, "btnInputPDM").PerformClick();
                    if (dlg.DialogResult != DialogResult.OK) dlg.Close();
                });
                Assert.Equal(emBritezaContextMenuItemDoneType.Done, PdmReflectHelper.ContextMenuClick("ExtractFolderClick", new object[] { new BritezaGraph { roots = { folder } }, null }));
                return Children(null, product, "PdmProductPartLink").Select(n => n.entity.GetPropVal("name")).OrderBy(t => t).ToList();
            }
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            {
                // The model is uploaded into the folder first, so the extraction has a document to
                // work on.
                using (FormUploadDocument up = new FormUploadDocument(folder, "PdmDocumentRev", new[] { file }))
                {
                    RibbonEditorTests.OnDialog<FormUploadDocument>(dlg => Data.Controls(dlg).OfType<Button>().First(b => b.Text == "上传").PerformClick());
                    Assert.Equal(DialogResult.OK, up.ShowDialog());
                }
                // The part expected from the file drops the first two characters of the code.
                string strNew = code.Substring(2) + "_轴"; // 代号_名称.prt
                // Merge keeps the part that was already there beside the extracted one.
                Assert.Equal(new[] { strNew, old }.OrderBy(t => t), Bom(true));
                // Replace leaves only the extracted part.
                Assert.Equal(new[] { strNew }, Bom(false));
            }
            // Every message must contain "导入BOM完成"; with no messages at all this check passes.
            Assert.All(TestUi.Messages, m => Assert.Contains("导入BOM完成", m));
        }

        /// <summary>
        /// "提取BOM" on a plain folder imports the part of its 3D model into the chosen baseline and attaches the model with
        /// the call of its own class (a non-extractable document beside it does not decide the class).
        /// </summary>
        [Fact]
        public void ExtractBomOfFolderAttachesModelByItsClass()
        {
            BritezaGraphNode folder = new BritezaGraphNode { entity = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("F"))) };
            // The folder gets its own baseline with FolderUpgradeBOM, which is offered in the
            // snapshot dialog below.
            BritezaObject sn = PdmWebDRFolderMgr.FolderUpgradeBOM(folder.entity.id, 0);
            string file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Data.Name("X"))).FullName, Data.Name("K") + "_轴.prt");
            File.WriteAllText(file, "nx");
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            {
                // The file is uploaded as a 3D document, Pdm3DDocumentRev.
                using (FormUploadDocument up = new FormUploadDocument(folder, "Pdm3DDocumentRev", new[] { file }))
                {
                    RibbonEditorTests.OnDialog<FormUploadDocument>(dlg => Data.Controls(dlg).OfType<Button>().First(b => b.Text == "上传").PerformClick());
                    Assert.Equal(DialogResult.OK, up.ShowDialog());
                }
                Data.Doc(folder.entity);
                RibbonEditorTests.OnDialog<FormDrawingExtractTool>(dlg =>
                {
                    Data.Field<ComboBox>(dlg, "cbExtractType").SelectedItem = emExtractType.PROASM3D;
                    Data.Field<Button>(dlg, "btnExtract").PerformClick();
                    // The snapshot selection dialog opens after extraction, so its handler is
                    // registered inside the extract dialog's handler. SelectSnapshot is set
                    // through reflection and then OK is clicked.
                    RibbonEditorTests.OnDialog<FormSelectShapshot>(sel =>
                    {
                        typeof(FormSelectShapshot).GetProperty("SelectSnapshot").SetValue(sel, sn);
                        Data.Field<Button>(sel, "btnOK").PerformClick();
                    });
                    Data.Field<RadioButton>(dlg, "rbMix").Checked = true;
                    Data.Field<Button>(dlg, "btnInputPDM").PerformClick();
                    // The dialog is closed when the import did not set OK, so the modal call
                    // returns.
                    if (dlg.DialogResult != DialogResult.OK) dlg.Close();
                });
                Assert.Equal(emBritezaContextMenuItemDoneType.Done, PdmReflectHelper.ContextMenuClick("ExtractFolderClick", new object[] { new BritezaGraph { roots = { folder } }, null }));
            }
            Assert.All(TestUi.Messages, m => Assert.Contains("导入BOM完成", m));
            // The uploaded file must appear among the 3D documents of the parts that the folder
            // holds in sn.
            Assert.Contains(Path.GetFileName(file), PdmWebDRPartMgr.PartGet(folder.entity, sn, true, false)
                .SelectMany(n => PdmWebDRPartMgr.PartGet3DDocument(n.entity.id)).Select(n => n.entity.GetPropVal("name")));
        }

        /// <summary>
        /// In a folder template's rights dialog a ticked non-participant right is saved: 保存 returns OK with the right
        /// (named by its class column) in GetLstObjMgr, as FormFolderTemplateCfg reads it.
        /// </summary>
        [Fact]
        public void TemplateRightsDialogSavesTickedRightAndReturnsOk()
        {
            // The folder is not stored; the second argument true opens the dialog for a template.
            BritezaGraphNode folder = new BritezaGraphNode { entity = CoreTests.Obj("PdmFolder", "name", Data.Name("T")) };
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (FormRightManagement frm = new FormRightManagement(folder, true, null))
            {
                RibbonEditorTests.OnDialog<FormRightManagement>(dlg =>
                {
                    // The first row of the non-object-manager grid is the right that gets ticked.
                    DataGridViewRow row = Data.Field<DataGridView>(dlg, "dataGridViewNonObjMgrFunction").Rows[0];
                    row.Cells["ColumnSelectSecurity"].Value = true;
                    Data.Field<Button>(dlg, "buttonOK").PerformClick();
                    // The dialog is closed when OK did not set the result, so the ShowDialog below
                    // still returns.
                    if (dlg.DialogResult != DialogResult.OK) dlg.Close();
                });
                Assert.Equal(DialogResult.OK, frm.ShowDialog());
                BritezaObject right = Assert.Single(frm.GetLstObjMgr());
                // The saved right is a SysNonObjMgr object named "文件夹".
                Assert.Equal(new[] { "SysNonObjMgr", "文件夹" }, new[] { right.type, right.GetPropVal("name") });
            }
            // Exactly one message box is expected: the save confirmation.
            Assert.Equal(new[] { "保存成功!" }, TestUi.Messages);
        }

        /// <summary>On a stored folder a non-participant right ticked and saved, then unticked and saved again, is stored disabled</summary>
        [Fact]
        public void ObjectRightsDialogSavesUntickingASavedRight()
        {
            BritezaObject folder = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("R")));
            using (TestUi.AnswerMessageBoxes())
            {
                // The first pass ticks and saves the right; the second unticks and saves it again.
                foreach (bool bTick in new[] { true, false })
                {
                    using (FormRightManagement frm = new FormRightManagement(new BritezaGraphNode { entity = folder }))
                    {
                        RibbonEditorTests.OnDialog<FormRightManagement>(dlg =>
                        {
                            Data.Field<DataGridView>(dlg, "dataGridViewNonObjMgrFunction").Rows[0].Cells["ColumnSelectSecurity"].Value = bTick;
                            Data.Field<Button>(dlg, "buttonOK").PerformClick();
                            // The dialog is closed when OK did not set the result, so ShowDialog
                            // returns and the next pass can run.
                            if (dlg.DialogResult != DialogResult.OK) dlg.Close();
                        });
                        Assert.Equal(DialogResult.OK, frm.ShowDialog());
                    }
                }
            }
            // A single SysNonObjMgr row for the folder, with EnableFlag "0", shows that unticking
            // updates the saved row rather than adding a row or deleting it.
            Assert.Equal("0", Assert.Single(CoreTests.Query("SysNonObjMgr", "MgrOBJID", folder.id.ToString())).GetPropVal("EnableFlag"));
        }

        /// <summary>
        /// roots[0] is the parent as found in the given snapshot, and its children are the nodes
        /// linked by the relation. Indexing throws when the query returns no root.
        /// </summary>
        static IList<BritezaGraphNode> Children(BritezaObject _sn, BritezaObject _parent, string _strRel) =>
            new WebQueryMgr(null).QueryObjectGraph(_sn, _parent, new List<string> { _strRel }, null, false).roots[0].children;

        /// <summary>
        /// The child BOM page of a part in a baseline lists its children there; the quantity edited on the selected row is
        /// saved to that baseline only, the working BOM keeps its own.
        /// </summary>
        [Fact]
        public void ChildBomPageSavesEditedRowsInItsBaseline()
        {
            string x = Data.Name("X"), y = Data.Name("Y"), z = Data.Name("Z");
            BritezaObject cls;
            // The product gets one top part, x, with children y and z.
            BritezaObject product = Product(out cls, new[] { x, y, z });
            BritezaObject sn = PdmWebDRProductMgr.ProductUpgradeBOM(product.id, 0, true);
            // Only x is a top part, so Single picks it from the baseline.
            BritezaObject part = Children(sn, product, "PdmProductPartLink").Single().entity;
            // *currentSN tells the child BOM page which baseline it reads and saves.
            part.SetPropVal("*currentSN", sn.id.ToString());
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (Form host = new Form())
            using (FormPartChildBom_Part page = new FormPartChildBom_Part())
            {
                // The page is initialised with the part before it is hosted and shown, and ShowMe
                // then fills the grid.
                page.InitDataBeforeShow(new BritezaGraphNode { entity = part }, null, null, "");
                host.Controls.Add(page);
                host.Show();
                page.ShowMe();
                DataGridView grid = Data.Field<BritezaGrid>(page, "m_jgrid").Grid;
                Assert.Equal(new[] { y, z }.OrderBy(t => t), grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["name"].Value).OrderBy(t => t));
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["name"].Value == y);
                // The Link__count column edits the quantity on the relation to the child.
                row.Cells["Link__count"].Value = "3";
                grid.ClearSelection();
                // Only y's row is selected, because the save updates the selected rows.
                row.Selected = true;
                Data.Field<Button>(page, "btnSave").PerformClick();
                host.Close();
            }
            Assert.Single(TestUi.Messages); // 当前选中已更新
            // The baseline now holds the quantity 3 for y.
            Assert.Equal("3", Children(sn, part, "PdmPartPartLink").Single(n => n.entity.GetPropVal("name") == y).relation.GetPropVal("count"));
            // Snapshot id 0 reads the working BOM, which must keep its own quantity.
            Assert.NotEqual("3", Children(new BritezaObject(0, "SysSnapshot"), part, "PdmPartPartLink").Single(n => n.entity.GetPropVal("name") == y).relation.GetPropVal("count"));
        }

        /// <summary>
        /// The shipped ribbon's 刷新 of the product tree (FormProductMainTree.Refresh on the open tree) brings a
        /// baseline made current since the tree was read: the product's parts come from it, with its *currentSN (子BOM saves there).
        /// </summary>
        [Fact]
        public void RibbonRefreshOfProductTreeShowsNewCurrentBaselineParts()
        {
            BritezaObject cls;
            BritezaObject product = Product(out cls, new[] { Data.Name("A") });
            // Ribbon items are looked up by their shipped keys, so the test clicks them as the
            // main window would.
            Dictionary<string, RibbonItemInfo> items = TestUi.ShippedRibbon();
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (Form host = new Form())
            {
                TabControl tabs = new TabControl { Dock = DockStyle.Fill };
                host.Controls.Add(tabs);
                host.Show();
                // MainRibbonMgr opens the product tree inside the host's tab control.
                MainRibbonMgr mgr = new MainRibbonMgr(host, tabs);
                FormProductMainTree frm = (FormProductMainTree)mgr.ClickRibbonItem(items["Design_窗口_产品结构树"]);
                // Clicks 刷新 first, then expands the class and the product and returns the
                // *currentSN of each part under the product.
                IList<string> PartSN()
                {
                    mgr.ClickRibbonItem(items["Design_产品结构树_刷新"]);
                    UltraTreeNode nodeCls = Find(frm.GetTreeControl().GetTree().Nodes.Cast<UltraTreeNode>().SelectMany(All), cls.id);
                    nodeCls.Expanded = true;
                    UltraTreeNode nodeProduct = Find(nodeCls.Nodes.Cast<UltraTreeNode>(), product.id);
                    nodeProduct.Expanded = true;
                    return nodeProduct.Nodes.Cast<UltraTreeNode>().Select(n => (n.Tag as BritezaGraphNode).entity.GetPropVal("*currentSN")).ToList();
                }
                // Before any baseline exists, every part's *currentSN is empty or "0".
                Assert.DoesNotContain(PartSN(), s => s.Length > 0 && s != "0");
                // The baseline is made after the tree was first read, so only the refresh can show
                // it.
                BritezaObject sn = PdmWebDRProductMgr.ProductUpgradeBOM(product.id, 0, true);
                // After refreshing, the single part carries the new baseline's id.
                Assert.Equal(new[] { sn.id.ToString() }, PartSN());
            }
            Assert.Empty(TestUi.Messages);
        }

        /// <summary>
        /// Through the folder menu's "文件夹转产品", the checked sub-folders of a folder become products of the chosen product class; an unchecked one does not, nor
        /// one whose name (the chosen duplicate check) a product of the class already has.
        /// </summary>
        [Fact]
        public void FoldersToQcpMakesProductsOfCheckedNewSubFolders()
        {
            BritezaObject cls;
            // An existing product with no parts supplies the name that the duplicate check must
            // find.
            BritezaObject existing = Product(out cls);
            BritezaObject folder = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("F")));
            string s1 = Data.Name("S1"), s2 = Data.Name("S2");
            // Three sub-folders are made: s1, s2 and one that shares the existing product's name.
            foreach (string strName in new[] { s1, s2, existing.GetPropVal("name") })
            {
                Data.Link(folder, "PdmFolderHierarchy", CoreTests.Obj("PdmFolder", "name", strName));
            }
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            MenuDialog<FormFoldersToQcp>("FoldersToQcpClick", folder, frm =>
            {
                // The folder's node is the list's first root, with the sub-folders under it; only
                // s1 is unchecked here.
                UltraTreeNode nodeFolder = Data.Field<UltraTree>(frm, "utFolderList").Nodes[0];
                nodeFolder.Nodes.Cast<UltraTreeNode>().Single(n => (n.Tag as BritezaGraphNode).entity.GetPropVal("name") == s1).CheckedState = CheckState.Unchecked;
                UltraTree treeCls = Data.Field<UltraTree>(frm, "utProductClass");
                treeCls.Nodes.Cast<UltraTreeNode>().SelectMany(All).Single(n => (n.Tag as BritezaGraphNode).entity.id == cls.id).Selected = true;
                ComboBox combo = Data.Field<ComboBox>(frm, "comBCheckRepeat");
                // The duplicate-check item ending in "|name" compares by name.
                combo.SelectedItem = combo.Items.Cast<string>().First(i => i.EndsWith("|name"));
                Data.Field<Button>(frm, "btnSure").PerformClick();
            });
            // Only s2 becomes a new product: s1 was unchecked and the third name was already
            // taken, so the class holds the existing product and s2.
            Assert.Equal(new[] { existing.GetPropVal("name"), s2 }.OrderBy(t => t),
                Children(null, cls, "PlmProductClassProduct").Select(n => n.entity.GetPropVal("name")).OrderBy(t => t));
        }

        /// <summary>
        /// In role and user administration a role's tab adds a user as a member (moved to the members list, shown under the
        /// role in the tree) and removes them again.
        /// </summary>
        [Fact]
        public void RoleTabAddsAndRemovesAMember()
        {
            BritezaObject role = Data.Store(CoreTests.Obj("SysRole", "name", Data.Name("r")));
            // The user is created in another role, so they start outside this role's members.
            BritezaObject user = ViewTests.NewUser(Data.Store(CoreTests.Obj("SysRole", "name", Data.Name("o"))));
            // Asks the server for the role's members over SysRoleOfPerson.
            IList<long> Members() => new WebQueryMgr(null).QueryRelatedGraphNode(null, role, "SysRoleOfPerson", null, null, false).Select(n => n.entity.id).ToList();
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (FormRoleUserMgr frm = new FormRoleUserMgr())
            {
                frm.Show();
                UltraTree tree = Data.Field<BritezaUltraTree>(frm, "ultraTreeRole");
                UltraTreeNode nodeRole = tree.Nodes.Cast<UltraTreeNode>().Single(n => (n.Tag as BritezaGraphNode)?.entity.id == role.id);
                nodeRole.Selected = true;
                FormMemberMgr members = null;
                // The members control appears only after the role node is selected, so the test
                // waits up to 3000 for it.
                Assert.True(Data.WaitFor(() => (members = Data.Controls(frm).OfType<FormMemberMgr>().FirstOrDefault()) != null, 3000));
                Data.Controls(frm).OfType<UltraTabControl>().Select(t => t.Tabs.Cast<UltraTab>().FirstOrDefault(u => u.Text == "成员")).Single(u => u != null).Selected = true;
                BritezaUltraGrid left = Data.Field<BritezaUltraGrid>(members, "m_gridLeft"), right = Data.Field<BritezaUltraGrid>(members, "m_gridRight");
                // Returns the user's row in a grid, or null when that grid does not list the user.
                UltraGridRow Row(BritezaUltraGrid _grid) => _grid.Rows.Cast<UltraGridRow>().SingleOrDefault(r => (_grid.GetRowBindObj(r) as BritezaGraphNode)?.entity.id == user.id);
                Button Btn(string _strText) => Data.Controls(members).OfType<Button>().Single(b => b.Text == _strText);

                Row(left).Selected = true;
                // ">" moves the selected user into the role.
                Btn(">").PerformClick();
                Assert.Equal(new[] { user.id }, Members());
                Assert.Null(Row(left));
                Assert.NotNull(Row(right));
                // After the add, the role's node in the tree also lists the user.
                Assert.NotNull(nodeRole.Nodes.Cast<UltraTreeNode>().SingleOrDefault(n => (n.Tag as BritezaGraphNode)?.entity.id == user.id));

                Row(right).Selected = true;
                // "<" removes the user from the role, and the user returns to the left list.
                Btn("<").PerformClick();
                Assert.Empty(Members());
                Assert.NotNull(Row(left));
                frm.Close();
            }
            Assert.Empty(TestUi.Messages);
        }

        /// <summary>
        /// A right ticked in a role's rights tab (FormRoleRightMgr, as FormRole embeds it) and saved lets the role's member
        /// pass that rights check; a member of another role is still refused.
        /// </summary>
        [Fact]
        public void RightTickedForARoleLetsItsMemberPassTheCheck()
        {
            BritezaObject role = Data.Store(CoreTests.Obj("SysRole", "name", Data.Name("r")));
            BritezaObject member = ViewTests.NewUser(role), other = ViewTests.NewUser(Data.Store(CoreTests.Obj("SysRole", "name", Data.Name("o"))));
            BritezaObject doc = Data.Store(CoreTests.Obj("PdmDocumentRev", "name", Data.Name("d") + ".txt"));
            using (TestUi.AnswerMessageBoxes())
            using (Form host = new Form())
            using (FormRoleRightMgr frm = new FormRoleRightMgr(new BritezaGraphNode { entity = role }, "PDM_角色权限管理.xml", "PDM_角色权限管理.layout") { TopLevel = false })
            {
                host.Controls.Add(frm);
                host.Show();
                frm.Show();
                // The row is found by joining its 模块, 功能集, 功能 and 类名 cells, which must read
                // "FolderMgr/Base/View/PdmDocumentRev".
                UltraGridRow row = Data.Field<BritezaUltraGrid>(frm, "ultraGridRight").Rows.Cast<UltraGridRow>().Single(r =>
                    string.Join("/", new[] { "模块", "功能集", "功能", "类名" }.Select(c => r.Cells[c].Text)) == "FolderMgr/Base/View/PdmDocumentRev");
                row.Cells["选择"].Value = true;
                Data.Field<Button>(frm, "btnOK").PerformClick();
                host.Close();
            }
            bool View(BritezaObject _user)
            {
                // The check runs as the given user, logged in with "pw".
                WebLoginMgr.Login(_user.GetPropVal("name"), "pw");
                // finally logs back in as admin, so the rest of the test runs as admin even when
                // the check throws.
                try { return RightObjDocumentHelper.Base.CheckView(doc, null); }
                finally { WebLoginMgr.Login("admin", "admin"); }
            }
            // The member passes and the member of the other role is refused, checked in that
            // order.
            Assert.Equal(new[] { true, false }, new[] { View(member), View(other) });
        }

        /// <summary>
        /// Person/role/department maintenance adds a role from the role branch's menu through its property dialog (listed
        /// under the branch, the count in its label follows) and deletes it again; adding on a non-branch node is refused.
        /// </summary>
        [Fact]
        public void RoleAddedAndDeletedInPersonRoleDepartmentMaintenance()
        {
            string strName = Data.Name("role");
            // Finds the roles with exactly the test's name, so other roles on the server do not
            // count.
            IList<BritezaObject> Roles() => new WebQueryMgr(null).QueryObject<BritezaObject>("SysRole", null, null).Where(o => o.GetPropVal("name") == strName).ToList();
            TestUi.Messages.Clear();
            using (TestUi.AnswerMessageBoxes())
            using (FormUserRoleOrgMgr frm = new FormUserRoleOrgMgr())
            {
                frm.Show();
                UltraTreeNode root = Data.Field<UltraTreeNode>(frm, "m_treeNodeRootRole");
                void Menu(string _strItem, UltraTreeNode _node)
                {
                    // Sets the private selected node and calls the private menu handler by name,
                    // as the tree's context menu would for that node.
                    typeof(FormUserRoleOrgMgr).GetField("m_curSelTreeNode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(frm, _node);
                    typeof(FormUserRoleOrgMgr).GetMethod(_strItem + "ToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { null, null });
                }
                // Registered before the menu call, the handler fills the property dialog with a
                // new SysRole of the test's name and confirms it.
                RibbonEditorTests.OnDialog<FormPersonInfoMgr>(dlg =>
                {
                    Data.Field<BritezaPropertyGrid>(dlg, "propertyGrid").FillData(CoreTests.Obj("SysRole", "name", strName), null);
                    Data.Controls(dlg).OfType<Button>().First(b => b.Text.StartsWith("确定")).PerformClick();
                });
                Menu("新增人员角色部门", root);
                BritezaObject role = Assert.Single(Roles());
                UltraTreeNode node = root.Nodes.Cast<UltraTreeNode>().Single(n => (n.Tag as BritezaGraphNode).entity.id == role.id);
                // The branch label shows the number of its child nodes after the add.
                Assert.Equal("角色(" + root.Nodes.Count + ")", root.Text);
                Assert.Single(TestUi.Messages); // 新建成功

                // The same add on the role's own node, which is not the branch, only adds a second
                // message.
                Menu("新增人员角色部门", node);
                Assert.Equal(2, TestUi.Messages.Count); // 无效的操作
                // "删除D" deletes the role from the server and removes its node from the branch.
                Menu("删除D", node);
                Assert.Empty(Roles());
                Assert.DoesNotContain(node, root.Nodes.Cast<UltraTreeNode>());
                frm.Close();
            }
        }

        /// <summary>Clicks a filled grid's first cell with the mouse (that cell is already the grid's current cell).</summary>
        static void ClickFirstCell(DataGridView _grid)
        {
            // The display rectangle of cell (0, 0) gives the point to click, 5 pixels inside its
            // corner.
            Rectangle rc = _grid.GetCellDisplayRectangle(0, 0, false);
            foreach (string strEvent in new[] { "OnMouseDown", "OnMouseUp" })
            {
                // A mouse down followed by a mouse up is raised on the grid, so the grid handles a
                // full click.
                WorkflowTests.Raise(_grid, strEvent, new MouseEventArgs(MouseButtons.Left, 1, rc.X + 5, rc.Y + 5, 0));
            }
        }

        /// <summary>
        /// A project's progress page matches the documents of its template folders to the folder template's scheduled files
        /// (name contained, extension alike): a released one is finished, a missing one is listed unfinished (though its template entry
        /// says released); the percentage follows.
        /// </summary>
        [Fact]
        public void ProgressPageMatchesTemplateFilesAndCountsReleased()
        {
            string strTpl = Data.Name("tpl");
            SingleFolderTemplateCfg cfg = SingleFolderTemplateCfg.GetInstance();
            // xmlOld is the configuration that finally saves back; xml gets the test's template
            // added.
            XmlDocument xmlOld = cfg.GetConfig(), xml = cfg.GetConfig();
            // An empty configuration gets a Root element so that the template can be appended to
            // it.
            if (xml.DocumentElement == null)
            {
                xml.AppendChild(xml.CreateElement("Root"));
            }
            XmlDocumentFragment frag = xml.CreateDocumentFragment();
            // Folder 设计 schedules 计划.txt and 总结.txt (总结 with lifestate "2"); 备注.txt has bSchedule
            // "0", so it is not counted.
            frag.InnerXml = "<Template name=\"" + strTpl + "\"><Folder name=\"设计\"><File name=\"计划.txt\" type=\"PdmDocumentRev\" bCreate=\"1\" bSchedule=\"1\" />" +
                "<File name=\"总结.txt\" type=\"PdmDocumentRev\" bCreate=\"1\" bSchedule=\"1\" lifestate=\"2\" /><File name=\"备注.txt\" bCreate=\"1\" bSchedule=\"0\" /></Folder></Template>";
            xml.DocumentElement.AppendChild(frag);
            cfg.SaveConfig(xml);
            try
            {
                BritezaObject project = Data.Store(CoreTests.Obj("PdmFolder", "name", Data.Name("Prj")));
                // fromTemplateName ties this folder to the test's template, which the progress
                // page reads.
                BritezaObject fromTpl = Data.Link(project, "PdmFolderHierarchy", CoreTests.Obj("PdmFolder", "name", Data.Name("T"), "fromTemplateName", strTpl));
                BritezaObject design = Data.Link(fromTpl, "PdmFolderHierarchy", CoreTests.Obj("PdmFolder", "name", "设计"));
                // "计划_v2.txt" contains 计划 and has the .txt extension, so it matches the 计划.txt
                // entry.
                BritezaObject doc = Data.Link(design, "PdmFolderDocument", CoreTests.Obj("PdmDocumentRev", "name", "计划_v2.txt"));
                // 备注.txt matches only an unscheduled entry, so it appears in neither the list nor
                // the percentage.
                Data.Link(design, "PdmFolderDocument", CoreTests.Obj("PdmDocumentRev", "name", "备注.txt"));
                // The lifestate "2" saved here makes 计划_v2.txt count as finished.
                doc.SetPropVal("lifestate", "2");
                new WebPersistenceMgr(null).Update(doc);
                TestUi.Messages.Clear();
                using (TestUi.AnswerMessageBoxes())
                using (Form host = new Form())
                using (FormObjectUISchedule_Part page = new FormObjectUISchedule_Part())
                {
                    page.InitDataBeforeShow(new BritezaGraphNode { entity = project }, null, null, "");
                    host.Controls.Add(page);
                    host.Show();
                    page.ShowMe();
                    // One of the two scheduled files is finished, which gives 50%; a failure shows
                    // the label's actual text.
                    Assert.True(Data.WaitFor(() => Data.Field<Label>(page, "lbPercent").Text == "50%"), Data.Field<Label>(page, "lbPercent").Text);
                    DataTable dt = Data.Field<DataTable>(page, "m_dataTableDoc");
                    Assert.Equal(new[] { "总结.txt:未完成", "计划_v2.txt:已完成" }, dt.Rows.Cast<DataRow>()
                        .Select(r => r["文档名称"] + ":" + r["完成状态"]).OrderBy(t => t));
                    // Paths start at the project, followed by the template folder and 设计.
                    Assert.All(dt.Rows.Cast<DataRow>(), r => Assert.Equal(project.GetPropVal("name") + "\\" + fromTpl.GetPropVal("name") + "\\设计\\", r["文档路径"]));
                    host.Close();
                }
                Assert.Empty(TestUi.Messages);
                // The product class's progress page counts the same for a product linked to that folder, and lists its documents with their folder path.
                BritezaObject cls = Data.Store(CoreTests.Obj("PlmProductClassification", "name", Data.Name("C")));
                // The product is linked to the template folder itself, not to the project.
                Data.Link(Data.Link(cls, "PlmProductClassProduct", CoreTests.Obj("PlmProduct", "name", Data.Name("P"))), "PdmProductFolderLink", fromTpl);
                using (TestUi.AnswerMessageBoxes())
                using (Form host = new Form())
                using (FormObjectUIProductShedule_ProductClassification page = new FormObjectUIProductShedule_ProductClassification())
                {
                    page.InitDataBeforeShow(new BritezaGraphNode { entity = cls }, null, null, "");
                    host.Controls.Add(page);
                    host.Show();
                    page.ShowMe();
                    DataGridView grid = Data.Field<DataGridView>(page, "dataGridProductList");
                    Assert.True(Data.WaitFor(() => grid.Rows.Count == 1));
                    // The product grid shows the same 50, without the percent sign.
                    Assert.Equal("50", grid.Rows[0].Cells["产品进度"].Value);
                    // Clicking the first cell fills the document table for that product.
                    ClickFirstCell(grid);
                    DataTable dt = Data.Field<DataTable>(page, "m_dataTableDoc");
                    Assert.Equal(new[] { "总结.txt:未完成", "计划_v2.txt:已完成" }, dt.Rows.Cast<DataRow>()
                        .Select(r => r["文档名称"] + ":" + r["完成状态"]).OrderBy(t => t));
                    // Here the paths start at the template folder, without the project's name.
                    Assert.All(dt.Rows.Cast<DataRow>(), r => Assert.Equal(fromTpl.GetPropVal("name") + "\\设计\\", r["文档路径"]));
                    host.Close();
                }
                Assert.Empty(TestUi.Messages);
            }
            finally
            {
                // The template configuration is restored even when an assertion fails.
                cfg.SaveConfig(xmlOld);
            }
        }
    }
}
