// Stand-in server (replaces the workflow engine behind WebWorkflowMgr): instances, work items, track, CC and attached objects in the WF_* tables, one SysTask per instance.
using Npgsql;

namespace PdmServer
{
    public static class WorkflowService
    {
        // 流程状态 WFState、待办状态 TaskSta（与客户端 FormTaskWFState、TaskStaEntry 一致）
        public const int StateDraft = 1, StateRunning = 2, StateComplete = 3, StateDeleted = 4;
        public const int TaskTodo = 0, TaskDone = 1, TaskTransferred = 2, TaskCancelled = 3;
        // 轨迹的动作
        const int ActStart = 1, ActForward = 2, ActFinish = 3, ActTransfer = 4, ActCC = 5, ActDelete = 6, ActWait = 7;

        // ---------------- SQL ----------------

        /// <summary>{0}、{1} ... 换成参数</summary>
        static NpgsqlCommand Sql(Ctx ctx, string sql, params object[] args)
        {
            var cmd = ctx.Cmd("");
            cmd.CommandText = string.Format(sql, args.Select(a => (object)Ctx.Param(cmd, a)).ToArray());
            return cmd;
        }

        static int Exec(Ctx ctx, string sql, params object[] args)
        {
            using var cmd = Sql(ctx, sql, args);
            return cmd.ExecuteNonQuery();
        }

        /// <summary>每行一个对象，列名即属性名</summary>
        public static List<BObj> Rows(Ctx ctx, string sql, params object[] args)
        {
            var res = new List<BObj>();
            using var cmd = Sql(ctx, sql, args);
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                var o = new BObj(0, "");
                for (int i = 0; i < r.FieldCount; i++) o.Set(r.GetName(i), Ctx.FromDb(r.GetValue(i)));
                res.Add(o);
            }
            return res;
        }

        static string Me(Call c) => c.Session.User.Get("staffno");
        static string MyName(Call c) => c.Session.User.Get("name");

        // ---------------- 实例 ----------------

        static BObj Instance(Ctx ctx, long workId) =>
            Rows(ctx, "select * from WF_GenerWorkFlow where WorkID = {0}", workId).FirstOrDefault() ?? throw new PdmException("流程实例不存在：" + workId);

        static BObj SysTaskOf(Ctx ctx, long workId) =>
            ctx.Query("SysTask", new List<BFilter> { new BFilter { propName = "WF_WORKID", propValue = workId.ToString(), op = "EQ" } }, null).FirstOrDefault();

        /// <summary>实例对象（type SysTask，id 为其 SysTask 的 id）：workid、wfinstanceid、fk_flow、fk_node、nodename、title、starter ...</summary>
        public static BObj InstanceObj(Ctx ctx, long workId)
        {
            var o = Instance(ctx, workId);
            o.type = "SysTask";
            o.id = SysTaskOf(ctx, workId)?.id ?? 0;
            o.Set("fid", o.Get("fid") ?? "0");
            return o;
        }

        static int State(BObj inst) => int.Parse(inst.Get("wfstate") ?? "0");

        static void CheckRunning(BObj inst)
        {
            if (State(inst) == StateComplete) throw new PdmException($"流程【{inst.Get("title")}】已结束");
            if (State(inst) != StateRunning) throw new PdmException($"流程【{inst.Get("title")}】已删除或未运行");
        }

        /// <summary>流程状态同时写到实例、全部待办行与 SysTask</summary>
        static void SetState(Ctx ctx, long workId, int state)
        {
            Exec(ctx, "update WF_GenerWorkFlow set WFState = {0} where WorkID = {1}", state, workId);
            Exec(ctx, "update WF_EmpWorks set WFState = {0} where WorkID = {1}", state, workId);
            if (state == StateComplete) Exec(ctx, "update WF_GenerWorkFlow set FinishDT = {0} where WorkID = {1}", Ctx.Now(), workId);
            var task = SysTaskOf(ctx, workId);
            if (task != null)
            {
                var upd = new BObj(task.id, "SysTask");
                upd.Set("wfstate", state.ToString());
                ctx.Update(upd);
            }
        }

        /// <summary>当前待办 -> 实例的当前节点与待办人</summary>
        static void Refresh(Ctx ctx, long workId)
        {
            var todo = Rows(ctx, "select FK_Node, NodeName, FK_EmpText from WF_EmpWorks where WorkID = {0} and TaskSta = {1} order by MyPK", workId, TaskTodo);
            if (todo.Count > 0)
                Exec(ctx, "update WF_GenerWorkFlow set FK_Node = {0}, NodeName = {1} where WorkID = {2}", int.Parse(todo[0].Get("fk_node")), todo[0].Get("nodename"), workId);
            Exec(ctx, "update WF_GenerWorkFlow set TodoEmps = {0} where WorkID = {1}", string.Join(",", todo.Select(t => t.Get("fk_emptext")).Distinct()), workId);
        }

