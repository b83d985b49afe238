/*
 * Loads the news list for a category: NewsData.GetNewsModelListAsync receives the whole category
 * model, and the result's Success flag picks either the success call with the list or the fail
 * call with Error.
 */
using static taltetia.xamarinandroid.Contracts.NewsListContract;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model.Request;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    public class NewsListPresenter : BasePresenter<INewsListView>, INewsListModel
    {
        public NewsListPresenter(INewsListView newsView) : base(newsView)
        {
            view = newsView;
        }

        /// <summary>
        /// 异步获取新闻列表
        /// </summary>
        /// <param name="newsCategoryModel"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task GetNewsListDataAsync(NewsCategoryModel newsCategoryModel, INewsListCallBack callBack)
        {
            // If the data call throws, no callback runs and the exception surfaces through the
            // returned Task.
            var newsModelResult = await NewsData.GetNewsModelListAsync(newsCategoryModel);
            if (newsModelResult.Success)
            {
                callBack.GetNewsListSuccess(newsModelResult.Data);
            }
            else
            {
                callBack.GetNewsListFail(newsModelResult.Error);
            }
        }
    }
}
