namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 消息类型；解析器只标出Cnblog/System，其余保持默认值PrivateMessage
    /// </summary>
    public enum MsgType
    {
        /// <summary>
        /// 私信
        /// </summary>
        PrivateMessage = 0,
        /// <summary>
        /// 站点团队
        /// </summary>
        Cnblog = 1,
        /// <summary>
        /// 系统通知
        /// </summary>
        System = 2,
        /// <summary>
        /// 其他用户（不能回复）
        /// </summary>
        OtherUser = 3
    }
}
