namespace taltetia.xamarinandroid.Widgets
{
    /// <summary>
    /// 滚动方向
    /// </summary>
    public enum ScrollDirection
    {
        /// <summary>
        /// 向下
        /// </summary>
        Down,
        /// <summary>
        /// 向上
        /// </summary>
        Up,
        /// <summary>
        /// 静止
        /// </summary>
        None,
    }
}
