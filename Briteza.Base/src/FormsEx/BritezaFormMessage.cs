/*
 * Shows a message box with a fixed caption, mapping emMessageType to icon and buttons. The
 * exception overloads pick the type from an ITMException's level and show the exception's message.
 */
using System;
using System.Windows.Forms;
using Briteza.Base.Global;

namespace Briteza.Base.FormsEx
{
    /// <summary>
    /// 统一的消息框：异常显示其消息，询问类返回用户的选择。
    /// </summary>
    public static class BritezaFormMessage
    {
        public static DialogResult Show(IWin32Window _owner, string _strMsg, emMessageType _type = emMessageType.Information)
        {
            // Information and any type not listed below get a single OK button with the
            // information icon.
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBoxIcon icon = MessageBoxIcon.Information;
            switch (_type)
            {
                case emMessageType.Warning: icon = MessageBoxIcon.Warning; break;
                case emMessageType.Error: icon = MessageBoxIcon.Error; break;
                case emMessageType.Question: icon = MessageBoxIcon.Question; buttons = MessageBoxButtons.YesNo; break;
                case emMessageType.OKCancel: icon = MessageBoxIcon.Question; buttons = MessageBoxButtons.OKCancel; break;
                case emMessageType.YesNoCancel: icon = MessageBoxIcon.Question; buttons = MessageBoxButtons.YesNoCancel; break;
            }
            // Without an owner the ownerless overload is used.
            return _owner == null ? MessageBox.Show(_strMsg, "提示", buttons, icon) : MessageBox.Show(_owner, _strMsg, "提示", buttons, icon);
        }

        public static DialogResult Show(string _strMsg, emMessageType _type = emMessageType.Information)
        {
            return Show(null, _strMsg, _type);
        }

        /// <summary>
        /// 业务异常按其级别显示，其他异常按错误显示。
        /// </summary>
        public static DialogResult Show(IWin32Window _owner, Exception _ex)
        {
            ITMException itm = _ex as ITMException;
            // Anything other than ITMException, or a level at or above Error, shows as Error;
            // Warning shows as Warning; any other level shows as Information.
            emMessageType type = itm == null || itm.m_emLevel >= emErrorCodeLevel.Error ? emMessageType.Error
                : itm.m_emLevel == emErrorCodeLevel.Warning ? emMessageType.Warning : emMessageType.Information;
            // A null exception fails here on Message.
            return Show(_owner, _ex.Message, type);
        }

        public static DialogResult Show(Exception _ex)
        {
            return Show(null, _ex);
        }
    }
}
