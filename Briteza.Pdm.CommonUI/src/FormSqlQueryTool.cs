/*
 * Runs ad-hoc or saved SELECT statements through a remote SQL service, shows the rows in a grid,
 * and can export them to an Excel report. On load, InitControl builds the grid and hides the
 * editing controls, then InitCache restores the last statement from the local cache and the named
 * statements from server configuration into cbLine. A query builds a grid layout keyed by the type
 * of the first returned row and remembers that type in strType. On close, SaveCache writes the
 * statement, the whole named-statement list and that grid layout back. The list is kept as JSON
 * that is DES-encrypted before upload.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.CommonUI.ColumnStyle;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Integration.Office;
using Briteza.Pdm.Report;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 数据库查询工具
    /// </summary>
    public partial class FormSqlQueryTool : Form
    {
        /// <summary>
        /// Type of the first row of the last non-empty query result, set by GetGridCfg and used by
        /// SaveCache as the key for the uploaded grid layout.
        /// </summary>
        private string strType = string.Empty;
 
        /// <summary>
        /// 构造
        /// </summary>
        public FormSqlQueryTool()

        {
            // The designer places the editing row at y=29/30; InitControl moves it for the
            // read-only view.
            InitializeComponent();
        }

        /// <summary>
        /// 窗体载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FormPartCheckRepeat_Load(object sender, EventArgs e)
        {
            // InitControl must run first, because SaveCache later reads m_dataGrid.JGridCfg and
            // would fail on a null grid.
            InitControl();
            InitCache();
        }

        /// <summary>
        /// 窗体关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FormPartCheckRepeat_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Persists every in-memory change; deletes and saves made with the buttons reach the
            // server only here.
            SaveCache();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControl()
        {
            // The grid is created in code rather than by the designer, starting with an empty
            // configuration until the first query supplies a real one.
            m_dataGrid = new BritezaGrid();
            m_dataGrid.Init(new BritezaGridCfg(), true);

            panelData.Controls.Add(m_dataGrid);
            m_dataGrid.Dock = DockStyle.Fill;

            // Starts in read-only mode: only the statement picker, query and export are usable
            // until btnSetSql passes the permission check.
            btnDel.Visible = false;
            btnSave.Visible = false;
            tbSql.Visible = false;

            // With the hidden top row gone, the remaining row is moved up to y=16 to centre it in
            // the 59-pixel header panel.
            btnSetSql.Location = new Point(btnSetSql.Location.X, 16);
            btnQuery.Location = new Point(btnQuery.Location.X, 16);
            cbLine.Location = new Point(cbLine.Location.X, 17);

        }

        private BritezaGrid m_dataGrid;

        /// <summary>
        /// 初始化缓存
        /// </summary>
        void InitCache()
        {
            // Restored before the list is filled so the loop below can preselect the saved entry
            // whose SQL equals this text.
            tbSql.Text = LocalCacheHelper.GetLocalCache(Name + "StrSql");

            var jobj = SqlQueryCfgGet();
            cbLine.Items.Clear();

            // Each property of the configuration object is one saved statement: the key is its
            // display name, the value the SQL text.
            foreach (var pair in jobj.properties)
            {
                cbLine.Items.Add(new ValueListItem()
                {
                    DisplayText = pair.Key,
                    DataValue = pair.Value
                });

                // Comparison ignores case, so "select * from t" matches a saved "SELECT * FROM T".
                if (pair.Value.Equals(m_strSql, StringComparison.CurrentCultureIgnoreCase))
                {
                    cbLine.SelectedText = pair.Key;
                }
            }
        }

        /// <summary>
        /// The SQL that every action uses is always the live text of tbSql, even while that box is
        /// hidden.
        /// </summary>
        private string m_strSql
        {
            get
            {
                return tbSql.Text;
            }
        }

        /// <summary>
        /// 保存缓存
        /// </summary>
        void SaveCache()
        {
            LocalCacheHelper.AddLocalCache(Name + "StrSql", m_strSql, true);

            // The list is rebuilt from the combo items in their current order and uploaded whole,
            // replacing the server copy.
            var jobj = new BritezaObject();

            foreach (ValueListItem item in cbLine.Items)
            {
                jobj.SetPropVal(item.DisplayText, Convert.ToString(item.DataValue));
            }
            SqlQueryCfgSave(jobj);

            // When no query has produced a layout file, SaveSqlQueryGridCfg returns early because
            // FileFullName is empty.
            SaveSqlQueryGridCfg(strType, m_dataGrid.JGridCfg);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty or null statement is rejected before any request is sent.
                if (string.IsNullOrEmpty(m_strSql))
                {
                    BritezaFormMessage.Show(this, "查询语句为空！", emMessageType.Warning);
                    return;
                }

                // The prefix test does not trim, so a statement with leading spaces or a comment
                // is refused.
                if (!m_strSql.StartsWith("select",StringComparison.CurrentCultureIgnoreCase))
                {
                    BritezaFormMessage.Show(this, "出于安全性考虑，仅支持SELECT语句！", emMessageType.Warning);
                    return;
                }
                // Word boundaries limit matches to whole keywords: a column such as updated_at or
                // last_update does not match because letters, digits and underscores continue the
                // word, while SELECT ... INTO is refused.
                if (Regex.IsMatch(m_strSql, @"\b(delete|insert|update|alter|into|create|drop|exec|execute|truncate)\b", RegexOptions.IgnoreCase))
                {
                    BritezaFormMessage.Show(this, "出于安全性考虑，仅支持SELECT语句！", emMessageType.Warning);
                    return;
                }

                // The rows come back as objects; their grid layout is built before filling,
                // because GetGridCfg writes the layout file that Init then loads.
                var lst = new WebExecuteSqlMgr().ExecuteSql("PDM",m_strSql);
                m_dataGrid.Init(GetGridCfg(lst), true, true);
                m_dataGrid.FillData(lst);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(ex);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnDel_Click(object sender, EventArgs e)
        {
            // Nothing happens unless a saved entry is actually selected.
            if (cbLine.SelectedIndex < 0)
            {
                return;
            }
            if (BritezaFormMessage.Show(this, "是否删除"+cbLine.Text+"?", emMessageType.Message) == DialogResult.Yes)
            {
                // Removal is only in memory; SaveCache uploads the shortened list when the form
                // closes.
                cbLine.Items.RemoveAt(cbLine.SelectedIndex);
                BritezaFormMessage.Show(this, "已删除！", emMessageType.Info);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnSave_Click(object sender, EventArgs e)
        {
            // The combo text doubles as the display name for the new entry, so a typed name is
            // required.
            if (string.IsNullOrEmpty(m_strSql))
            {
                return;
            }
            if (string.IsNullOrEmpty(cbLine.Text))
            {
                BritezaFormMessage.Show(this, "请输入备注！", emMessageType.Warning);
                return;
            }

            // Both the SQL and the name must be unique, each compared case-insensitively; the
            // first clash found aborts the save.
            foreach (ValueListItem item in cbLine.Items)
            {
                if(Convert.ToString(item.DataValue).Equals(m_strSql,StringComparison.CurrentCultureIgnoreCase))
                {
                    BritezaFormMessage.Show(this, "已包含相同的语句！", emMessageType.Warning);
                    return;
                }
                if(item.DisplayText.Equals(cbLine.Text,StringComparison.CurrentCultureIgnoreCase))
                {
                    BritezaFormMessage.Show(this, "已包含相同的备注！", emMessageType.Warning);
                    return;
                }
            }

            cbLine.Items.Add(new ValueListItem()
            {
                DisplayText = cbLine.Text,
                DataValue = m_strSql
            });
            BritezaFormMessage.Show(this, "已保存！", emMessageType.Info);
        }

        void cbLine_SelectionChanged(object sender, System.EventArgs e)
        {
            // Clearing the selection also clears the statement, so a query afterwards reports an
            // empty statement.
            if (cbLine.SelectedItem==null||cbLine.SelectedItem.DataValue==null)
            {
                tbSql.Text = string.Empty;
                return;
            }
            tbSql.Text = Convert.ToString(cbLine.SelectedItem.DataValue);
        }

        /// <summary>
        /// 获取SQL工具配置
        /// </summary>
        /// <returns></returns>
        public static BritezaObject SqlQueryCfgGet()
        {
            //获取配置信息
            var str = new WebCommonMgr(BritezaBaseLoginInfo.m_objCurUseRole).ConfigGet("PDM/Default/FormSqlQuery/SqlQuery.json");
            // If decryption fails, DecryptPwd returns the input unchanged, so an unencrypted JSON
            // configuration still parses here.
            var jobj = JsonConvert.DeserializeObject<BritezaObject>(DecryptPwd(str));
            if (jobj == null)
            {
                // Empty or missing configuration deserializes to null, which becomes an empty
                // object so callers can iterate its properties.
                return new BritezaObject();
            }
            return jobj;
        }

        /// <summary>
        /// 保存SQL工具配置
        /// </summary>
        /// <param name="_cfg"></param>
        public static void SqlQueryCfgSave(BritezaObject _cfg)
        {
            var sJson = JsonConvert.SerializeObject(_cfg);
            sJson = EncryptPwd(sJson);

            //调用接口
            new WebCommonMgr(BritezaBaseLoginInfo.m_objCurUseRole).ConfigSave("PDM/Default/FormSqlQuery/SqlQuery.json", sJson);
        }

        /// <summary>
        /// 获取对应类的表格配置
        /// </summary>
        /// <param name="_type"></param>
        /// <param name="_strJson"></param>
        /// <returns></returns>
        public static bool GetSqlQueryGridCfg(string _type, out string _strJson)
        {
            // Each result type has its own stored layout, e.g. type PlmPart reads
            // SqlQueryGridCfg_PlmPart.json.
            _strJson =
                new WebCommonMgr(BritezaBaseLoginInfo.m_objCurUseRole).ConfigGet("PDM//Default//FormSqlQuery//SqlQueryGridCfg_" + _type + ".json");
            if (string.IsNullOrEmpty(_strJson))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保存对应类的表格配置
        /// </summary>
        /// <param name="_type"></param>
        /// <param name="_gridCfg"></param>
        public static void SaveSqlQueryGridCfg(string _type, BritezaGridCfg _gridCfg)
        {
            // FileFullName is empty until the grid has been initialised from a layout file, such
            // as one written by GetGridCfg.
            if (string.IsNullOrEmpty(_gridCfg.FileFullName))
            {
                return;
            }

            // The layout is uploaded as the raw file text and the local copy is then deleted, so
            // the server copy is the one the next session reads.
            var sJson = File.ReadAllText(_gridCfg.FileFullName);
            new WebCommonMgr(BritezaBaseLoginInfo.m_objCurUseRole).ConfigSave("PDM//Default//FormSqlQuery//SqlQueryGridCfg_" + _type + ".json", sJson);
            if(File.Exists(_gridCfg.FileFullName))
            {
                File.Delete(_gridCfg.FileFullName);
            }
        }
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                // Export uses every row held by the grid, not only the rows in view.
                var lstData = new List<BritezaObject>();

                foreach (var item in m_dataGrid.GetAllData())
                {
                    lstData.Add(item.entity);
                }

                // Each row becomes a child node under one synthetic root, giving the graph shape
                // the report exporter expects.
                IList<BritezaGraphNode> lstNode = lstData.Select(o => new BritezaGraphNode()
                    {
                        entity = o,
                        relation = new BritezaLink()
                       {
                           lType = "PdmPartPartLink"
                       }
                    }).ToList();
                
                // An empty grid returns silently without creating a file or prompting.
                if (lstNode.Count == 0)
                {
                    return;
                }

                var graph = new BritezaGraph
                    {
                        roots = new List<BritezaGraphNode>()
                    };
                graph.roots.Add(new BritezaGraphNode()
                   {
                       entity = new BritezaObject(),
                       relation = new BritezaLink()
                   });

                graph.roots[0].entity.type = "PlmPart";
                graph.roots[0].relation.lType = "PdmPartPartLink";
                graph.roots[0].children = lstNode.ToList();

                BritezaObject jobjReportCfg;
                IList<BritezaObject> lstJobjTitleCfg;
                IList<BritezaObject> lstJobjColumnCfg;
                int iBegainCol;
                // Column layout comes from the grid's current columns, so the report follows the
                // columns shown in the grid.
                CreateReportCfg(m_dataGrid.JGridCfg.ColCfgs, "SqlQueryToolReport", out jobjReportCfg, out lstJobjTitleCfg,out lstJobjColumnCfg,out iBegainCol);

                string strPath = string.Empty;

                // Export runs only if the user confirms a target file in the selection dialog.
                if (ReportHandler.SelectXlsFile(jobjReportCfg, out strPath, ""))
                {
                    ExcelReportHelper_NPOI.GraphExportExcel(graph, null, strPath, jobjReportCfg, lstJobjTitleCfg, lstJobjColumnCfg,1,true);

                    if (!string.IsNullOrEmpty(strPath)
                        && BritezaFormMessage.Show(this, "输出报表成功，是否查看！", emMessageType.Message) == DialogResult.Yes)
                    {
                        FileHelper.OpenFolderAndSelectFile(strPath);
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(ex);
            }
        }

        private void CreateReportCfg(List<BritezaGridColumnCfg> _lstColCfg, string _reportCfg, out BritezaObject _jobjReportCfg, out IList<BritezaObject> _lstJobjTitleCfg, out IList<BritezaObject> _lstJobjColumnCfg,out int _iBegainCol)
        {

            _jobjReportCfg = new BritezaObject();
            _lstJobjTitleCfg = new List<BritezaObject>();
            _lstJobjColumnCfg = new List<BritezaObject>();
            _iBegainCol = 0;

            // A missing report configuration file aborts the export with an exception, which
            // btnExport_Click shows to the user.
            string strPath = InnerSinglePathMgr.GetInstance().GetDefaultPath_App() + "\\ReportCfg.xml";
            if (!File.Exists(strPath))
            {
                throw new Exception(string.Format("配置文件不存在:{0}", strPath));
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(strPath);

            XmlNode reportsRoot = doc.SelectSingleNode("Reports");

            foreach (XmlNode report in reportsRoot.SelectNodes("Report"))
            {
                // Only Report elements whose name attribute matches, ignoring case, contribute;
                // with no match all outputs stay empty and _iBegainCol stays 0.
                if (XmlHelper.ReadAttributeNoCase(report,"name").Equals(_reportCfg,StringComparison.CurrentCultureIgnoreCase))
                {
                    //读取报表配置
                    foreach (XmlAttribute attr in report.Attributes)
                    {
                        _jobjReportCfg.SetPropVal(attr.Name, attr.Value);
                    }
                    //读取列配置
                    XmlNode colsRoot = report.SelectSingleNode("Columns");
                    
                    // Fixed columns from the XML come first, each attribute copied as a property.
                    foreach (XmlNode col in colsRoot.ChildNodes)
                    {
                        var jobj = new BritezaObject();
                        foreach (XmlAttribute attr in col.Attributes)
                        {
                            jobj.SetPropVal(attr.Name, attr.Value);
                        }

                        _lstJobjColumnCfg.Add(jobj);
                    }
                    // Grid columns are numbered after the fixed ones: with 2 fixed columns, the
                    // first grid column uses index 2, the next 3, and so on, converted to Excel
                    // letters.
                    _iBegainCol = colsRoot.ChildNodes.Count;
                    int iColIndex = _iBegainCol;
                    foreach (BritezaGridColumnCfg item in _lstColCfg)
                    {
                        var jobj = new BritezaObject();
                        jobj.SetPropVal("className", "");
                        jobj.SetPropVal("Description", "");
                        jobj.SetPropVal("propName", item.InnerName);
                        jobj.SetPropVal("DisplayName", item.DisplayName);
                        // Every grid column is exported as text, whatever the underlying value
                        // type.
                        jobj.SetPropVal("dataType", "System.String");
                        jobj.SetPropVal("ExtraFlag", "");
                        jobj.SetPropVal("colName", CommonFunction.NumToExcelCol(iColIndex++));

                        _lstJobjColumnCfg.Add(jobj);
                    }
                }
            }
        }

        private void btnSetSql_Click(object sender, System.EventArgs e)
        {
            try
            {
                string strErr;
                // Editing is gated by a per-function permission; a refusal message is turned into
                // an exception so the catch below shows it as a warning.
                if (!CheckRightHelper.CheckFunction("PDM", "SqlQueryToolEdit", "", "",out strErr))
                {
                    throw new Exception(strErr);
                }

                // Reveals the editing controls and moves the picker row back to the designer
                // positions beside the statement box.
                btnDel.Visible = true;
                btnSave.Visible = true;
                tbSql.Visible = true;

                btnSetSql.Location = new Point(btnSetSql.Location.X, 29);
                btnQuery.Location = new Point(btnQuery.Location.X, 29);
                cbLine.Location = new Point(cbLine.Location.X, 30);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex.Message, emMessageType.Warning);
            }
        }

        /// <summary>
        /// Shared by EncryptPwd and DecryptPwd; changing it makes already stored configuration
        /// unreadable, and SqlQueryCfgGet would then try to parse the ciphertext as JSON.
        /// </summary>
        private static string m_key = "XXXX";

        /// <summary>
        /// 加密方法
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string EncryptPwd(string str)
        {
            try
            {
                // The UTF-16 bytes of the key serve as both DES key and IV; DES needs exactly 8
                // bytes, two per character, or creating the encryptor throws.
                byte[] key = UnicodeEncoding.Unicode.GetBytes(m_key);

                byte[] data = UnicodeEncoding.Unicode.GetBytes(str);

                System.Security.Cryptography.DESCryptoServiceProvider desObj = new System.Security.Cryptography.DESCryptoServiceProvider();

                MemoryStream memStream = new MemoryStream();

                CryptoStream crypStream = new CryptoStream(memStream, desObj.CreateEncryptor(key, key), System.Security.Cryptography.CryptoStreamMode.Write);

                crypStream.Write(data, 0, data.Length);

                // FlushFinalBlock writes the padded last block; reading the stream before it would
                // lose the final bytes.
                crypStream.FlushFinalBlock();

                byte[] resultByteData = memStream.ToArray();

                crypStream.Close();

                memStream.Close();
                
                return Convert.ToBase64String(resultByteData);

            }
            catch
            {
                // Any failure returns the plaintext, so configuration may be saved unencrypted.
                return str;
            }
        }

        /// <summary>
        /// 解密方法
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string DecryptPwd(string str)
        {
            try
            {
                byte[] key = UnicodeEncoding.Unicode.GetBytes(m_key);

                // Input that is not Base64, such as plain JSON, throws here and falls through to
                // the catch.
                byte[] data = Convert.FromBase64String(str);

                System.Security.Cryptography.DESCryptoServiceProvider desObj = new System.Security.Cryptography.DESCryptoServiceProvider();

                MemoryStream memStream = new MemoryStream();

                CryptoStream crypStream = new CryptoStream(memStream, desObj.CreateDecryptor(key, key), System.Security.Cryptography.CryptoStreamMode.Write);

                crypStream.Write(data, 0, data.Length);

                crypStream.FlushFinalBlock();

                byte[] resultByteData = memStream.ToArray();

                crypStream.Close();

                memStream.Close();

                return UnicodeEncoding.Unicode.GetString(resultByteData);
            }
            catch
            {
                // The caller receives the input unchanged and parses it as-is.
                return str;
            }
        }

        private string GetGridCfg(IList<BritezaObject> _lstData)
        {
            // An empty result yields no layout name and leaves strType as it was.
            if (_lstData.Count==0)
            {
                return string.Empty;
            }
            var o = _lstData.First();

            // Only the first row's type is used, so a result mixing types is laid out for the
            // first one.
            strType = o.type;
            
            string sJson = string.Empty;
            // The local layout file name combines the form name and the type, e.g.
            // FormSqlQueryPlmPart.json for type PlmPart.
            string strPath = SinglePathMgr.GetInstance().GetListConfigPath_App() + "\\" + Name + o.type + ".json";

            if (GetSqlQueryGridCfg(o.type, out sJson))
            {
                System.IO.File.WriteAllText(strPath, sJson);
            }
            else
            {

                // Without a stored layout, a default one is built: an object ID column followed by
                // one column per property of the type's metadata class.
                var cfg = new BritezaGridCfg();
                cfg.ColCfgs.Add(new BritezaGridColumnCfg() { DisplayName = "对象ID", InnerName = "objid" });

                foreach (var item in new WebMetaMgr().QueryMetaClass(o.type).properties)
                {
                    cfg.ColCfgs.Add(new BritezaGridColumnCfg() { DisplayName = item.displayName, InnerName = item.internalName });
                }

                System.IO.File.WriteAllText(strPath, JsonConvert.SerializeObject(cfg));
            }
            // Returns only the file name; the grid resolves it against the list configuration
            // folder used above.
            return Name + o.type + ".json";
        }
    }
}
