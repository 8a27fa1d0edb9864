// Stand-in server (replaces the PDM application server): project document progress (PDMWebTemplateDocSchdule) — the folder templates' scheduled documents, a project's folders and a folder's documents.
using System.Xml;

namespace PdmServer
{
    public static class ScheduleService
    {
        const string SERVICE = "PDMWebTemplateDocSchdule";
        /// <summary>文件夹模板配置（客户端 SingleFolderTemplateCfg 读写的同一个配置文件）</summary>
        const string TEMPLATE_CFG = "PDM/Default/FolderTemplate.xml";

        static bool IsTrue(string v) => v == null || v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase) || v.Equals("yes", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// 模板的进度结构：每个模板一个根（type *FolderTemplate，name 为模板名），其下为模板的文件夹（PdmFolder）与
        /// 计入进度的文件（bSchedule 不为 0；类取 File 的 type，缺省 PdmDocumentRev），属性为 XML 的属性；权限元素不要
        /// </summary>
        static BGraph TemplateGet(Ctx ctx)
        {
            var g = new BGraph();
            string xml = CommonService.ConfigGet(ctx, TEMPLATE_CFG);
            if (string.IsNullOrWhiteSpace(xml)) return g;
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            void Add(BNode parent, XmlNode x)
            {
                foreach (XmlNode c in x.ChildNodes)
                {
                    if (c.NodeType != XmlNodeType.Element) continue;
                    bool folder = c.Name.Equals("Folder", StringComparison.OrdinalIgnoreCase), file = c.Name.Equals("File", StringComparison.OrdinalIgnoreCase);
                    if (!folder && !file) continue;
                    if (file && !IsTrue(c.Attributes["bSchedule"]?.Value)) continue;
                    string type = folder ? "PdmFolder" : (string.IsNullOrEmpty(c.Attributes["type"]?.Value) ? "PdmDocumentRev" : c.Attributes["type"].Value);
                    var n = new BNode { entity = new BObj(0, type) };
                    foreach (XmlAttribute a in c.Attributes)
                        if (!a.Name.Equals("type", StringComparison.OrdinalIgnoreCase) && !a.Name.Equals("id", StringComparison.OrdinalIgnoreCase)) n.entity.Set(a.Name, a.Value);
                    if (folder) Add(n, c);
                    parent.children.Add(n);
                }
            }
            foreach (XmlNode t in doc.DocumentElement?.ChildNodes.Cast<XmlNode>() ?? Enumerable.Empty<XmlNode>())
            {
                if (t.NodeType != XmlNodeType.Element || !t.Name.Equals("Template", StringComparison.OrdinalIgnoreCase)) continue;
                var root = new BNode { entity = new BObj(0, "*FolderTemplate") };
                root.entity.Set("name", t.Attributes?["name"]?.Value ?? "");
                Add(root, t);
                g.roots.Add(root);
            }
            return g;
        }

        /// <summary>子文件夹逐级展开（同一路径上已出现的不再展开）</summary>
        static void SubFolders(Ctx ctx, BNode n, HashSet<long> path)
        {
            if (!path.Add(n.entity.id)) return;
            n.children.AddRange(PdmFolderService.Nodes(ctx, "PdmFolderHierarchy", n.entity.id, true));
            foreach (var c in n.children) SubFolders(ctx, c, path);
            path.Remove(n.entity.id);
        }

        /// <summary>项目的文件夹：根为对象，其下为它的文件夹——产品经产品文件夹关系、文件夹为其子文件夹、零件为含该零件的文件夹——逐级展开子文件夹</summary>
        static BGraph ProjectFolders(Ctx ctx, BObj obj)
        {
            if (obj == null) throw new PdmException("对象为空");
            var root = new BNode { entity = ctx.Load(obj.type, obj.id) ?? throw new PdmException($"对象不存在：{obj.type}[{obj.id}]") };
            if (obj.type.Equals("PlmProduct", StringComparison.OrdinalIgnoreCase))
                root.children.AddRange(PdmFolderService.Nodes(ctx, "PdmProductFolderLink", obj.id, true));
            else if (obj.type.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase))
                root.children.AddRange(PdmFolderService.Nodes(ctx, "PdmFolderHierarchy", obj.id, true));
            else if (obj.type.Equals("PlmPart", StringComparison.OrdinalIgnoreCase))
                root.children.AddRange(PdmFolderService.Nodes(ctx, "PdmFolderPart", obj.id, false).GroupBy(n => n.entity.id).Select(g => g.First()));
            else
                throw new PdmException("项目进度只支持产品、零件和文件夹：" + obj.type);
            foreach (var c in root.children) SubFolders(ctx, c, new HashSet<long> { root.entity.id });
            return new BGraph { roots = { root } };
        }

        /// <summary>文件夹的内容：根为文件夹，其下为各类文档（当前版本）与子文件夹，子文件夹逐级同样展开</summary>
        static BGraph FolderDocs(Ctx ctx, BObj folder)
        {
            if (folder == null) throw new PdmException("文件夹为空");
            var root = new BNode { entity = ctx.Load("PdmFolder", folder.id) ?? throw new PdmException($"文件夹不存在：[{folder.id}]") };
            void Fill(BNode n, HashSet<long> path)
            {
                if (!path.Add(n.entity.id)) return;
                foreach (var k in DocKind.All) n.children.AddRange(PdmFolderService.Nodes(ctx, k.FolderRel, n.entity.id, true));
                var subs = PdmFolderService.Nodes(ctx, "PdmFolderHierarchy", n.entity.id, true);
                n.children.AddRange(subs);
                foreach (var s in subs) Fill(s, path);
                path.Remove(n.entity.id);
            }
            Fill(root, new HashSet<long>());
            return new BGraph { roots = { root } };
        }

        public static void Register()
        {
            // TemplateDocSchduleGet() -> 各模板的文件夹与计入进度的文件
            Program.Reg(SERVICE, "TemplateDocSchduleGet", c => TemplateGet(c.Ctx));
            // TemplateDocSchduleFolderGet(产品/零件/文件夹) -> 对象及其文件夹树
            Program.Reg(SERVICE, "TemplateDocSchduleFolderGet", c => ProjectFolders(c.Ctx, c.Arg<BObj>(0)));
            // TemplateDocSchduleFolderDocGet(文件夹) -> 文件夹及其下的文档与子文件夹（逐级）
            Program.Reg(SERVICE, "TemplateDocSchduleFolderDocGet", c => FolderDocs(c.Ctx, c.Arg<BObj>(0)));
        }
    }
}
