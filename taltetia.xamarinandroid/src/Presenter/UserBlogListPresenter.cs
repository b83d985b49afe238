/*
 * Fetches a user's blog categories from BlogData and passes the category list or the error to the
 * callback.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using static taltetia.xamarinandroid.Contracts.UserBlogCategoryListContract;

namespace taltetia.xamarinandroid.Presenter {
    public class UserBlogListPresenter :BasePresenter<IUserBlogListView>, IUserBlogCategoryListModel {
        public UserBlogListPresenter(IUserBlogListView view) : base(view) {
            this.view = view;
        }

        /// <summary>
        /// userId is forwarded unchanged, and one request returns the full category list with no
        /// paging.
        /// </summary>
        public async Task GetUserBlogCategoryListAsync(string userId,IGetUserBlogCategoryListCallBack callBack) {
            ApiResult<List<UserBlogCategoryModel>> result = await BlogData.GetUserBlogCategoryAsync(userId);
            if (result.Success) {
                callBack.GetUserBlogCategorySuccess(result.Data);
            }
            else {
                callBack.GetUserBlogCategoryFail(result.Error);
            }
        }
    }
}
