namespace Briteza.Pdm.Global
{
    /// <summary>导入校验规则的类型（ImportValidate.xml 中 validateType 的值）；名称用作未配置 errMessage 时的提示</summary>
    public enum emImportValidateType
    {
        不能为空 = 0,
        必须为空 = 1,
        不能含数字 = 2,
        必须为数字 = 3,
        必须为日期 = 4,
        自定义规则 = 5,
        自定义版本号 = 6,
    }
}
