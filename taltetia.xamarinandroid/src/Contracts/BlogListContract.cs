/*
 * Declares the blog list flow: the model fetches posts for a BlogCategoryModel and answers through
 * IBlogListCallBack with a list of BlogModel or an error string.
 */
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 博客列表
    /// </summary>
    public class BlogListContract
    {
        public interface IBlogListView : IBaseView
        {
        }

        #region View


        /// <summary>
        /// Unlike the other list contracts here, the show-stored-data method sits on the callback
        /// rather than on the view, so whatever receives results also renders the stored list.
        /// </summary>
        public interface IBlogListCallBack
        {
            /// <summary>
            /// 显示本地存储方法
            /// </summary>
            void SetLocalBlogList();
            void GetBlogListSuccess(List<BlogModel> model);
            void GetBlogListFail(string error);
        }



        #endregion

        #region Presenter


        #endregion

        #region Model

        public interface IBlogListModel
        {
            Task GetBlogListDataAsync(BlogCategoryModel  model, IBlogListCallBack callBack);
        }

        #endregion

    }
}
