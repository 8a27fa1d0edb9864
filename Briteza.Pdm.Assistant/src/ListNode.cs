/*
 * Holds one UI position. Key is compared with config rows' InnerName, Label is the shown text
 * (also returned by ToString), and ClassName is only displayed in the page title.
 */
namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 对象树界面配置中区域里的一项：界面位置(SysObjectUICfg.InnerName)、显示名、对应的对象类。
    /// </summary>
    public class ListNode
    {
        /// <summary>界面位置，如 PDM_PrdTree_Area_Folder</summary>
        public string Key;
        /// <summary>显示名，如 文件夹</summary>
        public string Label;
        /// <summary>该位置对应的对象类，如 PdmFolder；"*通用" 表示不限类</summary>
        public string ClassName;

        public ListNode(string _strKey, string _strLabel, string _strClassName)
        {
            Key = _strKey;
            Label = _strLabel;
            ClassName = _strClassName;
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
