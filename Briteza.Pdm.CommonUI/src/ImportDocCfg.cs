/*
 * Reads an XML file under the application's default path into named import configurations, each
 * holding four ordered lists of class descriptions. SingleImportDocCfg loads the file on the first
 * GetImportDocCfg call and caches the dictionary until ReloadCfg clears it. Lookups ignore case,
 * and a missing file yields an empty set, so every lookup then returns null. Parsing throws an
 * ITMException on malformed XML or on an unknown child element. A later configuration with the
 * same name replaces an earlier one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 导入配置中的一个定制类：程序集（dll 文件名，相对程序目录）、类全名、ExtendFlag、Param
    /// </summary>
    public class CustomClassCfg
    {
        /// <summary>
        /// Every field starts as an empty string, and the loader turns absent attributes into empty
        /// strings too, so none of them is null after loading.
        /// </summary>
        public string AssemblyName = "";
        public string ClassName = "";
        public string ExtendFlag = "";
        public string Param = "";
    }

    /// <summary>
    /// 一个导入（上传/检入）配置：上传、合并等固定步骤之前的 PrevSteps 和之后的 NextSteps（BaseStepDoUpload 子类），
    /// 上传对话框的扩展控件 ExtendControls（BaseControl_Upload 子类），保存之后排入后台的 AsyncSteps（BaseAsyncStepDoUpload 子类）
    /// </summary>
    public class ImportDocCfg
    {
        public string Name = "";
        /// <summary>
        /// The lists start empty and are appended in the order their elements appear in the file,
        /// so list order is document order.
        /// </summary>
        public IList<CustomClassCfg> PrevSteps = new List<CustomClassCfg>();
        public IList<CustomClassCfg> NextSteps = new List<CustomClassCfg>();
        public IList<CustomClassCfg> ExtendControls = new List<CustomClassCfg>();
        public IList<CustomClassCfg> AsyncSteps = new List<CustomClassCfg>();
    }

    /// <summary>
    /// 导入配置：程序目录 Config\import.xml，格式
    /// &lt;ImportDocCfgs&gt;&lt;ImportDocCfg Name="Document_CheckIn"&gt;&lt;PrevStep AssemblyName ClassName ExtendFlag Param/&gt;
    /// &lt;NextStep .../&gt;&lt;ExtendControl .../&gt;&lt;AsyncStep .../&gt;&lt;/ImportDocCfg&gt;...&lt;/ImportDocCfgs&gt;（元素与属性名不区分大小写，按出现顺序）。
    /// 配置名：{Document|Drawing|DocumentCapp|Document3D}_Upload（上传）、_CheckIn、_CheckIn_WithExtract（检入）。
    /// </summary>
    public class SingleImportDocCfg
    {
        public const string FileName = "import.xml";

        /// <summary>
        /// Null until the first lookup and again after ReloadCfg; once loaded, it maps
        /// configuration names to configurations without regard to case.
        /// </summary>
        Dictionary<string, ImportDocCfg> m_dctCfg;

        /// <summary>配置文件的完整路径</summary>
        public string GetCfgFilePath()
        {
            return Path.Combine(SinglePathMgr.GetInstance().GetDefaultPath_App(), FileName);
        }

        /// <summary>按名称取配置（不区分大小写）；没有时为 null</summary>
        public ImportDocCfg GetImportDocCfg(string _strName)
        {
            if (m_dctCfg == null)
            {
                // If _Load throws, the field stays null, so the next lookup reads the file again
                // instead of caching the failure.
                m_dctCfg = _Load(GetCfgFilePath());
            }
            ImportDocCfg cfg;
            // TryGetValue throws on a null key, so a null name is looked up as the empty name, the
            // same key under which a configuration without a Name attribute is stored.
            return m_dctCfg.TryGetValue(_strName ?? "", out cfg) ? cfg : null;
        }

        /// <summary>下次使用时重新读取配置文件</summary>
        public void ReloadCfg()
        {
            // Only drops the cache; the file is read again on the next GetImportDocCfg call, not
            // here.
            m_dctCfg = null;
        }

        static Dictionary<string, ImportDocCfg> _Load(string _strFile)
        {
            // OrdinalIgnoreCase makes document_checkin and Document_CheckIn the same key.
            Dictionary<string, ImportDocCfg> dct = new Dictionary<string, ImportDocCfg>(StringComparer.OrdinalIgnoreCase);
            // A missing file is not an error: the empty dictionary is cached, and every lookup
            // returns null until ReloadCfg is called.
            if (!File.Exists(_strFile))
            {
                return dct;
            }
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(_strFile);
            }
            catch (XmlException ex)
            {
                // Only XmlException is wrapped, with the file path added; other exceptions from
                // Load pass through unchanged.
                throw new ITMException(emErrorCodeLevel.Error, string.Format("导入配置文件[{0}]格式错误：{1}", _strFile, ex.Message));
            }
            // Only direct children of the root element are read, and the root's own name is not
            // checked; comments, text and elements with other names are skipped.
            foreach (XmlNode xnCfg in doc.DocumentElement.ChildNodes)
            {
                if (xnCfg.NodeType != XmlNodeType.Element || !xnCfg.Name.Equals("ImportDocCfg", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                ImportDocCfg cfg = new ImportDocCfg { Name = XmlHelper.ReadAttributeNoCase(xnCfg, "Name") ?? "" };
                foreach (XmlNode xnItem in xnCfg.ChildNodes)
                {
                    if (xnItem.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    // Each child element becomes one entry before its kind is known.
                    CustomClassCfg item = new CustomClassCfg
                    {
                        AssemblyName = XmlHelper.ReadAttributeNoCase(xnItem, "AssemblyName") ?? "",
                        ClassName = XmlHelper.ReadAttributeNoCase(xnItem, "ClassName") ?? "",
                        ExtendFlag = XmlHelper.ReadAttributeNoCase(xnItem, "ExtendFlag") ?? "",
                        Param = XmlHelper.ReadAttributeNoCase(xnItem, "Param") ?? "",
                    };
                    // Element names are compared in lower case, so PrevStep, prevstep and PREVSTEP
                    // all go to PrevSteps.
                    switch (xnItem.Name.ToLowerInvariant())
                    {
                        case "prevstep": cfg.PrevSteps.Add(item); break;
                        case "nextstep": cfg.NextSteps.Add(item); break;
                        case "extendcontrol": cfg.ExtendControls.Add(item); break;
                        case "asyncstep": cfg.AsyncSteps.Add(item); break;
                        default:
                            // Any other element aborts the whole load, so one unknown element in
                            // one configuration leaves every configuration unavailable.
                            throw new ITMException(emErrorCodeLevel.Error, string.Format("导入配置[{0}]中不认识的元素[{1}]", cfg.Name, xnItem.Name));
                    }
                }
                // Indexer assignment rather than Add, so a repeated name keeps the last
                // configuration in the file instead of throwing.
                dct[cfg.Name] = cfg;
            }
            return dct;
        }
    }
}
