namespace pelvodex.spiders.Model
{
    /// <summary>
    /// Shared user fields inherited by several models.
    /// </summary>
    public class BaseUserInfoModel
    {
        /// <summary>
        /// 用户id
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// 用户名,如果是用户名为空,用户动态名称
        /// </summary>
        public string UserDisplayName { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        public string UserAvatarUrl { get; set; }
    }
}
