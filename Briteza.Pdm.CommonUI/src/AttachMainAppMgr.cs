/*
 * Loads, once per process, the main-form actions listed in the XML file under the application's
 * default path and runs their before-load and before-exit hooks. _GetActions builds the list on
 * first use and caches it, so later edits to the file are not picked up; both public methods share
 * that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 挂在主窗体上的动作（IDoActionAttachMainApp）的登记：程序目录 Config\AttachMainApp.xml，
    /// &lt;AttachMainApp&gt;&lt;Action AssemblyName="Briteza.Pdm.CommonUI.dll" ClassName="..."/&gt;...&lt;/AttachMainApp&gt;。
    /// 主窗体加载前按登记顺序调用各动作的 DoAction_BeforeLoad，退出前按相反顺序调用 DoAction_BeforeExit。
    /// 主窗体（在本程序集之下）按名称反射调用本类的两个静态方法。
    /// </summary>
    public static class AttachMainAppMgr
    {
        public const string FileName = "AttachMainApp.xml";

        static IList<IDoActionAttachMainApp> s_lstAction;

        /// <summary>
        /// The cache is set only after the whole file loads. A missing file caches an empty list;
        /// if creating an action throws, nothing is cached and the next call tries again.
        /// </summary>
        static IList<IDoActionAttachMainApp> _GetActions()
        {
            if (s_lstAction != null)
            {
                return s_lstAction;
            }
            List<IDoActionAttachMainApp> lst = new List<IDoActionAttachMainApp>();
            string strFile = Path.Combine(SinglePathMgr.GetInstance().GetDefaultPath_App(), FileName);
            if (File.Exists(strFile))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(strFile);
                foreach (XmlNode xn in doc.DocumentElement.ChildNodes)
                {
                    // Comments and other non-element nodes are skipped; every element, whatever
                    // its tag name, becomes an action.
                    if (xn.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    string strClass = XmlHelper.ReadAttributeNoCase(xn, "ClassName");
                    IDoActionAttachMainApp action = ReflectHelper.CreateCoClass(XmlHelper.ReadAttributeNoCase(xn, "AssemblyName"), strClass, null) as IDoActionAttachMainApp;
                    if (action == null)
                    {
                        throw new ITMException(emErrorCodeLevel.Error, string.Format("主窗体动作[{0}]必须实现[IDoActionAttachMainApp]", strClass));
                    }
                    lst.Add(action);
                }
            }
            return s_lstAction = lst;
        }

        /// <summary>主窗体加载前：依次执行，返回失败（非 0）的个数</summary>
        public static int DoActionBeforeLoad(BritezaForm _frm)
        {
            // Count evaluates every action, so one failure doesn't skip the rest; e.g. three
            // actions returning 0, 1, 0 give 1. An exception from an action ends the loop.
            return _GetActions().Count(o => o.DoAction_BeforeLoad(_frm) != 0);
        }

        /// <summary>主窗体退出前：按相反顺序执行，返回失败（非 0）的个数</summary>
        public static int DoActionBeforeExit(BritezaForm _frm)
        {
            // Reverse here is the LINQ operator, so the cached list itself keeps its order.
            return _GetActions().Reverse().Count(o => o.DoAction_BeforeExit(_frm) != 0);
        }
    }
}
