/*
 * Declares the contract for the fans and following screens: a view, a model whose async methods
 * load a page of users, follow or unfollow a user, and search users by name, and one callback
 * interface per model method. The returned Tasks carry no result, so every outcome reaches the
 * caller only through the matching callback's Success or Fail method. Both the list and the search
 * return FansFocusUserModel lists.
 */
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 展示关注我的用户和我关注的用户 数据信息的内部获取
    /// </summary>
    public class FansFocusUserContract
    {
       

        #region View

        /// <summary>
        /// View for the fans and following lists.
        /// </summary>
        public interface IFansFocusUserListView:IBaseView
        {
            /// <summary>
            /// Takes no arguments, so the list it shows has to be held already by the view.
            /// </summary>
            void SetLocalFansFocusList();
        }



        #endregion

        #region Presenter


        #endregion

        #region Model


        /// <summary>
        /// The lists are fetched by the string userId, while following is added and removed by
        /// userGuid.
        /// </summary>
        public interface IFansFocusUserModel
        {
            /// <summary>
            /// 获取列表数据
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="pageIndex"></param>
            /// <param name="position"></param>
            /// <param name="callBack"></param>
            Task GetFansFocusUserListDataAsync(string userId, int pageIndex, int position, IFansFocusUserCallBack callBack);

            /// <summary>
            /// 新增用户关注
            /// </summary>
            /// <param name="userGuid"></param>
            /// <param name="callBack"></param>
            Task AddFollowAsync(string userGuid, IAddUserFocusCallBack callBack);

            /// <summary>
            /// 用户取消关注
            /// </summary>
            /// <param name="userGuid"></param>
            Task DeleteFocusAsync(string userGuid, IDeleteUserFocusCallBack callBack);


            /// <summary>
            /// 根据用户名搜索可能想找的关注用户
            /// </summary>
            /// <param name="userName"></param>
            /// <param name="callBack"></param>
            /// <returns></returns>
            Task GetSearchUserListAsync(string userName, IGetSearchUserListCallBack callBack);
        }

        #endregion

        #region CallBack


        public interface IFansFocusUserCallBack
        {
            void GetFansFocusUserListSuccess(List<FansFocusUserModel> model);
            void GetFansFocusUserListFail(string error);
        }

        public interface IAddUserFocusCallBack
        {
            /// <summary>
            /// Success carries no data, so the view has to update the follow state itself or
            /// reload.
            /// </summary>
            void AddUserFocusSuccess();
            void AddUserFocusFail(string error);
        }

        public interface IDeleteUserFocusCallBack
        {
            void DeleteUserFocusSuccess();
            void DeleteUserFocusFail(string error);
        }

        public interface IGetSearchUserListCallBack
        {
            void GetSearchUserListSuccess(List<FansFocusUserModel> model);
            void GetSearchUserListFail(string error);
        }



        #endregion

    }
}
