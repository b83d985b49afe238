/*
 * Holds the commentId of a short-post comment to delete. The constructor sets it, and it remains
 * writable afterwards.
 */
namespace pelvodex.spiders.Model.Request
{
    public class MonmentDeleteCommentModel
    {
        public int commentId { get; set; }
        public MonmentDeleteCommentModel(int commentId)
        {
            this.commentId = commentId;
        }
    }
}
