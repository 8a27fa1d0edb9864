/*
 * Reads single settings from the root-element attributes of WorkFlowCommonCfg.xml in the
 * application's default path. A missing file, a missing root or a blank attribute gives the
 * caller's default.
 */
using System.IO;
using System.Xml;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;

namespace Briteza.Workflow.Configuration
{
    /// <summary>流程的通用设置（Config\WorkFlowCommonCfg.xml 根元素的属性）</summary>
    public static class WorkFlowCommonCfgHelper
    {
        static string _Get(string _strName, string _strDefault)
        {
            // The file is read again on every call with no caching, so changes take effect on the
            // next call.
            string strFile = Path.Combine(SinglePathMgr.GetInstance().GetDefaultPath_App(), "WorkFlowCommonCfg.xml");
            if (!File.Exists(strFile))
            {
                return _strDefault;
            }
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.Load(strFile);
            string strVal = doc.DocumentElement == null ? null : XmlHelper.ReadAttributeNoCase(doc.DocumentElement, _strName);
            // Found values are trimmed before they are returned.
            return string.IsNullOrWhiteSpace(strVal) ? _strDefault : strVal.Trim();
        }

        /// <summary>提交时“同时提交给流程启动者”勾选框是否显示：0 不显示，其他显示</summary>
        public static int GetCheckBoxSubmitToStarterVisible()
        {
            int n;
            // A value that is not an integer falls back to 1 (shown). For example, "0" gives 0 and
            // "abc" gives 1.
            return int.TryParse(_Get("CheckBoxSubmitToStarterVisible", "1"), out n) ? n : 1;
        }

        /// <summary>提交时选择接收人的人员选择窗口的模式</summary>
        public static string GetSubmitPersonSelectMode()
        {
            return _Get("SubmitPersonSelectMode", "1");
        }
    }
}
