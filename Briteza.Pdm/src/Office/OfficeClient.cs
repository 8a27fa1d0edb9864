namespace Briteza.Pdm.Integration.Office.Client
{
    /// <summary>
    /// Briteza.Pdm.Assistant 的 PdmReflectHelper、ScreenShotHelper 引用了这个命名空间，但没有用到其中的类型；
    /// 命名空间只有在程序集中有类型时才存在，这里只放这个说明用的类型。
    /// </summary>
    internal static class OfficeClientNamespace
    {
    }
}