        static void Track(Ctx ctx, BObj inst, int act, string actText, WfNode from, WfNode to, string empFrom, string empFromT, string empTo, string empToT, string msg)
        {
            Exec(ctx, "insert into WF_Track (MyPK, WorkID, FK_Flow, ActionType, ActionTypeText, NDFrom, NDFromT, NDTo, NDToT, EmpFrom, EmpFromT, EmpTo, EmpToT, Msg, RDT) " +
                      "values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14})",
                 ctx.NewId(), long.Parse(inst.Get("workid")), inst.Get("fk_flow"), act, actText, from?.NodeID ?? 0, from?.name ?? "", to?.NodeID ?? 0, to?.name ?? "",
                 empFrom ?? "", empFromT ?? "", empTo ?? "", empToT ?? "", msg ?? "", Ctx.Now());
        }

        // ---------------- 待办 ----------------

        static List<BObj> Todos(Ctx ctx, long workId) =>
            Rows(ctx, "select * from WF_EmpWorks where WorkID = {0} and TaskSta = {1} order by MyPK", workId, TaskTodo);

        static BObj MyTodo(Call c, long workId, int nodeId) =>
            Todos(c.Ctx, workId).FirstOrDefault(t => t.Get("fk_node") == nodeId.ToString() && string.Equals(t.Get("fk_emp"), Me(c), StringComparison.OrdinalIgnoreCase))
            ?? throw new PdmException($"您在节点【{WorkflowTemplateService.Node(nodeId).name}】没有该流程的待办工作");

        static void CloseWork(Ctx ctx, BObj work, int taskSta) =>
            Exec(ctx, "update WF_EmpWorks set TaskSta = {0}, RDT = {1} where MyPK = {2}", taskSta, Ctx.Now(), long.Parse(work.Get("mypk")));

        /// <summary>给一个人在节点上建一条待办（已有待办则不重复）</summary>
        static void CreateWork(Ctx ctx, BObj inst, WfNode node, BObj person, string sender, string senderName, int taskSta = TaskTodo)
        {
            long workId = long.Parse(inst.Get("workid"));
            if (taskSta == TaskTodo && Todos(ctx, workId).Any(t => t.Get("fk_node") == node.NodeID.ToString() && t.Get("fk_emp") == person.Get("staffno"))) return;
            int pri = int.Parse(inst.Get("pri") ?? "0");
            Exec(ctx, "insert into WF_EmpWorks (MyPK, WorkID, wfinstanceid, FK_Flow, FlowName, FK_Node, NodeName, FK_Emp, FK_EmpText, Title, ADT, RDT, TaskSta, WFState, FID, PRI, Priority, Sender, SenderText, Starter, StarterName) " +
                      "values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17}, {18}, {19}, {20})",
                 ctx.NewId(), workId, long.Parse(inst.Get("wfinstanceid")), node.Flow.no, node.Flow.name, node.NodeID, node.name, person.Get("staffno"), person.Get("name"),
                 inst.Get("title"), Ctx.Now(), taskSta == TaskTodo ? null : Ctx.Now(), taskSta, State(inst), long.Parse(inst.Get("fid") ?? "0"), pri, pri,
                 sender, senderName, inst.Get("starter"), inst.Get("startername"));
        }

        // ---------------- 接收人 ----------------

        static List<BObj> NodeAccepters(Ctx ctx, long workId, int nodeId, string kind) =>
            WorkflowTemplateService.Persons(ctx, Rows(ctx, "select FK_Emp from WF_NodeAccepter where WorkID = {0} and FK_Node = {1} and Kind = {2}", workId, nodeId, kind).Select(r => r.Get("fk_emp")));

        static void SaveNodeAccepters(Ctx ctx, long workId, int nodeId, string kind, IEnumerable<BObj> persons)
        {
            var have = NodeAccepters(ctx, workId, nodeId, kind).Select(p => p.Get("staffno")).ToHashSet(StringComparer.OrdinalIgnoreCase);
            foreach (var p in persons.Where(p => have.Add(p.Get("staffno"))))
                Exec(ctx, "insert into WF_NodeAccepter (WorkID, FK_Node, FK_Emp, Kind) values ({0}, {1}, {2}, {3})", workId, nodeId, p.Get("staffno"), kind);
        }

