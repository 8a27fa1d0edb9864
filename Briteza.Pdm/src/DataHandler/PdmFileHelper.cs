/*
 * Classifies file names by the CAD application type that BritezaFileType derives from them. It
 * answers three questions: is this a 3D CAD file, is it a 3D drawing, and does the name lack a
 * dot.
 */
using Briteza.Pdm.EngineIntegration;

namespace Briteza.Pdm.DataHandler
{
    /// <summary>PDM 文件名的判断（按扩展名所属的 CAD 应用，见 BritezaFileType）</summary>
    public static class PdmFileHelper
    {
        /// <summary>三维 CAD 文件：Creo/NX 的 .prt/.asm/.drw（含 Creo 版本后缀）、SolidWorks 的 .sldprt/.sldasm/.slddrw</summary>
        public static bool Is3DFile(string _strPathFile)
        {
            // Only the six listed application types give true; every other type gives false.
            switch (new BritezaFileType(_strPathFile).AppType)
            {
                case emBritezaFileAppType.ProPRT3D:
                case emBritezaFileAppType.ProASM3D:
                case emBritezaFileAppType.ProDRW:
                case emBritezaFileAppType.SwPrt3D:
                case emBritezaFileAppType.SwAsm3D:
                case emBritezaFileAppType.SwDrw:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>三维 CAD 的工程图：.drw、.slddrw</summary>
        public static bool Is3DDrawing(string _strPathFile)
        {
            emBritezaFileAppType appType = new BritezaFileType(_strPathFile).AppType;
            return appType == emBritezaFileAppType.ProDRW || appType == emBritezaFileAppType.SwDrw;
        }

        /// <summary>名称里没有点（像文件夹名，没有扩展名）</summary>
        public static bool IsFolderNameWithoutPoint(string _strName)
        {
            // Null is treated as "" and gives true. "Box.prt" and ".prt" both give false.
            return (_strName ?? "").IndexOf('.') < 0;
        }
    }
}
