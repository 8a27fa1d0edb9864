using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Integration.Assistant
{
    /// <summary>
    /// CAD 集成插件接口（如 Briteza.Integration.UG8_x64.UGHelper）：由 Briteza.Pdm.EngineIntegration 按文件类型配置反射创建。
    /// </summary>
    public interface IIntegrationHelper
    {
        /// <summary>签名：键为 CAD 源文件全路径，值为该文件的签名记录</summary>
        void Signature(Dictionary<string, IList<BritezaObject>> _dicFileSignatureInfo);

        /// <summary>提取：每个输入文件一个节点，顺序与输入相同（entity 带 *fullpath*，children 为明细/子装配）</summary>
        IList<BritezaGraphNode> Extract(IList<string> _lstPathFile, IList<BritezaObject> _lstFileExtractCfg);

        /// <summary>转 PDF：在 _pdfPath 生成 PDF 文件</summary>
        void ConvertToPDF(string _docPath, string _pdfPath);

        /// <summary>反写：键为文件全路径，值为要写入的业务数据节点</summary>
        void Write(Dictionary<string, IList<BritezaGraphNode>> _dicFileWriteInfo, IList<BritezaObject> _lstFileWriteCfg);

        /// <summary>图纸中全部标题栏块的名称</summary>
        IList<string> GetTitleAllBlock(string _strPathFile);
    }
}
