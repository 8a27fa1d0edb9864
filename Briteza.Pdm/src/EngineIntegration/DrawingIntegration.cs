/*
 * Routes extract, signature and write requests for CAD files to a plugin chosen from the file-type
 * configuration. IntegrationInfo checks that the file's type enables the operation and that a
 * plugin assembly and class are configured. It then loads that plugin once and caches it.
 * DrawingIntegration takes the plugin from the first file of a batch and hands it the whole batch,
 * adding the extraction rules the configuration gives for that extension. For extraction, it also
 * fills empty links and objects in the returned trees before setting parent links.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Briteza.Base.Configuration;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Integration.Assistant;

namespace Briteza.Pdm.EngineIntegration
{
    /// <summary>
    /// 节点保存策略（BritezaGraphNode.strategy，位含义见 BritezaStrategyCodes）
    /// </summary>
    public static class EmOperStrategy
    {
        /// <summary>17：新建对象并建立与父节点的关系</summary>
        public const int add = 0x011;
        /// <summary>130：只更新给出的对象属性，关系不动</summary>
        public const int modify = 0x082;
    }

    /// <summary>
    /// 文件能否做某种集成操作，以及处理它的集成插件
    /// </summary>
    public static class IntegrationInfo
    {
        /// <summary>
        /// Plugin instances keyed by "assembly|class", so several extensions configured with the
        /// same plugin share one instance; the key is compared case-insensitively.
        /// </summary>
        private static readonly Dictionary<string, IIntegrationHelper> m_dicHelper = new Dictionary<string, IIntegrationHelper>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 文件类型配置支持该操作，并且配置了处理它的集成插件
        /// </summary>
        /// <param name="_strPathFile">文件全路径或文件名</param>
        /// <param name="_strOperation">"Extract"、"Signature"、"Write"</param>
        public static bool IsSupportIntegration(string _strPathFile, string _strOperation)
        {
            string strAssembly, strClass;
            PdmFileType fileType = new PdmFileType(_strPathFile);
            // The && short-circuits, so IntegrationCfg.Source is only dereferenced once the type
            // supports the operation, and with a null Source PdmFileType leaves every flag false.
            return fileType.IsSupport(_strOperation) && IntegrationCfg.Source.GetIntegrationHelper(fileType.FileExt, out strAssembly, out strClass);
        }

        /// <summary>
        /// 处理该文件该操作的集成插件（按程序集与类缓存）；文件类型不支持该操作或没有配置插件时抛出 ITMException
        /// </summary>
        internal static IIntegrationHelper GetIntegrationHelper(string _strPathFile, string _strOperation)
        {
            string strAssembly, strClass;
            PdmFileType fileType = new PdmFileType(_strPathFile);
            if (!fileType.IsSupport(_strOperation) || !IntegrationCfg.Source.GetIntegrationHelper(fileType.FileExt, out strAssembly, out strClass))
            {
                throw new ITMException(emErrorCodeLevel.Warning, string.Format("文件类型[{0}]不支持{1}（文件类型配置未启用或没有配置集成程序）：{2}", fileType.FileExt, _strOperation, _strPathFile));
            }
            string strKey = strAssembly + "|" + strClass;
            // Loading and inserting happen under one lock, so concurrent callers create at most
            // one instance per key.
            lock (m_dicHelper)
            {
                IIntegrationHelper helper;
                if (!m_dicHelper.TryGetValue(strKey, out helper))
                {
                    // The configured assembly file is resolved relative to the application base
                    // path.
                    Assembly assembly = Assembly.LoadFrom(Path.Combine(SinglePathMgr.GetInstance().GetBasePath_App(), strAssembly));
                    // throwOnError is true, so a missing class raises an exception instead of
                    // returning null; the class name match ignores case.
                    Type type = assembly.GetType(strClass, true, true);
                    helper = Activator.CreateInstance(type) as IIntegrationHelper;
                    // A type that does not implement IIntegrationHelper is rejected here and not
                    // cached, so the next call tries to load it again.
                    if (helper == null)
                    {
                        throw new ITMException(emErrorCodeLevel.Error, string.Format("集成插件[{0}]没有实现 IIntegrationHelper", strClass));
                    }
                    m_dicHelper[strKey] = helper;
                }
                return helper;
            }
        }
    }

    /// <summary>
    /// 图纸/模型的集成操作：按文件类型配置选出集成插件（如 UGHelper）并调用。
    /// _SameExt：一次调用的文件扩展名相同，由第一个文件决定插件。
    /// </summary>
    public static class DrawingIntegration
    {
        /// <summary>
        /// 提取文件的结构与属性：每个文件一个节点，顺序与输入相同；节点及子孙的 relation、children 不为 null
        /// </summary>
        /// <param name="_lstPathFile">同一扩展名的文件全路径</param>
        /// <param name="_strDocType">提取给哪类对象（"PlmPart"、"PdmDocumentRev"、文档类名），决定用哪些提取规则</param>
        public static IList<BritezaGraphNode> Extract_SameExt(IList<string> _lstPathFile, string _strDocType)
        {
            if (_lstPathFile == null || _lstPathFile.Count == 0)
            {
                // Empty or null input yields an empty list, not null, and no plugin is looked up.
                return new List<BritezaGraphNode>();
            }
            // The first file picks the plugin, so every path in the list is expected to share its
            // extension.
            IIntegrationHelper helper = IntegrationInfo.GetIntegrationHelper(_lstPathFile[0], "Extract");
            // GetRealExt strips a numeric version suffix, so "a.prt.3" looks up rules for ".prt";
            // a null rule list becomes empty before it reaches the plugin.
            IList<BritezaObject> lstCfg = IntegrationCfg.Source.GetExtractCfg(BritezaFileType.GetRealExt(_lstPathFile[0]), _strDocType) ?? new List<BritezaObject>();
            IList<BritezaGraphNode> lstNode = helper.Extract(_lstPathFile, lstCfg);
            if (lstNode == null)
            {
                // A null result from the plugin is passed through unchanged, so callers must
                // handle null as well as an empty list.
                return null;
            }
            // Every node in every returned tree, not just the roots, gets a non-null relation and
            // entity.
            foreach (BritezaGraphNode node in lstNode.SelectMany(o => o.GetAllNodes()))
            {
                if (node.relation == null) node.relation = new BritezaLink();
                if (node.entity == null) node.entity = new BritezaObject();
            }
            // This runs after the fill loop, so parent links are set on nodes that already have a
            // relation and entity; each root is given a null parent link.
            foreach (BritezaGraphNode node in lstNode)
            {
                node.SetParentObjLink(null);
                node.RecurseSetParent();
            }
            return lstNode;
        }

        /// <summary>
        /// 把签名记录签到文件上（文件在原处修改）
        /// </summary>
        /// <param name="_dicFileSignatureInfo">文件全路径 → 签名记录</param>
        public static void Signature_SameExt(Dictionary<string, IList<BritezaObject>> _dicFileSignatureInfo)
        {
            if (_dicFileSignatureInfo == null || _dicFileSignatureInfo.Count == 0)
            {
                return;
            }
            // The plugin is chosen by the first key in enumeration order and then receives all
            // entries.
            IntegrationInfo.GetIntegrationHelper(_dicFileSignatureInfo.Keys.First(), "Signature").Signature(_dicFileSignatureInfo);
        }

        /// <summary>
        /// 把业务数据反写到文件上（文件在原处修改），用该扩展名的全部提取规则作属性与位置的对应
        /// </summary>
        /// <param name="_dicFileWriteInfo">文件全路径 → 业务数据节点（迭代、版本、文件）</param>
        public static void Write_SameExt(Dictionary<string, IList<BritezaGraphNode>> _dicFileWriteInfo)
        {
            if (_dicFileWriteInfo == null || _dicFileWriteInfo.Count == 0)
            {
                return;
            }
            string strPathFile = _dicFileWriteInfo.Keys.First();
            IIntegrationHelper helper = IntegrationInfo.GetIntegrationHelper(strPathFile, "Write");
            // An empty document type asks for every extraction rule of the extension, which the
            // plugin uses to map properties to positions in the file.
            helper.Write(_dicFileWriteInfo, IntegrationCfg.Source.GetExtractCfg(BritezaFileType.GetRealExt(strPathFile), "") ?? new List<BritezaObject>());
        }
    }
}
