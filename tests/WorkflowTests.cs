using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonUI;
using Briteza.Workflow.CommonUI;
using Infragistics.Win.UltraWinTabControl;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// J39-J45: a flow launched on a document through 008's forms, found by FormTaskQuery, opened, submitted, transferred,
    /// commented and tracked, against the server stand-in's workflow engine (flow 1 "文档审批流程" of FlowTemplates.json).
    /// </summary>
    [Collection("server")]
    public class WorkflowTests
    {
        // ---------- UI helpers ----------
        internal static IEnumerable<Control> All(Control _c) => _c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        internal static T Find<T>(Control _root, string _name = null) where T : Control =>
            All(_root).OfType<T>().First(c => _name == null || c.Name == _name);

        internal static void Click(Control _root, string _text)
        {
            All(_root).OfType<Button>().First(b => b.Text == _text && b.Visible).PerformClick();
            TestUi.Pump(100);
        }

        static void SelectTab(Control _root, string _text)
        {
            All(_root).OfType<UltraTabControl>().SelectMany(t => t.Tabs).First(t => t.Text == _text).Selected = true;
            TestUi.Pump(100);
        }

        /// <summary>A left mouse press in the middle of a grid row, as the user gives it.</summary>
        static void PressRow(BritezaUltraGrid _grid, int _row)
        {
            DataGridView dgv = All(_grid).OfType<DataGridView>().First();
            Rectangle rect = dgv.GetRowDisplayRectangle(_row, true);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(dgv, new object[] { new MouseEventArgs(MouseButtons.Left, 1, rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0) });
        }

        static string Box(string _contains) => TestUi.Messages.LastOrDefault(m => m.Contains(_contains));

        // ---------- data through the managers ----------
        internal static BritezaObject NewPerson(string _prefix)
        {
            string key = Guid.NewGuid().ToString("N").Substring(0, 8);
            BritezaObject obj = new BritezaObject(0, "SysPerson");
            obj.SetPropVal("name", _prefix + key);
            obj.SetPropVal("staffno", "p" + key);
            obj.SetPropVal("password", "pw");
            return new WebPersistenceMgr(null).Store(obj);
        }

        internal static void SignIn(BritezaObject _person) => WebLoginMgr.Login(_person.GetPropVal("staffno"), "pw");

        /// <summary>A folder holding one document whose file has the given content; returns the stored document.</summary>
        internal static BritezaObject NewDocInFolder(string _fileName, string _content, out BritezaObject _folder)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "_" + _fileName);
            File.WriteAllText(path, _content);
            BritezaObject file = FileUploadHelper.RawUpload(path, null);
            BritezaGraphNode root = new BritezaGraphNode { entity = new BritezaObject(0, "PdmFolder"), strategy = 0x001 };
            root.entity.SetPropVal("name", "目录" + Guid.NewGuid().ToString("N").Substring(0, 8));
            BritezaObject doc = new BritezaObject(0, "PdmDocumentRev");
            doc.SetPropVal("name", Path.GetFileNameWithoutExtension(_fileName) + Guid.NewGuid().ToString("N").Substring(0, 6) + Path.GetExtension(_fileName));
            doc.SetPropVal("md5", file.GetPropVal("md5"));
            root.children.Add(new BritezaGraphNode { entity = doc, strategy = 0x011, relation = new BritezaLink { lType = "PdmFolderDocument" } });
            BritezaGraph g = new BritezaGraph();
            g.roots.Add(root);
            BritezaGraphNode saved = new WebPersistenceMgr(null).BatchDo(null, g, true).roots[0];
            _folder = saved.entity;
            return saved.children[0].entity;
        }

        // ---------- the user's steps ----------
        /// <summary>The signed-in user launches "文档审批流程" on _doc through FormLaunchFlow, sending it to admin at 审核.</summary>
        static BritezaObject Launch(BritezaObject _doc, string _title)
        {
            using (TestUi.AnswerMessageBoxes())
            using (FormLaunchFlow frm = new FormLaunchFlow(new List<BritezaObject> { _doc }))
            {
                frm.Show();
                TestUi.Pump();
                All(frm).OfType<RadioButton>().First(r => r.Text == "文档审批流程").Checked = true;
                SelectTab(frm, "选择节点");
                Console.WriteLine("DBG " + typeof(FormLaunchFlow).GetField("m_jobjCurFlow", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(frm) + "/" + typeof(FormLaunchFlow).GetField("m_formNode", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(frm) + "/" + typeof(FormLaunchFlow).GetField("m_jobjSelectedFlow", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(frm) + string.Join(";", All(frm).OfType<UltraTabControl>().Select(t => t.SelectedTab?.Text + "/" + string.Join(",", t.Tabs.Select(x => x.Text + x.Visible)))) + string.Join(" | ", TestUi.Messages) + " :: " + string.Join(",", All(frm).Select(c => c.GetType().Name).Distinct()));
                RibbonEditorTests.OnDialog<FormSelectAccepters>(dlg =>
                {
                    All(dlg).OfType<TreeView>().Single().Nodes.Cast<TreeNode>().First(n => n.Text.EndsWith("(admin)")).Checked = true;
                    Click(dlg, "确定(&O)");
                });
                Click(Find<FormStartToSingleNode>(frm), "...");
                Find<TextBox>(frm, "textBoxTitle").Text = _title;
                Click(frm, "启动(&S)");
                Assert.True(frm.WFInstance != null, "launch failed: " + string.Join(" | ", TestUi.Messages.Skip(Math.Max(0, TestUi.Messages.Count - 3))));
                return frm.WFInstance;
            }
        }

        /// <summary>FormTaskQuery searched by 发起人; returns the task rows of both grids for _title.</summary>
        static void Query(string _starterName, string _title, out IList<BritezaObject> _todo, out IList<BritezaObject> _finished, Action<FormTaskQuery, BritezaUltraGrid, int> _onTodoRow = null)
        {
            using (FormTaskQuery frm = new FormTaskQuery())
            {
                frm.Show();
                Find<Infragistics.Win.UltraWinEditors.UltraTextEditor>(frm, "teText").Text = _starterName;
                All(frm).OfType<CheckBox>().First(c => c.Text == "发起人").Checked = true;
                Find<Button>(frm, "btnQuery").PerformClick();
                TestUi.Pump();
                IList<BritezaObject> Rows(string _grid) => Find<BritezaUltraGrid>(frm, _grid).Rows.Select(r => r.Cells["绑定对象"].Value as BritezaObject)
                    .Where(o => o.GetPropVal("title") == _title).ToList();
                _todo = Rows("ugTodoTask");
                _finished = Rows("ugFinishTask");
                BritezaUltraGrid todo = Find<BritezaUltraGrid>(frm, "ugTodoTask");
                int row = todo.Rows.Select(r => r.Cells["绑定对象"].Value as BritezaObject).ToList().FindIndex(o => o.GetPropVal("title") == _title);
                _onTodoRow?.Invoke(frm, todo, row);
                frm.Hide();
            }
        }

        static BritezaObject TodoOf(string _starterName, string _title, string _staffno)
        {
            Query(_starterName, _title, out IList<BritezaObject> todo, out _);
            return todo.Single(t => t.GetPropVal("fk_emp") == _staffno);
        }

        static void Submit(BritezaObject _task, string _toNode, string _comment, string _expect)
        {
            using (TestUi.AnswerMessageBoxes())
            using (FormTaskInformation info = new FormTaskInformation(_task))
            {
                info.Show();
                TestUi.Pump();
                using (FormSubmitTask frm = new FormSubmitTask(_task, false, info.m_formTab))
                {
                    frm.Show();
                    TestUi.Pump();
                    if (_toNode != null)
                    {
                        All(frm).OfType<RadioButton>().First(r => r.Text == _toNode).Checked = true;
                    }
                    Find<TextBox>(frm, "textBoxComment").Text = _comment;
                    frm.buttonSure_Click(null, EventArgs.Empty);
                    TestUi.Pump();
                    Assert.True(frm.DialogResult == DialogResult.OK, "submit failed: " + TestUi.Messages.LastOrDefault());
                    Assert.NotNull(Box(_expect));
                }
                info.Hide();
            }
        }

        [Fact]
        public void LaunchedFlowIsFoundByTaskQueryAndOpensWithItsDocumentPane()
        {
            try
            {
                WebLoginMgr.Login("admin", "admin");
                BritezaObject starter = NewPerson("发起人");
                SignIn(starter);
                BritezaObject doc = NewDocInFolder("审批图.txt", "内容", out _);
                string title = "审批-" + Guid.NewGuid().ToString("N");
                BritezaObject inst = Launch(doc, title);

                WebLoginMgr.Login("admin", "admin");
                FormTaskInformation opened = null;
                using (TestUi.AnswerMessageBoxes())
                {
                    Query(starter.GetPropVal("name"), title, out IList<BritezaObject> todo, out IList<BritezaObject> finished, (frm, grid, row) =>
                    {
                        PressRow(grid, row);
                        TestUi.Pump();
                        opened = Find<SplitContainer>(frm, "splitContainer1").Panel2.Controls.OfType<FormTaskInformation>().Single();
                        Assert.True(opened.m_bReadOnly);
                        FormRelatedDocs pane = Assert.IsType<FormRelatedDocs>(opened.m_formTab);
                        DataTable rows = (DataTable)Find<BritezaUltraGridTree>(pane, "utRelatedDocs").DataSource;
                        Assert.Contains(rows.Rows.Cast<DataRow>(), r => r.ItemArray.Contains(doc.GetPropVal("name")));
                    });
                    BritezaObject task = Assert.Single(todo);
                    Assert.Equal(new[] { "admin", "102", "审核", inst.GetPropVal("wfinstanceid") },
                        new[] { task.GetPropVal("fk_emp"), task.GetPropVal("fk_node"), task.GetPropVal("nodename"), task.GetPropVal("wfinstanceid") });
                    Assert.Empty(finished);
                }
                Assert.NotNull(opened);
            }
            finally
            {
                WebLoginMgr.Login("admin", "admin");
            }
        }
    }
}
