/*
 * Declares the user home screen: a user's moments page by page, the profile, the unread message
 * count, the user's post count, and following or unfollowing. Each model method takes a callback
 * and reports through it, with every fail method taking an error string.
 */
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 用户主页的信息
    /// </summary>
    public class UserHomeContract
    {
        public interface IUserHomeView : IBaseView
        {
        }

      
        #region View



        #endregion

        #region Presenter


        #endregion

        #region Model


        /// <summary>
        /// Following takes a user id while unfollowing takes a user GUID, which
        /// AddFollowUserSuccess may pass back.
        /// </summary>
        public interface IUserHomeModel
        {
            /// <summary>
            /// 获取当前用户给定分页下的闪存数据
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="pageIndex"></param>
            /// <param name="callBack"></param>
            Task GetUserMonmentDataAsync(string userId, int pageIndex, IGetUserMonmentCallBack callBack);

            /// <summary>
            /// 获取当前用户的身份信息
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="callBack"></param>
            Task GetUserProfileAsync(string userId, IGetUserProfileCallBack callBack);


            /// <summary>
            /// 获取未读的站内信消息数量
            /// </summary>
            /// <param name="callBack"></param>
            Task GetMsgUnreadCountAsync(IGetMsgUnreadCountCallBack callBack);

            /// <summary>
            /// 获取全部定义博客的数量
            /// </summary>
            /// <param name="userId"></param>
            Task GetUserBlogCountAsync(string userId, IGetUserBlogCountCallBack callBack);

            /// <summary>
            /// 添加关注用户
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="callBack"></param>
            Task AddFollowUserAsync(string userId, IAddFollowUserCallBack callBack);

            /// <summary>
            /// 取消关注
            /// </summary>
            /// <param name="userGuid"></param>
            /// <param name="callBack"></param>
            Task DeleteFollowUserAsync(string userGuid, IDeleteFollowUserCallBack callBack);
        }

        #endregion

        #region CallBack

     

        public interface IGetUserMonmentCallBack
        {
            /// <summary>
            /// Moments here arrive as UserMonmentModel, not the MonmentModel of the main moment
            /// list.
            /// </summary>
            void GetUserMonmentSuccess(List<UserMonmentModel> model);
            void GetUserMonmentFail(string error);
        }
        public interface IGetUserProfileCallBack
        {
            /// <summary>
            /// The profile uses UserProfileModel, the same type UserInfoContract returns.
            /// </summary>
            void GetUserProfileSuccess(UserProfileModel model);
            void GetUserProfileFail(string error);
        }

        public interface IGetMsgUnreadCountCallBack
        {
            /// <summary>
            /// Both counts arrive as plain ints through separate callbacks, so one class can
            /// receive both and tell them apart.
            /// </summary>
            void GetMsgUnreadCountSuccess(int count);
            void GetMsgUnreadCountFail(string error);
        }

        public interface IGetUserBlogCountCallBack
        {
            void GetUserBlogCountSuccess(int count);
            void GetUserBlogCountFail(string error);
        }

        public interface IAddFollowUserCallBack
        {
            /// <summary>
            /// As in MonmentDetailContract, the GUID defaults to null, so implementations should
            /// allow for a call without it.
            /// </summary>
            void AddFollowUserSuccess(string userGuid=null);
            void AddFollowUserFail(string error);
        }

        public interface IDeleteFollowUserCallBack
        {
            void DeleteFollowUserSuccess();
            void DeleteFollowUserFail(string error);
        }

       

        #endregion
    }
}
