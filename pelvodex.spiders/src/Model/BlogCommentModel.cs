/*
 * Describes one comment as a SQLite row. Id is a local auto-incremented key kept apart from
 * CommentId, and IsHasQuote is computed from QuoteText instead of being set.
 */
using System;

namespace pelvodex.spiders.Model
{
    public class BlogCommentModel
    {
        /// <summary>
        /// 自增列
        /// </summary>
        [SQLite.PrimaryKey, SQLite.Indexed, SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// 评论id
        /// </summary>
        public int CommentId { get; set; }
        /// <summary>
        /// 父评论id
        /// </summary>
        public int ParentCommentId { get; set; }

        /// <summary>
        /// The user is held both as a string UserId and as an int UserIdInt; nothing in this class
        /// keeps the two in step.
        /// </summary>
        public string UserId { get; set; }
        public int UserIdInt { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        public string UserAvatarUrl { get; set; }
        public DateTime CommentDateTime { get; set; }
        public string CommentText { get; set; }

        /// <summary>
        /// 是否有引用内容
        /// </summary>
        public bool IsHasQuote => !string.IsNullOrEmpty(QuoteText);
        /// <summary>
        /// 引用内容
        /// </summary>
        public string QuoteText { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserDisplayName { get; set; }
        /// <summary>
        /// Name of the user this comment replies to, next to UserDisplayName of its writer.
        /// </summary>
        public string ReplyUserDisplayName { get; set; }
        /// <summary>
        /// Up and down vote counts, stored as plain ints with no derived total.
        /// </summary>
        public int DiggCount { get; set; }
        public int BuryCount { get; set; }

    }
}
