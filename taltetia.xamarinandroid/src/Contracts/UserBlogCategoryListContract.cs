/*
 * Declares loading a user's blog categories: the model takes a user id and returns a list of
 * UserBlogCategoryModel or an error string. The view interface here is named IUserBlogListView and
 * shows a stored category list.
 */
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 获取个人博客分类列表
    /// </summary>
    public class UserBlogCategoryListContract
    {


        #region View


        public interface IUserBlogListView : IBaseView
        {
            void SetLocalUserBlogCategoryList();
        }


        #endregion

        #region Presenter


        #endregion

        #region Model


        public interface IUserBlogCategoryListModel
        {
            Task GetUserBlogCategoryListAsync(string userId,IGetUserBlogCategoryListCallBack callBack);

        }

        #endregion

        #region CallBack


        public interface IGetUserBlogCategoryListCallBack
        {
            void GetUserBlogCategorySuccess(List<UserBlogCategoryModel> list);
            void GetUserBlogCategoryFail(string error);
        }


        #endregion


    }
}
