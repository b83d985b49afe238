using System.Collections.Generic;


namespace pelvodex.spiders.Model
{
    /// <summary>
    /// Status or comment row stored in SQLite; user fields come from the base class.
    /// </summary>
    public class MonmentModel : BaseUserInfoModel
    {
        /// <summary>
        /// Local auto-increment row key; MonmentId holds the site's status id.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.Indexed, SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// 动态内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 是否是私有的
        /// </summary>
        public bool IsPrivate { get; set; }

        /// <summary>
        /// 是否是锦鲤
        /// </summary>
        public bool IsLucky { get; set; }

        /// <summary>
        /// 评论数
        /// </summary>
        public int CommentCount { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        public System.DateTime DateAdded { get; set; }

        /// <summary>
        /// 父评论id
        /// </summary>
        public int ParentCommentId { get; set; }
        /// <summary>
        /// 父评论 内容
        /// </summary>
        public string ParentCommentContent { get; set; }

        public int UserIdInt { get; set; }
        /// <summary>
        /// 动态id,如果是0,没有动态ID
        /// </summary>
        public int MonmentId { get; set; } = 0;

        /// <summary>
        /// 用户动态类型
        /// </summary>
        public MonmentType MonmentType { get; set; }


        /// <summary>
        /// 频道下最新评论
        /// </summary>
        [SQLite.Ignore]
        public List<MonmentCommentModel> Comments { get; set; }
    }
}
