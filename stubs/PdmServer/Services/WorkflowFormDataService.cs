// Stand-in server (replaces the MongoDB document store and the workflow form-data store): report documents of workflow instances kept in WF_FormData.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PdmServer
{
    public static class WorkflowFormDataService
    {
        static void Insert(Call c, string coll, string key, string keyString, string title, JToken doc)
        {
            if (string.IsNullOrWhiteSpace(key)) throw new PdmException("报表数据的键为空");
            if (doc == null) throw new PdmException("报表数据为空");
            using var cmd = c.Ctx.Cmd("");
            cmd.CommandText = "insert into WF_FormData (MyPK, Coll, DocKey, KeyString, Title, Doc, RDT) values (" +
                string.Join(", ", new object[] { c.Ctx.NewId(), coll, key, keyString ?? "", title ?? "", doc.ToString(Formatting.None), Ctx.Now() }.Select(v => Ctx.Param(cmd, v))) + ")";
            cmd.ExecuteNonQuery();
        }

        /// <summary>某集合中某键的全部文档（按存入先后）</summary>
        static JArray Find(Call c, string coll, string key)
        {
            var res = new JArray();
            using var cmd = c.Ctx.Cmd("");
            cmd.CommandText = $"select Doc from WF_FormData where Coll = {Ctx.Param(cmd, coll ?? "")} and DocKey = {Ctx.Param(cmd, key ?? "")} order by MyPK";
            using var r = cmd.ExecuteReader();
            while (r.Read()) res.Add(JToken.Parse(r.GetString(0)));
            return res;
        }

        static void Update(Call c, string coll, string key, JToken doc)
        {
            if (doc == null) throw new PdmException("报表数据为空");
            using var cmd = c.Ctx.Cmd("");
            cmd.CommandText = $"update WF_FormData set Doc = {Ctx.Param(cmd, doc.ToString(Formatting.None))}, RDT = {Ctx.Param(cmd, Ctx.Now())} " +
                              $"where Coll = {Ctx.Param(cmd, coll ?? "")} and DocKey = {Ctx.Param(cmd, key ?? "")}";
            if (cmd.ExecuteNonQuery() == 0) Insert(c, coll, key, "", "", doc);
        }

        public static void Register()
        {
            // MongoDBInsert(key, doc, collection) / MongoDBFind(key, collection) -> JSON 数组文本 / MongoDBUpdate(key, doc, collection)（没有时新建）
            Program.Reg("WebMongodbMgr", "MongoDBInsert", c => { Insert(c, c.Str(2), c.Str(0), "", "", c.Raw(1)); return null; });
            Program.Reg("WebMongodbMgr", "MongoDBFind", c => Find(c, c.Str(1), c.Str(0)).ToString(Formatting.None));
            Program.Reg("WebMongodbMgr", "MongoDBUpdate", c => { Update(c, c.Str(2), c.Str(0), c.Raw(1)); return null; });
            // WorkFlowInsertFormData(keyString, wfinstanceid, title, data)：业务表单数据，按实例号存
            Program.Reg("WebWFFormDataMgr", "WorkFlowInsertFormData", c => { Insert(c, "WFFormData", c.Str(1), c.Str(0), c.Str(2), c.Raw(3)); return null; });
        }
    }
}
