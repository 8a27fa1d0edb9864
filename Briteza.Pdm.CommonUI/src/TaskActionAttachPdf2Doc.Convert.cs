/*
 * Converts a file to PDF with an integration helper chosen by the file's real extension and writes
 * the result to a new subfolder of the cache temp path. Every failure, including exceptions,
 * returns false with a message instead of throwing.
 */
using System;
using System.IO;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Integration.Assistant;
using Briteza.Pdm.EngineIntegration;

namespace Briteza.Pdm.CommonUI
{
    public partial class TaskActionAttachPdf2Doc
    {
        /// <summary>
        /// 把文件转成 PDF：用文件类型配置给该扩展名指定的集成插件（IIntegrationHelper.ConvertToPDF），
        /// PDF 生成在 缓存\Temp\Pdf\{随机目录}\{文件名}.pdf。成功返回 true；否则返回 false 并给出原因。
        /// </summary>
        private bool _Convert(string _strSrcPath, out string _strPdfPath, out string _strErr)
        {
            _strPdfPath = "";
            _strErr = "";
            try
            {
                string strExt = BritezaFileType.GetRealExt(_strSrcPath);
                string strAssembly, strClass;
                // With no integration source, or no helper configured for the extension, the
                // method stops here, before anything is created on disk.
                if (IntegrationCfg.Source == null || !IntegrationCfg.Source.GetIntegrationHelper(strExt, out strAssembly, out strClass))
                {
                    _strErr = string.Format("文件类型[{0}]没有配置转换 PDF 的集成程序：{1}", strExt, _strSrcPath);
                    return false;
                }
                // The configured class is created by reflection; a class that does not implement
                // IIntegrationHelper becomes null through the as cast.
                IIntegrationHelper helper = ReflectHelper.CreateCoClass(strAssembly, strClass, null) as IIntegrationHelper;
                if (helper == null)
                {
                    _strErr = string.Format("集成程序[{0}]没有实现 IIntegrationHelper", strClass);
                    return false;
                }
                // A new GUID folder per call, written as 32 hex digits without hyphens, keeps two
                // conversions of files with the same name from colliding.
                string strDir = Path.Combine(SinglePathMgr.GetInstance().GetCacheTempPath_App(), "Pdf", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(strDir);
                // The PDF takes the real file name without its extension, e.g. part.dwg gives
                // part.pdf; the out path is set before converting, so it stays set when the
                // conversion fails.
                _strPdfPath = Path.Combine(strDir, Path.GetFileNameWithoutExtension(FileHelper.GetFileRealName(_strSrcPath)) + ".pdf");
                helper.ConvertToPDF(_strSrcPath, _strPdfPath);
                // ConvertToPDF returns nothing here, so success is judged only by whether the file
                // exists afterwards.
                if (!File.Exists(_strPdfPath))
                {
                    _strErr = "转换 PDF 失败，没有生成文件：" + _strPdfPath;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _strErr = ex.Message;
                return false;
            }
        }
    }
}
