/*
 * Supplies ranking lists: a user ranking from UserData, a collection ranking from CollectData and
 * two blog rankings from BlogData. Each method awaits one request and then calls either the
 * success or the fail method of its callback.
 */
using taltetia.xamarinandroid.Contracts;
using pelvodex.spiders.Data;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using System.Collections.Generic;
using System.Threading.Tasks;
using static taltetia.xamarinandroid.Contracts.TopContract;

namespace taltetia.xamarinandroid.Presenter {
    public class TopPresenter : BasePresenter<ITopListView>, ITopListModel {
        public TopPresenter(ITopListView view) : base(view) {
            this.view = view;
        }

        /// <summary>
        /// Takes no page index or filter, so one request returns the whole list.
        /// </summary>
        public async Task GetTop3000UserDataAsync(IGetTop3000UserCallBack callBack) {
            ApiResult<List<TopUserModel>> result = await UserData.GetTop3000UserListAsync();
            if (result.Success) {
                callBack.GetTop3000UserSuccess(result.Data);
            }
            else {
                callBack.GetTop3000UserFail(result.Error);
            }
        }

        /// <summary>
        /// Unlike the other presenters, these methods take the callback first, followed by
        /// pageIndex here and the category model in the blog methods.
        /// </summary>
        public async Task GetTop30DayCollectDataAsync(IGetTop30DayCollectCallBack callBack, int pageIndex) {
            ApiResult<List<CollectTable>> result = await CollectData.GetCollectModelListTop30DayAsync(pageIndex);
            if (result.Success) {
                callBack.GetTop30DayCollectSuccess(result.Data);
            }
            else {
                callBack.GetTop30DayCollectFail(result.Error);
            }
        }

        /// <summary>
        /// The BlogCategoryModel is passed to BlogData as is. The two blog methods differ only in
        /// which BlogData query they call.
        /// </summary>
        public async Task GetTop10DayDiggBlogDataAsync(IGetTop10DayDiggBlogCallBack callBack, BlogCategoryModel model) {
            ApiResult<List<BlogModel>> result = await BlogData.GetBlogModelListTop10DiggAsync(model);
            if (result.Success) {
                callBack.GetTop10DayDiggBlogSuccess(result.Data);
            }
            else {
                callBack.GetTop10DayDiggBlogFail(result.Error);
            }
        }

        public async Task GetTop48HourViewBlogDataAsync(IGetTop48HourViewBlogCallBack callBack, BlogCategoryModel model) {
            ApiResult<List<BlogModel>> result = await BlogData.GetBlogModelListTop48ViewAsync(model);
            if (result.Success) {
                callBack.GetTop48HourViewBlogSuccess(result.Data);
            }
            else {
                callBack.GetTop48HourViewBlogFail(result.Error);
            }
        }
    }
}
