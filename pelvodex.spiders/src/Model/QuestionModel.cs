/*
 * Question data cached as a SQLite row keyed by QuestionId, on top of the BaseUserInfoModel
 * fields. The date is kept both as the site's text in DateAddedStr and as a DateTime. QuestionTags
 * and AnswerList carry SQLite.Ignore, so they are not stored, and an object read back from the
 * cache has them null until they are set again.
 */
using System;
using System.Collections.Generic;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 博问；列表缓存在SQLite
    /// </summary>
    public class QuestionModel : BaseUserInfoModel
    {
        [SQLite.PrimaryKey]
        public int QuestionId { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// 悬赏园豆
        /// </summary>
        public int RewardScore { get; set; }
        public string DateAddedStr { get; set; }
        public DateTime DateAdded { get; set; }
        public int ViewCount { get; set; }
        public int AnswerCount { get; set; }
        public int DiggCount { get; set; }
        /// <summary>
        /// 提问者的园豆
        /// </summary>
        public int AuthorYuanDouCount { get; set; }
        [SQLite.Ignore]
        public List<string> QuestionTags { get; set; }
        [SQLite.Ignore]
        public List<AnswerModel> AnswerList { get; set; }
    }
}
