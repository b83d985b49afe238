using System;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// Reply addressed to the current user, stored with a local auto-increment key.
    /// </summary>
    public class MonmentReplyMeModel
    {
        [SQLite.PrimaryKey, SQLite.Indexed, SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// 被回复的评论内容,如果是回复动态ID,该值为空
        /// </summary>
        public string ReferenceContent { get; set; }
        /// <summary>
        /// 是否是回复评论
        /// </summary>
        public bool IsReplyComment { get; set; }
        /// <summary>
        /// 是否回复动态
        /// </summary>
        public bool IsReplyMonment { get; set; }
        /// <summary>
        /// 回复的内容
        /// </summary>
        public string ReplyContent { get; set; }
        /// <summary>
        /// 动态Id
        /// </summary>
        public int MonmentId { get; set; }
        /// <summary>
        /// 动态发布人
        /// </summary>
        public string MonmentUserId { get; set; }
        /// <summary>
        /// 评论Id
        /// </summary>
        public int CommentId { get; set; }
        /// <summary>
        /// 评论人Id
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// 评论人的个性名称
        /// </summary>
        public string UserDisplayName { get; set; }
        /// <summary>
        /// 评论时间
        /// </summary>
        public DateTime DateAdded { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string UserAvatarUrl { get; set; }

        /// <summary>
        /// 评论人GuId
        /// </summary>
        public Guid UserGuid { get; set; }
    }
}
