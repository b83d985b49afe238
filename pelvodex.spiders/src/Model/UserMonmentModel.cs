namespace pelvodex.spiders.Model
{
    /// <summary>
    /// One entry of a user's activity feed.
    /// </summary>
    public class UserMonmentModel
    {
        /// <summary>
        /// 原动态内容
        /// </summary>
        public int ContentId { get; set; }

        /// <summary>
        /// 动态最初的作者
        /// </summary>
        public string OriginAuthorUserId { get; set; }

        /// <summary>
        /// 发动态所在区块的作者
        /// </summary>
        public string CurrentUserDisplayName { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string CurrentUserAvatarUrl { get; set; }

        /// <summary>
        /// 发动态的时间
        /// </summary>
        public System.DateTime CreateDate { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Descript { get; set; }

        /// <summary>
        /// 动态地址
        /// 如果是 进入博客首页可以获取，因为可能有两个人以上的转发
        ///       作者进入动态地址也可以获取
        /// </summary>
        public string ContentUrl { get; set; }

        /// <summary>
        /// 链接描述文本
        /// 如果是 进入博客首页可以获取，因为可能有两个人以上的转发
        ///       作者进入动态地址也可以获取
        /// </summary>
        public string UrlText { get; set; }

        /// <summary>
        /// 用户动态类型
        /// </summary>
        public UserMonmentType MonmentType { get; set; }

    }

}
