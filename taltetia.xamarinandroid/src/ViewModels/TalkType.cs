namespace taltetia.xamarinandroid.ViewModels
{
    /// <summary>
    /// 闪存类型
    /// </summary>
    public enum TalkType
    {
        /// <summary>
        /// 全部
        /// </summary>
        All = 0,
        /// <summary>
        /// 我评论过的闪存
        /// </summary>
        RecentComment = 1,
        /// <summary>
        /// 我关注人的闪存
        /// </summary>
        Following = 2,
        /// <summary>
        /// 我的闪存
        /// </summary>
        Me = 3
    }
}
