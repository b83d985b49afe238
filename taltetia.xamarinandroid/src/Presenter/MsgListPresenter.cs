/*
 * Pages through the In, Out and Unread message lists. Each list has its own MsgData call and
 * callback interface. All three await one request and then hand either the MsgModel page or the
 * error to the callback.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using static taltetia.xamarinandroid.Contracts.MsgListContract;

namespace taltetia.xamarinandroid.Presenter {
    public class MsgListPresenter : BasePresenter<IMsgListView>, IMsgListModel {
        public MsgListPresenter(IMsgListView view) : base(view) {
            this.view = view;
        }

        /// <summary>
        /// Each method forwards pageIndex unchanged. To switch the list kind, call a different
        /// method; there is no flag to pass.
        /// </summary>
        public async Task GetMsgInListDataAsync(int pageIndex, IGetMsgInListCallBack callBack) {
            ApiResult<List<MsgModel>> result = await MsgData.GetMsgInListAsync(pageIndex);
            if (result.Success) {
                callBack.GetMsgInListSuccess(result.Data);
            }
            else {
                callBack.GetMsgInListFail(result.Error);
            }
        }

        public async Task GetMsgOutListDataAsync(int pageIndex, IGetMsgOutListCallBack callBack) {
            ApiResult<List<MsgModel>> result = await MsgData.GetMsgOutListAsync(pageIndex);
            if (result.Success) {
                callBack.GetMsgOutListSuccess(result.Data);
            }
            else {
                callBack.GetMsgOutListFail(result.Error);
            }
        }

        /// <summary>
        /// The callback method is spelled GetMsgUnreadListSuccess, with a lower-case r, unlike this
        /// method's own name.
        /// </summary>
        public async Task GetMsgUnReadListDataAsync(int pageIndex, IGetMsgUnreadListCallBack callBack) {
            ApiResult<List<MsgModel>> result = await MsgData.GetMsgUnreadListAsync(pageIndex);
            if (result.Success) {
                callBack.GetMsgUnreadListSuccess(result.Data);
            }
            else {
                callBack.GetMsgUnreadListFail(result.Error);
            }
        }
    }
}
