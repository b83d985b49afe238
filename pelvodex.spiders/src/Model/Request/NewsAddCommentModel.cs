namespace pelvodex.spiders.Model.Request
{
    /// <summary>
    /// Request body for adding a news comment; property names are the posted field names.
    /// </summary>
    public class NewsAddCommentModel
    {
        /// <summary>
        /// 新闻的Id
        /// </summary>
        public int ContentID { get; set; }

        /// <summary>
        /// 评论的内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 被评论的内容
        /// </summary>
        public string StrComment { get; set; }

        /// <summary>
        /// 父级评论的Id
        /// </summary>
        public string ParentCommentId { get; set; }

        /// <summary>
        /// 新闻的标题
        /// </summary>
        public string Title { get; set; }
    }
}
