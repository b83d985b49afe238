/*
 * Fetches Monment lists for two screens: a category list driven by a url, and a paged list
 * selected by a type string. Both forward to MonmentData and report through exactly one success or
 * fail callback method.
 */
using static taltetia.xamarinandroid.Contracts.MonmentContract;
using taltetia.xamarinandroid.ViewModels.Request;
using pelvodex.spiders.HttpData;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    public class MonmentListPresenter : BasePresenter<IMonmentListView>, IMonmentListModel
    {
        public MonmentListPresenter(IMonmentListView monmentView) : base(monmentView)
        {
            view = monmentView;
        }

        /// <summary>
        /// 闪存列表
        /// </summary>
        /// <param name="monmentCategoryModel"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task GetMonmentListDataAsync(MonmentCategoryModel monmentCategoryModel, IMonmentListCallBack callBack)
        {
            // Only the category model's Url is used; its other members play no part in the
            // request.
            var monmentListModelResult = await MonmentData.GetMonmentListAsync(monmentCategoryModel.Url);
            if (monmentListModelResult.Success)
            {
                callBack.GetMonmentListSuccess(monmentListModelResult.Data);
            }
            else
            {
                callBack.GetMonmentListFail(monmentListModelResult.Error);
            }
        }

        /// <summary>
        /// monmentType and pageIndex go through unchanged, with no range check on pageIndex here,
        /// and the returned list reaches the callback as is.
        /// </summary>
        public async Task GetMonmentReplyMeListAsync(string monmentType, int pageIndex, IGetMonmentReplyMeListCallBack callBack)
        {
            var monmentListModelResult = await MonmentData.GetMonmentReplyMeListAsync(monmentType, pageIndex);
            if (monmentListModelResult.Success)
            {
                callBack.GetMonmentReplyMeListSuccess(monmentListModelResult.Data);
            }
            else
            {
                callBack.GetMonmentReplyMeListFail(monmentListModelResult.Error);
            }
        }
    }
}
