namespace Briteza.Base.Global
{
    /// <summary>
    /// 消息框类型。The parts spell the same kinds in several ways; every spelling they use is here.
    /// </summary>
    public enum emMessageType
    {
        Information = 0, Info = 0, Infomation = 0, Imformation = 0, emInfo = 0, mtInformation = 0, MESSAGETYPE_Information = 0,
        窗口消息 = 0, Tips = 0, Prompt = 0, mtPrompt = 0, OK = 0, Success = 0,
        Warning = 1, Warn = 1, warning = 1, MESSAGETYPE_Warning = 1, Alert = 1,
        Error = 2, ERROR = 2, 错误 = 2, 窗口异常 = 2,
        Question = 3, question = 3, Message = 3, Ask = 3, YesOrNo = 3, YESNO = 3, Information_YESNO = 3, BritezaOkNo = 3,
        OKCancel = 4,
        YesNoCancel = 5,
    }
}
