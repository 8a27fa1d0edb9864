/*
 * Base user control for upload dialog extensions; it keeps the two configuration strings, null
 * turned into empty, and reports no result unless overridden.
 */
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 上传对话框的扩展控件（导入配置 ExtendControls 中按类名反射创建，构造参数 ExtendFlag、Param）。
    /// GetResult 返回一个带属性的对象，各控件结果的属性合并后作为各上传步骤的 controlResult。
    /// </summary>
    public class BaseControl_Upload : UserControl
    {
        protected string m_strExtendFlag;
        protected string m_strParam;

        public BaseControl_Upload()
            : this("", "")
        {
        }

        public BaseControl_Upload(string _strExtendFlag, string _strParam)
        {
            m_strExtendFlag = _strExtendFlag ?? "";
            m_strParam = _strParam ?? "";
        }

        /// <summary>控件的结果（属性名即步骤读取的名称）；基类没有结果</summary>
        public virtual object GetResult()
        {
            return null;
        }
    }
}
