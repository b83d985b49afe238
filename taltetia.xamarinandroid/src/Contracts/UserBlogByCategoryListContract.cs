/*
 * Declares the posts of one user in one category: the model takes a user id and a category id,
 * with no page index, and returns a list of BlogModel or an error string through the callback. The
 * view can also show a stored list.
 */
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 博客用户对应的分类列表
    /// </summary>
    public class UserBlogByCategoryListContract
    {

        #region View


        public interface IUserBlogByCategoryListView : IBaseView
        {
            void SetLocalUserBlogByCategoryList();
        }


        #endregion

        #region Presenter


        #endregion

        #region Model


        public interface IUserBlogByCategoryListModel
        {
            Task GetUserBlogByCategoryListAsync(string userId,int categoryId, IGetUserBlogByCategoryCallBack callBack);
        }

        #endregion

        #region CallBack


        public interface IGetUserBlogByCategoryCallBack
        {
            void GetUserBlogByCategorySuccess(List<BlogModel> list);
            void GetUserBlogByCategoryFail(string error);
        }


        #endregion


    }
}
