// Stand-in server (replaces the PDM application server): the JSON shapes of the client/server protocol, server side.
using Newtonsoft.Json.Linq;

namespace PdmServer
{
    /// <summary>对象：{"id","type","properties"}；属性名不区分大小写，值一律按字符串传。</summary>
    public class BObj
    {
        public long id;
        public string type;
        public Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public BObj() { }
        public BObj(long _id, string _type) { id = _id; type = _type; }

        public string Get(string name) => properties != null && properties.TryGetValue(name, out string v) ? v : null;
        public void Set(string name, string value) { properties ??= new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); properties[name] = value; }
    }

    /// <summary>关系：{"lId","lType","objIdA","objIdB","aClassType","bClassType","properties"}</summary>
    public class BLink
    {
        public long lId;
        public string lType;
        public long objIdA, objIdB;
        public string aClassType, bClassType;
        public Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string Get(string name) => properties != null && properties.TryGetValue(name, out string v) ? v : null;
    }

    /// <summary>图节点：实体、到父节点的关系、子节点、保存策略；nodeId 由客户端编号，原样返回。</summary>
    public class BNode
    {
        public BObj entity;
        public BLink relation;
        public List<BNode> children = new List<BNode>();
        public int strategy;
        public long nodeId;
        public long matchedNodeId;
    }

    public class BGraph
    {
        public List<BNode> roots = new List<BNode>();
    }

    /// <summary>TryBatchDo 的比较结果：left = 库中已有，right = 传入图中的节点。</summary>
    public class BDiff
    {
        public BNode left, right;
        public BObj matchedObj;
        public long matchedNode;
        public int change;   // left、right 都有时：1 对象属性不同，2 关系属性不同
        public List<BDiff> nextDiffResult = new List<BDiff>();
    }

    /// <summary>查询条件（客户端 BritezaFilterItem）：op/logic 可为枚举值或名称。</summary>
    public class BFilter
    {
        public string className, propName, propValue, propValue2;
        public string op = "EQUAL";
        public bool or;

        public static List<BFilter> Parse(JToken tok)
        {
            var lst = new List<BFilter>();
            if (tok is not JArray arr) return lst;
            foreach (JObject o in arr.OfType<JObject>())
            {
                string P(params string[] names) { foreach (var n in names) { var t = o.GetValue(n, StringComparison.OrdinalIgnoreCase); if (t != null && t.Type != JTokenType.Null) return t.ToString(); } return null; }
                var f = new BFilter
                {
                    className = P("className", "classType"),
                    propName = P("propName", "name"),
                    propValue = P("propValue", "value"),
                    propValue2 = P("propValue2", "propValueEnd", "value2"),
                };
                f.op = FilterOps.Normalize(P("op", "operation") ?? "EQUAL");
                string logic = P("logic") ?? "AND";
                f.or = FilterOps.IsOr(logic);
                if (!string.IsNullOrEmpty(f.propName)) lst.Add(f);
            }
            return lst;
        }
    }

    /// <summary>排序项（客户端 BritezaOrderItem）。</summary>
    public class BOrder
    {
        public string propName;
        public bool desc;

        public static List<BOrder> Parse(JToken tok)
        {
            var lst = new List<BOrder>();
            if (tok is not JArray arr) return lst;
            foreach (JObject o in arr.OfType<JObject>())
            {
                var n = o.GetValue("propName", StringComparison.OrdinalIgnoreCase) ?? o.GetValue("name", StringComparison.OrdinalIgnoreCase);
                if (n == null) continue;
                // 客户端 BritezaOrderItem.ascend：1 升序，否则降序
                var asc = o.GetValue("ascend", StringComparison.OrdinalIgnoreCase);
                lst.Add(new BOrder { propName = n.ToString(), desc = asc == null || !IsTrue(asc) });
            }
            return lst;
        }

        static bool IsTrue(JToken t) => t.Type == JTokenType.Boolean ? (bool)t : t.ToString() == "1" || t.ToString().Equals("true", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>业务错误：消息原样返回给客户端。</summary>
    public class PdmException : Exception
    {
        public PdmException(string msg) : base(msg) { }
    }
}
