namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 闪存类型（也是闪存缓存的分区键）；与app的ViewModels.TalkType同值，另加UserMonment
    /// </summary>
    public enum MonmentType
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
        Me = 3,
        /// <summary>
        /// 某个用户的闪存
        /// </summary>
        UserMonment = 4
    }
}
