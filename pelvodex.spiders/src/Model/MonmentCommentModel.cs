using System;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// Comment on a status, with the commenter and any @-mentioned user.
    /// </summary>
    public class MonmentCommentModel
    {
        public int Id { get; set; }
        /// <summary>
        /// 动态内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 动态Id
        /// </summary>
        public int MonmentId { get; set; }
        /// <summary>
        /// 动态评论Id
        /// </summary>
        public int CommentId { get; set; }
        /// <summary>
        /// 发表动态评论对象
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// User id of the author of the status being commented on.
        /// </summary>
        public string MonmentAuthorUserId { get; set; }

        /// <summary>
        /// 发表评论人的个性 昵称
        /// </summary>
        public string UserDisplayName { get; set; }


        /// <summary>
        /// 时间
        /// </summary>
        public DateTime DateAdded { get; set; }


        /// <summary>
        /// 头像
        /// </summary>
        public string UserAvatarUrl { get; set; }

        /// <summary>
        /// 用户全局唯一标识
        /// </summary>
        public Guid UserGuid { get; set; }

        /// <summary>
        /// @某个人id
        /// </summary>
        public string AtUserId { get; set; }
        /// <summary>
        /// Numeric form of AtUserId.
        /// </summary>
        public int AtUserIdInt { get; set; }

        /// <summary>
        /// @某个人昵称
        /// </summary>
        public string AtUserDisplayName { get; set; }
    }
}