        /// <summary>“与指定节点的人员相同”：本实例中处理过指定节点的人（指定节点为开始节点时即发起人）</summary>
        static List<BObj> SpecNodeAccepters(Ctx ctx, long workId, int nodeId)
        {
            var node = WorkflowTemplateService.Node(nodeId);
            var spec = node.Flow.Step(node.specNode > 0 ? node.specNode : 1);
            var inst = Instance(ctx, workId);
            if (spec.step == 1) return WorkflowTemplateService.Persons(ctx, new[] { inst.Get("starter") });
            return WorkflowTemplateService.Persons(ctx, Rows(ctx, "select FK_Emp from WF_EmpWorks where WorkID = {0} and FK_Node = {1} and TaskSta = {2} order by MyPK", workId, spec.NodeID, TaskDone).Select(r => r.Get("fk_emp")));
        }

        /// <summary>合流节点上已有的接收人：先到的分支选定的人与已在该节点待办的人</summary>
        static List<BObj> MergeAccepters(Ctx ctx, long workId, int toNodeId)
        {
            var res = NodeAccepters(ctx, workId, toNodeId, "merge");
            foreach (var t in Todos(ctx, workId).Where(t => t.Get("fk_node") == toNodeId.ToString()))
                if (!res.Any(p => p.Get("staffno") == t.Get("fk_emp"))) res.Add(WorkflowTemplateService.Person(ctx, t.Get("fk_emp")));
            return res.Where(p => p != null).ToList();
        }

        /// <summary>提交目标：节点号 -> 工号串；节点必须是 from 的下一步，且有接收人</summary>
        static List<(WfNode node, List<BObj> persons)> Targets(Ctx ctx, WfNode from, IDictionary<string, string> targets)
        {
            var res = new List<(WfNode, List<BObj>)>();
            foreach (var kv in targets ?? new Dictionary<string, string>())
            {
                if (!int.TryParse(kv.Key, out int id) || id == 0) continue;
                var node = from.Next.FirstOrDefault(n => n.NodeID == id) ?? throw new PdmException($"节点【{from.name}】不能发送到节点 {kv.Key}");
                var persons = WorkflowTemplateService.Persons(ctx, WorkflowTemplateService.SplitCsv(kv.Value));
                if (persons.Count == 0) throw new PdmException($"节点【{node.name}】没有选择接收人");
                res.Add((node, persons));
            }
            return res;
        }

        /// <summary>发送到下一节点：合流节点要等其他分支都到齐，先到的分支只记下所选的人</summary>
        static void Forward(Call c, BObj inst, WfNode from, WfNode to, List<BObj> persons, string msg)
        {
            var ctx = c.Ctx;
            long workId = long.Parse(inst.Get("workid"));
            if (to.runModel == WorkflowTemplateService.RunMerge && Todos(ctx, workId).Any(t => t.Get("fk_node") != to.NodeID.ToString()))
            {
                SaveNodeAccepters(ctx, workId, to.NodeID, "merge", persons);
                Track(ctx, inst, ActWait, "到达合流节点，等待其他分支", from, to, Me(c), MyName(c), "", "", msg);
                return;
            }
            var all = persons.ToList();
            foreach (var p in NodeAccepters(ctx, workId, to.NodeID, "merge")) if (!all.Any(x => x.Get("staffno") == p.Get("staffno"))) all.Add(p);
            Exec(ctx, "delete from WF_NodeAccepter where WorkID = {0} and FK_Node = {1} and Kind = 'merge'", workId, to.NodeID);
            Exec(ctx, "update WF_GenerWorkFlow set SenderText = {0} where WorkID = {1}", MyName(c), workId);
            foreach (var p in all)
            {
                CreateWork(ctx, inst, to, p, Me(c), MyName(c));
                Track(ctx, inst, ActForward, "发送", from, to, Me(c), MyName(c), p.Get("staffno"), p.Get("name"), msg);
            }
        }

        /// <summary>节点设为自动抄送时，离开节点时抄送给配置的人</summary>
        static void AutoCC(Call c, BObj inst, WfNode node)
        {
            if ((node.ccRole == 2 || node.ccRole == 3) && node.ccEmps.Count > 0)
                CC(c, inst, node, inst.Get("title"), "", WorkflowTemplateService.Persons(c.Ctx, node.ccEmps));
        }

