/*
 * Declares the news article screen: the model loads an article by id, agrees with it and adds a
 * comment. Each call reports through its own callback with a result or an error string.
 */
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 新闻内容的信息
    /// </summary>
    public class NewsContentContract
    {
        public interface INewsContentView : IBaseView
        {
        }

        public interface INewsContentModel
        {
            /// <summary>
            /// 获取新闻内容信息
            /// </summary>
            /// <param name="newsId"></param>
            /// <param name="callBack"></param>
            Task GetNewsContentDataAsync(int newsId, INewsContentCallBack callBack);

            /// <summary>
            /// 给指定新闻点赞
            /// </summary>
            /// <param name="newsId"></param>
            /// <param name="callBack"></param>
            Task AgreeNewsAsync(int newsId, IAgreeNewsCallBack callBack);

            /// <summary>
            /// 给指定新闻评论添加
            /// </summary>
            /// <param name="model"></param>
            /// <param name="callBack"></param>
            Task AddCommentNewsAsync(NewsAddCommentModel model, IAddCommentNewsCallBack callBack);
        }

        #region CallBack

      
        public interface INewsContentCallBack
        {
            /// <summary>
            /// The content arrives as an HTML string rather than a model, so turning it into a page
            /// is left to the view.
            /// </summary>
            void GetNewsContentSuccess(string htmlContent);
            void GetNewsContentFail(string error);
        }

        public interface IAgreeNewsCallBack
        {
            /// <summary>
            /// Agreeing passes on the server's reply model instead of only signalling completion.
            /// </summary>
            void AgreeNewsSuccess(ResponseAgreeNewsModel model);
            void AgreeNewsFail(string error);
        }

        /// <summary>
        /// This is not the same type as NewsCommentListContract's callback of this name, though the
        /// members match.
        /// </summary>
        public interface IAddCommentNewsCallBack
        {
            void AddCommentNewsSuccess();
            void AddCommentNewsFail(string error);
        }

        #endregion
    }
}
