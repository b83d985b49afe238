/*
 * Loads and deletes collection entries through CollectData. Each outcome goes to the callback
 * passed to that call, not to the stored view.
 */
using static taltetia.xamarinandroid.Contracts.CollectListContract;
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter {
    public class CollectListPresenter : BasePresenter<ICollectListView>, ICollectModel {
        public CollectListPresenter(ICollectListView view) : base(view) {
            this.view = view;
        }

        /// <summary>
        /// The string in result.Data is ignored, so the caller learns only of success or gets the
        /// error.
        /// </summary>
        public async Task DeleteCollectAsync(int collectId, IDeleteCollectCallBack callBack) {
            ApiResult<string> result = await CollectData.DeleteCollectAsync(collectId);
            if (result.Success) {
                callBack.DeleteSuccess();
            }
            else {
                callBack.DeleteFail(result.Error);
            }
        }

        /// <summary>
        /// pageIndex goes straight to CollectData, and the page of CollectTable rows is handed to
        /// the callback as returned.
        /// </summary>
        public async Task GetCollectListDataAsync(int pageIndex, ICollectListCallBack callBack) {
            ApiResult<List<CollectTable>> result = await CollectData.GetCollectModelListAsync(pageIndex);
            if (result.Success) {
                callBack.GetCollectListSuccess(result.Data);
            }
            else {
                callBack.GetCollectListFail(result.Error);
            }
        }
    }
}
