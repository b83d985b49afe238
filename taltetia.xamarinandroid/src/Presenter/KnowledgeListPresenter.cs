/*
 * Fetches one page of knowledge entries from KnowledgeData and hands either the list or the error
 * to the callback.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using static taltetia.xamarinandroid.Contracts.KnowledgeListContract;

namespace taltetia.xamarinandroid.Presenter {
    public class KnowledgeListPresenter : BasePresenter<IKnowledgeListView>, IKnowledgeListModel {
        public KnowledgeListPresenter(IKnowledgeListView view) : base(view) {
            this.view = view;
        }

        /// <summary>
        /// pageIndex is forwarded unchanged, so whatever numbering KnowledgeData expects applies.
        /// No check for an empty page is made here.
        /// </summary>
        public async Task GetKnowledgeListDataAsync(int pageIndex, IKnowledgeListCallBack callBack) {
            ApiResult<List<KnowledgeModel>> result = await KnowledgeData.GetKnowledgeModelListAsync(pageIndex);
            if (result.Success) {
                callBack.GetKnowledgeListSuccess(result.Data);
            }
            else {
                callBack.GetKnowledgeListFail(result.Error);
            }
        }
    }
}
