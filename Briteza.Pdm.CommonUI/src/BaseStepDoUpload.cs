/*
 * Base for upload steps: it stores the constructor arguments, with null strings and a null
 * parameter table replaced by empty ones. DoExecute forwards the graph and optional wait helper to
 * the subclass's _DoExecute and returns its graph. The form and control result are kept as given
 * and may be null.
 */
using System.Collections.Generic;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 上传步骤基类。导入配置(import.xml)中的 PrevSteps/NextSteps 按类名反射创建本类的子类，
    /// 构造参数依次为：窗体、父对象类型(文件夹/零件)、文档类型、扩展控件结果、参数表、ExtendFlag、Param。
    /// </summary>
    public abstract class BaseStepDoUpload : IStepDoUpload
    {
        protected BritezaForm m_frm;
        /// <summary>上传目标（父对象）的类型：PdmFolder / PlmPart</summary>
        protected string m_strFolderType;
        /// <summary>上传的文档类型：PdmDocumentRev / PdmDrawingRev / PdmCappDocumentRev / Pdm3DDocumentRev</summary>
        protected string m_strDocType;
        /// <summary>上传对话框扩展控件的结果（动态读取 Extract、ExtractBom 等）</summary>
        protected object m_controlResult;
        /// <summary>调用方传入的参数表（例如 DoUpload_Prev_SetDocProp 的预设属性）</summary>
        protected Dictionary<string, object> m_dctParam;
        /// <summary>导入配置中该步骤的 ExtendFlag</summary>
        protected string m_strExtendFlag;
        /// <summary>导入配置中该步骤的 Param</summary>
        protected string m_strParam;

        public BaseStepDoUpload(BritezaForm _frm, string _strFolderType, string _strDocType, object _controlResult,
            Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam)
        {
            m_frm = _frm;
            m_strFolderType = _strFolderType ?? "";
            m_strDocType = _strDocType ?? "";
            m_controlResult = _controlResult;
            m_dctParam = _dctParam ?? new Dictionary<string, object>();
            m_strExtendFlag = _strExtendFlag ?? "";
            m_strParam = _strParam ?? "";
        }

        /// <summary>
        /// When the caller omits the wait helper, _DoExecute receives null.
        /// </summary>
        public BritezaGraph DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper = null)
        {
            return _DoExecute(_jgraph, _waitHelper);
        }

        protected abstract BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper);
    }
}
