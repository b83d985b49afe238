/*
 * Declares the news list: the model loads news for a NewsCategoryModel and returns a list of
 * NewsModel or an error string through the callback. The view can also show a stored list.
 */
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 新闻列表
    /// </summary>
    public class NewsListContract
    {
        
        #region View


        public interface INewsListView : IBaseView
        {
            void SetLocalNewsList();

        }

        

        #endregion

        #region Presenter


        #endregion

        #region Model

        public interface INewsListModel
        {
            /// <summary>
            /// The method takes no separate page index, so any paging has to travel inside the
            /// category model.
            /// </summary>
            Task GetNewsListDataAsync(NewsCategoryModel newsCategoryModel,INewsListCallBack callBack);
            
        }

        #endregion

        #region CallBack


        public interface INewsListCallBack
        {
            void GetNewsListSuccess(List<NewsModel> model);
            void GetNewsListFail(string error);
        }
        #endregion


    }
}
