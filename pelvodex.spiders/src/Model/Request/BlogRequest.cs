namespace pelvodex.spiders.Model.Request
{
    /// <summary>
    /// 博客点赞请求模型
    /// </summary>
    public class DiggBlogModel
    {
        /// <summary>
        /// Sets VoteType again, although the initializer already gives "Digg".
        /// </summary>
        public DiggBlogModel(int blogId)
        {
            PostId = blogId;
            VoteType = "Digg";
        }
        /// <summary>
        /// 投票类型
        /// </summary>
        public string VoteType { get; set; } = "Digg";
        /// <summary>
        /// 文章id
        /// </summary>
        public int PostId { get; set; }

        /// <summary>
        /// 是否放弃
        /// 
        /// false 即支持/投一票/点赞+ 1
        /// true 即改为不支持/投一票/点赞不算我
        /// 
        /// 该值不能省略，用于点赞或取消点赞
        /// </summary>
        public bool IsAbandoned { get; set; }
    }

    /// <summary>
    /// 博客新增评论请求模型
    /// </summary>
    public class AddCommentBlogModel
    {
        /// <summary>
        /// 博客Id,这个是必须的参数
        /// </summary>
        public int PostId { get; set; }

        /// <summary>
        /// 评论内容
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// 父评论id
        /// 默认为0
        /// 如果没有父评论，默认值为0
        /// </summary>
        public int ParentCommentId { get; set; } = 0;

        /// <summary>
        /// Pass 0 as parentCommentId when the comment has no parent.
        /// </summary>
        public AddCommentBlogModel(string body, int blogId, int parentCommentId)
        {
            this.Body = body;
            this.PostId = blogId;
            this.ParentCommentId = parentCommentId;
        }
    }

    /// <summary>
    /// 修改评论模型
    /// </summary>
    public class UpdateCommentBlogModel
    {
        /// <summary>
        /// 评论Id
        /// </summary>
        public int CommentId { get; set; } = 0;

        /// <summary>
        /// 评论内容
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// 博客修改评论模型
        /// </summary>
        /// <param name="body">修改评论具体内容</param>
        /// <param name="commentId">被修改的评论Id</param>
        public UpdateCommentBlogModel(string body, int commentId)
        {
            this.Body = body;
            this.CommentId = commentId;
        }
    }
    /// <summary>
    /// 删除评论模型
    /// </summary>
    public class DeleteCommentBlogModel
    {
        /// <summary>
        /// 评论Id
        /// </summary>
        public int CommentId { get; set; }

        /// <summary>
        /// 当前评论所在的页码
        /// </summary>
        public int PageIndex { get; set; }
        /// <summary>
        /// 父评论id
        /// </summary>
        public int ParentId { get; set; }

    }
}
