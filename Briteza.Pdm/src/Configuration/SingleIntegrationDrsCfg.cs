/*
 * Reads the DRS integration settings from a server JSON file and exposes top-level keys as strings
 * and the "pdm" and "drs" sub-objects as property bags. Every getter goes through _Get or
 * _GetNode, and both call _CheckInit, so the file is parsed on first access. A blank file becomes
 * an empty object, so every string getter then returns "" and each node getter returns a node with
 * no properties.
 */
using System.IO;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.Object;
using Newtonsoft.Json.Linq;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 发图系统（DRS）集成配置，服务器配置文件 PDM/Integration/DrsCfg.json：
    /// {"syncToolPathFile": 同步工具（相对程序目录或全路径）, "user", "psw", "staffNo", "serverIP", "serverIIS", "usePdmServerCfg",
    ///  "pdm": {hideform, bRoot, bSelRoot, productRoot, folderRoot, bRev, bDrawing, b3D, bCapp, extension, bRelease, 文件夹/零件/产品/产品大类 命名规则}, "drs": {hideform}}
    /// </summary>
    public class SingleIntegrationDrsCfg : SingletonServerCfg<SingleIntegrationDrsCfg>
    {
        private const string m_strPath = "PDM/Integration/DrsCfg.json";
        private JObject m_jCfg = new JObject();

        public override void InitData()
        {
            string str = _GetServerText(m_strPath);
            m_jCfg = string.IsNullOrWhiteSpace(str) ? new JObject() : JObject.Parse(str);
        }

        /// <summary>
        /// A missing key or a JSON null gives "". Any other token is returned through ToString, so
        /// numbers and booleans come back as text.
        /// </summary>
        private string _Get(string _strKey)
        {
            _CheckInit();
            JToken tok = m_jCfg[_strKey];
            return tok == null || tok.Type == JTokenType.Null ? "" : tok.ToString();
        }

        /// <summary>
        /// Always returns a node whose entity has the given type, even when the key is missing or
        /// its value is not an object. In that case the node simply has no properties; otherwise
        /// each member becomes one text property, with null members stored as "".
        /// </summary>
        private BritezaGraphNode _GetNode(string _strKey, string _strType)
        {
            _CheckInit();
            BritezaObject obj = new BritezaObject { type = _strType };
            JObject jObj = m_jCfg[_strKey] as JObject;
            if (jObj != null)
            {
                foreach (JProperty prop in jObj.Properties())
                {
                    obj.SetPropVal(prop.Name, prop.Value.Type == JTokenType.Null ? "" : prop.Value.ToString());
                }
            }
            return new BritezaGraphNode { entity = obj };
        }

        /// <summary>同步工具的全路径</summary>
        public string GetDrsSyncToolPathFile()
        {
            string str = _Get("syncToolPathFile");
            // A relative value is joined to the application base path, so "Tools\sync.exe" becomes
            // base path + "\Tools\sync.exe". A rooted path and "" are returned unchanged.
            return str == "" || Path.IsPathRooted(str) ? str : Path.Combine(SinglePathMgr.GetInstance().GetBasePath_App(), str);
        }

        public string GetDrsStrUser() { return _Get("user"); }

        public string GetDrsStrPsw() { return _Get("psw"); }

        public string GetbStaffNo() { return _Get("staffNo"); }

        public string GetDrsServerIP() { return _Get("serverIP"); }

        public string GetDrsServerIIS() { return _Get("serverIIS"); }

        /// <summary>DRS 是否用 PDM 服务器的地址</summary>
        public bool IsUsePdmServerCfg() { return CommonFunction.ConvertToBool(_Get("usePdmServerCfg")); }

        /// <summary>PDM 端的发图选项（对象属性）</summary>
        public BritezaGraphNode GetPdmCfg() { return _GetNode("pdm", "PdmCfg"); }

        /// <summary>DRS 端的选项（对象属性）</summary>
        public BritezaGraphNode GetDrsCfg() { return _GetNode("drs", "DrsCfg"); }
    }
}
