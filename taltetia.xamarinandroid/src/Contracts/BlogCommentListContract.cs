/*
 * Declares the blog comment flow: paged listing of a post's comments, voting, adding, updating and
 * deleting. Every model method takes the user id and a callback. Voting, adding and deleting also
 * need an antiforgery token, while updating does not. Results come back only through callbacks:
 * listing yields BlogCommentModel entries, voting and updating yield a ResponseJsonModel, adding
 * yields a ResponseAddCommentBlogModel and deleting yields nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 文章评论列表的信息
    /// </summary>
    public class BlogCommentListContract
    {
        public interface IBlogCommentListView : IBaseView
        {
        }

        /// <summary>
        /// The antiforgery token is an input, so a caller must already hold one before voting,
        /// adding or deleting; nothing in this interface obtains it.
        /// </summary>
        public interface IBlogCommentListModel
        {
            /// <summary>
            /// 获取文章评论展示数据
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="blogId"></param>
            /// <param name="pageIndex"></param>
            /// <param name="callBack"></param>
            Task GetBlogCommentListAsync(string userId, int blogId,int pageIndex, IBlogCommentListCallBack callBack);

            /// <summary>
            /// 评论点赞或是点反对
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="antiforgeryToken"></param>
            /// <param name="commentId"></param>
            /// <param name="blogId"></param>
            /// <param name="voteType"></param>
            /// <param name="callBack"></param>
            Task DiggOrBuryBlogCommentAsync(string userId, string antiforgeryToken, int commentId, int blogId, string voteType,IDiggOrBuryCommentCallBack callBack);

            /// <summary>
            /// 新增评论文章
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="antiforgeryToken"></param>
            /// <param name="model"></param>
            /// <param name="callBack"></param>
            Task AddCommentBlog(string userId, string antiforgeryToken, AddCommentBlogModel model, IAddCommentBlogCallBack callBack);

            /// <summary>
            /// 更新文章评论
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="model"></param>
            /// <param name="callBack"></param>
            Task UpdateCommentBlog(string userId, UpdateCommentBlogModel model, IUpdateCommentBlogCallBack callBack);

            /// <summary>
            /// 删除博客文章评论
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="antiforgeryToken"></param>
            /// <param name="model"></param>
            /// <param name="callBack"></param>
            Task DeleteCommentBlog(string userId,string antiforgeryToken, DeleteCommentBlogModel model, IDeleteCommentBlogCallBack callBack);

        }

        #region CallBack

        /// <summary>
        /// Success carries no data about the removed comment.
        /// </summary>
        public interface IDeleteCommentBlogCallBack
        {
            void DeleteCommentBlogSuccess();
            void DeleteCommentBlogFail(string error);
        }

        public interface IUpdateCommentBlogCallBack
        {
            void UpdateCommentBlogSuccess(ResponseJsonModel model);
            void UpdateCommentBlogFail(string error);
        }

        /// <summary>
        /// Because it is nested here, this is a distinct type from the same-named callback in
        /// NewsCommentListContract, whose success passes a different reply model.
        /// </summary>
        public interface IDiggOrBuryCommentCallBack
        {
            void DiggOrBuryCommentSuccess(ResponseJsonModel model);
            void DiggOrBuryCommentFail(string error);
        }

        public interface IBlogCommentListCallBack
        {
            void GetBlogCommentListSuccess(List<BlogCommentModel> model);
            void GetBlogCommentListFail(string error);
        }

        /// <summary>
        /// This is a distinct type from BlogContentContract's IAddCommentBlogCallBack despite the
        /// same name and members, so a class must implement each one it is passed to.
        /// </summary>
        public interface IAddCommentBlogCallBack
        {
            void AddCommentBlogSuccess(ResponseAddCommentBlogModel model);
            void AddCommentBlogFail(string error);
        }

       
        #endregion
    }
}
