/*
 * Presenter for a user's home screen: it fetches the unread message count, the user's Monments by
 * page, the profile and the blog count, and follows or unfollows the user. Every method awaits a
 * static data-layer call and reports through exactly one success or fail method of its callback.
 * Following needs the UserGuid, so it chains a profile lookup before the follow request.
 */
using static taltetia.xamarinandroid.Contracts.UserHomeContract;
using pelvodex.spiders.Data;
using pelvodex.spiders.HttpData;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    public class UserHomePresenter : BasePresenter<IUserHomeView>, IUserHomeModel
    {
        public UserHomePresenter(IUserHomeView view) : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// Takes no user argument; which account's unread count comes back is settled inside
        /// MsgData.
        /// </summary>
        public async Task GetMsgUnreadCountAsync(IGetMsgUnreadCountCallBack callBack)
        {
            var modelResult = await MsgData.GetMsgUnreadCountAsync();
            if (modelResult.Success)
            {
                callBack.GetMsgUnreadCountSuccess(modelResult.Data);
            }
            else
            {
                callBack.GetMsgUnreadCountFail(modelResult.Error);
            }
        }

        /// <summary>
        /// userId and pageIndex go straight to UserData, and the page's list is handed on as is.
        /// </summary>
        public async Task GetUserMonmentDataAsync(string userId, int pageIndex, IGetUserMonmentCallBack callBack)
        {
            var monmentListResult = await UserData.GetUserMonmentListAsync(userId, pageIndex);
            if (monmentListResult.Success)
            {
                callBack.GetUserMonmentSuccess(monmentListResult.Data);
            }
            else
            {
                callBack.GetUserMonmentFail(monmentListResult.Error);
            }
        }

        /// <summary>
        /// The same profile lookup also runs inside AddFollowUserAsync, which reads only its
        /// UserGuid.
        /// </summary>
        public async Task GetUserProfileAsync(string userId, IGetUserProfileCallBack callBack)
        {
            var userModelResult = await UserData.GetUserProfileDataAsync(userId);
            if (userModelResult.Success)
            {
                callBack.GetUserProfileSuccess(userModelResult.Data);
            }
            else
            {
                callBack.GetUserProfileFail(userModelResult.Error);
            }
        }

        /// <summary>
        /// The blog count is read through BlogData rather than UserData, and the count in Data goes
        /// to the success callback.
        /// </summary>
        public async Task GetUserBlogCountAsync(string userId, IGetUserBlogCountCallBack callBack)
        {
            var userBlogCountResult = await BlogData.GetUserBlogCountAsync(userId);
            if (userBlogCountResult.Success)
            {
                callBack.GetUserBlogCountSuccess(userBlogCountResult.Data);
            }
            else
            {
                callBack.GetUserBlogCountFail(userBlogCountResult.Error);
            }
        }

        public async Task AddFollowUserAsync(string userId, IAddFollowUserCallBack callBack)
        {
            // Example: following userId "abc" first loads that profile. Only if that succeeds is
            // its UserGuid sent to AddFocusAsync, and that guid is what the success callback
            // receives.
            var userModelResult = await UserData.GetUserProfileDataAsync(userId);
            if (userModelResult.Success)
            {
                var modelResult = await FansFocusUserData.AddFocusAsync(userModelResult.Data.UserGuid);
                if (modelResult.Success)
                {
                    callBack.AddFollowUserSuccess(userModelResult.Data.UserGuid);
                }
                else
                {
                    callBack.AddFollowUserFail(modelResult.Error);
                }
            }
            else
            {
                callBack.AddFollowUserFail(userModelResult.Error);
            }
        }

        /// <summary>
        /// Unlike following, unfollowing passes the user guid directly, with no profile lookup.
        /// </summary>
        public async Task DeleteFollowUserAsync(string userGuid, IDeleteFollowUserCallBack callBack)
        {
            var deleteResult = await FansFocusUserData.DeleteFocusAsync(userGuid);
            if (deleteResult.Success)
            {
                callBack.DeleteFollowUserSuccess();
            }
            else
            {
                callBack.DeleteFollowUserFail(deleteResult.Error);
            }
        }
    }
}
