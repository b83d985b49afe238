/*
 * Declares a user's full post list: the model loads one page of a user's posts by user id and page
 * index, and returns a list of BlogModel or an error string. The view can also show a stored list.
 */
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 全部文章
    /// </summary>
    public class UserAllBlogListContract
    {

        #region View


        public interface IUserAllBlogListView : IBaseView
        {
            void SetLocalUserAllBlogList();
        }


        #endregion

        #region Presenter


        #endregion

        #region Model


        public interface IUserAllBlogListModel
        {
            Task GetUserAllBlogListAsync(string userId,int pageIndex,IGetUserAllBlogListCallBack callBack);

        }

        #endregion

        #region CallBack


        public interface IGetUserAllBlogListCallBack
        {
            void GetUserAllBlogSuccess(List<BlogModel> list);
            void GetUserAllBlogFail(string error);
        }


        #endregion


    }
}
