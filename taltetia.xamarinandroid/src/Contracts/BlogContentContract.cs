using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 文章内容展示的接口部分
    /// </summary>
    public class BlogContentContract
    {
        public interface IBlogContentView : IBaseView
        {
        }

        /// <summary>
        /// Blog detail: the content and its counters come from separate calls, so they can be
        /// loaded one at a time.
        /// </summary>
        public interface IBlogContentModel
        {
            /// <summary>
            /// 获取博客内容数据
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="blogId"></param>
            /// <param name="callBack"></param>
            Task GetBlogContentDataAsync(string userId, int blogId, IBlogContentCallBack callBack);

            /// <summary>
            /// 获取博客访问量
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="blogId"></param>
            /// <returns></returns>
            Task<int> GetBlogViewCountAsync(string userId, int blogId);

          

            /// <summary>
            /// 获取博客支持人数和用户头像
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="userIdInt"></param>
            /// <param name="blogId"></param>
            /// <param name="userGuid"></param>
            /// <returns></returns>
            Task<BlogModel> GetBlogDiggCountAndUserAvatarUrlAsync(string userId, int userIdInt, int blogId, string userGuid);

            /// <summary>
            /// 获取博客文章评论数量
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="blogId"></param>
            /// <returns></returns>
            Task<int> GetBlogCommentCountAsync(string userId, int blogId);

            /// <summary>
            /// 添加文章点赞
            /// </summary>
            Task DiggBlog(int blogId, string userId, 
                string antiforgeryToken, IDiggBlogCallBack callBack);

           
            /// <summary>
            /// 帖子评论--新增
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="antiforgeryToken"></param>
            /// <param name="model"></param>
            /// <param name="callBack"></param>
            Task AddCommentBlog(string userId, string antiforgeryToken, AddCommentBlogModel model, IAddCommentBlogCallBack callBack);

        }

        #region CallBack

        public interface IBlogContentCallBack
        {
            void GetBlogContentSuccess(BlogModel model);
            void GetBlogContentFail(string error);
        }

        public interface IDiggBlogCallBack
        {
            void DiggBlogSuccess();
            void DiggBlogFail(string error);
        }


        /// <summary>
        /// The success model is ResponseAddCommentBlogModel, the same type as in
        /// BlogCommentListContract.
        /// </summary>
        public interface IAddCommentBlogCallBack
        {
            void AddCommentBlogSuccess(ResponseAddCommentBlogModel model);
            void AddCommentBlogFail(string error);
        }


        #endregion

    }
}
