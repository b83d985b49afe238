namespace pelvodex.spiders.Model.Request
{
    /// <summary>
    /// Request body for editing a news comment; property names are the posted field names.
    /// </summary>
    public class UpdateNewsCommentModel
    {

        /// <summary>
        /// 新闻Id
        /// </summary>
        public int ContentID { get; set; }

        /// <summary>
        /// 评论的Id
        /// </summary>
        public string CommentID { get; set; }

        /// <summary>
        /// 评论的内容
        /// </summary>
        public string CommentContent { get; set; }
    }
}