        static string CC(Call c, BObj inst, WfNode node, string title, string msg, List<BObj> persons)
        {
            var ctx = c.Ctx;
            if (persons.Count == 0) return "没有抄送人";
            foreach (var p in persons)
            {
                Exec(ctx, "insert into WF_CCList (MyPK, WorkID, FK_Flow, FK_Node, NodeName, Title, Msg, CCTo, CCToName, Rec, RecName, RDT, Sta) " +
                          "values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, 0)",
                     ctx.NewId(), long.Parse(inst.Get("workid")), inst.Get("fk_flow"), node.NodeID, node.name, title ?? inst.Get("title"), msg ?? "",
                     p.Get("staffno"), p.Get("name"), Me(c), MyName(c), Ctx.Now());
                Track(ctx, inst, ActCC, "抄送", node, null, Me(c), MyName(c), p.Get("staffno"), p.Get("name"), msg);
            }
            return "已抄送给：" + string.Join(",", persons.Select(p => p.Get("name")));
        }

        static void Complete(Call c, BObj inst, WfNode node, string msg)
        {
            long workId = long.Parse(inst.Get("workid"));
            foreach (var t in Todos(c.Ctx, workId)) CloseWork(c.Ctx, t, TaskCancelled);
            SetState(c.Ctx, workId, StateComplete);
            Track(c.Ctx, inst, ActFinish, "流程结束", node, null, Me(c), MyName(c), "", "", msg);
            Refresh(c.Ctx, workId);
        }

        static BObj SendInfo(Ctx ctx, long workId, string msg)
        {
            var inst = Instance(ctx, workId);
            var o = new BObj(0, "WfSendInfo");
            o.Set("msg", msg);
            o.Set("workid", workId.ToString());
            o.Set("wfstate", inst.Get("wfstate"));
            o.Set("fk_node", inst.Get("fk_node"));
            o.Set("nodename", inst.Get("nodename"));
            o.Set("todoemps", inst.Get("todoemps"));
            return o;
        }

        // ---------------- 启动、提交、结束、移交、删除 ----------------

        public static BObj Start(Call c, string no, string title, IDictionary<string, string> targets, List<BObj> related, long fid, IDictionary<string, string> preset, int priority)
        {
            var ctx = c.Ctx;
            var flow = WorkflowTemplateService.Flow(no);
            var start = flow.Start;
            var plan = Targets(ctx, start, targets);
            if (plan.Count == 0) throw new PdmException("没有选择发送节点或接收人");
            var presets = (preset ?? new Dictionary<string, string>()).Select(kv =>
            {
                var node = WorkflowTemplateService.Node(int.Parse(kv.Key));
                if (node.Flow != flow) throw new PdmException($"节点 {kv.Key} 不属于流程 {flow.name}");
                return (node, persons: WorkflowTemplateService.Persons(ctx, WorkflowTemplateService.SplitCsv(kv.Value)));
            }).ToList();

            long workId = ctx.NewId();
            string now = Ctx.Now();
            if (string.IsNullOrWhiteSpace(title)) title = $"{MyName(c)}在{now}发起的{flow.name}";
            Exec(ctx, "insert into WF_GenerWorkFlow (WorkID, wfinstanceid, FK_Flow, FlowName, FK_Node, NodeName, Starter, StarterName, Title, RDT, WFState, FID, PRI, Priority, TodoEmps) " +
                      "values ({0}, {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {11}, '')",
                 workId, flow.no, flow.name, start.NodeID, start.name, Me(c), MyName(c), title, now, StateRunning, fid, priority);
            var task = new BObj(0, "SysTask");
            task.Set("name", flow.name);
            task.Set("title", title);
            task.Set("WF_WORKID", workId.ToString());
            task.Set("fk_flow", flow.no);
            task.Set("wfstate", StateRunning.ToString());
            ctx.Insert(task, false);

            var inst = Instance(ctx, workId);
            // 发起人在开始节点的工作，随即完成
            CreateWork(ctx, inst, start, c.Session.User, Me(c), MyName(c), TaskDone);
            Track(ctx, inst, ActStart, "启动流程", start, null, Me(c), MyName(c), "", "", "");
            foreach (var (node, persons) in presets) SaveNodeAccepters(ctx, workId, node.NodeID, "preset", persons);
            AddObjects(c, workId, start.NodeID, start.name, related);
            foreach (var (node, persons) in plan) Forward(c, inst, start, node, persons, "");
            AutoCC(c, inst, start);
            Refresh(ctx, workId);
            return InstanceObj(ctx, workId);
        }

