/*
 * Sends CAD integration requests (signature, extraction, PDF conversion and title-block listing)
 * to an external executable in the "UG8" folder, and hands back its results. Each method builds a
 * dictionary whose "integrationType" key names the operation and whose other keys hold its
 * arguments, serializes it to JSON with Newtonsoft.Json, and passes that string to a new
 * IntegrationEngineHelper through StartExeIntegration. Extract and GetTitleAllBlock also run the
 * returned message through ParseReturnMsg and deserialize the result as JSON. The only state the
 * methods share is the constant folder, executable and log names. Every implemented method logs
 * the exception message and rethrows, and Write only throws.
 */
using System;
using System.Collections.Generic;
using Briteza.Integration.Assistant;
using Briteza.Base.Object;
using Newtonsoft.Json;
using Briteza.Base.CommonUI;

namespace Briteza.Integration.UG8_x64
{
    /// <summary>
    /// Briteza.Integration.UG8_x64.dll接口
    /// </summary>
    public class UGHelper : IIntegrationHelper
    {
        //一级目录
        private const string m_strFolder = "UG8";
        //UG.Execute目录，在一级目录下
        private const string m_strExeName = "Briteza.Integration.UG8_x64_Execute.exe";
        //错误日志目录前缀
        private const string m_strErrLogPrefix = "NX8.0_x64";

        #region  构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public UGHelper()
        { }

        #endregion

        /// <summary>
        /// 签入接口
        /// </summary>
        /// <param name="_dicFileSignatureInfo">具备签入条件CAD源文件全路径</param>        
        public void Signature(Dictionary<string, IList<BritezaObject>> _dicFileSignatureInfo)
        {
            try
            {
                //组装签入信息
                Dictionary<string, Object> dicSignatureInfo = new Dictionary<string, Object>();
                // The executable gets only this JSON string, so the operation name and the key
                // names make up the whole request.
                dicSignatureInfo["integrationType"] = "Signature";
                // The dictionary is serialized as a JSON object keyed by file path, each value
                // holding that file's list of objects.
                dicSignatureInfo["fileSignatureInfo"] = _dicFileSignatureInfo;
                //序列化签入信息
                string strSignatureInfo = JsonConvert.SerializeObject(dicSignatureInfo);

                //调用实用App
                IntegrationEngineHelper engineHelper = new IntegrationEngineHelper();
                // The return message is discarded here, so this method neither parses nor checks
                // any signature result.
                engineHelper.StartExeIntegration(m_strFolder, m_strExeName, strSignatureInfo);

            }
            catch (Exception ex)
            {
                // The log name is the prefix joined directly to "ExtractErr", giving
                // "NX8.0_x64ExtractErr". Only the message is written, and throw; rethrows the
                // original exception with its stack trace intact.
                ExportLogHelper.ExprotLog(m_strErrLogPrefix + "ExtractErr", ex.Message);
                throw;
            }
        }
        /// <summary>
        /// 拆图接口
        /// </summary>
        public IList<BritezaGraphNode> Extract(IList<string> _lstPathFile, IList<BritezaObject> _lstFileExtractCfg)
        {
            try
            {
                //组装拆图信息
                Dictionary<string, Object> dicExtractInfo = new Dictionary<string, Object>();
                dicExtractInfo["integrationType"] = "Extract";
                // The path list is serialized as a JSON array, and the extract configuration goes
                // out under a separate key.
                dicExtractInfo["lstPathFile"] = _lstPathFile;
                dicExtractInfo["extractCfg"] = _lstFileExtractCfg;

                //序列化拆图信息
                string strExtractInfo = JsonConvert.SerializeObject(dicExtractInfo);

                //调用实用App
                IntegrationEngineHelper engineHelper = new IntegrationEngineHelper();
                string strReturnMsg = engineHelper.StartExeIntegration(m_strFolder, m_strExeName, strExtractInfo);
                // Convert.ToString turns a null parse result into an empty string rather than
                // passing null on.
                string strResultInfo = Convert.ToString(engineHelper.ParseReturnMsg(strReturnMsg));

                // The result text must be a JSON array of graph nodes. Malformed JSON makes
                // Newtonsoft throw, and the catch below logs that error and rethrows it.
                return JsonConvert.DeserializeObject<IList<BritezaGraphNode>>(strResultInfo);
            }
            catch (Exception ex)
            {
                ExportLogHelper.ExprotLog(m_strErrLogPrefix + "ExtractErr", ex.Message);
                throw;
            }


        }
        /// <summary>
        /// 转PDF
        /// </summary>
        /// <param name="_docPath">源文件路径</param>
        /// <param name="_pdfPath">PDF文件路径</param>
        public void ConvertToPDF(string _docPath, string _pdfPath)
        {
            try
            {
                //组装转PDF信息
                Dictionary<string, Object> dicConvertToPDF = new Dictionary<string, Object>();
                dicConvertToPDF["integrationType"] = "ConvertToPDF";
                dicConvertToPDF["docPath"] = _docPath;
                dicConvertToPDF["pdfPath"] = _pdfPath;
                //序列化转PDF信息
                string strConvertToPDF = JsonConvert.SerializeObject(dicConvertToPDF);

                //调用实用App
                IntegrationEngineHelper engineHelper = new IntegrationEngineHelper();
                // Nothing is read back, so from this method alone a caller cannot confirm that the
                // PDF was written.
                engineHelper.StartExeIntegration(m_strFolder, m_strExeName, strConvertToPDF);
            }
            catch (Exception ex)
            {
                ExportLogHelper.ExprotLog(m_strErrLogPrefix + "ExtractErr", ex.Message);
                throw;
            }


        }
        /// <summary>
        /// 写图接口
        /// </summary>
        public void Write(Dictionary<string, IList<BritezaGraphNode>> _dicFileWriteInfo, IList<BritezaObject> _lstFileWriteCfg)
        {
            // This always throws, so any caller of Write through the interface gets
            // NotImplementedException.
            throw new NotImplementedException("功能未实现");
        }
        /// <summary>
        /// 获得图纸标题块
        /// </summary>
        public IList<string> GetTitleAllBlock(string _strPathFile)
        {
            try
            {
                //组装获得标题块信息
                Dictionary<string, Object> dicBlockInfo = new Dictionary<string, Object>();
                dicBlockInfo["integrationType"] = "GetTitleAllBlock"; //获得图纸标题块
                dicBlockInfo["pathFile"] = _strPathFile;
                //序列化
                string strBlockInfo = JsonConvert.SerializeObject(dicBlockInfo);
                IntegrationEngineHelper engineHelper = new IntegrationEngineHelper();
                string strReturnMsg = engineHelper.StartExeIntegration(m_strFolder, m_strExeName, strBlockInfo);
                // This follows the same parse-then-stringify path as Extract, so the text that
                // reaches DeserializeObject is whatever ParseReturnMsg yields, turned into a
                // string.
                string strResultInfo = Convert.ToString(engineHelper.ParseReturnMsg(strReturnMsg));
                // A result text of ["A","B"] becomes a two-element list of block names.
                return JsonConvert.DeserializeObject<IList<string>>(strResultInfo);
            }
            catch (Exception ex)
            {
                // Failures here are logged under the same "NX8.0_x64ExtractErr" name as the other
                // operations.
                ExportLogHelper.ExprotLog(m_strErrLogPrefix + "ExtractErr", ex.Message);
                throw;
            }

        }

    }
}
