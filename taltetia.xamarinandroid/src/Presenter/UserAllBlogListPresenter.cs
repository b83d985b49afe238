/*
 * Pages through the blogs listed for one user via BlogData and reports the BlogModel list or the
 * error to the callback.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using static taltetia.xamarinandroid.Contracts.UserAllBlogListContract;

namespace taltetia.xamarinandroid.Presenter {
    public class UserAllBlogListPresenter :BasePresenter<IUserAllBlogListView>, IUserAllBlogListModel {
        public UserAllBlogListPresenter(IUserAllBlogListView view) : base(view) {
            this.view = view;
        }

        /// <summary>
        /// userId and pageIndex are forwarded unchanged. Only the callback is told the outcome; the
        /// stored view is not touched.
        /// </summary>
        public async Task GetUserAllBlogListAsync(string userId, int pageIndex, IGetUserAllBlogListCallBack callBack) {
            ApiResult<List<BlogModel>> result = await BlogData.GetUserAllBlogAsync(userId, pageIndex);
            if (result.Success) {
                callBack.GetUserAllBlogSuccess(result.Data);
            }
            else {
                callBack.GetUserAllBlogFail(result.Error);
            }
        }
    }
}
