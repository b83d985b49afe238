/*
 * Runs a content search by passing a SearchDto to SearchData. It hands the matching
 * SearchContentModel list or the error to the callback.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using System.Collections.Generic;
using System.Threading.Tasks;
using static taltetia.xamarinandroid.Contracts.SearchAllContentContract;

namespace taltetia.xamarinandroid.Presenter {
    public class SearchAllContentPresenter : BasePresenter<ISearchAllContentListView>, ISearchAllContentModel {
        public SearchAllContentPresenter(ISearchAllContentListView view) : base(view) {
            this.view = view;
        }

        /// <summary>
        /// The dto is sent as the caller built it. No query check is done here, so how an empty
        /// search is handled is up to the data layer.
        /// </summary>
        public async Task GetSearchAllContentListAsync(SearchDto dto, IGetSearchAllContentListCallBack callBack) {
            ApiResult<List<SearchContentModel>> result = await SearchData.GetSearchAllContentListAsync(dto);
            if (result.Success) {
                callBack.GetSearchAllContentListSuccess(result.Data);
            }
            else {
                callBack.GetSearchAllContentListFail(result.Error);
            }
        }
    }
}
