/*
 * Backs the knowledge article screen. Loading one article and digging it go through KnowledgeData,
 * while adding a collection entry goes through CollectData via the shared AddCollect contract.
 * Each outcome is reported only to the callback passed in.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Response;
using System.Threading.Tasks;
using static taltetia.xamarinandroid.Contracts.KnowledgeContentContract;

namespace taltetia.xamarinandroid.Presenter {
    public class KnowledgeContentPresenter : BasePresenter<IKnowledgeContentView>, IKnowledgeContentModel, AddCollectContract.IAddCollect {
        public KnowledgeContentPresenter(IKnowledgeContentView view) : base(view) {
            this.view = view;
        }

        /// <summary>
        /// url and title are sent as given. The response message model is discarded, so the
        /// callback learns only of success or gets the error.
        /// </summary>
        public async Task AddCollectAsync(string url, string title, AddCollectContract.IAddCollectCallBack callBack) {
            ApiResult<ResponseSuccessMessageModel> result = await CollectData.AddCollectAsync(url, title);
            if (result.Success) {
                callBack.AddCollectSuccess();
            }
            else {
                callBack.AddCollectFail(result.Error);
            }
        }

        /// <summary>
        /// Unlike the collect call, the dig response model is passed on, so the view can read its
        /// result.
        /// </summary>
        public async Task DiggKnowledgeAsync(int id, IDiggKnowledgeCallBack callBack) {
            ApiResult<ResponseIsSuccessMessageModel> result = await KnowledgeData.DiggKnowledgeAsync(id);
            if (result.Success) {
                callBack.DiggKnowledgeSuccess(result.Data);
            }
            else {
                callBack.DiggKnowledgeFail(result.Error);
            }
        }

        public async Task GetKnowledgeContentDataAsync(int id, IKnowledgeContentCallBack callBack) {
            // id selects the article, and on failure only result.Error reaches the callback.
            ApiResult<KnowledgeModel> result = await KnowledgeData.GetKnowledgeModelAsync(id);
            if (result.Success) {
                callBack.GetKnowledgeContentSuccess(result.Data);
            }
            else {
                callBack.GetKnowledgeContentFail(result.Error);
            }
        }
    }
}
