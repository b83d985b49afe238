/*
 * Reply message carrying an integer Id and its text Content.
 */
namespace pelvodex.spiders.Model.Request
{
    public class ReplyMsgDto
    {
        public int Id { get; set; }

        public string Content { get; set; }
    }
}
