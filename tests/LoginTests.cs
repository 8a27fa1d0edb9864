/*
 * Signs in through FormLogin against the running server. A wrong password must throw ITMException
 * with a message and set no login user, and the right one must set both the user and the current
 * role. The second test signs in as admin and creates a person on FormPersonInfoMgr by filling its
 * property grid. It reloads that person and saves it unchanged on FormProperty, then checks that
 * the new name signs in with the stored password and is refused with another one. At the end it
 * signs admin back in, so the shared session is left as admin.
 */
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.BusinessModule;
using Briteza.Pdm.FormsEx;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// Sign-in through the running server stand-in.
    /// </summary>
    [Collection("server")]
    public class LoginTests
    {
        [Fact]
        public void RightPasswordSignsInWrongIsRefusedWithTheServersMessage()
        {
            using (FormLogin frm = new FormLogin(true, null))
            {
                // Cleared first, so the Assert.Null after the failed attempt can only pass if the
                // wrong password set no user, rather than seeing a user left by an earlier
                // sign-in.
                BritezaBaseLoginInfo.m_objLoginUser = null;
                ITMException ex = Assert.Throws<ITMException>(() => frm.Login("admin", "wrong"));
                Assert.False(string.IsNullOrEmpty(ex.Message));
                Assert.Null(BritezaBaseLoginInfo.m_objLoginUser);

                frm.Login("admin", "admin");
                Assert.Equal("admin", BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name"));
                Assert.NotNull(BritezaBaseLoginInfo.m_objCurUseRole);
            }
        }

        /// <summary>A person added on the person page with a password signs in with it, also after the person's page is saved unchanged; a wrong one is refused</summary>
        [Fact]
        public void PersonAddedWithPasswordOnThePersonPageSignsIn()
        {
            WebLoginMgr.Login("admin", "admin");
            string strName = Data.Name("p");
            BritezaObject person = new BritezaObject { type = "SysPerson" };
            using (TestUi.AnswerMessageBoxes())
            {
                using (FormPersonInfoMgr dlg = new FormPersonInfoMgr(person, "PDM_人员属性配置.xml"))
                {
                    dlg.Show();
                    BritezaPropertyManageCls pmc = (BritezaPropertyManageCls)Data.Field<BritezaPropertyGrid>(dlg, "propertyGrid").SelectedObject;
                    foreach (string[] kv in new[] { new[] { "name", strName }, new[] { "staffno", strName }, new[] { "password", "pw1" } })
                    {
                        // Values go through the grid's BritezaProperty objects, as typed edits
                        // would; Single throws if the configuration has no such property or has it
                        // twice.
                        pmc.Cast<BritezaProperty>().Single(p => p.Name == kv[0]).Value = kv[1];
                    }
                    Data.Controls(dlg).OfType<Button>().First(b => b.Text.StartsWith("确定")).PerformClick();
                }
                using (FormProperty frm = new FormProperty(new BritezaGraphNode { entity = new WebPersistenceMgr(null).Load(person) }, "PDM_人员属性配置.xml"))
                {
                    frm.Show();
                    // No field is edited before this save; the sign-in with pw1 below checks that
                    // the password is still usable after it.
                    Data.Controls(frm).OfType<Button>().First(b => b.Text == "保存").PerformClick();
                }
            }
            using (FormLogin frm = new FormLogin(true, null))
            {
                // The refusal must carry this exact server text, not just any error.
                Assert.Equal("用户名或密码错误", Assert.Throws<ITMException>(() => frm.Login(strName, "pw2")).Message);
                frm.Login(strName, "pw1");
                Assert.Equal(strName, BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name"));
            }
            WebLoginMgr.Login("admin", "admin");
        }
    }
}
