/*
 * Declares news comment handling: listing a news item's comments, voting on one, and adding,
 * updating and deleting comments. Apart from listing, each model method takes a single request
 * model plus a callback, with no user id or antiforgery token, unlike the blog comment contract.
 * Voting success passes a reply model, while the other write operations report only success or an
 * error string.
 */
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 新闻评论列表
    /// </summary>
    public class NewsCommentListContract
    {
        public interface INewsCommentListView : IBaseView
        {
        }

        public interface INewsCommentListModel
        {
            /// <summary>
            /// 获取新闻评论列表数据
            /// </summary>
            /// <param name="newsId"></param>
            /// <param name="callBack"></param>
            /// <returns></returns>
            Task GetNewsCommentListAsync(int newsId, INewsCommentListCallBack callBack);

            /// <summary>
            /// 评论点赞或者反对
            /// </summary>
            /// <param name="model"></param>
            /// <param name="callBack"></param>
            /// <returns></returns>
            Task DiggOrBuryCommentAsync(DiggOrBuryNewsCommentModel model, IDiggOrBuryCommentCallBack callBack);

            /// <summary>
            /// 新闻评论--新增
            /// </summary>
            /// <param name="model"></param>
            /// <param name="callBack"></param>
            Task AddCommentNewsAsync(NewsAddCommentModel model, IAddCommentNewsCallBack callBack);

            /// <summary>
            /// 新闻评论--修改
            /// </summary>
            /// <param name="model"></param>
            /// <param name="callBack"></param>
            Task UpdateCommentNewsAsync(UpdateNewsCommentModel model, IUpdateCommentNewsCallBack callBack);

            /// <summary>
            /// 新闻评论--删除
            /// </summary>
            /// <param name="model"></param>
            /// <param name="callBack"></param>
            Task DeleteCommentNews(DeleteNewsCommentModel model, IDeleteCommentNewsCallBack callBack);
        }

        #region CallBack
        public interface INewsCommentListCallBack
        {
            /// <summary>
            /// News comments arrive as BlogCommentModel, the same type used for blog and answer
            /// comments.
            /// </summary>
            void GetNewsCommentListSuccess(List<BlogCommentModel> model);
            void GetNewsCommentListFail(string error);
        }

        /// <summary>
        /// This is distinct from the same-named callback in BlogCommentListContract; here success
        /// carries a ResponseDiggOrBuryNewsCommentModel instead of a ResponseJsonModel.
        /// </summary>
        public interface IDiggOrBuryCommentCallBack
        {
            void DiggOrBuryCommentSuccess(ResponseDiggOrBuryNewsCommentModel model);
            void DiggOrBuryCommentFail(string error);
        }

        /// <summary>
        /// This is distinct from NewsContentContract's IAddCommentNewsCallBack despite identical
        /// members, so a class must implement each separately.
        /// </summary>
        public interface IAddCommentNewsCallBack
        {
            void AddCommentNewsSuccess();
            void AddCommentNewsFail(string error);
        }

        public interface IUpdateCommentNewsCallBack
        {
            void UpdateCommentNewsSuccess();
            void UpdateCommentNewsFail(string error);

        }

        public interface IDeleteCommentNewsCallBack
        {
            void DeleteCommentNewsSuccess();
            void DeleteCommentNewsFail(string error);
        }
        #endregion

    }
}
