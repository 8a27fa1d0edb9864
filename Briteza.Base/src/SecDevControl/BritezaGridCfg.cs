using System.Collections.Generic;
using System.Drawing;
using Briteza.Base.Object;
using Newtonsoft.Json;

namespace Briteza.Base.SecDevControl
{
    /// <summary>BritezaGrid 列的数据类型</summary>
    public enum EnumDataType
    {
        文本 = 0,
        /// <summary>按钮列：点击时运行 AssemblyName/AssemblyClass 指定的脚本类</summary>
        按钮 = 1,
    }

    /// <summary>
    /// BritezaGrid 的列配置（JSON 文件 {"ColCfgs":[{"InnerName":..,"DisplayName":..,...}]} 的一项）。
    /// InnerName 为对象属性名；"objid" 为对象 id；"Link__" 前缀的为关系属性
    /// </summary>
    public class BritezaGridColumnCfg
    {
        public string InnerName { get; set; } = "";
        public string DisplayName { get; set; } = "";
        public bool Readonly { get; set; }
        public int Width { get; set; }
        /// <summary>EnumDataType 的值</summary>
        public int DataType { get; set; }
        /// <summary>按钮脚本所在程序集（文件名或完整路径）</summary>
        public string AssemblyName { get; set; } = "";
        /// <summary>按钮脚本类的完整类名</summary>
        public string AssemblyClass { get; set; } = "";
    }

    /// <summary>BritezaGrid 的表格配置</summary>
    public class BritezaGridCfg
    {
        public List<BritezaGridColumnCfg> ColCfgs { get; set; } = new List<BritezaGridColumnCfg>();

        /// <summary>配置所在文件（从文件初始化时）；不写入 JSON</summary>
        [JsonIgnore]
        public string FileFullName { get; set; } = "";
    }

    /// <summary>
    /// BritezaGrid 按钮列的脚本：点击按钮时表格设置这些属性，然后取 ReturnVal 作为单元格的新值
    /// </summary>
    public interface IBritezaGridBaseScript
    {
        /// <summary>当前行数据</summary>
        BritezaGraphNode CurRowData { get; set; }
        /// <summary>当前表格</summary>
        BritezaGrid JGrid { get; set; }
        /// <summary>当前列配置</summary>
        BritezaGridColumnCfg JGridCurColCfg { get; set; }
        /// <summary>单元格当前值</summary>
        object CurVal { get; set; }
        int CurCellRowIndex { get; set; }
        int CurCellColumnIndex { get; set; }
        /// <summary>单元格的新值</summary>
        object ReturnVal { get; }
        /// <summary>按钮上显示的图标（可为 null）</summary>
        Image BtnImage { get; set; }
    }

    /// <summary>
    /// 按钮动作脚本：点击按钮时表格设置属性后调用 DoAction（不取 ReturnVal）
    /// </summary>
    public interface IBritezaGridScript_Button : IBritezaGridBaseScript
    {
        void DoAction();
    }
}
