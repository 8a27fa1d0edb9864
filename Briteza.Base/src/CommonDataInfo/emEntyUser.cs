namespace Briteza.Base.CommonDataInfo
{
    /// <summary>
    /// 登录人员（SysPerson）对象的属性名，用于 BritezaObject.GetPropVal(Enum)。
    /// </summary>
    public enum emEntyUser
    {
        name,
    }
}
