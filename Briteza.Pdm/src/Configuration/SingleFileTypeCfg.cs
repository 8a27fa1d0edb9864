/*
 * Caches server file-type rows and enabled FileIntegration rows, and answers extension lookups
 * against them. Both lists are filled by one InitData call and matched through the same
 * normalisation. SplitExt handles the stored lists and _NormExt handles the queried extension, so
 * case, missing dots and spaces do not affect a match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 文件类型配置（服务器 SysFileTypeCfg：Name、Type、FileExt 如 ".dwg;.dxf;"、IsSupportSignature/Write/Extract），
    /// 以及处理各扩展名的集成程序（SysAssemblyConfig 中 InnerName 为 FileIntegration 的启用行，param 为扩展名表）。
    /// </summary>
    public class SingleFileTypeCfg : SingletonServerCfg<SingleFileTypeCfg>
    {
        private const string m_strIntegration = "FileIntegration";
        private IList<BritezaObject> m_lstFileType = new List<BritezaObject>();
        private IList<BritezaObject> m_lstIntegration = new List<BritezaObject>();

        public override void InitData()
        {
            WebQueryMgr query = new WebQueryMgr(null);
            m_lstFileType = query.QueryObject<BritezaObject>("SysFileTypeCfg", null, null);
            // Only rows whose InnerName is FileIntegration are fetched, and of those only the ones
            // with IsEnable true are kept.
            m_lstIntegration = query.QueryObject<BritezaObject>("SysAssemblyConfig", new List<BritezaFilterItem>
            {
                new BritezaFilterItem { propName = "InnerName", op = emCONDITIONOP.EQUAL, propValue = m_strIntegration },
            }, null).Where(o => o.GetBoolPropVal("IsEnable")).ToList();
        }

        /// <summary>下次使用时重新读入（文件类型配置保存后调用）</summary>
        public void ReloadData()
        {
            ForceInitWhenNextUse();
        }

        /// <summary>"ext1;ext2;" 拆成带点的小写扩展名</summary>
        internal static IList<string> SplitExt(string _strExts)
        {
            // Accepts ASCII semicolons, commas and full-width semicolons, so "DWG; dxf,.Prt；"
            // gives .dwg, .dxf and .prt.
            return (_strExts ?? "").Split(new[] { ';', ',', '；' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(o => o.Trim().ToLowerInvariant()).Where(o => o != "").Select(o => o.StartsWith(".") ? o : "." + o).ToList();
        }

        private static string _NormExt(string _strExt)
        {
            string str = (_strExt ?? "").Trim().ToLowerInvariant();
            // A blank value stays "", which no SplitExt list contains, so lookups with a blank
            // extension find nothing. " DWG " becomes .dwg.
            return str == "" || str.StartsWith(".") ? str : "." + str;
        }

        /// <summary>打开文件对话框的过滤串：所有文件，再每个文件类型一项（显示类型与扩展名）</summary>
        public string GetAllFileFilterChoose()
        {
            _CheckInit();
            List<string> lst = new List<string> { "所有文件(*.*)|*.*" };
            foreach (BritezaObject o in m_lstFileType)
            {
                IList<string> lstExt = SplitExt(o.GetPropVal("FileExt"));
                // A type without extensions would produce an empty filter pattern, so it is left
                // out.
                if (lstExt.Count == 0)
                {
                    continue;
                }
                string strPattern = string.Join(";", lstExt.Select(e => "*" + e));
                string strName = o.GetPropVal("Type") != "" ? o.GetPropVal("Type") : o.GetPropVal("Name");
                // Example: Type 图纸 with FileExt ".dwg;.dxf;" adds "图纸(*.dwg;*.dxf)|*.dwg;*.dxf".
                // Name is shown instead when Type is blank.
                lst.Add(string.Format("{0}({1})|{1}", strName, strPattern));
            }
            return string.Join("|", lst);
        }

        /// <summary>FileExt 含该扩展名的文件类型行（副本）；没有时 null</summary>
        internal BritezaObject GetFileTypeCfg(string _strExt)
        {
            _CheckInit();
            string strExt = _NormExt(_strExt);
            // When several types list the same extension, the first in query order is returned.
            BritezaObject obj = m_lstFileType.FirstOrDefault(o => SplitExt(o.GetPropVal("FileExt")).Contains(strExt));
            return obj == null ? null : new BritezaObject(obj);
        }

        /// <summary>处理该扩展名的集成程序（程序集文件、类全名）</summary>
        internal bool GetIntegrationHelper(string _strExt, out string _strAssemblyFile, out string _strClassName)
        {
            _CheckInit();
            string strExt = _NormExt(_strExt);
            BritezaObject obj = m_lstIntegration.FirstOrDefault(o => SplitExt(o.GetPropVal("param")).Contains(strExt)
                                                                     && o.GetPropVal("AssemblyName") != "" && o.GetPropVal("AssemblyClass") != "");
            // Both out values are "" when no row matches, and a row lacking AssemblyName or
            // AssemblyClass never matches.
            _strAssemblyFile = obj == null ? "" : obj.GetPropVal("AssemblyName");
            _strClassName = obj == null ? "" : obj.GetPropVal("AssemblyClass");
            return obj != null;
        }

        /// <summary>全部文件类型行（副本）</summary>
        internal IList<BritezaObject> GetAllFileType()
        {
            _CheckInit();
            return _Copy(m_lstFileType);
        }
    }
}
