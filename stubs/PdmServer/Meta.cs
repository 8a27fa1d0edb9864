// Stand-in server (replaces the PDM application server): the meta model read from MetaModel.json.
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace PdmServer
{
    public class MetaProp
    {
        public string Name, Display, Type = "text";
        public string Column => Name.ToLowerInvariant();
        public string SqlType => Type switch { "int" => "integer", "long" => "bigint", "double" => "double precision", _ => "text" };
    }

    public class MetaCls
    {
        public string Name, Display, Parent, Table;
        public bool Abstract;
        public List<MetaProp> OwnProps = new List<MetaProp>();
        public List<MetaProp> Props = new List<MetaProp>();   // 含继承的属性
        public List<string> MatchRule = new List<string>(), UniqueRule = new List<string>();

        public MetaProp Prop(string name) => Props.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
    }

    public class MetaRel
    {
        public string Name, Display, ClassA, ClassB, RoleA, RoleB, Table;
        public bool Snapshot;
        public List<MetaProp> Props = new List<MetaProp>();

        public MetaProp Prop(string name) => Props.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
    }

    public class MetaTable
    {
        public string Name;
        public List<MetaProp> Columns = new List<MetaProp>();
    }

    /// <summary>元模型：类（表）、关系（表，带 A/B 两端的类与角色名）、其他系统的普通表。</summary>
    public class Meta
    {
        public Dictionary<string, MetaCls> Classes = new Dictionary<string, MetaCls>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, MetaRel> Relations = new Dictionary<string, MetaRel>(StringComparer.OrdinalIgnoreCase);
        public List<MetaTable> Tables = new List<MetaTable>();

        /// <summary>SQL 里的表名 = 前缀 + "_" + 其余部分，如 PdmDocumentRev -> Pdm_DocumentRev、SysTask -> Sys_Task</summary>
        public static string TableOf(string name)
        {
            var m = Regex.Match(name, "^([A-Z][a-z]+)(.+)$");
            return m.Success ? m.Groups[1].Value + "_" + m.Groups[2].Value : name;
        }

        static List<MetaProp> ReadProps(JToken tok)
        {
            var lst = new List<MetaProp>();
            foreach (JArray a in (tok as JArray ?? new JArray()).OfType<JArray>())
                lst.Add(new MetaProp { Name = (string)a[0], Display = a.Count > 1 ? (string)a[1] : (string)a[0], Type = a.Count > 2 ? (string)a[2] : "text" });
            return lst;
        }

        public static Meta Load(string path)
        {
            var meta = new Meta();
            // MetaModel.json 与同目录下的 MetaModel.*.json（各部分的类与关系）合并
            var root = new JObject();
            foreach (var f in Directory.GetFiles(Path.GetDirectoryName(path), "MetaModel*.json").OrderBy(f => f, StringComparer.Ordinal))
                foreach (var p in JObject.Parse(File.ReadAllText(f)).Properties())
                    if (p.Value is JArray a) { if (root[p.Name] is JArray b) b.Merge(a); else root[p.Name] = a; }
            foreach (JObject c in root["classes"])
            {
                var cls = new MetaCls
                {
                    Name = (string)c["name"], Display = (string)c["display"], Parent = (string)c["parent"],
                    Abstract = (bool?)c["abstract"] ?? false, OwnProps = ReadProps(c["props"]),
                    MatchRule = c["matchRule"]?.ToObject<List<string>>() ?? new List<string>(),
                    UniqueRule = c["uniqueRule"]?.ToObject<List<string>>() ?? new List<string>(),
                };
                cls.Table = (string)c["table"] ?? TableOf(cls.Name);
                meta.Classes[cls.Name] = cls;
            }
            foreach (var cls in meta.Classes.Values)
            {
                var chain = new List<MetaCls>();
                for (var p = cls; p != null; p = p.Parent == null ? null : meta.Classes[p.Parent]) chain.Insert(0, p);
                foreach (var p in chain.SelectMany(o => o.OwnProps))
                    if (cls.Prop(p.Name) == null) cls.Props.Add(p);
            }
            var linkBase = new[] { new MetaProp { Name = "creator", Display = "创建者" }, new MetaProp { Name = "creationdate", Display = "创建日期" } };
            foreach (JObject r in root["relations"])
            {
                var rel = new MetaRel
                {
                    Name = (string)r["name"], Display = (string)r["display"], ClassA = (string)r["classA"], ClassB = (string)r["classB"],
                    RoleA = (string)r["roleA"], RoleB = (string)r["roleB"], Snapshot = (bool?)r["snapshot"] ?? false,
                };
                rel.Table = (string)r["table"] ?? TableOf(rel.Name);
                rel.Props.AddRange(linkBase);
                rel.Props.AddRange(ReadProps(r["props"]).Where(p => rel.Prop(p.Name) == null));
                if (!meta.Classes.ContainsKey(rel.ClassA) || !meta.Classes.ContainsKey(rel.ClassB))
                    throw new Exception("关系 " + rel.Name + " 的端点类未定义");
                meta.Relations[rel.Name] = rel;
            }
            foreach (JObject t in root["tables"] ?? new JArray())
                meta.Tables.Add(new MetaTable { Name = (string)t["name"], Columns = ReadProps(new JArray(t["columns"].Select(c => new JArray(c[0], c[0], c[1])))) });
            return meta;
        }

        public MetaCls Class(string name)
        {
            if (name != null && Classes.TryGetValue(name, out var c)) return c;
            throw new PdmException("未定义的类：" + name);
        }

        public MetaCls ConcreteClass(string name)
        {
            var c = Class(name);
            if (c.Abstract) throw new PdmException("抽象类不能直接保存：" + name);
            return c;
        }

        public MetaRel Relation(string name)
        {
            if (name != null && Relations.TryGetValue(name, out var r)) return r;
            throw new PdmException("未定义的关系：" + name);
        }

        /// <summary>cls 是否为 baseName 或其子类</summary>
        public bool IsA(string cls, string baseName)
        {
            for (var c = cls == null ? null : Classes.GetValueOrDefault(cls); c != null; c = c.Parent == null ? null : Classes.GetValueOrDefault(c.Parent))
                if (c.Name.Equals(baseName, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>baseName 及其所有非抽象子类</summary>
        public IEnumerable<MetaCls> ConcreteOf(string baseName) => Classes.Values.Where(c => !c.Abstract && IsA(c.Name, baseName));

        /// <summary>表名（小写）-> 类名，ExecuteSql 用它给结果行定类型</summary>
        public string ClassOfTable(string table) => Classes.Values.FirstOrDefault(c => !c.Abstract && c.Table.Equals(table, StringComparison.OrdinalIgnoreCase))?.Name;
    }
}
