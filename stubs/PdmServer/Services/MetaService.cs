// Stand-in server (replaces the PDM application server): WebMetaMgr (classes and relations of the meta model).
namespace PdmServer
{
    public static class MetaService
    {
        static object PropDto(MetaProp p) => new { internalName = p.Name, displayName = p.Display, field = p.Name, dataType = p.Type };

        public static object ClassDto(Meta meta, MetaCls c) => new
        {
            internalName = c.Name, displayName = c.Display, tableName = c.Table, parentName = c.Parent, isAbstract = c.Abstract,
            properties = c.Props.Select(PropDto).ToList(), matchRule = c.MatchRule, functionSets = RightsService.FunctionSetsOf(c.Name),
        };

        public static object RelationDto(MetaRel r) => new
        {
            internalName = r.Name, displayName = r.Display, tableName = r.Table, classA = r.ClassA, classB = r.ClassB,
            roleA = r.RoleA, roleB = r.RoleB, isSnapshot = r.Snapshot, properties = r.Props.Select(PropDto).ToList(),
        };

        public static void Register(Meta meta)
        {
            // QueryMetaClass(className) -> 类（含继承的属性）
            Program.Reg("WebMetaMgr", "QueryMetaClass", c => ClassDto(meta, meta.Class(c.Str(0))));
            // QueryMetaRelation(relationName) -> 关系
            Program.Reg("WebMetaMgr", "QueryMetaRelation", c => RelationDto(meta.Relation(c.Str(0))));
            // QueryMetaDictionary() -> {classes:[...], relations:[...]}，客户端 MetaDictionary 一次取全
            Program.Reg("WebMetaMgr", "QueryMetaDictionary", c => new
            {
                classes = meta.Classes.Values.Select(o => ClassDto(meta, o)).ToList(),
                relations = meta.Relations.Values.Select(RelationDto).ToList(),
            });
        }
    }
}
