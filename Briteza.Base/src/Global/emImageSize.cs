namespace Briteza.Base.Global
{
    /// <summary>
    /// 图标大小，值即边长（像素）。The parts spell the same sizes in several ways; every spelling they use is here.
    /// </summary>
    public enum emImageSize
    {
        S12 = 12,
        _14 = 14,
        Small = 16, small = 16, emSmall = 16, size16 = 16, mis16 = 16, mis16x16 = 16, m_16 = 16, Image16 = 16, icon16 = 16, Icon16x16 = 16,
        ImageSize16x16 = 16, IamgeSmallSize = 16, ObjectRef16 = 16, EM_IMAGESIZE_16 = 16, Normal16 = 16, Normal = 16, defaultsize = 16,
        Middle = 24, emImageMid = 24, Image24_24 = 24,
        LargeIcon = 32,
    }
}
