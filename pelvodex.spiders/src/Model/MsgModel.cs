using System;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// Summary of one private-message thread.
    /// </summary>
    public class MsgModel
    {
        /// <summary>
        /// 私信id
        /// </summary>
        public int MsgId { get; set; }
        /// <summary>
        /// 私信标题，不收集
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 收到消息的人的id
        /// </summary>
        public int ReceiveUserId { get; set; }
        /// <summary>
        /// 收消息的人的昵称
        /// </summary>
        public string ReceiveUserName { get; set; }
        /// <summary>
        /// 是否已读
        /// </summary>
        public bool IsRead { get; set; }
        /// <summary>
        /// 最后消息发送时间
        /// </summary>
        public DateTime PostDate { get; set; }
        /// <summary>
        /// 消息类型 未读消息/系统消息/
        /// </summary>
        public MsgType MsgType { get; set; }
    }
}
