// Stand-in for the PDM application server: POST /{folder}/api/{Service}/{Method}, JSON array of arguments in, {"ok","result"|"error"} out.
using System.Collections.Concurrent;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Npgsql;

namespace PdmServer
{
    /// <summary>登录会话（令牌只在内存中）</summary>
    public class Session
    {
        public BObj User;
        public List<BObj> Roles = new List<BObj>();
    }

    /// <summary>一次调用：位置参数、事务上下文、会话</summary>
    public class Call
    {
        public JArray Args;
        public Ctx Ctx;
        public Session Session;
        public string Token;

        public JToken Raw(int i) => Args != null && i < Args.Count && Args[i].Type != JTokenType.Null ? Args[i] : null;
        public T Arg<T>(int i) { var t = Raw(i); return t == null ? default : t.ToObject<T>(Program.Json); }
        public string Str(int i) { var t = Raw(i); return t == null ? null : t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None); }
    }

    public static class Program
    {
        public static readonly JsonSerializer Json = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });
        public static readonly ConcurrentDictionary<string, Session> Sessions = new ConcurrentDictionary<string, Session>();
        static readonly Dictionary<string, Func<Call, object>> s_handlers = new Dictionary<string, Func<Call, object>>(StringComparer.OrdinalIgnoreCase);

        public static void Reg(string service, string method, Func<Call, object> handler) => s_handlers[service + "/" + method] = handler;

        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            string db = builder.Configuration["db"];
            var meta = Meta.Load(Path.Combine(AppContext.BaseDirectory, "MetaModel.json"));
            NpgsqlDataSource ds = Db.Open(builder.Configuration.GetConnectionString("Pdm"), db, meta);

            // 每个 *Service 类用自己的 Register() 登记接口
            foreach (var t in typeof(Program).Assembly.GetTypes().Where(t => t.Name.EndsWith("Service")))
                t.GetMethod("Register", Type.EmptyTypes)?.Invoke(null, null);
            MetaService.Register(meta);

            var app = builder.Build();
            app.MapPost("/{folder}/api/{service}/{method}", async (HttpContext http, string folder, string service, string method) =>
            {
                string body;
                using (var reader = new StreamReader(http.Request.Body)) body = await reader.ReadToEndAsync();
                object reply;
                try
                {
                    reply = new { ok = true, result = Dispatch(ds, meta, service, method, body, http.Request.Headers["X-Token"].ToString()) };
                }
                catch (Exception ex)
                {
                    reply = new { ok = false, error = ex is PostgresException pg ? pg.MessageText : ex.Message };
                }
                http.Response.ContentType = "application/json; charset=utf-8";
                await http.Response.WriteAsync(JsonConvert.SerializeObject(reply));
            });
            app.Run();
        }

        static object Dispatch(NpgsqlDataSource ds, Meta meta, string service, string method, string body, string token)
        {
            if (!s_handlers.TryGetValue(service + "/" + method, out var handler))
                throw new PdmException($"服务器没有该接口：{service}.{method}");
            var call = new Call { Args = string.IsNullOrWhiteSpace(body) ? new JArray() : JArray.Parse(body), Token = token };
            bool isLogin = service.Equals("Login", StringComparison.OrdinalIgnoreCase);
            if (!isLogin && (string.IsNullOrEmpty(token) || !Sessions.TryGetValue(token, out call.Session)))
                throw new PdmException("未登录或登录已失效，请重新登录");
            using var ctx = new Ctx(ds, meta, call.Session?.User?.Get("name") ?? "system");
            call.Ctx = ctx;
            object result = handler(call);
            ctx.Commit();
            return result;
        }
    }
}
