using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonUI;
using Briteza.Workflow.CommonUI;
using Briteza.Workflow.WebServiceMgr;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// Flow 1 "文档审批流程" (FlowTemplates.json: 审核 -> 批准 -> 归档) launched on a document through FormLaunchFlow,
    /// found by FormTaskQuery, handled from the todo list (FormTaskTodo -> FormTaskInformation -> FormSubmitTask / FormTransferTask),
    /// commented and tracked, against the server stand-in's workflow engine.
    /// </summary>
    [Collection("server")]
    public class WorkflowTests : IDisposable
    {
        public WorkflowTests() => WebLoginMgr.Login("admin", "admin");

        public void Dispose() => WebLoginMgr.Login("admin", "admin");

        internal static IEnumerable<Control> All(Control _c) => _c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        internal static T Find<T>(Control _root, string _name = null) where T : Control => All(_root).OfType<T>().First(c => _name == null || c.Name == _name);

        internal static void Click(Control _root, string _text)
        {
            All(_root).OfType<Button>().First(b => b.Text == _text && b.Visible).PerformClick();
            TestUi.Pump(100);
        }

        internal static void SelectTab(Control _root, string _text)
        {
            All(_root).OfType<UltraTabControl>().SelectMany(t => t.Tabs).First(t => t.Text == _text).Selected = true;
            TestUi.Pump(100);
        }

        /// <summary>Raises a protected On... handler of a control, as the user's mouse would.</summary>
        internal static void Raise(Control _c, string _method, EventArgs _e) =>
            typeof(Control).GetMethod(_method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { _e.GetType() }, null).Invoke(_c, new object[] { _e });

        /// <summary>A message box since the last TestUi.Messages.Clear() said _text.</summary>
        internal static bool Said(string _text) => TestUi.Messages.Any(m => m.Contains(_text));

        internal static string NewKey() => Guid.NewGuid().ToString("N").Substring(0, 10);

        internal static BritezaObject NewPerson(string _prefix)
        {
            string key = NewKey();
            BritezaObject obj = new BritezaObject(0, "SysPerson");
            obj.SetPropVal("name", _prefix + key);
            obj.SetPropVal("staffno", "p" + key);
            obj.SetPropVal("password", "pw");
            return new WebPersistenceMgr(null).Store(obj);
        }

        internal static void SignIn(BritezaObject _person) => WebLoginMgr.Login(_person.GetPropVal("staffno"), "pw");

        /// <summary>A new folder holding one new document (file content _content); returns the stored document.</summary>
        internal static BritezaObject NewDocInFolder(string _fileName, string _content, out BritezaObject _folder)
        {
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wf" + NewKey())).FullName, NewKey() + "_" + _fileName);
            File.WriteAllText(path, _content);
            BritezaGraphNode root = new BritezaGraphNode { entity = new BritezaObject(0, "PdmFolder"), strategy = BritezaStrategyCodes.EntityStore };
            root.entity.SetPropVal("name", "目录" + NewKey());
            BritezaObject doc = new BritezaObject(0, "PdmDocumentRev");
            doc.SetPropVal("name", NewKey() + _fileName);
            doc.SetPropVal("md5", FileUploadHelper.RawUpload(path, null).GetPropVal("md5"));
            root.children.Add(new BritezaGraphNode { entity = doc, strategy = BritezaStrategyCodes.EntityStore | BritezaStrategyCodes.RelationCreate, relation = new BritezaLink { lType = "PdmFolderDocument" } });
            BritezaGraph graph = new BritezaGraph();
            graph.roots.Add(root);
            BritezaGraphNode saved = new WebPersistenceMgr(null).BatchDo(null, graph, true).roots[0];
            _folder = saved.entity;
            return saved.children[0].entity;
        }

        /// <summary>The signed-in user launches "文档审批流程" on _doc through FormLaunchFlow, picking admin at 审核.</summary>
        internal static BritezaObject Launch(BritezaObject _doc, string _title)
        {
            using (TestUi.AnswerMessageBoxes())
            using (FormLaunchFlow frm = new FormLaunchFlow(new List<BritezaObject> { _doc }))
            {
                frm.Show();
                TestUi.Pump();
                All(frm).OfType<RadioButton>().First(r => r.Text == "文档审批流程").Checked = true;
                SelectTab(frm, "选择节点");
                PickAdmin(() => Click(Find<FormStartToSingleNode>(frm), "..."));
                Find<TextBox>(frm, "textBoxTitle").Text = _title;
                Click(frm, "启动(&S)");
                Assert.True(frm.WFInstance != null, "launch failed: " + TestUi.Messages.LastOrDefault());
                return frm.WFInstance;
            }
        }

        /// <summary>FormTaskQuery searched by 发起人: the tasks titled _title in its todo and finished grids; _onTodoRow gets the todo grid and the row.</summary>
        static void Query(string _starterName, string _title, out IList<BritezaObject> _todo, out IList<BritezaObject> _finished, Action<FormTaskQuery, BritezaUltraGrid, int> _onTodoRow = null)
        {
            using (FormTaskQuery frm = new FormTaskQuery())
            {
                frm.Show();
                QueryByStarter(frm, _starterName);
                TestUi.Pump();
                List<BritezaObject> Rows(string _grid) => Find<BritezaUltraGrid>(frm, _grid).Rows.Select(r => r.Cells["绑定对象"].Value as BritezaObject).ToList();
                _todo = Rows("ugTodoTask").Where(o => o.GetPropVal("title") == _title).ToList();
                _finished = Rows("ugFinishTask").Where(o => o.GetPropVal("title") == _title).ToList();
                _onTodoRow?.Invoke(frm, Find<BritezaUltraGrid>(frm, "ugTodoTask"), Rows("ugTodoTask").FindIndex(o => o.GetPropVal("title") == _title));
                frm.Hide();
            }
        }

        /// <summary>
        /// The signed-in user opens _title from the todo list (FormTaskTodo) and runs _act on the task window; a dialog it leaves open
        /// (a refused submit) is closed so the test goes on.
        /// </summary>
        internal static void FromTodo(string _title, Action<FormTaskInformation> _act)
        {
            using (TestUi.AnswerMessageBoxes())
            using (FormTaskTodo todo = new FormTaskTodo())
            {
                todo.Show();
                TestUi.Pump();
                ListViewItem item = todo.m_listTask.Items.Cast<ListViewItem>().Single(i => i.Text == _title);
                item.Selected = true;
                Modal(() => Raise(todo.m_listTask, "OnDoubleClick", EventArgs.Empty), _act);
                todo.Hide();
            }
        }

        /// <summary>FormTaskQuery: 查询 the tasks whose 发起人 is named _starterName.</summary>
        static void QueryByStarter(FormTaskQuery _frm, string _starterName)
        {
            Find<UltraTextEditor>(_frm, "teText").Text = _starterName;
            All(_frm).OfType<CheckBox>().First(c => c.Text == "发起人").Checked = true;
            Find<Button>(_frm, "btnQuery").PerformClick();
        }

        /// <summary>Opens the receiver picker and picks admin.</summary>
        static void PickAdmin(Action _open) => Modal<FormSelectAccepters>(_open, dlg =>
        {
            All(dlg).OfType<TreeView>().Single().Nodes.Cast<TreeNode>().First(n => n.Text.EndsWith("(admin)")).Checked = true;
            Click(dlg, "确定(&O)");
        });

        /// <summary>
        /// _open shows a modal dialog of type T; _step then runs on it and the dialog is closed afterwards, so a failing step
        /// cannot leave the test hanging; the failure is rethrown once _open returns.
        /// </summary>
        internal static void Modal<T>(Action _open, Action<T> _step) where T : Form
        {
            Exception failure = null;
            Action arm = null;
            arm = () => RibbonEditorTests.OnDialog<T>(dlg =>
            {
                // a message box or a wait window shown while the dialog loads runs window messages: wait for the dialog's own loop
                if (Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name.Contains("MessageBox"))
                    || new System.Diagnostics.StackTrace().GetFrames().Any(f => f.GetMethod().Name == "OnLoad" && typeof(Form).IsAssignableFrom(f.GetMethod().DeclaringType)))
                {
                    arm();
                    return;
                }
                try
                {
                    TestUi.Pump();
                    _step(dlg);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                finally
                {
                    dlg.Close();
                }
            });
            arm();
            _open();
            if (failure != null)
            {
                throw new Exception(typeof(T).Name + ": " + failure.Message, failure);
            }
        }

        /// <summary>From the todo list: 提交 in the task window, choosing _toNode (null at the last node) and writing _comment.</summary>
        static void Submit(string _title, string _toNode, string _comment)
        {
            FromTodo(_title, info =>
            {
                Modal<FormSubmitTask>(() => Click(info, "提交"), dlg =>
                {
                    All(dlg).OfType<RadioButton>().FirstOrDefault(r => r.Text == _toNode)?.PerformClick();
                    Find<TextBox>(dlg, "textBoxComment").Text = _comment;
                    Find<Button>(dlg, "buttonSure").PerformClick();
                    TestUi.Pump(100);
                });
            });
        }

        /// <summary>
        /// A new person launches the flow on a document, choosing admin at 审核; FormTaskQuery (by 发起人) lists it
        /// as admin's todo at 审核, and pressing its row opens FormTaskInformation read-only with the 流程关联文档 pane listing the document.
        /// </summary>
        [Fact]
        public void LaunchedFlowIsFoundByTaskQueryAndOpensWithItsDocumentPane()
        {
            BritezaObject starter = NewPerson("发起人");
            SignIn(starter);
            BritezaObject doc = NewDocInFolder("审批图.txt", "内容", out _);
            string title = "审批-" + NewKey();
            BritezaObject inst = Launch(doc, title);

            WebLoginMgr.Login("admin", "admin");
            FormTaskInformation opened = null;
            using (TestUi.AnswerMessageBoxes())
            {
                Query(starter.GetPropVal("name"), title, out IList<BritezaObject> todo, out IList<BritezaObject> finished, (frm, grid, row) =>
                {
                    DataGridView dgv = All(grid).OfType<DataGridView>().First();
                    Rectangle rect = dgv.GetRowDisplayRectangle(row, true);
                    Raise(dgv, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0));
                    TestUi.Pump();
                    opened = Find<SplitContainer>(frm, "splitContainer1").Panel2.Controls.OfType<FormTaskInformation>().Single();
                    FormRelatedDocs pane = Assert.IsType<FormRelatedDocs>(opened.m_formTab);
                    DataTable rows = (DataTable)Find<BritezaUltraGridTree>(pane, "utRelatedDocs").DataSource;
                    Assert.Contains(rows.Rows.Cast<DataRow>(), r => r.ItemArray.Contains(doc.GetPropVal("name")));
                });
                BritezaObject task = Assert.Single(todo);
                Assert.Equal(new[] { "admin", "102", "审核", inst.GetPropVal("wfinstanceid") },
                    new[] { task.GetPropVal("fk_emp"), task.GetPropVal("fk_node"), task.GetPropVal("nodename"), task.GetPropVal("wfinstanceid") });
                Assert.Empty(finished);
            }
            Assert.True(opened.m_bReadOnly);
        }

        /// <summary>
        /// Admin submits 审核 to 批准 and hands 批准 over to a new person, who submits it to 归档 (the starter's);
        /// the starter ends the flow at that last node; FormTaskQuery then lists it as finished only.
        /// </summary>
        [Fact]
        public void SubmitTransferAndFinishCarryTheTaskToTheEnd()
        {
            BritezaObject starter = NewPerson("发起人"), heir = NewPerson("接手人");
            SignIn(starter);
            string title = "移交-" + NewKey();
            Launch(NewDocInFolder("图纸.txt", "x", out _), title);

            WebLoginMgr.Login("admin", "admin");
            TestUi.Messages.Clear();
            Submit(title, "批准", "审核通过");
            Assert.True(Said("任务提交成功"), TestUi.Messages.LastOrDefault());
            TestUi.Messages.Clear();
            FromTodo(title, info =>
            {
                Assert.Equal("103", info.m_formTab.m_objTask.GetPropVal("fk_node"));
                Modal<FormTransferTask>(() => Click(info, "移交"), dlg =>
                {
                    CheckedListBox persons = Find<CheckedListBox>(dlg);
                    persons.SetItemChecked(persons.Items.Cast<BritezaObject>().ToList().FindIndex(p => p.GetPropVal("staffno") == heir.GetPropVal("staffno")), true);
                    Find<TextBox>(dlg, "textBoxComment").Text = "请代批";
                    Click(dlg, "移交(&T)");
                });
            });
            Assert.True(Said("移交成功！接收人：" + heir.GetPropVal("name")), TestUi.Messages.LastOrDefault());

            SignIn(heir);
            Submit(title, "归档", "批准");
            SignIn(starter);
            TestUi.Messages.Clear();
            Submit(title, null, "归档完成");
            Assert.True(Said("流程结束"), TestUi.Messages.LastOrDefault());

            Query(starter.GetPropVal("name"), title, out IList<BritezaObject> todo, out IList<BritezaObject> finished);
            Assert.Empty(todo);
            Assert.Equal("归档", Assert.Single(finished).GetPropVal("nodename"));
        }

        /// <summary>
        /// In the task window the 评论 tab adds a comment with an attachment (read back from the server),
        /// 流程处理信息 lists the start step, and 日志 shows the engine's track page of this instance.
        /// </summary>
        [Fact]
        public void CommentWithAttachmentTrackAndHistoryShowInTheTaskWindow()
        {
            BritezaObject starter = NewPerson("发起人");
            SignIn(starter);
            string title = "评论-" + NewKey();
            BritezaObject inst = Launch(NewDocInFolder("说明.txt", "x", out _), title);
            string attach = Path.Combine(Path.GetTempPath(), "附件" + NewKey() + ".txt");
            File.WriteAllText(attach, "附件内容");

            WebLoginMgr.Login("admin", "admin");
            FromTodo(title, info =>
            {
                SelectTab(info, "评论");
                FormTaskComment comments = Find<FormTaskComment>(info);
                CoreTests.AnswerFileDialog(attach);
                Click(comments, "添加附件(&A)");
                Find<TextBox>(comments, "textBoxComment").Text = "请补充尺寸";
                Click(comments, "添加评论(&C)");
                CtrlComment comment = All(comments).OfType<CtrlComment>().Single();
                Assert.Equal("请补充尺寸", Find<TextBox>(comment).Text);
                Assert.Equal(Path.GetFileName(attach), Assert.Single(comment.ListgnodeAttachment).entity.GetPropVal("name"));

                SelectTab(info, "流程处理信息");
                DataTable history = (DataTable)Find<BritezaUltraGrid>(Find<FormLoadTaskComment>(info)).DataSource;
                Assert.Contains(history.Rows.Cast<DataRow>(), r => (string)r["节点"] == "提交审批" && (string)r["处理人"] == starter.GetPropVal("name") && (string)r["发送到"] == "审核" && (string)r["接收人"] == "admin");

                SelectTab(info, "日志");
                Assert.Contains("WorkID=" + inst.GetPropVal("workid"), All(Find<FormTaskTrack>(info)).OfType<LinkLabel>().Single().Text);
            });
        }

        /// <summary>
        /// Rules: the flows offered are those whose note names the object's type (or is blank), and a launch without a recipient is refused.
        /// </summary>
        [Fact]
        public void LaunchOffersTheFlowsOfTheObjectTypeAndNeedsARecipient()
        {
            BritezaObject part = new BritezaObject(0, "PlmPart");
            part.SetPropVal("name", "零件" + NewKey());
            part = new WebPersistenceMgr(null).Store(part);
            BritezaObject doc = NewDocInFolder("规则.txt", "x", out _);
            using (TestUi.AnswerMessageBoxes())
            {
                foreach (BritezaObject obj in new[] { part, doc })
                {
                    using (FormLaunchFlow frm = new FormLaunchFlow(new List<BritezaObject> { obj }))
                    {
                        frm.Show();
                        TestUi.Pump();
                        string[] offered = obj == part ? new[] { "BOM审批流程", "通用审批流程" } : new[] { "会签流程", "文档审批流程", "通用审批流程" };
                        Assert.Equal(offered.OrderBy(f => f), All(frm).OfType<RadioButton>().Select(r => r.Text).OrderBy(f => f));
                        if (obj == doc)
                        {
                            All(frm).OfType<RadioButton>().First(r => r.Text == "文档审批流程").Checked = true;
                            SelectTab(frm, "选择节点");
                            Find<TextBox>(frm, "textBoxTitle").Text = "无接收人";
                            TestUi.Messages.Clear();
                            Click(frm, "启动(&S)");
                            Assert.Null(frm.WFInstance);
                            Assert.True(Said("没有选择提交节点或者提交的节点没有选择接收人"), TestUi.Messages.LastOrDefault());
                        }
                        frm.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Drives a report launcher's three steps: the report as given, then 通用审批流程 (the one flow for any object), then admin at 审批,
        /// admin ticked for CC, and _title; returns its WFInstance.
        /// </summary>
        static BritezaObject LaunchReport(Form _frm, string _title)
        {
            using (TestUi.AnswerMessageBoxes())
            using (_frm)
            {
                TestUi.Messages.Clear();
                _frm.Show();
                TestUi.Pump();
                Click(_frm, "下一步(&N)");
                Click(_frm, "下一步(&N)");
                PickAdmin(() => Click(Find<FormStartToSingleNode>(_frm), "..."));
                CheckedListBox cc = Find<CheckedListBox>(Find<FormCCList>(_frm));
                cc.SetItemChecked(cc.Items.Cast<object>().ToList().FindIndex(i => i.ToString().EndsWith("(admin)")), true);
                Find<TextBox>(_frm, "tbTitle").Text = _title;
                Click(_frm, "完成(&F)");
                Assert.True(Said("流程启动成功"), TestUi.Messages.LastOrDefault());
                return (BritezaObject)_frm.GetType().GetProperty("WFInstance").GetValue(_frm);
            }
        }

        /// <summary>
        /// FormLaunchFlowOfReport starts the flow and keeps its report under the new instance (collection "form", as
        /// FormAssociatedReport reads it); FormLaunchFlowOfWinformReport does the same through the configured report form WfReport.
        /// Both send the CC picked in the wizard.
        /// </summary>
        [Fact]
        public void ReportLaunchersStartTheFlowAndKeepTheReportWithIt()
        {
            string CCTo(BritezaObject _inst) =>
                Assert.Single(new WebExecuteSqlMgr(null).ExecuteSql("PDM", "select CCTo from WF_CCList where WorkID = " + long.Parse(_inst.GetPropVal("wfinstanceid")))).GetPropVal("ccto");
            string title = "报表-" + NewKey();
            BritezaObject inst = LaunchReport(new FormLaunchFlowOfReport("请假单", new JObject { ["事由"] = title }), title);
            Assert.Contains(title, new WebMongodbMgr().MongoDBFind(inst.GetPropVal("wfinstanceid"), "form"));
            Assert.Equal("admin", CCTo(inst));

            inst = LaunchReport(new FormLaunchFlowOfWinformReport(new JObject { ["事由"] = title + "w" }, "请假", "WfReport"), title + "w");
            Assert.Contains(title + "w", new WebMongodbMgr().MongoDBFind(inst.GetPropVal("wfinstanceid"), "WFFormData"));
            Assert.Equal("admin", CCTo(inst));
        }

        /// <summary>
        /// Fault path: with 同时提交给流程启动者 ticked, picking another person and the starter in the submit dialog keeps both.
        /// </summary>
        [Fact]
        public void SubmitPickKeepsTheStarterBesideAnother()
        {
            BritezaObject starter = NewPerson("发起人");
            SignIn(starter);
            string title = "启动者-" + NewKey();
            Launch(NewDocInFolder("退回.txt", "x", out _), title);

            WebLoginMgr.Login("admin", "admin");
            string accepters = null;
            FromTodo(title, info => Modal<FormSubmitTask>(() => Click(info, "提交"), dlg =>
            {
                All(dlg).OfType<RadioButton>().First(r => r.Text == "退回修改").PerformClick();
                Find<CheckBox>(dlg, "checkBoxSubmitToStarter").Checked = true;
                Modal<FormPersonSelect>(() => Click(Find<FormSubmitToSingleNode>(dlg), "..."), sel =>
                {
                    CheckedListBox persons = Find<CheckedListBox>(sel);
                    foreach (string staffno in new[] { "admin", starter.GetPropVal("staffno") })
                    {
                        persons.SetItemChecked(persons.Items.Cast<BritezaObject>().ToList().FindIndex(p => p.GetPropVal("staffno") == staffno), true);
                    }
                    Click(sel, "确定");
                });
                Find<FormSubmitToSingleNode>(dlg).GetToNodeAndAccepters(out _, out _, out accepters);
            }));
            Assert.Equal(new[] { "admin", starter.GetPropVal("staffno") }.OrderBy(x => x), accepters.Split(',').OrderBy(x => x));
        }

        /// <summary>
        /// Fault path: in the submit nodes of a task at 审核, switching from 批准 (bound admin) to the range node 审核 keeps none of
        /// 批准's recipients, and from 审核 to 退回修改 its picker is the generic one, not 审核's bound graph.
        /// </summary>
        [Fact]
        public void SubmitNodeSwitchStartsFromTheNewNode()
        {
            WebWorkflowMgr wf = new WebWorkflowMgr(null);
            BritezaObject task = wf.StartTask("1", "文档审批流程", 102, "审核", "admin", null, 0, null, "切换-" + NewKey());
            task.SetPropVal("fk_node", "102");
            int workId = int.Parse(task.GetPropVal("workid"));
            using (TestUi.AnswerMessageBoxes())
            using (FormSubmitToSingleNode frm = new FormSubmitToSingleNode(task, wf.GetCanSubmitNodes("1", workId, 102, 0).Concat(wf.GetCanSubmitNodes("1", workId, 104, 0)).ToList(), "admin", "admin"))
            {
                frm.Show();
                TestUi.Pump();
                RadioButton Node(string _name) => All(frm).OfType<RadioButton>().First(r => r.Text == _name);
                Node("批准").Checked = true;
                Node("审核").Checked = true;
                Assert.False(frm.GetToNodeAndAccepters(out _, out _, out string accepters), accepters);
                Node("退回修改").Checked = true;
                Assert.Null(Data.Field<BritezaGraph>(frm, "m_graphNodeBindAccepters"));
                Modal<FormPersonSelect>(() => Click(frm, "..."), _ => { });
                frm.Hide();
            }
        }

        /// <summary>
        /// Paging: 102 todo-grid rows (51 flows: the starter's done start step and admin's 审核 each) make two pages of 100;
        /// next page shows the rest once and stops there, and a new query starts again at page 1.
        /// </summary>
        [Fact]
        public void TaskQueryPagesThroughEveryTaskOnce()
        {
            BritezaObject starter = NewPerson("翻页");
            SignIn(starter);
            string key = NewKey();
            for (int i = 0; i < 51; i++)
            {
                new WebWorkflowMgr(null).StartTask("3", "通用审批流程", 302, "审批", "admin", null, 0, null, key + "-" + i);
            }
            WebLoginMgr.Login("admin", "admin");
            using (TestUi.AnswerMessageBoxes())
            using (FormTaskQuery frm = new FormTaskQuery())
            {
                frm.Show();
                QueryByStarter(frm, starter.GetPropVal("name"));
                List<string> Titles() => Find<BritezaUltraGrid>(frm, "ugTodoTask").Rows.Select(r => (r.Cells["绑定对象"].Value as BritezaObject).GetPropVal("title")).ToList();
                List<string> titles = Titles();
                Find<Button>(frm, "btnTodoNext").PerformClick();
                titles.AddRange(Titles());
                Assert.Equal(Enumerable.Range(0, 51).Select(i => key + "-" + i).OrderBy(t => t), titles.OrderBy(t => t));
                TestUi.Messages.Clear();
                Find<Button>(frm, "btnTodoNext").PerformClick();
                TestUi.Pump(100);
                Assert.True(Said("已到最后一页"), TestUi.Messages.LastOrDefault());
                Find<Button>(frm, "btnQuery").PerformClick();
                Assert.Equal(new[] { "1", "1" }, new[] { Find<Label>(frm, "labelTodo").Text, Find<Label>(frm, "labelFinish").Text });
                frm.Hide();
            }
        }
    
        /// <summary>
        /// Ticks the rows _nodes in a node grid (FormStartToMultiNodes / FormSubmitToMultiNodes); a row whose 接收人 is still blank
        /// gets admin through its 接收人 button (FormSelectAccepters).
        /// </summary>
        static void PickBranches(Form _nodeForm, params string[] _nodes)
        {
            BritezaUltraGrid grid = Find<BritezaUltraGrid>(_nodeForm);
            DataGridView dgv = All(grid).OfType<DataGridView>().First();
            foreach (UltraGridRow row in grid.Rows.Where(r => _nodes.Contains((string)r.Cells["节点名称"].Value)))
            {
                row.Cells["选择"].Value = true;
                if ((string)row.Cells["接收人"].Value == "")
                {
                    PickAdmin(() => typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(dgv, new object[] { new DataGridViewCellEventArgs(dgv.Columns["接收人"].Index, row.Index) }));
                }
                TestUi.Pump(100);
            }
        }

        /// <summary>
        /// 会签流程: FormLaunchFlow's FormStartToMultiNodes sends to 工艺会签 (admin picked) and 质量会签 (bound admin), and admin
        /// gets a task at each; with both back at 会签汇总 the starter returns it to 发起会签, whose FormSubmitToMultiNodes sends it to
        /// 工艺会签 and 质量会签 again. In both grids the picker of the department-bound 设计会签 is not the single-person one of the
        /// person-bound 工艺会签.
        /// </summary>
        [Fact]
        public void CountersignFlowSplitsToSeveralNodesAtLaunchAndSubmit()
        {
            void DeptPickerIsNotSingle(Form _nodeForm)
            {
                string text = null;
                BritezaUltraGrid grid = Find<BritezaUltraGrid>(_nodeForm);
                DataGridView dgv = All(grid).OfType<DataGridView>().First();
                int row = grid.Rows.First(r => (string)r.Cells["节点名称"].Value == "设计会签").Index;
                Modal<FormSelectAccepters>(() => typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(dgv, new object[] { new DataGridViewCellEventArgs(dgv.Columns["接收人"].Index, row) }), dlg => text = dlg.Text);
                Assert.Equal("选择接收人", text);
            }
            BritezaObject starter = NewPerson("会签人");
            SignIn(starter);
            string title = "会签-" + NewKey();
            BritezaObject inst;
            using (TestUi.AnswerMessageBoxes())
            using (FormLaunchFlow frm = new FormLaunchFlow(new List<BritezaObject> { NewDocInFolder("会签图.txt", "x", out _) }))
            {
                TestUi.Messages.Clear();
                frm.Show();
                TestUi.Pump();
                All(frm).OfType<RadioButton>().First(r => r.Text == "会签流程").Checked = true;
                SelectTab(frm, "选择节点");
                DeptPickerIsNotSingle(Find<FormStartToMultiNodes>(frm));
                PickBranches(Find<FormStartToMultiNodes>(frm), "工艺会签", "质量会签");
                Find<TextBox>(frm, "textBoxTitle").Text = title;
                Click(frm, "启动(&S)");
                Assert.True(frm.WFInstance != null, "launch failed: " + string.Join(" | ", TestUi.Messages));
                inst = frm.WFInstance;
            }
            string Todo() => string.Join(",", new WebExecuteSqlMgr(null).ExecuteSql("PDM", "select FK_Node, FK_Emp from WF_EmpWorks where TaskSta = 0 and WorkID = "
                + long.Parse(inst.GetPropVal("workid")) + " order by FK_Node").Select(r => r.GetPropVal("fk_node") + ":" + r.GetPropVal("fk_emp")));
            Assert.Empty(new[] { "203:admin", "204:admin" }.Except(Todo().Split(',')));

            WebWorkflowMgr wf = new WebWorkflowMgr(null);
            int workId = int.Parse(inst.GetPropVal("workid"));
            WebLoginMgr.Login("admin", "admin");
            foreach (int node in new[] { 203, 204 })
            {
                wf.SubmitTask("2", workId, workId, node, 205, "会签汇总", starter.GetPropVal("staffno"), "同意");
            }
            SignIn(starter);
            wf.SubmitTask("2", workId, workId, 205, 201, "发起会签", starter.GetPropVal("staffno"), "再会签");
            TestUi.Messages.Clear();
            FromTodo(title, info => Modal<FormSubmitTask>(() => Click(info, "提交"), dlg =>
            {
                DeptPickerIsNotSingle(Find<FormSubmitToMultiNodes>(dlg));
                PickBranches(Find<FormSubmitToMultiNodes>(dlg), "工艺会签", "质量会签");
                Find<Button>(dlg, "buttonSure").PerformClick();
                TestUi.Pump(100);
            }));
            Assert.True(Said("任务提交成功"), string.Join(" | ", TestUi.Messages));
            Assert.Empty(new[] { "203:admin", "204:admin" }.Except(Todo().Split(',')));
        }

        /// <summary>
        /// 会签流程 on a folder: at 质量会签 the 关联文件夹 pane (FormFolderList, whose tree lets the user select nothing) lists the folder,
        /// and a click on it, selected by the pane's own MouseDown, shows the folder's document.
        /// </summary>
        [Fact]
        public void CountersignFolderPaneOpensTheFolderOnClick()
        {
            BritezaObject doc = NewDocInFolder("会签夹.txt", "x", out BritezaObject folder);
            string title = "文件夹-" + NewKey();
            new WebWorkflowMgr(null).StartTask("2", "会签流程", 204, "质量会签", "admin", new List<BritezaObject> { folder }, 0, null, title);
            FromTodo(title, info =>
            {
                FormFolderList pane = Assert.IsType<FormFolderList>(info.m_formTab);
                TreeView tv = All(Find<Infragistics.Win.UltraWinTree.UltraTree>(pane, "utFolderList")).OfType<TreeView>().First();
                Rectangle rect = Assert.Single(tv.Nodes.Cast<TreeNode>()).Bounds;
                Raise(tv, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, rect.X + 2, rect.Y + rect.Height / 2, 0));
                TestUi.Pump();
                Assert.Equal(new[] { doc.id }, Data.Rows(Data.Field<DataTable>(Find<FormFileGraph>(pane), "m_dataTableDoc")).Select(n => n.entity.id));
            });
        }

        /// <summary>
        /// 会签流程 started with no object: at 工艺会签 the 关联对象 pane (FormAssociatedDocument) warns so, and documents picked
        /// through its 添加文档 are all listed in it and associated with the flow.
        /// </summary>
        [Fact]
        public void ObjectPaneOfATaskWithoutObjectsListsTheAddedDocuments()
        {
            BritezaObject a = NewDocInFolder("加一.txt", "a", out _), b = NewDocInFolder("加二.txt", "b", out _);
            string title = "无对象-" + NewKey();
            BritezaObject inst = new WebWorkflowMgr(null).StartTask("2", "会签流程", 203, "工艺会签", "admin", new List<BritezaObject>(), 0, null, title);
            TestUi.Messages.Clear();
            FromTodo(title, info =>
            {
                FormAssociatedDocument pane = Assert.IsType<FormAssociatedDocument>(info.m_formTab);
                RibbonEditorTests.OnDialog<FormPdmDocumentSelect>(dlg => { dlg.m_lstSelDoc = new List<BritezaObject> { a, b }; dlg.DialogResult = DialogResult.OK; });
                Data.Field<ToolStripMenuItem>(pane, "添加文档AToolStripMenuItem").PerformClick();
                Assert.Equal(new[] { a.id, b.id }, Data.Field<Infragistics.Win.UltraWinTree.UltraTree>(pane, "ultraTreeDocs").Nodes["Docs"].Nodes
                    .Cast<Infragistics.Win.UltraWinTree.UltraTreeNode>().Select(n => ((BritezaObject)n.Tag).id));
            });
            Assert.Equal(new[] { a.id, b.id }, new WebWorkflowMgr(null).GetTaskAssociatedObject(int.Parse(inst.GetPropVal("wfinstanceid")), null).Select(o => o.id));
            Assert.Single(TestUi.Messages);
        }

        /// <summary>
        /// Of two flows a starter launched, one finished, FormTaskQuery (by 发起人) lists the running one's task in the todo list and
        /// the finished one in the finished list; a click on each row opens it in the right pane with no error message (the embedded
        /// FormTaskInformation records its node tab once).
        /// </summary>
        [Fact]
        public void TaskQueryRowClicksOpenEachTaskWithoutError()
        {
            BritezaObject starter = NewPerson("发起人");
            SignIn(starter);
            string title = "点击-" + NewKey();
            WebWorkflowMgr wf = new WebWorkflowMgr(null);
            List<BritezaObject> docs = new List<BritezaObject> { NewDocInFolder("点击.txt", "x", out _) };
            int workId = int.Parse(wf.StartTask("3", "通用审批流程", 302, "审批", "admin", docs, 0, null, title).GetPropVal("workid"));
            WebLoginMgr.Login("admin", "admin");
            wf.SubmitTask("3", workId, workId, 302, 303, "申请人确认", starter.GetPropVal("staffno"), "同意");
            SignIn(starter);
            wf.FinishTask("3", workId, "完成", null);
            wf.StartTask("3", "通用审批流程", 302, "审批", "admin", docs, 0, null, title);
            WebLoginMgr.Login("admin", "admin");
            List<FormTaskInformation> shown = new List<FormTaskInformation>();
            using (TestUi.AnswerMessageBoxes())
            using (FormTaskQuery frm = new FormTaskQuery())
            {
                frm.Show();
                QueryByStarter(frm, starter.GetPropVal("name"));
                TestUi.Pump();
                List<string> opened = new List<string>();
                foreach (string list in new[] { "ugTodoTask", "ugFinishTask" })
                {
                    BritezaUltraGrid grid = Find<BritezaUltraGrid>(frm, list);
                    DataGridView dgv = All(grid).OfType<DataGridView>().First();
                    foreach (UltraGridRow row in grid.Rows.Where(r => (r.Cells["绑定对象"].Value as BritezaObject).GetPropVal("title") == title).ToList())
                    {
                        TestUi.Messages.Clear();
                        Rectangle rect = dgv.GetRowDisplayRectangle(row.Index, true);
                        Raise(dgv, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0));
                        TestUi.Pump();
                        shown.Add(Assert.Single(Find<SplitContainer>(frm, "splitContainer1").Panel2.Controls.OfType<FormTaskInformation>()));
                        Assert.Empty(TestUi.Messages);
                        opened.Add(list);
                    }
                }
                Assert.Equal(new[] { "ugFinishTask", "ugTodoTask" }, opened.Distinct().OrderBy(o => o));
                frm.Hide();
            }
            // the query window takes a shown task window out of its pane without closing it
            shown.ForEach(f => f.Dispose());
        }

        /// <summary>
        /// The 报表流程 item of the shipped ribbon opens FormLaunchFlowOfReport on the shipped 请假单 template; with the report
        /// filled, 报表审批流程 chosen and admin picked at 审批, admin's task opens with the report pane (FormWfReport) showing that report.
        /// </summary>
        [Fact]
        public void RibbonLaunchesAReportFlowWhoseTaskShowsTheReport()
        {
            string title = "请假-" + NewKey();
            RibbonItemInfo item = TestUi.ShippedRibbon()["Workflow_报表流程"];
            BritezaObject inst = null;
            using (TestUi.AnswerMessageBoxes())
            {
                Modal<FormLaunchFlowOfReport>(() => inst = (BritezaObject)new MainRibbonMgr(null, new TabControl()).ClickRibbonItem(item), dlg =>
                {
                    DataGridView report = Find<DataGridView>(Find<FormFillReport>(dlg));
                    report.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "事由").Cells[1].Value = title;
                    Click(dlg, "下一步(&N)");
                    ListBox flows = Find<ListBox>(Find<FormChooseReportFlow>(dlg));
                    flows.SelectedIndex = Enumerable.Range(0, flows.Items.Count).First(i => flows.GetItemText(flows.Items[i]).EndsWith("报表审批流程"));
                    Click(dlg, "下一步(&N)");
                    PickAdmin(() => Click(Find<FormStartToSingleNode>(dlg), "..."));
                    Find<TextBox>(dlg, "tbTitle").Text = title;
                    Click(dlg, "完成(&F)");
                });
            }
            Assert.True(inst != null, string.Join(" | ", TestUi.Messages));
            FromTodo(title, info =>
            {
                FormWfReport pane = Assert.IsType<FormWfReport>(info.m_formTab);
                Assert.Equal(inst.GetPropVal("wfinstanceid"), pane.m_objTask.GetPropVal("wfinstanceid"));
                Assert.Contains(Find<DataGridView>(pane).Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == "事由" && (string)r.Cells[1].Value == title);
            });
        }
}
}
