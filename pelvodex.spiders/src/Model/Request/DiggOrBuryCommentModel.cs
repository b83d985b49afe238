/*
 * Vote request for a blog comment. The constructor fills CommentId, PostId and VoteType, while
 * IsAbandoned stays false unless set later.
 */
namespace pelvodex.spiders.Model.Request
{
    public class DiggOrBuryCommentModel
    {
        public int CommentId { get; set; }

        public string VoteType { get; set; }

        public bool IsAbandoned { get; set; }

        public int PostId { get; set; }

        public DiggOrBuryCommentModel(int commentId, int postId, string voteType)
        {
            this.CommentId = commentId;
            this.PostId = postId;
            this.VoteType = voteType;
        }
    }
}
