/*
 * Presenter for a news article: it loads the content, records an agree, adds a comment, and sends
 * the article's url and title through CollectData. Each method awaits one data-layer call and
 * invokes either the success or the fail method of its callback, passing Error on failure.
 * Data-layer classes are named in full because only the contract types are imported.
 */
using static taltetia.xamarinandroid.Contracts.AddCollectContract;
using static taltetia.xamarinandroid.Contracts.NewsContentContract;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    public class NewsContentPresenter : BasePresenter<INewsContentView>, INewsContentModel, IAddCollect
    {
        public NewsContentPresenter(INewsContentView view) : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// 推荐新闻
        /// </summary>
        /// <param name="newsId"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task AgreeNewsAsync(int newsId, IAgreeNewsCallBack callBack)
        {
            // The success callback receives the result's Data from the agree call, not just a bare
            // success signal.
            var agreeResult = await pelvodex.spiders.Data.NewsData.AgreeNewsAsync(newsId);
            if (agreeResult.Success)
            {
                callBack.AgreeNewsSuccess(agreeResult.Data);
            }
            else
            {
                callBack.AgreeNewsFail(agreeResult.Error);
            }
        }


        /// <summary>
        /// Same body as BlogContentPresenter's AddCollectAsync. Both satisfy IAddCollect, so a
        /// change to one should be checked against the other.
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
        /// 异步获取新闻内容
        /// </summary>
        /// <param name="newsId"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task GetNewsContentDataAsync(int newsId, INewsContentCallBack callBack)
        {
            var newsModelResult = await pelvodex.spiders.Data.NewsData.GetNewsContentAsync(newsId);
            if (newsModelResult.Success)
            {
                callBack.GetNewsContentSuccess(newsModelResult.Data);
            }
            else
            {
                callBack.GetNewsContentFail(newsModelResult.Error);
            }
        }

        public async Task AddCommentNewsAsync(pelvodex.spiders.Model.Request.NewsAddCommentModel model, IAddCommentNewsCallBack callBack)
        {
            // Comment posting goes to HttpData's CommentData, while content and agree use Data's
            // NewsData; success carries no data.
            var responseResult = await pelvodex.spiders.HttpData.CommentData.AddCommentNewsAsync(model);
            if (responseResult.Success)
            {
                callBack.AddCommentNewsSuccess();
            }
            else
            {
                callBack.AddCommentNewsFail(responseResult.Error);
            }
        }
    }
}
