/*
 * Vote request for a news comment, holding the content id, comment id and action.
 */
namespace pelvodex.spiders.Model.Request
{
    public class DiggOrBuryNewsCommentModel
    {

        public int contentId { get; set; }
        public int commentId { get; set; }
        public string action { get; set; }

    }
}
