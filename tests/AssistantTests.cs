/*
 * Exercises the Briteza.Pdm.Assistant configuration forms and helpers against the server, logged
 * in as admin. Forms are opened and driven through Fill, Click, tree-node selection and dialogs
 * answered in advance. Their effect is then checked by querying or reloading the stored objects
 * and the server configuration. Tests that overwrite shared server configuration, namely the
 * factory-setting files and ImportValidate.xml, read the previous value first and write it back in
 * a finally block. The rights test does the same for the login. Names built from Uid() keep each
 * run's rows apart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.Global;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTree;
using Xunit;
using static PdmTests.CoreTests;

namespace PdmTests
{
    /// <summary>
    /// Briteza.Pdm.Assistant: the configuration forms, folders from Excel, rights checks,
    /// and the property rules and file filters the upload rests on.
    /// </summary>
    [Collection("server")]
    public class AssistantTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts as admin. This includes
        /// the tests that run after the rights test has logged in as another user.
        /// </summary>
        public AssistantTests()
        {
            WebLoginMgr.Login("admin", "admin");
        }

        /// <summary>
        /// Fetches a fresh copy by id and type from the server. Tests compare this copy, or null
        /// after a delete, instead of the object they stored earlier.
        /// </summary>
        static BritezaObject Load(BritezaObject _obj) => new WebPersistenceMgr(null).Load(new BritezaObject(_obj.id, _obj.type));

        /// <summary>FormObjectUIMgrCfg refuses a row without name or inner name, stores a new row, and after reopening shows it in its tree (a two-part InnerName's fields too), updates and deletes it</summary>
        [Fact]
        public void ObjectUiCfgAddsShowsAfterReopenUpdatesAndDeletesOnTheServer()
        {
            string g = Uid();
            using (TestUi.AnswerMessageBoxes())
            {
                using (FormObjectUIMgrCfg frm = new FormObjectUIMgrCfg())
                {
                    frm.Show();
                    // The row count taken before the two refused adds. It must be the same after
                    // both refusals.
                    int nCount = new WebQueryMgr(null).QueryObject<BritezaObject>("SysObjectUICfg").Count;
                    Click(frm, "btnAdd");
                    // With nothing filled in, the first refusal concerns the name.
                    Assert.Equal("名称不能为空！！！", TestUi.Messages.Last());
                    // The name and assembly are filled but no inner-name part is chosen, so the
                    // second refusal concerns the inner name.
                    Fill(frm, "textname", "UI" + g, "cmbAssemblyname", "Briteza.Pdm.CommonUI.dll", "cmbAssemblyclass", "Briteza.Pdm.CommonUI.FormPrintLogManage");
                    Click(frm, "btnAdd");
                    Assert.Equal("内部名称不能为空！！！", TestUi.Messages.Last());
                    Assert.Equal(nCount, new WebQueryMgr(null).QueryObject<BritezaObject>("SysObjectUICfg").Count);
                    // cmbInner and cmbInner2 are joined with '_' into the stored InnerName
                    // Mes_Area_BOM.
                    Fill(frm, "textname", "UI" + g, "cmbInner", "Mes", "cmbInner2", "Area_BOM", "cmbAssemblyname", "Briteza.Pdm.CommonUI.dll",
                        "cmbAssemblyclass", "Briteza.Pdm.CommonUI.FormPrintLogManage", "cmbIsEnable", "是");
                    Click(frm, "btnAdd");
                }
                BritezaObject stored = Assert.Single(Query("SysObjectUICfg", "name", "UI" + g));
                Assert.Equal(new[] { "Mes_Area_BOM", "Briteza.Pdm.CommonUI.FormPrintLogManage" }, new[] { stored.GetPropVal("InnerName"), stored.GetPropVal("AssemblyClass") });
                Assert.True(stored.GetBoolPropVal("IsEnable"));
                // A second row with a two-part InnerName and IsEnable 0 is stored directly, to
                // check how the form loads a row it did not create.
                BritezaObject two = new WebPersistenceMgr(null).Store(Obj("SysObjectUICfg", "name", "D" + g, "InnerName", "D" + g + "_X", "IsEnable", "0", "assemblyname", "A" + g, "assemblyclass", "C" + g));

                using (FormObjectUIMgrCfg frm = new FormObjectUIMgrCfg())
                {
                    frm.Show();
                    UltraTreeNode node = NodeOf(frm, "ultraTree", stored.id);
                    // The tree nests the row under its InnerName node, which in turn sits under an
                    // upper-case grouping node MES_AREA.
                    Assert.Equal(new[] { "UI" + g, "Mes_Area_BOM", "MES_AREA" }, new[] { node.Text, node.Parent.Text, node.Parent.Parent.Text });
                    Assert.Equal("是", Find<DataGridView>(frm, "dataObjectUI").Rows.Cast<DataGridViewRow>().Single(r => (r.Tag as BritezaObject)?.id == stored.id).Cells["是否可用"].Value);
                    // Selecting the node copies the row into the edit fields. The update below is
                    // then made through those fields.
                    node.Selected = true;
                    Assert.Equal(new[] { "UI" + g, "Mes_Area_BOM" }, new[] { Find<TextBox>(frm, "textname").Text, Find<TextBox>(frm, "textInnername").Text });
                    Fill(frm, "textname", "UI2" + g);
                    Click(frm, "btnUpdate");
                    Assert.Equal("UI2" + g, Load(stored).GetPropVal("name"));
                    NodeOf(frm, "ultraTree", two.id).Selected = true;
                    // The directly stored row loads its InnerName and class, and its IsEnable 0
                    // shows as 否.
                    Assert.Equal(new[] { "D" + g + "_X", "C" + g, "否" }, new[] { "textInnername", "cmbAssemblyclass", "cmbIsEnable" }.Select(c => Find<Control>(frm, c).Text));

                    NodeOf(frm, "ultraTree", stored.id).Selected = true;
                    // Deleting removes the row on the server and its node from the tree.
                    Click(frm, "btnDelete");
                    Assert.Null(Load(stored));
                    Assert.Null(NodeOf(frm, "ultraTree", stored.id));
                }
                // The second row is removed by the test itself because the form never deleted it.
                new WebPersistenceMgr(null).Remove(two);
            }
        }

        /// <summary>FormObjectUIMgrCfg moves a record up among the records of its own InnerName, past a record of another one; one whose InnerName changed since is not moved down</summary>
        [Fact]
        public void ObjectUiCfgMovesARecordUpWithinItsInnerName()
        {
            string g = Uid();
            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            // Stores M0, M1 and M2. M0 and M2 share InnerName T<g>_X, and M1 has T<g>_Y.
            BritezaObject[] objs = new[] { "X", "Y", "X" }.Select((k, i) => mgr.Store(Obj("SysObjectUICfg", "name", "M" + i + g, "InnerName", "T" + g + "_" + k, "IsEnable", "1"))).ToArray();
            using (TestUi.AnswerMessageBoxes())
            using (FormObjectUIMgrCfg frm = new FormObjectUIMgrCfg())
            {
                frm.Show();
                NodeOf(frm, "ultraTree", objs[2].id).Selected = true;
                // Moving M2 up swaps it with M0, the previous record of its own InnerName, and
                // passes over M1.
                Click(frm, "buttonMoveUp");
            }
            // Ordered by id, the names show the swap: the record with the lower id now carries
            // M2's name.
            string[] names = Query("SysObjectUICfg", "InnerName", "T" + g + "_X").OrderBy(o => o.id).Select(o => o.GetPropVal("name")).ToArray();
            // Moved down after its InnerName changed on the server, the record is in no list and nothing is swapped
            using (TestUi.AnswerMessageBoxes())
            using (FormObjectUIMgrCfg frm = new FormObjectUIMgrCfg())
            {
                frm.Show();
                NodeOf(frm, "ultraTree", objs[0].id).Selected = true;
                BritezaObject moved = Load(objs[0]);
                moved.SetPropVal("InnerName", "T" + g + "_Y");
                mgr.Update(moved);
                // Only M0 may remain under InnerName X, with its name unchanged, once the move
                // down has been tried.
                Click(frm, "buttonMoveDown");
            }
            string[] namesX = Query("SysObjectUICfg", "InnerName", "T" + g + "_X").Select(o => o.GetPropVal("name")).ToArray();
            // The rows are removed before the asserts run, so a failing assert still leaves none
            // behind.
            foreach (BritezaObject o in objs)
            {
                mgr.Remove(o);
            }
            Assert.Equal(new[] { "M2" + g, "M0" + g }, names);
            Assert.Equal(new[] { "M0" + g }, namesX);
        }

        /// <summary>FormObjectTreeUIMgrCfg_Old moves a record from the spare list to the enabled list and back; one disabled elsewhere is not moved down</summary>
        [Fact]
        public void OldTreeUiCfgEnablesAndDisablesARecord()
        {
            string g = Uid();
            // E starts disabled, which puts it in the spare list, and F starts enabled. Both use
            // the same folder-tree InnerName.
            new WebPersistenceMgr(null).Store(Obj("SysObjectUICfg", "name", "E" + g, "InnerName", "PDM_FolderTree_Prop_3DDocument", "IsEnable", "0"));
            BritezaObject objF = new WebPersistenceMgr(null).Store(Obj("SysObjectUICfg", "name", "F" + g, "InnerName", "PDM_FolderTree_Prop_3DDocument", "IsEnable", "1"));
            // Returns E from the given list box, or null when it is not in it.
            BritezaObject Item(ListBox _lb) => _lb.Items.Cast<BritezaObject>().SingleOrDefault(o => o.GetPropVal("name") == "E" + g);
            using (TestUi.AnswerMessageBoxes())
            using (FormObjectTreeUIMgrCfg_Old frm = new FormObjectTreeUIMgrCfg_Old())
            {
                frm.Show();
                Fill(frm, "cbType", "文件夹结构树");
                // The InnerName node is found by its Key among the nodes that AllNodes returns,
                // and then selected.
                AllNodes(Find<UltraTree>(frm, "ultraTree").Nodes.Cast<UltraTreeNode>()).Single(n => n.Key == "PDM_FolderTree_Prop_3DDocument").Selected = true;
                ListBox lbOn = Find<ListBox>(frm, "listBox1"), lbOff = Find<ListBox>(frm, "listBox2");
                lbOff.SelectedItem = Item(lbOff);
                Click(frm, "btnEnable");
                // Enabling takes E out of listBox2.
                Assert.Null(Item(lbOff));
                // F, disabled elsewhere since the list was filled, is in no list and is not moved down onto another record
                lbOn.SelectedItem = lbOn.Items.Cast<BritezaObject>().Single(o => o.id == objF.id);
                objF.SetPropVal("IsEnable", "0");
                new WebPersistenceMgr(null).Update(objF);
                Click(frm, "btnDown");
                // F keeps its own name, so no other record's content was swapped onto it by the
                // move down.
                Assert.Equal("F" + g, Load(objF).GetPropVal("name"));
                // Assert.IsType fails if E did not arrive in listBox1.
                lbOn.SelectedItem = Assert.IsType<BritezaObject>(Item(lbOn));
                Click(frm, "btnUnenable");
                // Disabling moves E back: it is gone from listBox1 and present in listBox2.
                Assert.Null(Item(lbOn));
                Assert.NotNull(Item(lbOff));
            }
            new WebPersistenceMgr(null).Remove(Assert.Single(Query("SysObjectUICfg", "name", "E" + g)));
            new WebPersistenceMgr(null).Remove(objF);
        }

        /// <summary>保存初始化 on FormObjectTreeUIMgrCfg stores the UI records as the factory setting and leaves the property one alone</summary>
        [Fact]
        public void TreeUiCfgSavesTheUiRecordsAsFactorySetting()
        {
            // Both factory-setting files are read before the test and written back in finally.
            const string UiPath = "PDM/FactorySetting/ObjectUICfg.json", PropPath = "PDM/FactorySetting/ObjectPropCfg.json";
            WebCommonMgr cfg = new WebCommonMgr(null);
            string strUi = cfg.ConfigGet(UiPath), strProp = cfg.ConfigGet(PropPath);
            string g = Uid();
            // A disabled record under PDM_Area_Default. Its name appearing in the saved JSON shows
            // that the save wrote the UI records.
            BritezaObject obj = new WebPersistenceMgr(null).Store(Obj("SysObjectUICfg", "name", "F" + g, "InnerName", "PDM_Area_Default", "IsEnable", "0"));
            try
            {
                using (TestUi.AnswerMessageBoxes())
                using (FormObjectTreeUIMgrCfg frm = new FormObjectTreeUIMgrCfg())
                {
                    frm.Show();
                    Click(frm, "btnSaveToFactorySetting");
                }
                Assert.Contains("F" + g, cfg.ConfigGet(UiPath));
                // The property factory setting must be left unchanged.
                Assert.Equal(strProp, cfg.ConfigGet(PropPath));
            }
            finally
            {
                // A file that was missing before is written back as an empty string.
                cfg.ConfigSave(UiPath, strUi ?? "");
                cfg.ConfigSave(PropPath, strProp ?? "");
                new WebPersistenceMgr(null).Remove(obj);
            }
        }

        /// <summary>FormObjectPropMgrCfg stores a property row built from its fields; reopened, the row shows its values and is deleted</summary>
        [Fact]
        public void ObjectPropCfgAddsAPropertyRowThatShowsAfterReopenAndDeletes()
        {
            string g = Uid();
            // The text of the 下拉列表 value type, as the type combo shows it.
            string strList = emPropertyGridValueType.下拉列表.ToString();
            using (TestUi.AnswerMessageBoxes())
            {
                using (FormObjectPropMgrCfg frm = new FormObjectPropMgrCfg())
                {
                    frm.Show();
                    // Three inner-name parts are joined into Mes_part_t<g>. txtData holds the list
                    // options that are stored as WndMapData.
                    Fill(frm, "txtname", "重量" + g, "cmbInner1", "Mes", "cmbInner2", "part", "cmbInner3", "t" + g, "txtClassName", "PlmPart", "txtPropName", "weight",
                        "cmbType", strList, "txtData", "A:轻;B:重;", "cmbIsEnable", "是");
                    Click(frm, "btnAdd");
                }
                BritezaObject stored = Assert.Single(Query("SysObjectPropCfg", "name", "重量" + g));
                // The 下拉列表 type is stored as WndType "1".
                Assert.Equal(new[] { "Mes_part_t" + g, "PlmPart", "weight", "1", "A:轻;B:重;" },
                    new[] { "InnerName", "ClassName", "PropName", "WndType", "WndMapData" }.Select(p => stored.GetPropVal(p)));

                using (FormObjectPropMgrCfg frm = new FormObjectPropMgrCfg())
                {
                    frm.Show();
                    UltraTreeNode node = NodeOf(frm, "ultraTree", stored.id);
                    // The tree groups the row under its InnerName and an upper-case node MES.
                    Assert.Equal(new[] { "重量" + g, "Mes_part_t" + g, "MES" }, new[] { node.Text, node.Parent.Text, node.Parent.Parent.Text });
                    node.Selected = true;
                    Assert.Equal(new[] { "weight", strList, "是" }, new[] { "txtPropName", "cmbType", "cmbIsEnable" }.Select(c => Find<Control>(frm, c).Text));
                    Assert.Equal("是", Find<DataGridView>(frm, "dataObjectProp").Rows.Cast<DataGridViewRow>().Single(r => (r.Tag as BritezaObject)?.id == stored.id).Cells["是否可用"].Value);
                    // Deletes the node selected above.
                    Click(frm, "btnDelete");
                }
                Assert.Empty(Query("SysObjectPropCfg", "name", "重量" + g));
            }
        }

        /// <summary>FormFilleTypeCfg refuses a row without extension (also when closed with Yes to saving), saves the completed one ("x;"), shows it when reopened and deletes it</summary>
        [Fact]
        public void FileTypeCfgRefusesAnIncompleteRowSavesCompletedExtensionAndDeletes()
        {
            string g = Uid();
            // Finds this test's row by its ColumnFileName, or returns null.
            DataGridViewRow Row(Form _frm) => Find<DataGridView>(_frm, "dataGridFileType").Rows.Cast<DataGridViewRow>().SingleOrDefault(r => (r.Cells["ColumnFileName"].Value as string) == "T" + g);
            using (TestUi.AnswerMessageBoxes())
            {
                using (FormFilleTypeCfg frm = new FormFilleTypeCfg())
                {
                    frm.Show();
                    // The existing rows are loaded with ';'-terminated extension lists, such as
                    // ".dwg;.dxf;".
                    Assert.Contains(Find<DataGridView>(frm, "dataGridFileType").Rows.Cast<DataGridViewRow>(), r => (r.Cells["ColumnFileExtension"].Value as string) == ".dwg;.dxf;");
                    Click(frm, "buttonAdd");
                    DataGridView grid = Find<DataGridView>(frm, "dataGridFileType");
                    // The row added by buttonAdd is the grid's last row.
                    DataGridViewRow row = grid.Rows[grid.Rows.Count - 1];
                    row.Cells["ColumnFileName"].Value = "T" + g;
                    row.Cells["ColumnFileType"].Value = "测试";
                    Click(frm, "buttonDataGridSave");
                    // The refusal gives a one-based row number. The new row is the last one, so
                    // that number equals the row count.
                    Assert.Equal("第" + grid.Rows.Count + "行数据不全！", TestUi.Messages.Last());
                    Assert.Empty(Query("SysFileTypeCfg", "Name", "T" + g));
                    // On close the form asks to save. With the row still incomplete the save is
                    // refused and the form stays open, not disposed, so the test goes on using it.
                    frm.Close();
                    Assert.False(frm.IsDisposed);
                    // The extension is entered without a trailing ';'. The stored FileExt gains
                    // one.
                    row.Cells["ColumnFileExtension"].Value = ".t" + g;
                    row.Cells["ColumnIsSupportSignature"].Value = true;
                    Click(frm, "buttonDataGridSave");
                    Assert.Equal("保存成功！", TestUi.Messages.Last());
                }
                BritezaObject stored = Assert.Single(Query("SysFileTypeCfg", "Name", "T" + g));
                Assert.Equal(".t" + g + ";", stored.GetPropVal("FileExt"));
                Assert.True(stored.GetBoolPropVal("IsSupportSignature"));
                // The write flag was never ticked, so it is stored as false.
                Assert.False(stored.GetBoolPropVal("IsSupportWrite"));

                using (FormFilleTypeCfg frm = new FormFilleTypeCfg())
                {
                    frm.Show();
                    DataGridViewRow row = Row(frm);
                    Assert.Equal(".t" + g + ";", row.Cells["ColumnFileExtension"].Value);
                    Assert.Equal(true, row.Cells["ColumnIsSupportSignature"].Value);
                    // Setting the current cell picks the row that buttonDelete acts on.
                    Find<DataGridView>(frm, "dataGridFileType").CurrentCell = row.Cells["ColumnFileType"];
                    Click(frm, "buttonDelete");
                    Click(frm, "buttonDataGridSave");
                    int nMessages = TestUi.Messages.Count;
                    Click(frm, "buttonDataGridSave");
                    // A second save after the deletion has been saved must report only success and
                    // nothing else.
                    Assert.Equal(new[] { "保存成功！" }, TestUi.Messages.Skip(nMessages));
                }
                Assert.Empty(Query("SysFileTypeCfg", "Name", "T" + g));
            }
        }

        /// <summary>FormEmpSignatureCfg saves a person's signature text, picture (uploaded) and restored default font, shows them when reopened, and deletes the picture</summary>
        [Fact]
        public void EmpSignatureSavesTextAndPictureAndShowsThemWhenReopened()
        {
            string g = Uid();
            // The person starts with a custom font, so restoring the default can be seen as an
            // emptied font.
            BritezaObject person = new WebPersistenceMgr(null).Store(Obj("SysPerson", "name", "P" + g, "staffno", "s" + g, "font", "Arial, 12pt|#FF0000"));
            string strPng = Path.Combine(Path.GetTempPath(), "sign_" + g + ".png");
            // A 16×8 PNG with one red pixel. Its bytes are later compared with the picture the
            // form loads.
            using (Bitmap bmp = new Bitmap(16, 8))
            {
                bmp.SetPixel(3, 3, Color.Red);
                bmp.Save(strPng, ImageFormat.Png);
            }
            // Opens the form, selects the person in ultraLVEmps, and pumps messages so the
            // person's signature has loaded before the form is returned.
            FormEmpSignatureCfg Open()
            {
                FormEmpSignatureCfg frm = new FormEmpSignatureCfg();
                frm.Show();
                UltraListView lv = Find<UltraListView>(frm, "ultraLVEmps");
                lv.SelectedItems.Add(lv.Items.Single(i => (i.Tag as BritezaObject)?.id == person.id));
                TestUi.Pump(200);
                return frm;
            }
            using (TestUi.AnswerMessageBoxes())
            {
                using (FormEmpSignatureCfg frm = Open())
                {
                    Fill(frm, "tbInputSign", "签名" + g);
                    // The file dialog's answer is registered before btnUpdatePic opens it.
                    AnswerFileDialog(strPng);
                    Click(frm, "btnUpdatePic");
                    Click(frm, "btnReturnDefault");
                    Click(frm, "btnEnter");
                    Assert.Equal("保存完毕！", TestUi.Messages.Last());
                }
                BritezaObject saved = Load(person);
                // The restored default font is stored as an empty string.
                Assert.Equal("", saved.GetPropVal("font"));
                Assert.Equal("签名" + g, saved.GetPropVal("signContent"));
                Assert.False(string.IsNullOrEmpty(saved.GetPropVal("signPicture")));
                using (FormEmpSignatureCfg frm = Open())
                {
                    Assert.Equal("签名" + g, Find<TextBox>(frm, "tbInputSign").Text);
                    Assert.True(Find<CheckBox>(frm, "cbExist").Checked);
                    // The file the picture box loads must have the same bytes as the uploaded PNG.
                    Assert.Equal(File.ReadAllBytes(strPng), File.ReadAllBytes(Find<PictureBox>(frm, "picBoxShow").ImageLocation));
                    // deleting twice, or right after an upload, still deletes the saved picture
                    Click(frm, "btnDelPic");
                    Click(frm, "btnDelPic");
                    Click(frm, "btnEnter");
                    Assert.Equal("", Load(person).GetPropVal("signPicture"));
                    AnswerFileDialog(strPng);
                    Click(frm, "btnUpdatePic");
                    Click(frm, "btnEnter");
                    // Deleting right after an upload that was saved must still clear the stored
                    // picture.
                    Click(frm, "btnDelPic");
                    Click(frm, "btnEnter");
                    Assert.Equal("", Load(person).GetPropVal("signPicture"));
                }
            }
        }

        /// <summary>FormAddinPackageMgr adds a package tab, creates its version on the server, refuses an older version, deletes it with its tab</summary>
        [Fact]
        public void AddinPackageIsCreatedWithItsVersionRefusesAnOlderOneAndIsDeletedWithItsTab()
        {
            // The package name is 插件 followed by a unique id.
            string g = "插件" + Uid();
            // Several FormAddinPackage pages sit inside the tab panel, and only the visible one
            // belongs to the selected tab.
            FormAddinPackage Shown(Form _frm) => _frm.Controls.Find("FormAddinPackage", true).Cast<FormAddinPackage>().Single(f => f.Visible);
            IList<BritezaObject> Stored() => Query("SysAddin", "name", g);
            using (TestUi.AnswerMessageBoxes())
            {
                using (FormAddinPackageMgr frm = new FormAddinPackageMgr())
                {
                    frm.Show();
                    // The package name prompt is answered before the "+" button opens it.
                    RibbonEditorTests.OnDialog<Briteza.Base.FormsEx.FormInputMsg>(dlg =>
                    {
                        dlg.Controls.OfType<TextBox>().Single().Text = g;
                        dlg.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
                    });
                    All(Find<BritezaTabPanel>(frm, "tabPanel")).OfType<Button>().Single(b => b.Text == "+").PerformClick();
                    FormAddinPackage page = Shown(frm);
                    // A new package starts at version 0.0.
                    Assert.Equal("0.0", Find<TextBox>(page, "tbVersionNo").Text);
                    Fill(page, "tbVersionNo", "1.2", "tbDesc", "说明" + g);
                    Click(page, "btnCreateVerNo");
                }
                // Creating the version stores exactly one SysAddin row with VersionNo 1.2.
                Assert.Equal("1.2", Assert.Single(Stored()).GetPropVal("VersionNo"));

                using (FormAddinPackageMgr frm = new FormAddinPackageMgr())
                {
                    frm.Show();
                    ListBox tabs = All(Find<BritezaTabPanel>(frm, "tabPanel")).OfType<ListBox>().Single();
                    // Selecting the tab's name in the panel's list shows that package's page.
                    tabs.SelectedItem = g;
                    FormAddinPackage page = Shown(frm);
                    Assert.Equal(new[] { "1.2", "说明" + g }, new[] { Find<TextBox>(page, "tbVersionNo").Text, Find<TextBox>(page, "tbDesc").Text });
                    Fill(page, "tbVersionNo", "1.1");
                    Click(page, "btnCreateVerNo");
                    // 1.1 is older than the stored 1.2, so creating it is refused and the stored
                    // version stays 1.2.
                    Assert.Equal("版本号需要比当前版本号新，才可以创建！", TestUi.Messages.Last());
                    Assert.Equal("1.2", Assert.Single(Stored()).GetPropVal("VersionNo"));

                    // The "-" button removes the selected tab and deletes the package on the
                    // server.
                    All(Find<BritezaTabPanel>(frm, "tabPanel")).OfType<Button>().Single(b => b.Text == "-").PerformClick();
                    Assert.DoesNotContain(g, tabs.Items.Cast<string>());
                }
                Assert.Empty(Stored());
            }
        }

        /// <summary>FormFolderBatchCreate makes one folder per sheet row under the chosen folder, skipping repeated values of the check column</summary>
        [Fact]
        public void FolderBatchCreateMakesOneFolderPerDistinctRowUnderTheChosenFolder()
        {
            string g = Uid();
            BritezaObject parent = new WebPersistenceMgr(null).Store(Obj("PdmFolder", "name", "P" + g));
            // A sheet with a header row and three rows. A<g> appears twice, and the second time
            // with 说明 z.
            string strXlsx = WriteXlsx(new[] { "名称", "说明" }, new[] { "A" + g, "x" }, new[] { "B" + g, "y" }, new[] { "A" + g, "z" });
            using (TestUi.AnswerMessageBoxes())
            using (FormFolderBatchCreate frm = new FormFolderBatchCreate())
            {
                frm.Show();
                NodeOf(frm, "utFolderTree", parent.id).Selected = true;
                AnswerFileDialog(strXlsx);
                Click(frm, "btnSelect");
                DataGridView rules = Find<DataGridView>(frm, "dgvMatchRule");
                // The rules grid lists the sheet's header cells in order.
                Assert.Equal(new[] { "名称", "说明" }, rules.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colExcel"].Value));
                rules.Rows[0].Cells["colCheck"].Value = true;
                // Each colFolder value pairs a display name and a property name, separated by '|'.
                rules.Rows[0].Cells["colFolder"].Value = "名称|name";
                rules.Rows[1].Cells["colCheck"].Value = true;
                rules.Rows[1].Cells["colFolder"].Value = "描述|description";
                Find<RadioButton>(frm, "rbExcel").Checked = true;
                // With 名称 as the repeat-check column, the second A<g> row is skipped.
                Fill(frm, "combCheckRepeat", "名称");
                Click(frm, "btnSure");
                Assert.Equal("创建成功！", TestUi.Messages.Last());
            }
            IList<BritezaGraphNode> children = new WebQueryMgr(null).QueryRelatedGraphNode(null, parent, "PdmParentFolder");
            // Exactly two child folders are created: A with x and B with y. The repeated row's z
            // is not used.
            Assert.Equal(new[] { "A" + g + ":x", "B" + g + ":y" }, children.Select(n => n.entity.GetPropVal("name") + ":" + n.entity.GetPropVal("description")).OrderBy(s => s));
        }

        /// <summary>The property rules of ImportValidate.xml (server config) as the upload runs them: forced and non-forced rules split the checks</summary>
        [Fact]
        public void UploadPropertyRulesReportEveryFailureAndSplitForcedFromOthers()
        {
            const string CfgPath = "PDM/Import/ImportValidate.xml";
            WebCommonMgr cfg = new WebCommonMgr(null);
            string strOld = cfg.ConfigGet(CfgPath);
            try
            {
                // Four rules for PdmCappDocumentRev. Only name is forced, weight is explicitly not
                // forced, plandate has no ForceValidate attribute, and description has no
                // validateType.
                cfg.ConfigSave(CfgPath, "<ImportValidate><Class type=\"PdmCappDocumentRev\">"
                    + "<Rule validateType=\"0\" propName=\"name\" displayName=\"名称\" errMessage=\"名称不能为空\" ForceValidate=\"True\" />"
                    + "<Rule validateType=\"3\" propName=\"weight\" displayName=\"重量\" ForceValidate=\"False\" />"
                    + "<Rule validateType=\"4\" propName=\"plandate\" displayName=\"计划日期\" errMessage=\"不是日期\" />"
                    + "<Rule propName=\"description\" displayName=\"描述\" />"
                    + "</Class></ImportValidate>");
                // The rule configuration is re-read on its next use. The same call is made in
                // finally after the old file is restored.
                SingleImportValidateCfg.GetInstance().ForceInitWhenNextUse();
                BritezaObject good = Obj("PdmCappDocumentRev", "name", "ok" + Uid(), "weight", "1.5", "plandate", "2024-03-01");
                BritezaObject bad = Obj("PdmCappDocumentRev", "name", "", "weight", "abc", "plandate", "someday");
                string msg;
                // Takes, from each message line, the property name in brackets after 的属性.
                IEnumerable<string> Failed(string _strMsg) => _strMsg.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Select(l => System.Text.RegularExpressions.Regex.Match(l, @"的属性\[(.*?)\]").Groups[1].Value);
                // PdmFolder has no rules here, so the set passes and the message is empty.
                Assert.True(PdmUploadValidateHelper.ValidateProp(new[] { good, Obj("PdmFolder") }, out msg));
                Assert.Equal("", msg);

                // Only bad fails. Each of its three checked properties is reported on its own
                // line.
                Assert.False(PdmUploadValidateHelper.ValidateProp(new[] { good, bad }, out msg));
                // The weight rule has no errMessage, so its text is the name of
                // emImportValidateType.必须为数字.
                Assert.Equal(new[] { "[名称]数据不符合要求:名称不能为空", "[重量]数据不符合要求:" + emImportValidateType.必须为数字, "[计划日期]数据不符合要求:不是日期" },
                    msg.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Substring(l.IndexOf("的属性") + 3)));

                // Only the forced rule on name is checked here.
                Assert.False(PdmUploadValidateHelper.ValidatePropOnlyForce(new[] { bad }, out msg));
                Assert.Equal(new[] { "名称" }, Failed(msg));
                // Every rule other than the forced one is checked, including plandate, which has
                // no ForceValidate attribute.
                Assert.False(PdmUploadValidateHelper.ValidatePropWithoutForce(new[] { bad }, out msg));
                Assert.Equal(new[] { "重量", "计划日期" }, Failed(msg));
                // The object has no name, yet it passes, because the forced name rule is left out
                // of this check.
                Assert.True(PdmUploadValidateHelper.ValidatePropWithoutForce(new[] { Obj("PdmCappDocumentRev", "weight", "7", "plandate", "2024-03-01") }, out msg));
            }
            finally
            {
                cfg.ConfigSave(CfgPath, strOld);
                SingleImportValidateCfg.GetInstance().ForceInitWhenNextUse();
            }
        }

        /// <summary>ImportFolder lists a local folder through FilterManager: design files only, the latest Creo version of each name</summary>
        [Fact]
        public void ImportFolderKeepsDesignFilesAndTheLatestCreoVersion()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "import_" + Uid());
            Directory.CreateDirectory(strDir);
            // The Creo-style versions 1, 12 and 3 expect 12 as the latest. This is a numeric
            // comparison, since a text comparison would pick .3.
            foreach (string f in new[] { "a.prt.1", "a.prt.12", "a.prt.3", "b.dwg", "c.txt", "d.docx" })
            {
                File.WriteAllText(Path.Combine(strDir, f), f);
            }
            FilterManager filters = new FilterManager();
            filters.AddFilter(new FilterGetDesignFile());
            filters.AddFilter(new FilterGetLatestCreo());
            // One node stands for the folder, and its children are the files the filters keep.
            UltraTreeNode folder = Assert.Single(new ImportFolder().GetTreeNode(new[] { strDir }, filters));
            // c.txt and d.docx are not kept, and neither are the older a.prt versions.
            Assert.Equal(new[] { "a.prt.12", "b.dwg" }, folder.Nodes.Cast<UltraTreeNode>().Select(n => Path.GetFileName(n.Text)).OrderBy(s => s));
        }

        /// <summary>Rights decided by the stored role rights; the administrator may do everything</summary>
        [Fact]
        public void RightsAllowAdminAndRefuseAUserWhoseRoleLacksTheRight()
        {
            string g = Uid();
            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            BritezaObject doc = mgr.Store(Obj("PdmDocumentRev", "name", "doc" + g));
            // As admin, viewing, downloading and object management are all allowed.
            Assert.True(RightObjDocumentHelper.Base.CheckView(doc, null));
            Assert.True(RightObjDocumentHelper.Documentation.CheckDownload(doc, null));
            Assert.True(PdmMgrRightHelper.CheckObjMgr());

            BritezaGraph graph = new BritezaGraph();
            // Role R<g> with one person and a single right: View on PdmDocumentRev under
            // PDM/FolderMgr/Base.
            graph.roots.Add(Node(Obj("SysRole", "name", "R" + g), 129, null,
                Node(Obj("SysPerson", "name", "u" + g, "staffno", "u" + g, "password", "pw" + g), 17, "SysRolePerson"),
                Node(Obj("SysRightsFunction", "AppDomain", "PDM", "ModuleName", "FolderMgr", "FunctionSetName", "Base", "FunctionName", "View", "ClassName", "PdmDocumentRev", "EnableFlag", "1"), 17, "SysRoleRights")));
            mgr.BatchDo(null, graph, true);
            try
            {
                // This login replaces the shared login state for the rest of the process, which is
                // why finally logs back in as admin.
                WebLoginMgr.Login("u" + g, "pw" + g);
                // The current role is the role just stored.
                Assert.Equal("R" + g, BritezaBaseLoginInfo.m_objCurUseRole.GetPropVal("name"));
                Assert.True(RightObjDocumentHelper.Base.CheckView(doc, null));
                // Only View was granted, so removing, downloading and both management checks are
                // refused.
                Assert.False(RightObjDocumentHelper.Base.CheckRemove(doc, null));
                Assert.False(RightObjDocumentHelper.Documentation.CheckDownload(doc, null));
                Assert.False(PdmMgrRightHelper.CheckObjMgr());
                Assert.False(PdmMgrRightHelper.CheckRoleMgr());
            }
            finally
            {
                WebLoginMgr.Login("admin", "admin");
            }
        }

        /// <summary>The bottom panel of FormObjectTreeUIMgrCfg keeps its 保存 / 取消 / 初始化 buttons' height, so they show</summary>
        [Fact]
        public void TreeUiCfgBottomPanelKeepsItsButtonsHeight()
        {
            using (TestUi.AnswerMessageBoxes())
            using (FormObjectTreeUIMgrCfg frm = new FormObjectTreeUIMgrCfg())
            {
                frm.Show();
                // Pumps messages so that layout has run before any size is read.
                TestUi.Pump();
                foreach (Button btn in new[] { "btnSaveChange", "btnNotSaveChange", "btnInitial" }.Select(b => Find<Button>(frm, b)))
                {
                    // Each button must fit within its parent's height. The message gives the
                    // bounds if the check fails.
                    Assert.True(btn.Parent.Height >= btn.Height && btn.Bottom <= btn.Parent.Height, btn.Text + " " + btn.Bounds + " in " + btn.Parent.Size);
                }
            }
        }

        /// <summary>The shipped ribbon item 新建属性配置 opens FormCreateNewPropCfg listing the object types and the property configurations</summary>
        [Fact]
        public void NewPropCfgRibbonItemListsObjectsAndPropertyConfigs()
        {
            string g = Uid();
            // A property configuration row whose InnerName must appear in the cbProp list.
            BritezaObject row = new WebPersistenceMgr(null).Store(Obj("SysObjectPropCfg", "name", "N" + g, "InnerName", "Mes_part_n" + g, "ClassName", "PlmPart", "PropName", "name", "WndType", "0"));
            // Loads the shipped ribbon so that the 新建属性配置 item exists.
            TestUi.ShippedRibbon();
            string[][] lists = null;
            // The handler copies both combo lists and then closes the dialog, which lets the
            // ribbon click return.
            RibbonEditorTests.OnDialog<FormCreateNewPropCfg>(dlg =>
            {
                lists = new[] { "cbObjName", "cbProp" }.Select(c => Find<ComboBox>(dlg, c).Items.Cast<object>().Select(o => o.ToString()).ToArray()).ToArray();
                dlg.Close();
            });
            using (FormMainRibbon frm = new FormMainRibbon())
            {
                frm.Show();
                frm.m_mainRibbonMgr.ClickRibbonBtn("新建属性配置");
                TestUi.Pump();
                frm.Hide();
            }
            // The row is removed before the asserts run, so a failure still leaves it deleted.
            new WebPersistenceMgr(null).Remove(row);
            // The object list must contain an entry mentioning PlmPart.
            Assert.Contains(lists[0], s => s.Contains("PlmPart"));
            Assert.Contains("Mes_part_n" + g, lists[1]);
        }
    }
}
