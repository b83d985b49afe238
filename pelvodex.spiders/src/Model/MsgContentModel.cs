using System;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// One message in a thread; the sender's user fields come from the base class.
    /// </summary>
    public class MsgContentModel:BaseUserInfoModel
    {
        public int Id { get; set; }
        /// <summary>
        /// 私信回复id
        /// </summary>
        public int ReplyMsgId { get; set; }
        /// <summary>
        /// 私信id
        /// </summary>
        public int MsgId { get; set; }
        /// <summary>
        /// 发私信人的id
        /// </summary>
        public int UserIdInt { get; set; }
        /// <summary>
        /// 私信内容
        /// </summary>
        public string MsgBody { get; set; }
        /// <summary>
        /// 发私信时间
        /// </summary>
        public DateTime PostDate { get; set; }
        /// <summary>
        /// 私信是否是自己发送的
        /// </summary>
        public bool IsMine { get; set; }
    }
}
