/*
 * Rejects a blank address with a warning-level exception, then passes it to FileHelper.ShellOpen.
 */
using Briteza.Base.Global;

namespace Briteza.Base.DataHandler
{
    /// <summary>
    /// 用系统默认浏览器打开网址。
    /// </summary>
    public static class BrowserHelper
    {
        public static void OpenBrowserUrl(string _strUrl)
        {
            // An address made only of whitespace also counts as empty.
            if (string.IsNullOrWhiteSpace(_strUrl))
            {
                throw new ITMException(emErrorCodeLevel.Warning, "网址为空");
            }
            FileHelper.ShellOpen(_strUrl);
        }
    }
}
