using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// J1: sign-in through the running server stand-in.
    /// </summary>
    [Collection("server")]
    public class LoginTests
    {
        [Fact]
        public void RightPasswordSignsInWrongIsRefusedWithTheServersMessage()
        {
            using (FormLogin frm = new FormLogin(true, null))
            {
                BritezaBaseLoginInfo.m_objLoginUser = null;
                ITMException ex = Assert.Throws<ITMException>(() => frm.Login("admin", "wrong"));
                Assert.False(string.IsNullOrEmpty(ex.Message));
                Assert.Null(BritezaBaseLoginInfo.m_objLoginUser);

                frm.Login("admin", "admin");
                Assert.Equal("admin", BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name"));
                Assert.NotNull(BritezaBaseLoginInfo.m_objCurUseRole);
            }
        }
    }
}