        /// <summary>提交当前用户在 fk_node 上的待办；targets 为空时只能是最后一个节点，全部待办完成后流程结束</summary>
        public static BObj Submit(Call c, long workId, int fkNode, IDictionary<string, string> targets, string comment)
        {
            var ctx = c.Ctx;
            var inst = Instance(ctx, workId);
            CheckRunning(inst);
            var node = WorkflowTemplateService.Node(fkNode);
            if (node.Flow.no != inst.Get("fk_flow")) throw new PdmException($"节点 {fkNode} 不属于流程 {inst.Get("flowname")}");
            var mine = MyTodo(c, workId, fkNode);
            var plan = Targets(ctx, node, targets);
            var others = Todos(ctx, workId).Where(t => t.Get("fk_node") == fkNode.ToString() && t.Get("mypk") != mine.Get("mypk")).ToList();
            bool wait = node.todoListModel == WorkflowTemplateService.TodoAll && others.Count > 0;
            if (!wait && plan.Count == 0 && node.to.Count > 0) throw new PdmException("没有选择提交节点或者提交的节点没有选择接收人！");

            CloseWork(ctx, mine, TaskDone);
            if (wait)
            {
                Track(ctx, inst, ActWait, "提交（等待其他人处理）", node, null, Me(c), MyName(c), "", "", comment);
                Refresh(ctx, workId);
                return SendInfo(ctx, workId, $"已提交，节点【{node.name}】还需 {string.Join(",", others.Select(o => o.Get("fk_emptext")))} 处理");
            }
            Track(ctx, inst, ActForward, "提交", node, null, Me(c), MyName(c), "", "", comment);
            // 抢办：一人处理后其他人的待办取消
            foreach (var o in others) CloseWork(ctx, o, TaskCancelled);
            foreach (var (to, persons) in plan) Forward(c, inst, node, to, persons, comment);
            AutoCC(c, inst, node);
            if (plan.Count == 0 && Todos(ctx, workId).Count == 0)
            {
                Complete(c, inst, node, comment);
                return SendInfo(ctx, workId, "流程结束");
            }
            Refresh(ctx, workId);
            return SendInfo(ctx, workId, "提交成功");
        }

        /// <summary>结束流程：完成当前用户在最后节点上的待办；没有别的待办时流程结束，否则等其他人处理</summary>
        static BObj Finish(Call c, long workId, string msg)
        {
            var ctx = c.Ctx;
            var inst = Instance(ctx, workId);
            if (State(inst) == StateComplete) return SendInfo(ctx, workId, "流程已结束");
            CheckRunning(inst);
            bool takesPart = inst.Get("starter") == Me(c) || Rows(ctx, "select 1 from WF_EmpWorks where WorkID = {0} and FK_Emp = {1}", workId, Me(c)).Count > 0;
            if (!takesPart) throw new PdmException("您没有参与该流程，不能结束它");
            foreach (var t in Todos(ctx, workId).Where(t => t.Get("fk_emp") == Me(c)))
            {
                var node = WorkflowTemplateService.Node(int.Parse(t.Get("fk_node")));
                if (node.to.Count > 0) continue;
                CloseWork(ctx, t, TaskDone);
                Track(ctx, inst, ActForward, "提交", node, null, Me(c), MyName(c), "", "", msg);
            }
            var left = Todos(ctx, workId);
            if (left.Count > 0)
            {
                Refresh(ctx, workId);
                return SendInfo(ctx, workId, "还需 " + string.Join(",", left.Select(t => t.Get("fk_emptext")).Distinct()) + " 处理，流程未结束");
            }
            Complete(c, inst, WorkflowTemplateService.Node(int.Parse(inst.Get("fk_node"))), msg);
            return SendInfo(ctx, workId, "流程结束");
        }

        static string Transfer(Call c, long workId, int fkNode, string toStaffno, string comment)
        {
            var ctx = c.Ctx;
            var inst = Instance(ctx, workId);
            CheckRunning(inst);
            var mine = MyTodo(c, workId, fkNode);
            var to = WorkflowTemplateService.Person(ctx, toStaffno) ?? throw new PdmException("接收人不存在，工号：" + toStaffno);
            if (string.Equals(to.Get("staffno"), Me(c), StringComparison.OrdinalIgnoreCase)) throw new PdmException("不能移交给自己");
            var node = WorkflowTemplateService.Node(fkNode);
            CloseWork(ctx, mine, TaskTransferred);
            CreateWork(ctx, inst, node, to, Me(c), MyName(c));
            Track(ctx, inst, ActTransfer, "移交", node, node, Me(c), MyName(c), to.Get("staffno"), to.Get("name"), comment);
            Refresh(ctx, workId);
            return to.Get("name");
        }

