/*
 * Loads the message contents for one msgId and sends replies through MsgData, reporting each
 * outcome to the callback passed to that call.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using System.Collections.Generic;
using System.Threading.Tasks;
using static taltetia.xamarinandroid.Contracts.MsgContentListContract;

namespace taltetia.xamarinandroid.Presenter {
    public class MsgContentListPresenter : BasePresenter<IMsgContentListView>, IMsgContentListModel {
        public MsgContentListPresenter(IMsgContentListView view) : base(view) {
            this.view = view;
        }

        public async Task GetMsgContentListDataAsync(int msgId, IGetMsgContentListCallBack callBack) {
            // msgId selects what is fetched. This method takes no page index, so one request
            // returns the whole list.
            ApiResult<List<MsgContentModel>> result = await MsgData.GetMsgContentListAsync(msgId);
            if (result.Success) {
                callBack.GetMsgContentListSuccess(result.Data);
            }
            else {
                callBack.GetMsgContentListFail(result.Error);
            }
        }

        public async Task ReplyMsgAsync(ReplyMsgDto dto, IReplyMsgCallBack callBack) {
            // The ReplyMsgDto is sent as the caller built it. The boolean payload is dropped, and
            // only Success picks the callback.
            ApiResult<bool> result = await MsgData.ReplyMsgAsync(dto);
            if (result.Success) {
                callBack.ReplyMsgSuccess();
            }
            else {
                callBack.ReplyMsgFail(result.Error);
            }
        }
    }
}
