/*
 * Connects the blog comment screen to CommentData. Each method awaits one request, then calls
 * exactly one callback method: the success one with result.Data or the fail one with result.Error.
 * The callback, not the returned Task, carries the outcome. If the data call throws, the exception
 * surfaces through the Task and no callback runs. Only the list load does extra work: it turns the
 * fetched text into comment models through HtmlParseUtil.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;
using pelvodex.spiders.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using static taltetia.xamarinandroid.Contracts.BlogCommentListContract;

namespace taltetia.xamarinandroid.Presenter {
    public class BlogCommentListPresenter : BasePresenter<IBlogCommentListView>, IBlogCommentListModel {
        public BlogCommentListPresenter(IBlogCommentListView view) : base(view) {
            this.view = view;
        }

        /// <summary>
        /// userId and the antiforgery token go to CommentData unchanged along with the model, and
        /// the response model for the new comment goes to the callback.
        /// </summary>
        public async Task AddCommentBlog(string userId, string antiforgeryToken, AddCommentBlogModel model, IAddCommentBlogCallBack callBack) {
            ApiResult<ResponseAddCommentBlogModel> result = await CommentData.AddCommentBlogAsync(userId, antiforgeryToken, model);
            if (result.Success) {
                callBack.AddCommentBlogSuccess(result.Data);
            }
            else {
                callBack.AddCommentBlogFail(result.Error);
            }
        }

        public async Task UpdateCommentBlog(string userId, UpdateCommentBlogModel model, IUpdateCommentBlogCallBack callBack) {
            ApiResult<ResponseJsonModel> result = await CommentData.UpdateCommentBlogAsync(userId, model);
            if (result.Success) {
                callBack.UpdateCommentBlogSuccess(result.Data);
            }
            else {
                callBack.UpdateCommentBlogFail(result.Error);
            }
        }

        public async Task DeleteCommentBlog(string userId, string antiforgeryToken, DeleteCommentBlogModel model, IDeleteCommentBlogCallBack callBack) {
            // Only success or failure is reported; the boolean payload in result.Data is not
            // passed on.
            ApiResult<bool> result = await CommentData.DeleteCommentBlogAsync(userId, antiforgeryToken, model);
            if (result.Success) {
                callBack.DeleteCommentBlogSuccess();
            }
            else {
                callBack.DeleteCommentBlogFail(result.Error);
            }
        }

        /// <summary>
        /// commentId, blogId and voteType are passed through as given, so the vote kind is whatever
        /// string the caller supplies.
        /// </summary>
        public async Task DiggOrBuryBlogCommentAsync(string userId, string antiforgeryToken, int commentId, int blogId, string voteType, IDiggOrBuryCommentCallBack callBack) {
            ApiResult<ResponseJsonModel> result = await CommentData.DiggOrBuryBlogCommentAsync(userId, antiforgeryToken, commentId, blogId, voteType);
            if (result.Success) {
                callBack.DiggOrBuryCommentSuccess(result.Data);
            }
            else {
                callBack.DiggOrBuryCommentFail(result.Error);
            }
        }

        public async Task GetBlogCommentListAsync(string userId, int blogId, int pageIndex, IBlogCommentListCallBack callBack) {
            ApiResult<string> result = await CommentData.GetCommentBlogAsync(userId, blogId, pageIndex);
            if (result.Success) {
                // The request yields raw text. It is parsed into comment models only after a
                // successful fetch, before the callback sees them.
                List<BlogCommentModel> commentList = HtmlParseUtil.BlogCommentListParse(result.Data);
                callBack.GetBlogCommentListSuccess(commentList);
            }
            else {
                callBack.GetBlogCommentListFail(result.Error);
            }
        }
    }
}
