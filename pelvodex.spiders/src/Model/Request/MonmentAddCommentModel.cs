namespace pelvodex.spiders.Model.Request
{
    /// <summary>
    /// Request body for commenting on a status update; property names are the posted field names.
    /// </summary>
    public class MonmentAddCommentModel
    {
        /// <summary>
        /// 闪存Id
        /// </summary>
        public int IngId { get; set; }
        /// <summary>
        /// 回复人的id（不是回复评论则传0）
        /// </summary>
        public int ReplyToUserId { get; set; }
        /// <summary>
        /// 退而求其次的评论要传父Id
        /// </summary>
        public int ParentCommentId { get; set; }

        /// <summary>
        /// Comment text exactly as it will be posted.
        /// </summary>
        public string Content { get; set; }
    }
}
