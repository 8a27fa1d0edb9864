/*
 * Wraps each integration operation in one JSON request to an external integration engine. Each
 * method packs its inputs into a dictionary, serializes it with Newtonsoft.Json, and passes the
 * text to IntegrationEngineHelper.StartExeIntegration together with the fixed folder and
 * executable name. Extract and GetTitleAllBlock also turn the engine's reply into a typed list,
 * while Signature and ConvertToPDF ignore the reply. Every failure is logged under the NX prefix
 * and then rethrown, and Write always throws.
 */
#region using
using System;
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Integration.Assistant;
using Newtonsoft.Json;
using Briteza.Base.CommonUI;
#endregion

namespace Briteza.Integration.UG10_x64
{
    /// <summary>
    /// UG帮助类
    /// </summary>
    public class UGHelper : IIntegrationHelper
    {
        /// <summary> 插件所在的文件夹名 </summary>
        private const string m_strFolder = "UG10";
        /// <summary> 插件名 </summary>
        private const string m_strExeName = "Briteza.Integration.UG10_x64_Execute.exe";
        /// <summary> 错误日志名称 </summary>
        private const string m_strErrLogPrefix = "NX10.0_x64";

        /// <summary>
        /// 签名
        /// </summary>
        /// <param name="_dicFileSignatureInfo">文件签章信息</param>
        public void Signature(Dictionary<string, IList<BritezaObject>> _dicFileSignatureInfo)
        {
            // Any exception from building the payload, serializing it or the engine call is logged
            // here and then passed on to the caller.
            try
            {
                // The "integrationType" entry names the operation, and the other keys hold its
                // inputs, so the engine must read these exact key names.
                Dictionary<string, object> dicArgu = new Dictionary<string, object>{ 
                    { "integrationType", "Signature" }, 
                    { "fileSignatureInfo", _dicFileSignatureInfo }
                };

                string strArgu = JsonConvert.SerializeObject(dicArgu);

                // The reply string is dropped, so a failure reaches the caller only as an
                // exception.
                new IntegrationEngineHelper().StartExeIntegration(m_strFolder, m_strExeName, strArgu);
            }
            catch (Exception ex)
            {
                // The log name is the prefix followed by "ExtractErr", for example
                // "NX10.0_x64ExtractErr", and the same name is used in every method.
                ExportLogHelper.ExprotLog(m_strErrLogPrefix + "Extract" + "Err", ex.Message, false);
                // A bare throw rethrows the original exception and keeps its stack trace.
                throw;
            }
        }

        /// <summary>
        /// 提取数据
        /// </summary>
        /// <param name="_lstPathFile">文件夹</param>
        /// <param name="_lstFileExtractCfg">提取配置</param>
        /// <returns>返回节点集合</returns>
        public IList<BritezaGraphNode> Extract(IList<string> _lstPathFile, IList<BritezaObject> _lstFileExtractCfg)
        {
            try
            {
                // The file paths and extraction settings are serialized as JSON arrays inside the
                // same request object.
                Dictionary<string, object> dicArgu = new Dictionary<string, object>{ 
                    { "integrationType", "Extract" }, 
                    { "lstPathFile", _lstPathFile }, 
                    { "extractCfg", _lstFileExtractCfg },
                  };

                string strArgu = JsonConvert.SerializeObject(dicArgu);

                IntegrationEngineHelper ieHelper = new IntegrationEngineHelper();
                // One helper instance is kept because its ParseReturnMsg is needed to read this
                // call's reply.
                string strReturnMsg = ieHelper.StartExeIntegration(m_strFolder, m_strExeName, strArgu);
                // The parsed reply goes through Convert.ToString and is then read as JSON, so the
                // engine must return a JSON array of graph nodes in text form.
                return JsonConvert.DeserializeObject<IList<BritezaGraphNode>>(Convert.ToString(ieHelper.ParseReturnMsg(strReturnMsg)));
            }
            catch (Exception ex)
            {
                ExportLogHelper.ExprotLog(m_strErrLogPrefix + "Extract" + "Err", ex.Message, false);
                throw;
            }
        }

        /// <summary>
        /// 转化为PDF图纸
        /// </summary>
        /// <param name="_docPath">要转化的文档全路径</param>
        /// <param name="_pdfPath">pdf文组全路径</param>
        public void ConvertToPDF(string _docPath, string _pdfPath)
        {
            try
            {
                Dictionary<string, object> dicArgu = new Dictionary<string, object>{ 
                    { "integrationType", "ConvertToPDF" }, 
                    { "docPath", _docPath },
                    { "pdfPath", _pdfPath },
                };

                string strArgu = JsonConvert.SerializeObject(dicArgu);

                // As in Signature, only exceptions tell the caller that the conversion failed.
                new IntegrationEngineHelper().StartExeIntegration(m_strFolder, m_strExeName, strArgu);
            }
            catch (Exception ex)
            {
                ExportLogHelper.ExprotLog(m_strErrLogPrefix + "Extract" + "Err", ex.Message, false);
                throw;
            }
        }

        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="_dicFileWriteInfo">业务数据集合</param>
        /// <param name="_lstFileWriteCfg">写出配置文件集合</param>
        public void Write(Dictionary<string, IList<BritezaGraphNode>> _dicFileWriteInfo, IList<BritezaObject> _lstFileWriteCfg)
        {
            // Every call to Write fails, even when it is made through IIntegrationHelper.
            throw new NotImplementedException("功能未实现");
        }

        /// <summary>
        /// 获取所有标题栏块
        /// </summary>
        /// <param name="_strPathFile">文件完整路径</param>
        /// <returns></returns>
        public IList<string> GetTitleAllBlock(string _strPathFile)
        {
            try
            {
                Dictionary<string, object> dicArgu = new Dictionary<string, object>{ 
                    { "integrationType", "GetTitleAllBlock" }, 
                    { "pathFile", _strPathFile },
                  };

                string strArgu = JsonConvert.SerializeObject(dicArgu);

                IntegrationEngineHelper ieHelper = new IntegrationEngineHelper();
                string strReturnMsg = ieHelper.StartExeIntegration(m_strFolder, m_strExeName, strArgu);
                // The reply is read the same way as in Extract, but here it must be a JSON array
                // of strings.
                return JsonConvert.DeserializeObject<IList<string>>(Convert.ToString(ieHelper.ParseReturnMsg(strReturnMsg)));
            }
            catch (Exception ex)
            {
                ExportLogHelper.ExprotLog(m_strErrLogPrefix + "Extract" + "Err", ex.Message, false);
                throw;
            }
        }
    }
}
