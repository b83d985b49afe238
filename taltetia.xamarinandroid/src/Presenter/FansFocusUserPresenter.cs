/*
 * Serves follow lists. Adding and removing a follow and paging a user's list go through
 * FansFocusUserData, while user search goes through SearchData. Each method awaits one request and
 * then invokes either the success or the fail method of its callback.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using static taltetia.xamarinandroid.Contracts.FansFocusUserContract;

namespace taltetia.xamarinandroid.Presenter {
    public class FansFocusUserPresenter :BasePresenter<IFansFocusUserListView>, IFansFocusUserModel {
        public FansFocusUserPresenter(IFansFocusUserListView view) : base(view) {
            this.view = view;
        }

        /// <summary>
        /// AddFollowAsync maps to FansFocusUserData.AddFocusAsync. The boolean payload is dropped,
        /// and only Success decides which callback runs.
        /// </summary>
        public async Task AddFollowAsync(string userGuid, IAddUserFocusCallBack callBack) {
            ApiResult<bool> result = await FansFocusUserData.AddFocusAsync(userGuid);
            if (result.Success) {
                callBack.AddUserFocusSuccess();
            }
            else {
                callBack.AddUserFocusFail(result.Error);
            }
        }

        public async Task DeleteFocusAsync(string userGuid, IDeleteUserFocusCallBack callBack) {
            ApiResult<bool> result = await FansFocusUserData.DeleteFocusAsync(userGuid);
            if (result.Success) {
                callBack.DeleteUserFocusSuccess();
            }
            else {
                callBack.DeleteUserFocusFail(result.Error);
            }
        }

        /// <summary>
        /// userId, pageIndex and position are forwarded unchanged. This presenter does not
        /// interpret position; it only passes it to the data layer.
        /// </summary>
        public async Task GetFansFocusUserListDataAsync(string userId, int pageIndex, int position, IFansFocusUserCallBack callBack) {
            ApiResult<List<FansFocusUserModel>> result = await FansFocusUserData.GetFansFocusUserListAsync(userId, pageIndex, position);
            if (result.Success) {
                callBack.GetFansFocusUserListSuccess(result.Data);
            }
            else {
                callBack.GetFansFocusUserListFail(result.Error);
            }
        }

        /// <summary>
        /// The search term is sent as userName, and matches come back as the same
        /// FansFocusUserModel type used for the follow lists.
        /// </summary>
        public async Task GetSearchUserListAsync(string userName, IGetSearchUserListCallBack callBack) {
            ApiResult<List<FansFocusUserModel>> result = await SearchData.GetSearchUserAsync(userName);
            if (result.Success) {
                callBack.GetSearchUserListSuccess(result.Data);
            }
            else {
                callBack.GetSearchUserListFail(result.Error);
            }
        }
    }
}
