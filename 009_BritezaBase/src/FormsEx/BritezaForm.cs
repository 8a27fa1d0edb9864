using System.Windows.Forms;

namespace Briteza.Base.FormsEx
{
    /// <summary>
    /// 所有窗口的基类。
    /// </summary>
    public class BritezaForm : Form
    {
        /// <summary>
        /// Ribbon 打开此窗口前询问：返回 false 时不打开（例如没有权限）。
        /// </summary>
        public virtual bool IsRibbonItemShow()
        {
            return true;
        }
    }

    /// <summary>
    /// 内嵌在主窗口页签中的窗口；再次点击其 Ribbon 按钮时调用 RibbonClick。
    /// </summary>
    public class BritezaFormInUltralTab : BritezaForm
    {
        public virtual void RibbonClick()
        {
        }

        public virtual void Query()
        {
        }
    }
}
