/*
 * Derives a normalised extension and CAD application from a file name, and reads from the
 * file-type configuration which integration operations that extension allows. GetRealExt handles
 * both path separators and numeric version suffixes such as ".prt.3". PdmFileType builds on the
 * base type: it looks up the configuration row for the extension and copies its three support
 * flags. IsSupport then maps an operation name to one of those flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Briteza.Base.Object;

namespace Briteza.Pdm.EngineIntegration
{
    /// <summary>
    /// 文件所属的 CAD 应用（同一类文件一起交给集成插件处理）
    /// </summary>
    public enum emBritezaFileAppType
    {
        /// <summary>
        /// Value given to any extension missing from the map below.
        /// </summary>
        Unknown = 0,
        /// <summary>.dwg .dxf</summary>
        AutoCAD,
        /// <summary>.exb</summary>
        CAXA,
        /// <summary>.prt（Creo/NX 零件）</summary>
        ProPRT3D,
        /// <summary>.asm</summary>
        ProASM3D,
        /// <summary>.drw</summary>
        ProDRW,
        /// <summary>.sldprt</summary>
        SwPrt3D,
        /// <summary>.sldasm</summary>
        SwAsm3D,
        /// <summary>.slddrw</summary>
        SwDrw,
    }

    /// <summary>
    /// 文件类型：由文件名的扩展名得出所属应用；支持的集成操作由派生类给出
    /// </summary>
    public class BritezaFileType
    {
        /// <summary>
        /// Case-insensitive, so ".PRT" and ".prt" resolve alike; it is only read after
        /// construction.
        /// </summary>
        private static readonly Dictionary<string, emBritezaFileAppType> m_dicExtAppType = new Dictionary<string, emBritezaFileAppType>(StringComparer.OrdinalIgnoreCase)
        {
            { ".dwg", emBritezaFileAppType.AutoCAD }, { ".dxf", emBritezaFileAppType.AutoCAD },
            { ".exb", emBritezaFileAppType.CAXA },
            { ".prt", emBritezaFileAppType.ProPRT3D }, { ".asm", emBritezaFileAppType.ProASM3D }, { ".drw", emBritezaFileAppType.ProDRW },
            { ".sldprt", emBritezaFileAppType.SwPrt3D }, { ".sldasm", emBritezaFileAppType.SwAsm3D }, { ".slddrw", emBritezaFileAppType.SwDrw },
        };

        /// <summary>扩展名（带点、小写，Creo 的版本后缀 ".prt.3" 取 ".prt"）</summary>
        public string FileExt { get; protected set; }
        public emBritezaFileAppType AppType { get; protected set; }
        public bool IsSupportSignature { get; protected set; }
        public bool IsSupportWrite { get; protected set; }
        public bool IsSupportExtract { get; protected set; }

        /// <param name="_strPathFile">文件全路径或文件名</param>
        public BritezaFileType(string _strPathFile)
        {
            FileExt = GetRealExt(_strPathFile);
            emBritezaFileAppType appType;
            // Unmapped or empty extensions give Unknown.
            AppType = m_dicExtAppType.TryGetValue(FileExt, out appType) ? appType : emBritezaFileAppType.Unknown;
        }

        /// <summary>扩展名（带点、小写）；最后一段全是数字（Creo 版本号）时取前一段</summary>
        public static string GetRealExt(string _strPathFile)
        {
            // Splitting on both '\' and '/' keeps only the file name, and null becomes "", which
            // ends up as an empty extension.
            string strName = (_strPathFile ?? "").Split('\\', '/').Last();
            string strExt = Path.GetExtension(strName);
            // Length > 1 excludes an empty extension; for "bracket.prt.3" the extension ".3" is
            // all digits, so the extension of "bracket.prt" is taken, giving ".prt".
            if (strExt.Length > 1 && strExt.Skip(1).All(char.IsDigit))
            {
                strExt = Path.GetExtension(Path.GetFileNameWithoutExtension(strName));
            }
            // Lowercased, so "Part.PRT" gives ".prt", matching the lowercase form the
            // configuration uses.
            return strExt.ToLowerInvariant();
        }
    }

    /// <summary>
    /// PDM 的文件类型：支持签名/反写/提取按文件类型配置（SysFileTypeCfg）
    /// </summary>
    public class PdmFileType : BritezaFileType
    {
        public PdmFileType(string _strPathFile) : base(_strPathFile)
        {
            // With no configuration source or an empty extension, no lookup happens and all three
            // flags stay at their default false.
            BritezaObject objCfg = IntegrationCfg.Source == null || FileExt == "" ? null : IntegrationCfg.Source.GetFileTypeCfg(FileExt);
            if (objCfg == null)
            {
                return;
            }
            IsSupportSignature = objCfg.GetBoolPropVal("IsSupportSignature");
            IsSupportWrite = objCfg.GetBoolPropVal("IsSupportWrite");
            IsSupportExtract = objCfg.GetBoolPropVal("IsSupportExtract");
        }

        /// <summary>是否支持该操作："Extract"、"Signature"、"Write"</summary>
        public bool IsSupport(string _strOperation)
        {
            // Operation names match case-insensitively; null or an unknown name gives false.
            switch ((_strOperation ?? "").ToLowerInvariant())
            {
                case "extract": return IsSupportExtract;
                case "signature": return IsSupportSignature;
                case "write": return IsSupportWrite;
                default: return false;
            }
        }
    }
}
