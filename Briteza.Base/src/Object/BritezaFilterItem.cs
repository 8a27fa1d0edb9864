namespace Briteza.Base.Object
{
    /// <summary>查询条件的比较方式（英文与中文写法同值；配置文件里的 op 即这些数值）</summary>
    public enum emCONDITIONOP
    {
        /// <summary>等于</summary>
        EQUAL = 0, EQ = 0, Equal = 0, 等于 = 0,
        /// <summary>不等于</summary>
        NOTEQUTO = 1, 不等于 = 1,
        /// <summary>大于</summary>
        MORETHAN = 2, 大于 = 2,
        /// <summary>小于</summary>
        LESSTHAN = 3, 小于 = 3,
        /// <summary>大于等于</summary>
        EQUORMORETHAN = 4, 大于等于 = 4,
        /// <summary>小于等于</summary>
        EQUORLESSTHAN = 5, 小于等于 = 5,
        /// <summary>介于 propValue 与 propValue2 之间（含两端）</summary>
        BETWEEN = 6, 区间 = 6,
        /// <summary>包含</summary>
        CONTAINS = 7, 包含 = 7,
        /// <summary>不包含</summary>
        NOTCONTAINS = 8, 不包含 = 8,
        /// <summary>以……开头</summary>
        STARTWITH = 9, 开头包含 = 9,
        /// <summary>以……结尾</summary>
        ENDWITH = 10, 结尾包含 = 10,
        /// <summary>属于 propValue 中逗号分隔的取值之一</summary>
        In = 11,
    }

    /// <summary>条件与前一条件的组合方式</summary>
    public enum emCONDITIONLOGIC
    {
        /// <summary>并且</summary>
        AND = 0, 与 = 0,
        /// <summary>或者</summary>
        或 = 1,
    }

    /// <summary>
    /// 查询条件：classFlag 为 1 表示条件作用于所查的类（className 可省略）。
    /// JSON: {"classFlag": int, "className": "类", "propName": "属性", "op": int, "propValue": "值", "propValue2": "值2", "logic": int}
    /// </summary>
    public class BritezaFilterItem
    {
        public int classFlag;
        public string className;
        public string propName;
        public emCONDITIONOP op;
        public string propValue;
        public string propValue2;
        public emCONDITIONLOGIC logic;

        public static BritezaFilterItem CreateFilterItem(int _classFlag, string _className, string _propName, emCONDITIONOP _op, string _propValue)
        {
            return new BritezaFilterItem { classFlag = _classFlag, className = _className, propName = _propName, op = _op, propValue = _propValue };
        }

        /// <summary>
        /// 带第二个值与组合方式的写法。唯一的调用（FormPrintLogManage）后三个参数传 0、0、false，
        /// 文件里看不出它们的用途，所以不保存。
        /// </summary>
        public static BritezaFilterItem CreateFilterItem(int _classFlag, string _className, string _propName, emCONDITIONOP _op, string _propValue, string _propValue2,
            emCONDITIONLOGIC _logic, int _nArg8, int _nArg9, bool _bArg10)
        {
            BritezaFilterItem item = CreateFilterItem(_classFlag, _className, _propName, _op, _propValue);
            item.propValue2 = _propValue2;
            item.logic = _logic;
            return item;
        }
    }

    /// <summary>排序项：ascend 为 1 升序，否则降序。JSON: {"className": "类", "propName": "属性", "ascend": int}</summary>
    public class BritezaOrderItem
    {
        public string className;
        public string propName;
        public int ascend;
    }

    /// <summary>查询时要取的字段（文件里只以 null 列表出现）</summary>
    public class BritezaFieldItem
    {
    }
}
