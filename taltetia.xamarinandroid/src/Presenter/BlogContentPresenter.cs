/*
 * Presenter for a single blog post: it loads the post, its counts and its digg and avatar data,
 * posts comments and diggs, and sends a url and title to CollectData. The callback-based methods
 * turn each data-layer result into exactly one success or fail call on the given callback.
 * GetBlogViewCountAsync, GetBlogCommentCountAsync and GetBlogDiggCountAndUserAvatarUrlAsync
 * involve no callback and return the result's Data directly. Blog calls go to BlogData from
 * pelvodex.spiders.Data, while comment posting uses the HttpData CommentData.
 */
using static taltetia.xamarinandroid.Contracts.AddCollectContract;
using static taltetia.xamarinandroid.Contracts.BlogContentContract;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    /// <summary>
    /// 博客内容业务层
    /// </summary>
    public class BlogContentPresenter : BasePresenter<IBlogContentView>, IBlogContentModel, IAddCollect
    {
        public BlogContentPresenter(IBlogContentView view) : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// Same body as NewsContentPresenter's AddCollectAsync: url and title are sent as given,
        /// and only the Success flag decides which callback runs.
        /// </summary>
        public async Task AddCollectAsync(string url, string title, IAddCollectCallBack callBack)
        {
            var collectResult = await pelvodex.spiders.Data.CollectData.AddCollectAsync(url, title);
            if (collectResult.Success)
            {
                callBack.AddCollectSuccess();
            }
            else
            {
                callBack.AddCollectFail(collectResult.Error);
            }
        }

        /// <summary>
        /// 提交评论
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <param name="antiforgeryToken">令牌</param>
        /// <param name="model"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task AddCommentBlog(string userId, string antiforgeryToken, AddCommentBlogModel model, IAddCommentBlogCallBack callBack)
        {
            // CommentData is qualified in full because this file imports pelvodex.spiders.Data,
            // not HttpData; the success callback receives the returned Data.
            var commentResult = await pelvodex.spiders.HttpData.CommentData.AddCommentBlogAsync(userId, antiforgeryToken, model);
            if (commentResult.Success)
            {
                callBack.AddCommentBlogSuccess(commentResult.Data);
            }
            else
            {
                callBack.AddCommentBlogFail(commentResult.Error);
            }
        }

        /// <summary>
        /// 提交Digg
        /// </summary>
        /// <param name="blogId"></param>
        /// <param name="userId"></param>
        /// <param name="antiforgeryToken"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task DiggBlog(int blogId, string userId, string antiforgeryToken, IDiggBlogCallBack callBack)
        {
            // BlogData.DiggBlogAsync takes userId before blogId, the reverse of this method's own
            // parameter order, so keep the argument order when editing.
            var diggResult = await BlogData.DiggBlogAsync(userId, blogId, antiforgeryToken);
            if (diggResult.Success)
            {
                callBack.DiggBlogSuccess();
            }
            else
            {
                callBack.DiggBlogFail(diggResult.Error);
            }
        }
        /// <summary>
        /// 异步获取博客内容
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <param name="blogId">博客Id</param>
        /// <returns></returns>
        public async Task GetBlogContentDataAsync(string userId, int blogId, IBlogContentCallBack callBack)
        {
            var modelResult = await BlogData.GetBlogContentAsync(userId, blogId);
            if (modelResult.Success)
            {
                callBack.GetBlogContentSuccess(modelResult.Data);
            }
            else
            {
                callBack.GetBlogContentFail(modelResult.Error);
            }
        }

        /// <summary>
        /// 获取浏览数
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="blogId"></param>
        /// <returns></returns>
        public async Task<int> GetBlogViewCountAsync(string userId, int blogId)
        {
            // The count is taken from the result's Data; there is no callback, so the caller sees
            // only this int.
            var countResult = await BlogData.GetBlogViewCountAsync(userId, blogId);
            return countResult.Data;
        }

        /// <summary>
        /// 获取评论数
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="blogId"></param>
        /// <returns></returns>
        public async Task<int> GetBlogCommentCountAsync(string userId, int blogId)
        {
            // Same shape as the view count: the result's Data is returned as the comment count.
            var countResult = await BlogData.GetBlogCommentCountAsync(userId, blogId);
            return countResult.Data;
        }

        /// <summary>
        /// 获取Digg和用户头像（获取Digg包含了获取用户头像）
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="userIdInt"></param>
        /// <param name="blogId"></param>
        /// <param name="userGuid"></param>
        /// <returns></returns>
        public async Task<BlogModel> GetBlogDiggCountAndUserAvatarUrlAsync(string userId, int userIdInt, int blogId, string userGuid)
        {
            // A single data-layer call takes both id forms and the user guid. The caller reads the
            // digg count and avatar url from the BlogModel in the result's Data.
            var modelResult = await BlogData.GetBlogDiggCountAndUserAvatarUrlAsync(userId, userIdInt, blogId, userGuid);
            return modelResult.Data;
        }
    }
}
