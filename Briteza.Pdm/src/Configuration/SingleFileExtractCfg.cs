/*
 * Selects extraction rules for a file extension and a target class. InitData caches all
 * SysFileExtractCfg rows ordered by id. GetExtractCfg resolves the extension to a file-type row
 * through SingleFileTypeCfg and keeps the rules that point at that type's id. It then filters them
 * by class with _IsFor, which accepts class names, display names and built-in aliases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 提取规则（服务器 SysFileExtractCfg：FileTypeCfg_OBJID 指向文件类型，ExtractLocation、MatchProp、IsLinkProp、LocationType、MatchClass …）。
    /// MatchClass 为规则的目标：类名或其显示名、"文档"（各类文档）、"零部件"（零件），或零件层次关系（数量等关系属性）。
    /// </summary>
    public class SingleFileExtractCfg : SingletonServerCfg<SingleFileExtractCfg>
    {
        /// <summary>
        /// These are the aliases accepted in MatchClass: part names, part-hierarchy names (only for
        /// rules flagged IsLinkProp), and the generic document name.
        /// </summary>
        private static readonly string[] m_arrPartNames = { "PlmPart", "零部件", "零件" };
        private static readonly string[] m_arrPartLinkNames = { "PdmPartPartLink", "PDM零件层次关系", "零件层次关系" };
        private static readonly string[] m_arrDocNames = { "文档" };

        private IList<BritezaObject> m_lstCfg = new List<BritezaObject>();

        public override void InitData()
        {
            m_lstCfg = new WebQueryMgr(null).QueryObject<BritezaObject>("SysFileExtractCfg", null,
                new List<BritezaOrderItem> { new BritezaOrderItem { propName = "id", ascend = 1 } });
        }

        /// <summary>下次使用时重新读入</summary>
        public void ReloadData()
        {
            ForceInitWhenNextUse();
        }

        private static bool _In(string[] _arr, string _str)
        {
            return _arr.Any(o => string.Equals(o, _str, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>规则是否用于该类对象的提取</summary>
        private static bool _IsFor(BritezaObject _rule, string _strDocType, string _strDisplayName)
        {
            string strClass = _rule.GetPropVal("MatchClass");
            // An exact match on the class name or its display name passes for any type. An empty
            // display name is never compared.
            if (string.Equals(strClass, _strDocType, StringComparison.OrdinalIgnoreCase)
                || (_strDisplayName != "" && string.Equals(strClass, _strDisplayName, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            if (string.Equals(_strDocType, "PlmPart", StringComparison.OrdinalIgnoreCase))
            {
                // Example: for PlmPart, MatchClass "零件" passes, while "零件层次关系" passes only when
                // IsLinkProp is true.
                return _In(m_arrPartNames, strClass) || (_rule.GetBoolPropVal("IsLinkProp") && _In(m_arrPartLinkNames, strClass));
            }
            // Any other class ending in Rev, such as PdmDocumentRev, also takes rules whose
            // MatchClass is 文档.
            return _strDocType.EndsWith("Rev", StringComparison.OrdinalIgnoreCase) && _In(m_arrDocNames, strClass);
        }

        /// <summary>
        /// 该扩展名（文件类型的 FileExt 含它）、该类对象的提取规则（副本）；_strDocType 为空时为该扩展名的全部规则
        /// </summary>
        public List<BritezaObject> GetExtractCfg(string _strExt, string _strDocType)
        {
            _CheckInit();
            BritezaObject objFileType = SingleFileTypeCfg.GetInstance().GetFileTypeCfg(_strExt);
            if (objFileType == null)
            {
                // An extension with no file type yields an empty list rather than null.
                return new List<BritezaObject>();
            }
            string strTypeId = objFileType.id.ToString();
            string strDocType = _strDocType ?? "";
            string strDisplayName = "";
            if (strDocType != "")
            {
                MetaDictionary.GetInstance().GetClassDisplayName(strDocType, ref strDisplayName);
            }
            // FileTypeCfg_OBJID is compared as text with the type id, and results keep the id
            // order of the cached rows. A rule with a blank MatchClass passes only when no class
            // is requested.
            return m_lstCfg.Where(o => o.GetPropVal("FileTypeCfg_OBJID") == strTypeId && (strDocType == "" || _IsFor(o, strDocType, strDisplayName ?? "")))
                .Select(o => new BritezaObject(o)).ToList();
        }
    }
}
