/*
 * Result of a vote or comment call: a success flag and a message text.
 */
namespace pelvodex.spiders.Model.Response
{
    /// <summary>
    /// 投票/评论接口返回的JSON
    /// </summary>
    public class ResponseJsonModel
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }
}
