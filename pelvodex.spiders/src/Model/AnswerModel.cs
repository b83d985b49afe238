using System;
using System.Collections.Generic;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// Answer to a question, with its comments.
    /// </summary>
    public class AnswerModel
    {
        /// <summary>
        /// 问题id
        /// </summary>
        public int QuestionId { get; set; }

        /// <summary>
        /// 回答内容html
        /// </summary>
        public string ContentHtml { get; set; }
        /// <summary>
        /// 回答内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 回答id
        /// </summary>
        public int AnswerId { get; set; }

        /// <summary>
        /// 回答人id
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// 回答人昵称
        /// </summary>
        public string UserDisplayName { get; set; }
        /// <summary>
        /// 回答人头像
        /// </summary>
        public string UserAvatarUrl { get; set; }

        /// <summary>
        /// 支持数（元豆数）
        /// </summary>
        public int YuanDouCount { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime PostDate { get; set; }

        /// <summary>
        /// 是否最佳答案
        /// </summary>
        public bool IsBest { get; set; }

        /// <summary>
        /// 点赞数
        /// </summary>
        public int DiggCount { get; set; }

        /// <summary>
        /// 最佳答案获得元豆数
        /// </summary>
        public int BestAnswerYuanDouCount { get; set; }

        /// <summary>
        /// 回答中的评论
        /// </summary>
        [SQLite.Ignore]
        public List<BlogCommentModel> CommentList { get; set; }
    }
}
