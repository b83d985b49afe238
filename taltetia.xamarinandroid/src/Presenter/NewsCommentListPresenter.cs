/*
 * Drives the news comment screen through CommentData: add, edit, delete, vote and list. Unlike the
 * blog comment presenter, each write takes a single request model and no separate user id or
 * antiforgery token. Each method awaits one call and then runs exactly one of its callback's
 * success or fail methods. An exception from the data layer surfaces through the returned Task
 * instead.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;
using pelvodex.spiders.Utils;
using static taltetia.xamarinandroid.Contracts.NewsCommentListContract;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace taltetia.xamarinandroid.Presenter {
    public class NewsCommentListPresenter : BasePresenter<INewsCommentListView>, INewsCommentListModel {
        public NewsCommentListPresenter(INewsCommentListView view) : base(view) {
            this.view = view;
        }

        public async Task AddCommentNewsAsync(NewsAddCommentModel model, IAddCommentNewsCallBack callBack) {
            // Add, update and delete all get a boolean ApiResult whose payload is dropped, so
            // callers learn only of success or get the error.
            ApiResult<bool> result = await CommentData.AddCommentNewsAsync(model);
            if (result.Success) {
                callBack.AddCommentNewsSuccess();
            }
            else {
                callBack.AddCommentNewsFail(result.Error);
            }
        }

        public async Task UpdateCommentNewsAsync(UpdateNewsCommentModel model, IUpdateCommentNewsCallBack callBack) {
            ApiResult<bool> result = await CommentData.UpdateCommentNewsAsync(model);
            if (result.Success) {
                callBack.UpdateCommentNewsSuccess();
            }
            else {
                callBack.UpdateCommentNewsFail(result.Error);
            }
        }

        public async Task DeleteCommentNews(DeleteNewsCommentModel model, IDeleteCommentNewsCallBack callBack) {
            ApiResult<bool> result = await CommentData.DeleteNewsCommentAsync(model);
            if (result.Success) {
                callBack.DeleteCommentNewsSuccess();
            }
            else {
                callBack.DeleteCommentNewsFail(result.Error);
            }
        }

        public async Task DiggOrBuryCommentAsync(DiggOrBuryNewsCommentModel model, IDiggOrBuryCommentCallBack callBack) {
            // The vote response model is passed on, so the view can read what the server returned
            // for the vote.
            ApiResult<ResponseDiggOrBuryNewsCommentModel> result = await CommentData.DiggOrBuryNewsCommentAsync(model);
            if (result.Success) {
                callBack.DiggOrBuryCommentSuccess(result.Data);
            }
            else {
                callBack.DiggOrBuryCommentFail(result.Error);
            }
        }

        public async Task GetNewsCommentListAsync(int newsId, INewsCommentListCallBack callBack) {
            ApiResult<string> result = await CommentData.GetCommentNewsAsync(newsId);
            if (result.Success) {
                // The fetched text is parsed into the same BlogCommentModel type used for blog
                // comments, so one model shape serves both. Parsing happens only after a
                // successful fetch.
                List<BlogCommentModel> commentList = HtmlParseUtil.NewsCommentListParse(result.Data);
                callBack.GetNewsCommentListSuccess(commentList);
            }
            else {
                callBack.GetNewsCommentListFail(result.Error);
            }
        }
    }
}
