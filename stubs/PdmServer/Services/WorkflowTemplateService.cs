// Stand-in server (replaces the workflow engine's templates): flows and nodes read from FlowTemplates.json, node accepters from persons, roles and departments.
using Newtonsoft.Json;

namespace PdmServer
{
    /// <summary>模板节点（FlowTemplates.json 中的一项）</summary>
    public class WfNode
    {
        public int step;
        public string name;
        public int deliveryWay = 4, selectorModel = 2, todoListModel, runModel, ccRole, specNode;
        public List<string> emps = new List<string>(), roles = new List<string>(), depts = new List<string>(), ccEmps = new List<string>();
        public List<int> to = new List<int>();

        [JsonIgnore] public WfFlow Flow;
        /// <summary>节点号 = 流程号 + 两位步骤号，开始节点即 流程号 + "01"</summary>
        [JsonIgnore] public int NodeID => int.Parse(Flow.no + step.ToString("00"));
        /// <summary>0 开始节点，1 中间节点，2 结束节点</summary>
        [JsonIgnore] public int PosType => step == 1 ? 0 : to.Count == 0 ? 2 : 1;
        [JsonIgnore] public IEnumerable<WfNode> Next => to.Select(s => Flow.Step(s));
    }

    public class WfFlow
    {
        public string no, name, note;
        public List<WfNode> nodes = new List<WfNode>();

        public WfNode Start => Step(1);
        public WfNode Step(int step) => nodes.FirstOrDefault(n => n.step == step) ?? throw new PdmException($"流程模板 {no} 没有步骤 {step}");
    }

    public static class WorkflowTemplateService
    {
        // 节点的投递方式、选择器、运行模式（与客户端 WorkflowEnum 的取值一致）
        public const int DeliverBound = 3, DeliverChoose = 4, DeliverSpecNode = 8;
        public const int SelectDept = 1, SelectEmp = 2;
        public const int RunMerge = 1, RunSplit = 2;
        public const int TodoGrab = 0, TodoAll = 1;

        static List<WfFlow> s_flows;
        static DateTime s_loaded;
        static readonly object s_lock = new object();

