/*
 * Declares loading the user's basic info: the model takes a list of RestSharp HttpCookie objects
 * instead of a user id, and returns a UserProfileModel or an error string through the callback.
 */
using pelvodex.spiders.Model;
using RestSharp;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 我的基本信息
    /// </summary>
    public class UserInfoContract
    {
        public interface IUserInfoView : IBaseView
        {
        }


        #region View



        #endregion

        #region Presenter


        #endregion

        #region Model


        public interface IUserInfoModel
        {
            Task GetBaseUserInfoDataAsync(List<HttpCookie> cookieList, IUserInfoCallBack callBack);
        }

        #endregion

        #region CallBack


        public interface IUserInfoCallBack
        {
            void GetUserInfoSuccess(UserProfileModel model);
            void GetUserInfoFail(string error);
        }



        #endregion
    }
}