        /// <summary>删除流程：发起人或系统管理员；flag 为 1 时连同全部记录一起删掉，否则只标记为删除</summary>
        static void Delete(Call c, long workId, string reason, int flag)
        {
            var ctx = c.Ctx;
            var inst = Instance(ctx, workId);
            bool admin = c.Session.Roles.Any(r => r.Get("name") == "系统管理员");
            if (inst.Get("starter") != Me(c) && !admin) throw new PdmException("只有流程发起人或系统管理员可以删除流程");
            if (flag != 1)
            {
                foreach (var t in Todos(ctx, workId)) CloseWork(ctx, t, TaskCancelled);
                SetState(ctx, workId, StateDeleted);
                Track(ctx, inst, ActDelete, "删除流程", null, null, Me(c), MyName(c), "", "", reason);
                Refresh(ctx, workId);
                return;
            }
            foreach (var table in new[] { "WF_EmpWorks", "WF_GenerWorkFlow", "WF_Track", "WF_NodeAccepter", "WF_CCList", "WF_TaskObject" })
                Exec(ctx, $"delete from {table} where WorkID = {{0}}", workId);
            Exec(ctx, "delete from WF_FormData where DocKey = {0}", workId.ToString());
            var task = SysTaskOf(ctx, workId);
            if (task != null)
            {
                foreach (var cm in Comments(ctx, task)) ctx.Delete("SysTaskComment", cm.id);
                ctx.Delete("SysTask", task.id);
            }
        }

        // ---------------- 意见、关联对象 ----------------

        public static List<BObj> Comments(Ctx ctx, BObj sysTask)
        {
            if (sysTask == null) throw new PdmException("任务为空");
            var rel = ctx.Meta.Relation("SysTaskCommentLink");
            return ctx.LoadMany("SysTaskComment", ctx.LinksOf(rel, sysTask.id, true, null).Select(l => l.objIdB))
                      .OrderBy(o => o.Get("creationdate")).ThenBy(o => o.id).ToList();
        }

        static BObj AddComment(Ctx ctx, BObj sysTask, string text)
        {
            if (sysTask == null || !ctx.Exists("SysTask", sysTask.id)) throw new PdmException("任务不存在");
            var cm = new BObj(0, "SysTaskComment");
            cm.Set("name", "意见");
            cm.Set("text", text ?? "");
            cm = ctx.Insert(cm, false);
            ctx.InsertLink(ctx.Meta.Relation("SysTaskCommentLink"), sysTask.id, cm.id, null);
            return cm;
        }

        static void AddObjects(Call c, long workId, int nodeId, string nodeName, List<BObj> objs)
        {
            var have = Rows(c.Ctx, "select ObjID from WF_TaskObject where WorkID = {0}", workId).Select(r => r.Get("objid")).ToHashSet();
            foreach (var o in (objs ?? new List<BObj>()).Where(o => o != null && o.id != 0 && have.Add(o.id.ToString())))
                Exec(c.Ctx, "insert into WF_TaskObject (MyPK, WorkID, FK_Node, NodeName, ObjID, ObjType, Rec, RDT) values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})",
                     c.Ctx.NewId(), workId, nodeId, nodeName ?? "", o.id, o.type, Me(c), Ctx.Now());
        }

        /// <summary>实例关联的对象（按加入的先后；已删除的对象不返回），可再加条件</summary>
        static List<BObj> Objects(Ctx ctx, long workId, List<BFilter> filters)
        {
            var rows = Rows(ctx, "select ObjID, ObjType from WF_TaskObject where WorkID = {0} order by MyPK", workId);
            var found = new Dictionary<long, BObj>();
            foreach (var grp in rows.GroupBy(r => r.Get("objtype")))
                foreach (var o in ctx.Query(grp.Key, filters, null, grp.Select(r => long.Parse(r.Get("objid"))).ToArray())) found[o.id] = o;
            return rows.Select(r => found.GetValueOrDefault(long.Parse(r.Get("objid")))).Where(o => o != null).ToList();
        }

        // ---------------- 流程页面 ----------------

        /// <summary>流程页面的地址（工作流引擎的网页，由浏览器控件打开）</summary>
        static string PageUrl(string page, string query)
        {
            var cfg = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"), true)
                .AddEnvironmentVariables("ASPNETCORE_").AddCommandLine(Environment.GetCommandLineArgs().Skip(1).ToArray()).Build();
            string baseUrl = (cfg["urls"] ?? "http://127.0.0.1:5180").Split(';')[0].TrimEnd('/');
            return $"{baseUrl}/WF/{page}?{query}";
        }

