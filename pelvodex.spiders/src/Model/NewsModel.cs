/*
 * One news list item: id, texts, topic icon URL, agree, comment and view counters, and the time it
 * was added. It carries no behavior.
 */
using System;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 新闻列表项
    /// </summary>
    public class NewsModel
    {
        public int NewsId { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        public string TopicIconUrl { get; set; }
        public int AgreeCount { get; set; }
        public int CommentCount { get; set; }
        public int ViewCount { get; set; }
        public DateTime DateAdded { get; set; }
    }
}
