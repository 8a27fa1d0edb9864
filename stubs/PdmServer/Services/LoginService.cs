// Stand-in server (replaces the PDM application server): sign-in (Login/Login).
using System.Security.Cryptography;

namespace PdmServer
{
    public static class LoginService
    {
        public static void Register()
        {
            // Login(user, pwd) -> {token, user, roles}；用户名按姓名或工号
            Program.Reg("Login", "Login", c =>
            {
                string user = c.Str(0) ?? "", pwd = c.Str(1) ?? "";
                var ctx = c.Ctx;
                var person = ctx.Query("SysPerson", new List<BFilter> { new BFilter { propName = "name", propValue = user, op = "EQ" } }, null).FirstOrDefault()
                          ?? ctx.Query("SysPerson", new List<BFilter> { new BFilter { propName = "staffno", propValue = user, op = "EQ" } }, null).FirstOrDefault();
                if (user.Length == 0 || person == null || !Db.CheckPassword(pwd, person.Get("password")))
                    throw new PdmException("用户名或密码错误");
                var rel = ctx.Meta.Relation("SysRolePerson");
                var roles = ctx.LoadMany(rel.ClassA, ctx.LinksOf(rel, person.id, false, null).Select(l => l.objIdA));
                person.properties.Remove("password");
                var session = new Session { User = person, Roles = roles };
                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
                Program.Sessions[token] = session;
                return new { token, user = person, roles };
            });
        }
    }
}