        public static void Register()
        {
            const string S = "WebWorkflowMgr";
            // StartTask(no, name, toNodeId, toNodeName, staffnos, related, fid, preset{nodeId:staffnos}, title[, priority]) -> 实例
            Program.Reg(S, "StartTask", c => Start(c, c.Str(0), c.Str(8), new Dictionary<string, string> { [c.Arg<int>(2).ToString()] = c.Str(4) },
                c.Arg<List<BObj>>(5), c.Arg<long>(6), c.Arg<Dictionary<string, string>>(7), c.Arg<int>(9)));
            // StartTaskV2(no, name, title, toNodeNames, related, fid, toNodes{nodeId:staffnos}, preset[, priority]) -> 实例（分流：同时发往多个节点）
            Program.Reg(S, "StartTaskV2", c => Start(c, c.Str(0), c.Str(2), c.Arg<Dictionary<string, string>>(6), c.Arg<List<BObj>>(4), c.Arg<long>(5),
                c.Arg<Dictionary<string, string>>(7), c.Arg<int>(8)));
            // GetCanSubmitNodes(fk_flow, workid, fk_node, fid) -> 下一步节点（空 = 最后一个节点）
            Program.Reg(S, "GetCanSubmitNodes", c => WorkflowTemplateService.NextNodes(WorkflowTemplateService.Node(c.Arg<int>(2))));
            // SubmitTask(fk_flow, workid, wfinstanceid, fk_node, toNodeId, toNodeName, staffnos, comment)；toNodeId 为 0 表示在最后一个节点提交
            Program.Reg(S, "SubmitTask", c => Submit(c, c.Arg<long>(1), c.Arg<int>(3),
                c.Arg<int>(4) == 0 ? null : new Dictionary<string, string> { [c.Arg<int>(4).ToString()] = c.Str(6) }, c.Str(7)));
            // SubmitTaskV2(fk_flow, workid, wfinstanceid, fk_node, toNodeNames, toNodes{nodeId:staffnos}, comment)
            Program.Reg(S, "SubmitTaskV2", c => Submit(c, c.Arg<long>(1), c.Arg<int>(3), c.Arg<Dictionary<string, string>>(5), c.Str(6)));
            // FinishTask(fk_flow, workid, msg, _)
            Program.Reg(S, "FinishTask", c => Finish(c, c.Arg<long>(1), c.Str(2)));
            // TransferTask(fk_flow, fid, workid, wfinstanceid, fk_node, toStaffno, comment) -> 接收人姓名
            Program.Reg(S, "TransferTask", c => Transfer(c, c.Arg<long>(2), c.Arg<int>(4), c.Str(5), c.Str(6)));
            // DeleteTask(no, wfinstanceid, reason, flag)
            Program.Reg(S, "DeleteTask", c => { Delete(c, c.Arg<long>(1), c.Str(2), c.Arg<int>(3)); return null; });
            // SetTaskPriority(workid, priority)
            Program.Reg(S, "SetTaskPriority", c =>
            {
                long id = c.Arg<long>(0);
                Instance(c.Ctx, id);
                Exec(c.Ctx, "update WF_GenerWorkFlow set PRI = {0}, Priority = {0} where WorkID = {1}", c.Arg<int>(1), id);
                Exec(c.Ctx, "update WF_EmpWorks set PRI = {0}, Priority = {0} where WorkID = {1}", c.Arg<int>(1), id);
                return null;
            });
            // CCTask(workid, nodeId, title, msg, staffnos, roleNames) -> 结果说明
            Program.Reg(S, "CCTask", c =>
            {
                var inst = Instance(c.Ctx, c.Arg<long>(0));
                var persons = WorkflowTemplateService.Persons(c.Ctx, WorkflowTemplateService.SplitCsv(c.Str(4)));
                foreach (var role in WorkflowTemplateService.SplitCsv(c.Str(5)))
                    foreach (var p in WorkflowTemplateService.BoundPersons(c.Ctx, new WfNode { roles = new List<string> { role } }))
                        if (!persons.Any(x => x.id == p.id)) persons.Add(p);
                return CC(c, inst, WorkflowTemplateService.Node(c.Arg<int>(1)), c.Str(2), c.Str(3), persons);
            });
            // GetSpecNodeAccepters(workid, nodeId) / GetTaskMergeNodeAccepters(workid, fromNode, toNode) / GetWorkNodeAccepters(wfinstanceid, nodeId)
            Program.Reg(S, "GetSpecNodeAccepters", c => SpecNodeAccepters(c.Ctx, c.Arg<long>(0), c.Arg<int>(1)));
            Program.Reg(S, "GetTaskMergeNodeAccepters", c => MergeAccepters(c.Ctx, c.Arg<long>(0), c.Arg<int>(2)));
            Program.Reg(S, "GetWorkNodeAccepters", c => NodeAccepters(c.Ctx, c.Arg<long>(0), c.Arg<int>(1), "preset"));
            // GetTaskComment(wfinstanceid) -> 处理轨迹
            Program.Reg(S, "GetTaskComment", c => Rows(c.Ctx, "select * from WF_Track where WorkID = {0} order by RDT, MyPK", c.Arg<long>(0)));
            // DeleteComment(flowNo, mypk) -> "删除成功" 或原因：只清除自己写的处理意见（连同同一次处理的发送记录上的）
            Program.Reg(S, "DeleteComment", c =>
            {
                var row = Rows(c.Ctx, "select * from WF_Track where MyPK = {0}", long.TryParse(c.Str(1), out long pk) ? pk : 0).FirstOrDefault();
                if (row == null) return "意见不存在";
                if (!string.Equals(row.Get("empfrom"), Me(c), StringComparison.OrdinalIgnoreCase)) return "只能删除自己的意见";
                Exec(c.Ctx, "update WF_Track set Msg = '' where WorkID = {0} and EmpFrom = {1} and RDT = {2} and Msg = {3}", long.Parse(row.Get("workid")), row.Get("empfrom"), row.Get("rdt"), row.Get("msg"));
                return "删除成功";
            });
            // GetComments(sysTask) / AddComment(sysTask, text)：任务评论（SysTaskComment，经 SysTaskCommentLink 挂在 SysTask 下）
            Program.Reg(S, "GetComments", c => Comments(c.Ctx, c.Arg<BObj>(0)));
            Program.Reg(S, "AddComment", c => AddComment(c.Ctx, c.Arg<BObj>(0), c.Str(1)));
            // GetTaskAssociatedObject(wfinstanceid, filters) / AddTaskAssociatedObject(wfinstanceid, fk_node, nodeName, objs) / DeleteTaskAssociatedObject(...)
            Program.Reg(S, "GetTaskAssociatedObject", c => Objects(c.Ctx, c.Arg<long>(0), BFilter.Parse(c.Raw(1))));
            Program.Reg(S, "AddTaskAssociatedObject", c => { Instance(c.Ctx, c.Arg<long>(0)); AddObjects(c, c.Arg<long>(0), c.Arg<int>(1), c.Str(2), c.Arg<List<BObj>>(3)); return null; });
            Program.Reg(S, "DeleteTaskAssociatedObject", c =>
            {
                foreach (var o in c.Arg<List<BObj>>(3) ?? new List<BObj>())
                    Exec(c.Ctx, "delete from WF_TaskObject where WorkID = {0} and ObjID = {1}", c.Arg<long>(0), o.id);
                return null;
            });
            // GetDocReleatedTask(obj) -> 关联了该对象的流程实例（新的在前）
            Program.Reg(S, "GetDocReleatedTask", c =>
            {
                var o = c.Arg<BObj>(0) ?? throw new PdmException("对象为空");
                return Rows(c.Ctx, "select distinct o.WorkID, g.RDT from WF_TaskObject o join WF_GenerWorkFlow g on g.WorkID = o.WorkID where o.ObjID = {0} order by g.RDT desc", o.id)
                    .Select(r => InstanceObj(c.Ctx, long.Parse(r.Get("workid")))).ToList();
            });
            // GetFlowTemplateURL(no) / GetFlowTrackURL(fk_flow, workid, fk_node, fid) / GetFlowTruckURL(...)
            Program.Reg(S, "GetFlowTemplateURL", c => PageUrl("Chart.htm", "FK_Flow=" + Uri.EscapeDataString(WorkflowTemplateService.Flow(c.Str(0)).no)));
            Program.Reg(S, "GetFlowTrackURL", c => PageUrl("Track.htm", $"FK_Flow={Uri.EscapeDataString(c.Str(0) ?? "")}&WorkID={c.Arg<long>(1)}&FK_Node={c.Arg<int>(2)}&FID={c.Arg<long>(3)}"));
            Program.Reg(S, "GetFlowTruckURL", c => PageUrl("Truck.htm", $"FK_Flow={Uri.EscapeDataString(c.Str(0) ?? "")}&WorkID={c.Arg<long>(1)}&FK_Node={c.Arg<int>(2)}&FID={c.Arg<long>(3)}"));
        }
    }
}
