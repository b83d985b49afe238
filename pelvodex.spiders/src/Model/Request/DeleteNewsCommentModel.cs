/*
 * Carries the commentId that DeleteNewsCommentAsync sends and then looks for in the reply.
 */
namespace pelvodex.spiders.Model.Request
{
    public class DeleteNewsCommentModel
    {
        public DeleteNewsCommentModel(int commentId)
        {
            this.commentId = commentId;
        }
        public int commentId { get; set; }

    }
}
