/*
 * Plain holders for operation results. Each pairs a success flag with a message, and the vote
 * models add counts. Because the flag is named Success, IsSuccess or IsSucceed depending on the
 * class, a caller must read the matching property.
 */
namespace pelvodex.spiders.Model.Response
{
    public class ResponseSuccessMessageModel
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    public class ResponseIsSuccessMessageModel
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Vote result for news, with the counts named BuryCount and DiggCount.
    /// </summary>
    public class ResponseAgreeNewsModel
    {
        public int BuryCount { get; set; }

        public int DiggCount { get; set; }

        public bool IsSucceed { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// 新增博客评论返回模型
    /// </summary>
    public class ResponseAddCommentBlogModel
    {
        /// <summary>
        /// 操作是否成功
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 返回消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 持续时间
        /// </summary>
        public string Duration { get; set; }

        /// <summary>
        /// 秒
        /// </summary>
        public int Seconds => int.Parse(Duration);
    }


    /// <summary>
    /// Same shape as ResponseAgreeNewsModel, but the counts are named AntiCount and AgreeCount.
    /// </summary>
    public class ResponseDiggOrBuryNewsCommentModel
    {
        public bool IsSucceed { get; set; }
        public string Message { get; set; }
        public int AntiCount { get; set; }
        public int AgreeCount { get; set; }
    }
}
