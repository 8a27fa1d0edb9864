/*
 * Drives the PDM admin forms end to end against the server and checks each result twice: once in
 * the form, and once in the stored objects, the folder template configuration or an exported
 * workbook. The constructor logs in as admin before every test. Each test builds its names from
 * Uid(), so its rows, templates and files stay apart from those of other runs. Message boxes are
 * answered through TestUi.AnswerMessageBoxes, and several tests assert on the texts it collects in
 * TestUi.Messages. The folder template tests share NewTemplateWithFolder and AnswerName, which
 * register the reply to a dialog before the click that opens it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.BusinessModule;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.FormsEx;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTree;
using Xunit;
using static PdmTests.CoreTests;

namespace PdmTests
{
    /// <summary>
    /// The admin jobs: reset the configuration, folder templates, iteration file repair and orphan cleaning, audit and print log.
    /// </summary>
    [Collection("server")]
    public class AdminTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from a fresh admin
        /// login. The server collection attribute puts these tests in one xUnit collection, and
        /// xUnit does not run tests of the same collection in parallel.
        /// </summary>
        public AdminTests()
        {
            WebLoginMgr.Login("admin", "admin");
        }

        /// <summary>FormRemark's property reset, confirmed, puts a changed default property row back</summary>
        [Fact]
        public void RemarkPropertyResetRestoresAChangedDefaultRow()
        {
            // g makes the changed display name unique, so the query by that name after the reset
            // can only match this test's edit.
            string g = Uid();
            // Picks the description row of the Pdm_snapshot_default configuration. First throws if
            // the server holds no such row, and the test then fails before anything is changed.
            BritezaObject row = Query("SysObjectPropCfg", "InnerName", "Pdm_snapshot_default").First(o => o.GetPropVal("PropName") == "description");
            // Renames the row on the server so that the reset has a changed default to put back.
            row.SetPropVal("name", "改" + g);
            new WebPersistenceMgr(null).Update(row);
            using (TestUi.AnswerMessageBoxes())
            using (FormRemark frm = new FormRemark())
            {
                frm.Show();
                // The property reset runs behind this button. Its confirmation box is answered by
                // AnswerMessageBoxes, and the completion text is the last message collected.
                Click(frm, "btnPropRemark");
                Assert.Equal("初始化完成！", TestUi.Messages.Last());
                frm.Hide();
            }
            // No row may keep the changed name, and the description row must carry its default
            // display name 描述 again.
            Assert.Empty(Query("SysObjectPropCfg", "name", "改" + g));
            Assert.Equal("描述", Query("SysObjectPropCfg", "InnerName", "Pdm_snapshot_default").Single(o => o.GetPropVal("PropName") == "description").GetPropVal("name"));
        }

        /// <summary>Answers the next name dialog (FormFolderDeal) with _strName</summary>
        static void AnswerName(string _strName) => RibbonEditorTests.OnDialog<FormFolderDeal>(dlg =>
        {
            // The name dialog is expected to hold exactly one TextBox. Single throws otherwise,
            // which fails the test inside the dialog handler.
            dlg.Controls.OfType<TextBox>().Single().Text = _strName;
            dlg.Controls.OfType<Button>().First(b => b.Text == "确定").PerformClick();
        });

        /// <summary>Opens FormFolderTemplateCfg, adds template 模板g with folder 设计g and clicks the folder</summary>
        static FormFolderTemplateCfg NewTemplateWithFolder(string g)
        {
            FormFolderTemplateCfg frm = new FormFolderTemplateCfg();
            frm.Show();
            // The reply is registered before btnAdd opens the name dialog for the template. The
            // second reply answers the dialog that the 添加 menu item opens for the folder.
            AnswerName("模板" + g);
            Click(frm, "btnAdd");
            AnswerName("设计" + g);
            Data.Field<ToolStripMenuItem>(frm, "添加ToolStripMenuItem").PerformClick();
            // The click goes to the first TreeView among the controls that All returns for
            // ultraTreeFolder, not to the UltraTree itself.
            TreeView tv = All(Find<UltraTree>(frm, "ultraTreeFolder")).OfType<TreeView>().First();
            System.Drawing.Rectangle rc = tv.Nodes[0].Bounds;
            // OnMouseDown is protected on Control, so it is invoked by reflection. The point lies
            // 5 and 2 pixels inside the first node's bounds, so the click selects that folder. The
            // callers' file and rights menu items rely on this selection.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tv, new object[] { new MouseEventArgs(MouseButtons.Left, 1, rc.X + 5, rc.Y + 2, 0) });
            return frm;
        }

        /// <summary>
        /// A template with a folder and two files picked from the template files is saved, and the reopened form and the template config
        /// read it back; in the reopened form both files are deleted at once, and every template is deleted without an error
        /// </summary>
        [Fact]
        public void FolderTemplateWithFolderAndPickedFileIsSavedAndReadBack()
        {
            string g = Uid();
            // The template file path is built under the 普通文档 folder of the application's template
            // path. The second file's path is made by replacing every "tpl" in this path with
            // "tq", giving tq<g>.docx beside it.
            string strFile = Path.Combine(SinglePathMgr.GetInstance().GetTemplatePath_App(), "普通文档", "tpl" + g + ".docx");
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            File.WriteAllText(strFile, g);
            File.WriteAllText(strFile.Replace("tpl", "tq"), g);
            using (TestUi.AnswerMessageBoxes())
            {
                using (FormFolderTemplateCfg frm = NewTemplateWithFolder(g))
                {
                    RibbonEditorTests.OnDialog<FormSelectFile>(dlg =>
                    {
                        // Ticks every list item whose text ends with g, which covers both written
                        // files, and then confirms the picker.
                        foreach (UltraListViewItem item in Data.Field<UltraListView>(dlg, "ulvDocFile").Items.Cast<UltraListViewItem>().Where(i => i.Text.EndsWith(g)))
                        {
                            item.CheckState = CheckState.Checked;
                        }
                        Click(dlg, "btnSure");
                    });
                    // This menu item opens FormSelectFile, which the handler registered above
                    // answers.
                    Data.Field<ToolStripMenuItem>(frm, "添加ToolStripMenuItem1").PerformClick();
                    Click(frm, "btnSave");
                    frm.Hide();
                }
                // A new form instance has to load the saved template back from configuration
                // rather than reuse the first form's state.
                using (FormFolderTemplateCfg frm = new FormFolderTemplateCfg())
                {
                    frm.Show();
                    UltraComboEditor cb = Find<UltraComboEditor>(frm, "ultracbTemps");
                    cb.SelectedItem = cb.Items.Cast<Infragistics.Win.ValueListItem>().Single(i => i.DisplayText == "模板" + g);
                    UltraTreeNode folder = Assert.Single(Find<UltraTree>(frm, "ultraTreeFolder").Nodes.Cast<UltraTreeNode>());
                    // The folder node shows its file count in parentheses: (2) after the two
                    // picked files, and (0) once both are deleted in a single action.
                    Assert.Equal("设计" + g + "(2)", folder.Text);
                    TreeView tv = All(Find<UltraTree>(frm, "ultraTreeFolder")).OfType<TreeView>().First();
                    WorkflowTests.Raise(tv, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, tv.Nodes[0].Bounds.X + 5, tv.Nodes[0].Bounds.Y + 2, 0));
                    UltraGrid grid = Find<UltraGrid>(frm, "ultraGridFile");
                    // All rows are selected, so one click on the delete menu item removes both
                    // files together.
                    grid.Selected.Rows.AddRange(grid.Rows.ToArray());
                    // Clearing here means the final Assert.Empty only sees messages from the file
                    // deletion and the template removals.
                    TestUi.Messages.Clear();
                    Data.Field<ToolStripMenuItem>(frm, "删除ToolStripMenuItem1").PerformClick();
                    Assert.Equal("设计" + g + "(0)", folder.Text);
                    // Clicks btnDel until the combo holds no template. Each click must remove one
                    // template, or the loop would not end.
                    while (cb.Items.Count > 0)
                    {
                        Click(frm, "btnDel");
                    }
                    Assert.Empty(TestUi.Messages);
                    frm.Hide();
                }
            }
            File.Delete(strFile);
            File.Delete(strFile.Replace("tpl", "tq"));
            // The template graph held by the SingleFolderTemplateCfg instance is searched for
            // 模板<g>. Its first child must be a PdmFolder whose first child is a PdmDocumentRev,
            // and the sorted names of the folder's children must be the two files.
            BritezaGraphNode tpl = SingleFolderTemplateCfg.GetInstance().m_graphFolder.roots.Single(r => r.entity.GetPropVal("name") == "模板" + g);
            Assert.Equal(new[] { "PdmFolder", "PdmDocumentRev", "tpl" + g + ".docx", "tq" + g + ".docx" }, new[] { tpl.children[0].entity.type, tpl.children[0].children[0].entity.type }.Concat(tpl.children[0].children.Select(c => c.entity.GetPropVal("name")).OrderBy(n => n)));
        }

        /// <summary>Fault path: a template folder's rights survive reopening the rights dialog and closing it unchanged, and are saved</summary>
        [Fact]
        public void TemplateFolderRightsAreKeptWhenTheRightsDialogClosesUnchanged()
        {
            string g = Uid();
            using (TestUi.AnswerMessageBoxes())
            using (FormFolderTemplateCfg frm = NewTemplateWithFolder(g))
            {
                // The first rights dialog ticks ColumnSelectSecurity on its first row and presses
                // OK.
                RibbonEditorTests.OnDialog<FormRightManagement>(dlg =>
                {
                    All(dlg).OfType<DataGridView>().First().Rows[0].Cells["ColumnSelectSecurity"].Value = true;
                    Find<Button>(dlg, "buttonOK").PerformClick();
                });
                Data.Field<ToolStripMenuItem>(frm, "权限管理ToolStripMenuItem").PerformClick();
                // The second rights dialog is closed without OK. The rights set the first time
                // must stay on the folder and be saved.
                RibbonEditorTests.OnDialog<FormRightManagement>(dlg => dlg.Close());
                Data.Field<ToolStripMenuItem>(frm, "权限管理ToolStripMenuItem").PerformClick();
                Click(frm, "btnSave");
                frm.Hide();
            }
            // Exactly one NonMgr element under the template's Folder shows that the rights were
            // written once and were not cleared by the unchanged close.
            Assert.Single(SingleFolderTemplateCfg.GetInstance().GetConfig().SelectNodes("Root/Template[@name='模板" + g + "']/Folder/NonMgr"));
        }

        /// <summary>Rights set on a saved template's folder make closing ask to save, and Yes saves them</summary>
        [Fact]
        public void TemplateFolderRightsEditMakesClosingAskToSave()
        {
            string g = Uid();
            using (TestUi.AnswerMessageBoxes())
            using (FormFolderTemplateCfg frm = NewTemplateWithFolder(g))
            {
                // Saving first leaves the later rights edit as the only unsaved change, so the
                // save prompt on close can only come from that edit.
                Click(frm, "btnSave");
                RibbonEditorTests.OnDialog<FormRightManagement>(dlg =>
                {
                    All(dlg).OfType<DataGridView>().First().Rows[0].Cells["ColumnSelectSecurity"].Value = true;
                    Find<Button>(dlg, "buttonOK").PerformClick();
                });
                Data.Field<ToolStripMenuItem>(frm, "权限管理ToolStripMenuItem").PerformClick();
                // Close is used rather than Hide so that the form asks to save. The prompt is
                // answered through AnswerMessageBoxes, and the NonMgr check below needs that save
                // to have happened.
                frm.Close();
            }
            Assert.Single(SingleFolderTemplateCfg.GetInstance().GetConfig().SelectNodes("Root/Template[@name='模板" + g + "']/Folder/NonMgr"));
        }

        /// <summary>A File element's id survives the re-save made on load for its missing bCreate; unticking its schedule box with a click makes closing ask to save</summary>
        [Fact]
        public void TemplateFileIdIsKeptByTheReSaveOnLoad()
        {
            string g = Uid();
            System.Xml.XmlDocument xml = SingleFolderTemplateCfg.GetInstance().GetConfig();
            // A configuration with no root element gets a Root element, so the fragment below has
            // something to attach to.
            if (xml.DocumentElement == null)
            {
                xml.AppendChild(xml.CreateElement("Root"));
            }
            System.Xml.XmlDocumentFragment frag = xml.CreateDocumentFragment();
            // The injected File element has id 77 and bSchedule 1, and it has no bCreate
            // attribute.
            frag.InnerXml = "<Template name=\"模板" + g + "\"><Folder name=\"设计\"><File id=\"77\" name=\"a.txt\" type=\"PdmDocumentRev\" bSchedule=\"1\" /></Folder></Template>";
            xml.DocumentElement.AppendChild(frag);
            // The hand-built template is stored on the server before the form opens, so the form
            // loads it like any saved template.
            SingleFolderTemplateCfg.GetInstance().SaveConfig(xml);
            using (TestUi.AnswerMessageBoxes())
            using (FormFolderTemplateCfg frm = new FormFolderTemplateCfg())
            {
                frm.Show();
                UltraComboEditor cb = Find<UltraComboEditor>(frm, "ultracbTemps");
                cb.SelectedItem = cb.Items.Cast<Infragistics.Win.ValueListItem>().Single(i => i.DisplayText == "模板" + g);
                TreeView tv = All(Find<UltraTree>(frm, "ultraTreeFolder")).OfType<TreeView>().First();
                WorkflowTests.Raise(tv, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, tv.Nodes[0].Bounds.X + 5, tv.Nodes[0].Bounds.Y + 2, 0));
                Control grid = Find<Control>(frm, "ultraGridFile");
                DataGridView dgv = All(grid).OfType<DataGridView>().First();
                // The schedule column is found by its header text 计划 instead of an index.
                DataGridViewColumn col = dgv.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "计划");
                System.Drawing.Rectangle rc = dgv.GetCellDisplayRectangle(col.Index, 0, false);
                // Mouse-down and click are raised at the centre of the first row's schedule cell.
                foreach (string strOn in new[] { "OnMouseDown", "OnMouseClick" })
                {
                    WorkflowTests.Raise(dgv, strOn, new MouseEventArgs(MouseButtons.Left, 1, rc.X + rc.Width / 2, rc.Y + rc.Height / 2, 0));
                }
                // The cursor is moved over the same cell because the mouse-up below is raised on
                // the outer grid with the point (0,0).
                Cursor.Position = dgv.PointToScreen(new System.Drawing.Point(rc.X + rc.Width / 2, rc.Y + rc.Height / 2));
                WorkflowTests.Raise(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                frm.Close();
            }
            System.Xml.XmlNode file = SingleFolderTemplateCfg.GetInstance().GetConfig().SelectSingleNode("Root/Template[@name='模板" + g + "']/Folder/File");
            // After closing with the save prompt answered, the File keeps id 77 and its bSchedule
            // changes from 1 to 0.
            Assert.Equal(new[] { "77", "0" }, new[] { file.Attributes["id"].Value, file.Attributes["bSchedule"].Value });
        }

        /// <summary>An iteration without a file is listed and repaired from a local folder; an orphan revision is listed once and cleaned</summary>
        [Fact]
        public void MissingIterationFileIsRepairedAndOrphanRevisionIsCleaned()
        {
            string g = Uid();
            WebPersistenceMgr mgr = new WebPersistenceMgr(null);
            // Three iterations are stored with no file attached: itr, b and c.
            BritezaObject itr = mgr.Store(Obj("PdmDocumentItr", "name", "itr" + g + ".txt"));
            mgr.Store(Obj("PdmDocumentItr", "name", "b" + g + ".txt"));
            BritezaObject itrC = mgr.Store(Obj("PdmDocumentItr", "name", "c" + g + ".txt"));
            BritezaObject orphan = mgr.Store(Obj("PdmDocumentRev", "name", "orphan" + g));
            string strDir = Path.Combine(Path.GetTempPath(), "fix" + g);
            Directory.CreateDirectory(strDir);
            // The local file for itr differs from the iteration's name only in case, and the
            // repair still matches it. b has a file with its own content, and c gets its file only
            // later.
            File.WriteAllText(Path.Combine(strDir, "ITR" + g + ".txt"), g);
            File.WriteAllText(Path.Combine(strDir, "b" + g + ".txt"), "b" + g);
            using (TestUi.AnswerMessageBoxes())
            {
                using (FormPdmDocItrMissFileFix frm = new FormPdmDocItrMissFileFix())
                {
                    frm.Show();
                    Assert.NotNull(NodeOf(frm, "ultraTreeMissItr", itr.id));
                    Find<TextBox>(frm, "textBoxPathDir").Text = strDir;
                    Click(frm, "btnDo");
                    // Log lines that contain :（Itr: start with a three-character counter. Seeing
                    // 【1】 and 【2】 means exactly two iterations were repaired on the first press.
                    Assert.Equal(new[] { "【1】", "【2】" }, Find<TextBox>(frm, "textBoxLog").Lines.Where(l => l.Contains(":（Itr:")).Select(l => l.Substring(0, 3)));
                    // c's upload fails while the file is held; pressing again with the same folder uploads it
                    File.WriteAllText(Path.Combine(strDir, "c" + g + ".txt"), "c" + g);
                    using (new FileStream(Path.Combine(strDir, "c" + g + ".txt"), FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        Click(frm, "btnDo");
                    }
                    // The second press runs with the file no longer locked, and c gets its
                    // component.
                    Click(frm, "btnDo");
                    frm.Hide();
                }
                // itr ends with exactly one component, and that component carries the local file's
                // upper-case name.
                BritezaGraphNode file = Assert.Single(new WebQueryMgr(null).QueryRelatedGraphNode(null, itr, "PdmDocumentItrComp", null, null, false));
                Assert.Equal("ITR" + g + ".txt", file.entity.GetPropVal("name"));
                Assert.Single(new WebQueryMgr(null).QueryRelatedGraphNode(null, itrC, "PdmDocumentItrComp", null, null, false));
                using (FormPdmDocItrMissFileFix frm = new FormPdmDocItrMissFileFix())
                {
                    frm.Show();
                    // A new form no longer lists itr among the iterations missing a file.
                    Assert.Null(NodeOf(frm, "ultraTreeMissItr", itr.id));
                    frm.Hide();
                }

                // a revision linked only under a part is shown without a folder link
                BritezaObject partDoc = Data.Link(mgr.Store(Obj("PlmPart", "name", "part" + g)), "PdmPartDocument", Obj("PdmDocumentRev", "name", "pd" + g));
                using (FormPdmDelectedDocCleaner frm = new FormPdmDelectedDocCleaner())
                {
                    frm.Show();
                    // Selecting a node fills textBoxShowSelPath with details of that revision. The
                    // check reads its folder-relation line.
                    NodeOf(frm, "ultraTreeFalseDoc", partDoc.id).Selected = true;
                    Assert.Contains("【是否有文件夹关系】否", Find<TextBox>(frm, "textBoxShowSelPath").Text);
                    // Only the orphan is selected before cleaning. Load returning null afterwards
                    // shows that it was removed on the server.
                    NodeOf(frm, "ultraTreeFalseDoc", orphan.id).Selected = true;
                    Click(frm, "btnClean");
                    frm.Hide();
                }
                Assert.Null(mgr.Load(new BritezaObject(orphan.id, "PdmDocumentRev")));
                // The temporary folder and its files are deleted recursively.
                Directory.Delete(strDir, true);
            }
        }

        /// <summary>A print made in a workflow, recorded by AuditHelper, is listed in the print log with its operator and computer</summary>
        [Fact]
        public void AuditedPrintInFlowIsListedInThePrintLog()
        {
            string g = Uid();
            // Records a print event for a revision object named 印<g>, with operation 打印[流程中] and a
            // description.
            AuditHelper.Audit(Obj("PdmDocumentRev", "name", "印" + g), "打印[流程中]", "说明" + g);
            using (FormPrintLogManage frm = new FormPrintLogManage())
            {
                frm.Show();
                // Exactly one log row may carry the object's name. Assert.Single with a predicate
                // throws if there are none or several.
                var row = Assert.Single(Find<BritezaUltraGrid>(frm, "ugPrintLog").Rows.All, r => r.Cells["对象名称"].Text == "印" + g);
                // The 计算机 cell is split on ':', and only its last part is compared with this
                // machine's host name.
                Assert.Equal(new[] { "打印[流程中]", "说明" + g, System.Net.Dns.GetHostName() }, new[] { row.Cells["操作"].Text, row.Cells["描述"].Text, row.Cells["计算机"].Text.Split(':').Last() });
                // The 操作者 cell must start with the logged-in user's name followed by "(".
                Assert.StartsWith(Briteza.Base.CommonDataInfo.BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name") + "(", row.Cells["操作者"].Text);
                frm.Hide();
            }
        }

        /// <summary>权限报表 by role marks each role only for the rights it holds</summary>
        [Fact]
        public void RightReportMarksEachRoleOnlyForItsOwnRights()
        {
            string g = Uid();
            BritezaGraph graph = new BritezaGraph();
            // Builds two roles that each hold a single right. Role SqlQueryToolEdit<g> gets
            // PDM/SqlQueryToolEdit, and role TaskStart<g> gets Workflow/TaskStart.
            foreach (string[] r in new[] { new[] { "PDM", "SqlQueryToolEdit" }, new[] { "Workflow", "TaskStart" } })
            {
                graph.roots.Add(Node(Obj("SysRole", "name", r[1] + g), 129, null,
                    Node(Obj("SysRightsFunction", "AppDomain", r[0], "ModuleName", r[1], "EnableFlag", "1"), 17, "SysRoleRights")));
            }
            // The whole graph, with the roles and their linked rights, is stored in one batch
            // call.
            new WebPersistenceMgr(null).BatchDo(null, graph, true);
            string strPath = Path.Combine(Path.GetTempPath(), "roles_" + g + ".xlsx");
            // Every message box is answered No during the export.
            using (TestUi.AnswerMessageBoxes("No"))
            using (FormRightOutput frm = new FormRightOutput())
            {
                frm.Show();
                // The save dialog's answer is registered before btnRoleConfirm opens it, so the
                // report is written to strPath.
                AnswerFileDialog(strPath);
                Click(frm, "btnRoleConfirm");
                frm.Hide();
            }
            // NPOI opens the exported workbook and reads its first sheet.
            NPOI.SS.UserModel.ISheet sheet = new NPOI.XSSF.UserModel.XSSFWorkbook(File.OpenRead(strPath)).GetSheetAt(0);
            // columns G and H: Workflow_TaskStart, PDM_SqlQueryToolEdit
            string[] Marks(string _strRole) => Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(row => row?.GetCell(1)?.ToString() == _strRole)
                .Select(row => row.GetCell(6) + "|" + row.GetCell(7)).ToArray();
            // Marks collects, for each row whose column B holds the role name, the cells of
            // columns G and H joined by '|'. An empty cell adds nothing to the string. So each
            // role must have one row, marked only in the column of its own right.
            Assert.Equal(new[] { "|√" }, Marks("SqlQueryToolEdit" + g));
            Assert.Equal(new[] { "√|" }, Marks("TaskStart" + g));
        }
    }
}