        /// <summary>模板文件改了就重读</summary>
        public static List<WfFlow> Flows()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "FlowTemplates.json");
            lock (s_lock)
            {
                DateTime t = File.GetLastWriteTimeUtc(path);
                if (s_flows == null || t != s_loaded)
                {
                    var flows = JsonConvert.DeserializeObject<TemplateFile>(File.ReadAllText(path)).flows;
                    foreach (var f in flows)
                        foreach (var n in f.nodes) n.Flow = f;
                    s_flows = flows;
                    s_loaded = t;
                }
                return s_flows;
            }
        }

        class TemplateFile { public List<WfFlow> flows = new List<WfFlow>(); }

        public static WfFlow Flow(string no) => Flows().FirstOrDefault(f => f.no == (no ?? "").Trim()) ?? throw new PdmException("流程模板不存在：" + no);

        public static WfNode Node(int nodeId)
        {
            foreach (var f in Flows())
                foreach (var n in f.nodes)
                    if (n.NodeID == nodeId) return n;
            throw new PdmException("流程节点不存在：" + nodeId);
        }

        public static BObj FlowObj(WfFlow f)
        {
            var o = new BObj(0, "GetCanStartTask");
            o.Set("no", f.no);
            o.Set("name", f.name);
            o.Set("note", f.note ?? "");
            o.Set("startnodeid", f.Start.NodeID.ToString());
            return o;
        }

        /// <summary>节点对象：客户端读 nodeid、name、NodePosType、DeliveryWay、SelectorModel、ToDoListModel、runmodel、ccrole</summary>
        public static BObj NodeObj(WfNode n)
        {
            var o = new BObj(n.NodeID, "WfNode");
            o.Set("nodeid", n.NodeID.ToString());
            o.Set("name", n.name);
            o.Set("fk_flow", n.Flow.no);
            o.Set("flowname", n.Flow.name);
            o.Set("step", n.step.ToString());
            o.Set("NodePosType", n.PosType.ToString());
            o.Set("DeliveryWay", n.deliveryWay.ToString());
            o.Set("SelectorModel", n.selectorModel.ToString());
            o.Set("ToDoListModel", n.todoListModel.ToString());
            o.Set("RunModel", n.runModel.ToString());
            o.Set("ccrole", n.ccRole.ToString());
            o.Set("tonodes", string.Join(",", n.Next.Select(x => x.NodeID)));
            return o;
        }

        /// <summary>一个节点可去的下一步节点；分流节点在最前面加一个 nodeid 为 "0" 的项，客户端据此多选</summary>
        public static List<BObj> NextNodes(WfNode n)
        {
            var lst = n.Next.Select(NodeObj).ToList();
            if (n.runModel == RunSplit && lst.Count > 0)
            {
                var split = new BObj(0, "WfNode");
                split.Set("nodeid", "0");
                split.Set("name", "分流");
                split.Set("DeliveryWay", "0");
                split.Set("RunModel", RunSplit.ToString());
                lst.Insert(0, split);
            }
            return lst;
        }

        // ---------------- 人员 ----------------

        static BObj Clean(BObj p) { p.properties.Remove("password"); return p; }

        public static BObj Person(Ctx ctx, string staffno) =>
            string.IsNullOrWhiteSpace(staffno) ? null
            : ctx.Query("SysPerson", new List<BFilter> { new BFilter { propName = "staffno", propValue = staffno.Trim(), op = "EQ" } }, null).Select(Clean).FirstOrDefault();

        /// <summary>工号串（逗号分隔）-> 人员，不存在的工号报错</summary>
        public static List<BObj> Persons(Ctx ctx, IEnumerable<string> staffnos)
        {
            var res = new List<BObj>();
            foreach (string s in staffnos.Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => s.Trim()).Distinct(StringComparer.OrdinalIgnoreCase))
                res.Add(Person(ctx, s) ?? throw new PdmException("人员不存在，工号：" + s));
            return res;
        }

        public static IEnumerable<string> SplitCsv(string csv) =>
            (csv ?? "").Split(new[] { ',', ';', '，', '；' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s.Length > 0);

        static List<BObj> ByName(Ctx ctx, string cls, string name) =>
            ctx.Query(cls, new List<BFilter> { new BFilter { propName = "name", propValue = name, op = "EQ" } }, null);

        static List<BObj> Members(Ctx ctx, string relation, BObj owner)
        {
            var rel = ctx.Meta.Relation(relation);
            return ctx.LoadMany(rel.ClassB, ctx.LinksOf(rel, owner.id, true, null).Select(l => l.objIdB)).Select(Clean).OrderBy(p => p.Get("staffno")).ToList();
        }

        /// <summary>节点绑定的部门；没有配置时为全部顶层部门</summary>
        static List<BObj> BoundDepts(Ctx ctx, WfNode n) =>
            n.depts.Count > 0 ? n.depts.SelectMany(d => ByName(ctx, "SysOrganization", d)).ToList()
            : ctx.Query("SysOrganization", null, null).Where(o => string.IsNullOrEmpty(o.Get("parentid")) || o.Get("parentid") == "0").ToList();

        /// <summary>节点绑定的人员：emps、roles 的成员、depts 的成员</summary>
        public static List<BObj> BoundPersons(Ctx ctx, WfNode n)
        {
            var res = new List<BObj>();
            void Add(BObj p) { if (p != null && !res.Any(x => x.id == p.id)) res.Add(p); }
            foreach (var s in n.emps) Add(Person(ctx, s));
            foreach (var r in n.roles.SelectMany(r => ByName(ctx, "SysRole", r))) Members(ctx, "SysRolePerson", r).ForEach(Add);
            if (n.depts.Count > 0) foreach (var d in BoundDepts(ctx, n)) Members(ctx, "SysOrganizationPerson", d).ForEach(Add);
            return res;
        }

        /// <summary>部门树：部门（含下级部门）及其人员</summary>
        static BNode DeptNode(Ctx ctx, BObj dept, List<BObj> all, HashSet<long> path)
        {
            var node = new BNode { entity = dept };
            if (!path.Add(dept.id)) return node;
            foreach (var sub in all.Where(o => o.Get("parentid") == dept.id.ToString()))
                node.children.Add(DeptNode(ctx, sub, all, path));
            foreach (var p in Members(ctx, "SysOrganizationPerson", dept))
                node.children.Add(new BNode { entity = p });
            return node;
        }

        public static BGraph BindDeptGraph(Ctx ctx, WfNode n)
        {
            var all = ctx.Query("SysOrganization", null, null);
            var g = new BGraph();
            foreach (var d in BoundDepts(ctx, n)) g.roots.Add(DeptNode(ctx, d, all, new HashSet<long>()));
            return g;
        }

        public static BGraph BindEmpGraph(Ctx ctx, WfNode n)
        {
            var g = new BGraph();
            foreach (var p in BoundPersons(ctx, n)) g.roots.Add(new BNode { entity = p });
            return g;
        }

        public static void Register()
        {
            const string S = "WebWorkflowMgr";
            // GetCanStartFlow() -> 可发起的流程模板（type GetCanStartTask：no、name、note）
            Program.Reg(S, "GetCanStartFlow", c => Flows().Select(FlowObj).ToList());
            // GetStartNodeToNodes(no) -> 开始节点的下一步节点
            Program.Reg(S, "GetStartNodeToNodes", c => NextNodes(Flow(c.Str(0)).Start));
            // GetAllNodesFromTemplate(no) -> 全部节点
            Program.Reg(S, "GetAllNodesFromTemplate", c => Flow(c.Str(0)).nodes.Select(NodeObj).ToList());
            // GetNodeInformation(nodeId) -> 节点
            Program.Reg(S, "GetNodeInformation", c => NodeObj(Node(c.Arg<int>(0))));
            // GetCCType(nodeId) -> 抄送方式（"0" 不抄送）
            Program.Reg(S, "GetCCType", c => Node(c.Arg<int>(0)).ccRole.ToString());
            // GetNodeAccepters(nodeId) -> 节点绑定的人员
            Program.Reg(S, "GetNodeAccepters", c => BoundPersons(c.Ctx, Node(c.Arg<int>(0))));
            // GetNodeAcceptersBindDept(nodeId) -> 部门（含人员）的图，供选人
            Program.Reg(S, "GetNodeAcceptersBindDept", c => BindDeptGraph(c.Ctx, Node(c.Arg<int>(0))));
            // GetNodeAcceptersBindEmp(nodeId) -> 可选人员的图（每人一个根）
            Program.Reg(S, "GetNodeAcceptersBindEmp", c => BindEmpGraph(c.Ctx, Node(c.Arg<int>(0))));
        }
    }
}
