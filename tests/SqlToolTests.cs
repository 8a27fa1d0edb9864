/*
 * Checks the SQL query form against the running server. A revision stored through the persistence
 * manager must come back as the single grid row of a SELECT typed into the form. A DELETE typed
 * afterwards must produce exactly one message box and leave that row loadable by its id.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonUI;
using Xunit;

namespace PdmTests
{
    /// <summary>
    /// The SQL query tool runs a SELECT on rows stored through the persistence manager and refuses anything else.
    /// </summary>
    [Collection("server")]
    public class SqlToolTests
    {
        [Fact]
        public void SelectShowsStoredRowsAndDeleteIsRefused()
        {
            WebLoginMgr.Login("admin", "admin");
            // The GUID suffix makes the name unique, so the SELECT matches only this test's row
            // even though the whole collection shares the database.
            string strName = "sql_" + Guid.NewGuid().ToString("N");
            BritezaObject doc = new BritezaObject(0, "PdmDocumentRev");
            doc.SetPropVal("name", strName);
            // Store returns the object as saved, and its id is used at the end to reload it.
            doc = new WebPersistenceMgr(null).Store<BritezaObject>(doc);
            using (FormSqlQueryTool frm = new FormSqlQueryTool())
            using (TestUi.AnswerMessageBoxes())
            {
                frm.Show();
                TestUi.Pump();
                TextBox tbSql = Data.Field<TextBox>(frm, "tbSql");
                Button btnQuery = Data.Field<Button>(frm, "btnQuery");
                // The N'' literal compares the name as a Unicode string. The name holds only
                // letters, digits and an underscore, so putting it straight into the SQL needs no
                // escaping.
                tbSql.Text = "select * from PDM_DOCUMENTREV where name = N'" + strName + "'";
                btnQuery.PerformClick();
                TestUi.Pump();
                // Assert.Single fails unless the grid holds exactly one row; that row's bound
                // entity must carry the stored name.
                Assert.Equal(strName, Assert.Single(Data.Field<BritezaGrid>(frm, "m_dataGrid").GetAllData()).entity.GetPropVal("name"));

                // Cleared so the count below covers only the DELETE attempt.
                TestUi.Messages.Clear();
                tbSql.Text = "delete from PDM_DOCUMENTREV";
                btnQuery.PerformClick();
                // The longer pump gives the 50 ms message-box timer time to record and close the
                // refusal.
                TestUi.Pump(500);
                Assert.Single(TestUi.Messages);
                // Reloading by id shows that the DELETE never ran on the server.
                Assert.NotNull(new WebPersistenceMgr(null).Load<BritezaObject>(new BritezaObject(doc.id, "PdmDocumentRev")));
                frm.Hide();
            }
        }
    }
}
