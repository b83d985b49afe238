/*
 * Declares full-content search: the model runs a query described by SearchDto and returns a list
 * of SearchContentModel or an error string through the callback. The view can also show stored
 * results.
 */
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 搜索全部内容展示信息
    /// </summary>
    public class SearchAllContentContract
    {

        #region View


        public interface ISearchAllContentListView : IBaseView
        {
            void SetLocalSearchContentList();

        }

        
      



        #endregion

        #region Presenter


        #endregion

        #region Model


        public interface ISearchAllContentModel
        {
            /// <summary>
            /// The whole query travels in SearchDto; there is no separate page index or category
            /// argument.
            /// </summary>
            Task GetSearchAllContentListAsync(SearchDto dto, IGetSearchAllContentListCallBack callBack);

        }
        #endregion

        #region CallBack

        public interface IGetSearchAllContentListCallBack
        {
            void GetSearchAllContentListSuccess(List<SearchContentModel> model);
            void GetSearchAllContentListFail(string error);
        }



        #endregion
    }
}
