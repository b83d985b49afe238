/*
 * Lists one user's blogs within a single category via BlogData and hands the result or the error
 * to the callback.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using static taltetia.xamarinandroid.Contracts.UserBlogByCategoryListContract;

namespace taltetia.xamarinandroid.Presenter {
    public class UserBlogListByCategoryPresenter : BasePresenter<IUserBlogByCategoryListView>, IUserBlogByCategoryListModel {
        public UserBlogListByCategoryPresenter(IUserBlogByCategoryListView view) : base(view) {
            this.view = view;
        }

        /// <summary>
        /// Only userId and categoryId go to BlogData. This method takes no page index, so it makes
        /// one request per category.
        /// </summary>
        public async Task GetUserBlogByCategoryListAsync(string userId, int categoryId, IGetUserBlogByCategoryCallBack callBack) {
            ApiResult<List<BlogModel>> result = await BlogData.GetUserBlogByCategoryAsync(userId, categoryId);
            if (result.Success) {
                callBack.GetUserBlogByCategorySuccess(result.Data);
            }
            else {
                callBack.GetUserBlogByCategoryFail(result.Error);
            }
        }
    }
}
