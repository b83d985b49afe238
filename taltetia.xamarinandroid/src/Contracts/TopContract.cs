/*
 * Declares the ranking lists: blogs ranked by views over 48 hours and by diggs over 10 days, each
 * filtered by a BlogCategoryModel; a user ranking with no parameters; and collections over 30
 * days, paged by index. Each list has its own callback with a distinct success method.
 */
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 排行榜的三个分类，48小时阅读排行榜，10天排行榜，3000名用户排行榜
    /// </summary>
    public class TopContract
    {
        public interface ITopListView : IBaseView
        {
        }

        /// <summary>
        /// Unlike the other contracts, these methods take the callback first and the other argument
        /// second.
        /// </summary>
        public interface ITopListModel
        {

            /// <summary>
            /// 获取48小时阅读排行榜数据
            /// </summary>
            /// <param name="callBack"></param>
            /// <param name="model"></param>
            /// <returns></returns>
            Task GetTop48HourViewBlogDataAsync(IGetTop48HourViewBlogCallBack callBack,BlogCategoryModel model);

            /// <summary>
            /// 获取10天排行榜数据
            /// </summary>
            /// <param name="callBack"></param>
            /// <param name="model"></param>
            /// <returns></returns>
            Task GetTop10DayDiggBlogDataAsync(IGetTop10DayDiggBlogCallBack callBack,BlogCategoryModel model);
           
            /// <summary>
            /// 获取3000名用户排行榜数据
            /// </summary>
            /// <param name="callBack"></param>
            /// <returns></returns>
            Task GetTop3000UserDataAsync(IGetTop3000UserCallBack callBack);

            /// <summary>
            /// 获取30天排行榜数据
            /// </summary>
            /// <param name="callBack"></param>
            /// <param name="pageIndex"></param>
            /// <returns></returns>
            Task GetTop30DayCollectDataAsync(IGetTop30DayCollectCallBack callBack,int pageIndex);
        }

        #region CallBack

        public interface IGetTop30DayCollectCallBack
        {
            /// <summary>
            /// Entries are CollectTable rows, the type the saved-items list also uses.
            /// </summary>
            void GetTop30DayCollectSuccess(List<CollectTable> model);
            void GetTop30DayCollectFail(string error);
        }

        public interface IGetTop10DayDiggBlogCallBack
        {
            /// <summary>
            /// Both blog rankings deliver BlogModel lists, but through separate callbacks, so one
            /// class can receive both and tell them apart.
            /// </summary>
            void GetTop10DayDiggBlogSuccess(List<BlogModel> model);
            void GetTop10DayDiggBlogFail(string error);
        }

        public interface IGetTop3000UserCallBack
        {
            /// <summary>
            /// Users arrive as TopUserModel, not UserProfileModel.
            /// </summary>
            void GetTop3000UserSuccess(List<TopUserModel> model);
            void GetTop3000UserFail(string error);
        }

        public interface IGetTop48HourViewBlogCallBack
        {
            void GetTop48HourViewBlogSuccess(List<BlogModel> model);
            void GetTop48HourViewBlogFail(string error);
        }

        #endregion
    }
}
