/*
 * Asks UserData for basic user info using a list of RestSharp cookies, then hands the result's
 * Data to the success callback or its Error to the fail callback.
 */
using static taltetia.xamarinandroid.Contracts.UserInfoContract;
using pelvodex.spiders.HttpData;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    public class UserInfoPresenter : BasePresenter<IUserInfoView>, IUserInfoModel
    {
        public UserInfoPresenter(IUserInfoView view) : base(view)
        {
            this.view = view;
        }

        public async Task GetBaseUserInfoDataAsync(List<RestSharp.HttpCookie> cookieList, IUserInfoCallBack callBack)
        {
            // The cookie list is forwarded unchanged; this presenter neither reads nor stores it.
            var userModelResult = await UserData.GetBaseUserInfoAsync(cookieList);
            if (userModelResult.Success)
            {
                callBack.GetUserInfoSuccess(userModelResult.Data);
            }
            else
            {
                callBack.GetUserInfoFail(userModelResult.Error);
            }
        }
    }
}
