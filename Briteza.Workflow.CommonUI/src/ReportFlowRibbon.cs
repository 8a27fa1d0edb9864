/*
 * Provides ribbon entry points that read a JSON report template from the application's template
 * folder and open a modal launch form with it. _ReadTemplate builds the path from the template
 * name plus ".json" and parses the whole file into a JObject. A missing file or malformed JSON
 * throws out of the entry point before any form is created. After the dialog closes, each entry
 * point returns the form's WFInstance.
 */
using System.Collections.Generic;
using System.IO;
using Briteza.Base.Configuration;
using Briteza.Base.Object;
using Newtonsoft.Json.Linq;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// Ribbon 按钮（流程 - 报表流程）：按程序目录 Template 下的报表模板（模板名.json：报表各项及初值）填报表并启动流程。
    /// 返回启动的流程实例，没有启动时为 null。
    /// </summary>
    public static class ReportFlowRibbon
    {
        /// <param name="_lstParam">报表模板名</param>
        public static BritezaObject LaunchFlowOfReport(List<string> _lstParam)
        {
            // Only the first parameter is used. An empty list throws before the template is read.
            using (FormLaunchFlowOfReport frm = new FormLaunchFlowOfReport(_lstParam[0], _ReadTemplate(_lstParam[0])))
            {
                frm.ShowDialog();
                // WFInstance is read after ShowDialog returns and before the using block disposes
                // the form.
                return frm.WFInstance;
            }
        }

        /// <param name="_lstParam">报表模板名（即业务表 KeyString）、报表窗口的配置键</param>
        public static BritezaObject LaunchFlowOfWinformReport(List<string> _lstParam)
        {
            // Needs at least two parameters. The first is both the template file name and the
            // form's second argument, and the second is passed through as the third.
            using (FormLaunchFlowOfWinformReport frm = new FormLaunchFlowOfWinformReport(_ReadTemplate(_lstParam[0]), _lstParam[0], _lstParam[1]))
            {
                frm.ShowDialog();
                return frm.WFInstance;
            }
        }

        static JObject _ReadTemplate(string _strTemplate)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(SinglePathMgr.GetInstance().GetTemplatePath_App(), _strTemplate + ".json")));
        }
    }
}
