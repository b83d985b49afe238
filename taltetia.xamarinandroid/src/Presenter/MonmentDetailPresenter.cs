/*
 * Presenter for one Monment's detail screen: loading the detail, following and unfollowing its
 * author, adding and deleting comments, and deleting the Monment itself. Each method awaits a
 * static data-layer call and invokes exactly one success or fail method on the callback. Following
 * is the one two-step flow: a profile lookup by userId yields the UserGuid that the follow request
 * needs.
 */
using static taltetia.xamarinandroid.Contracts.MonmentDetailContract;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model.Request;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    public class MonmentDetailPresenter : BasePresenter<IMonmentDetailView>, IMonmentDetailModel
    {
        public MonmentDetailPresenter(IMonmentDetailView monmentView) : base(monmentView)
        {
            view = monmentView;
        }

        /// <summary>
        /// userId and monmentId are both forwarded to MonmentData, and the detail in the result's
        /// Data is handed to the callback as is.
        /// </summary>
        public async Task GetMonmentDetailAsync(string userId, int monmentId, IMonmentDetailCallBack callBack)
        {
            var monmentModelResult = await MonmentData.GetMonmentDetailAsync(userId, monmentId);
            if (monmentModelResult.Success)
            {
                callBack.GetMonmentDetailSuccess(monmentModelResult.Data);
            }
            else
            {
                callBack.GetMonmentDetailFail(monmentModelResult.Error);
            }
        }

        public async Task AddFollowUserAsync(string userId, IAddFollowUserCallBack callBack)
        {
            // The follow request takes a user guid rather than the userId, so the profile is
            // fetched first to obtain it.
            var userModelResult = await UserData.GetUserProfileDataAsync(userId);
            if (userModelResult.Success)
            {
                var modelResult = await FansFocusUserData.AddFocusAsync(userModelResult.Data.UserGuid);
                if (modelResult.Success)
                {
                    // The guid passed back is the same value DeleteFollowUserAsync takes, so an
                    // unfollow needs no second profile lookup.
                    callBack.AddFollowUserSuccess(userModelResult.Data.UserGuid);
                }
                else
                {
                    // Here the follow step itself failed, so its Error is reported; the outer else
                    // reports the profile lookup's Error instead.
                    callBack.AddFollowUserFail(modelResult.Error);
                }
            }
            else
            {
                callBack.AddFollowUserFail(userModelResult.Error);
            }
        }

        /// <summary>
        /// Unfollow uses the user guid directly, with no lookup.
        /// </summary>
        public async Task DeleteFollowUserAsync(string userGuid, IDeleteFollowUserCallBack callBack)
        {
            var deleteResult = await FansFocusUserData.DeleteFocusAsync(userGuid);
            if (deleteResult.Success)
            {
                callBack.DeleteFollowUserSuccess();
            }
            else
            {
                callBack.DeleteFollowUserFail(deleteResult.Error);
            }
        }

        /// <summary>
        /// Comment add, comment delete and Monment delete share one pattern: a model or id goes to
        /// the data layer, and no data comes back on success.
        /// </summary>
        public async Task AddMonmentCommentAsync(MonmentAddCommentModel model, IMonmentAddCommentCallBack callBack)
        {
            var modelResult = await CommentData.AddCommentMonmentAsync(model);
            if (modelResult.Success)
            {
                callBack.AddMonmentCommentSuccess();
            }
            else
            {
                callBack.AddMonmentCommentFail(modelResult.Error);
            }
        }

        public async Task DeleteMonmentCommentAsync(int commentId, IMonmentDeleteCommentCallBack callBack)
        {
            var modelResult = await CommentData.DeleteMonmentCommentAsync(commentId);
            if (modelResult.Success)
            {
                callBack.DeleteMonmentCommentSuccess();
            }
            else
            {
                callBack.DeleteMonmentCommentFail(modelResult.Error);
            }
        }

        public async Task DeleteMonmentAsync(int monmentId, IMonmentDeleteCallBack callBack)
        {
            var modelResult = await MonmentData.DeleteMonmentAsync(monmentId);
            if (modelResult.Success)
            {
                callBack.DeleteMonmentSuccess();
            }
            else
            {
                callBack.DeleteMonmentFail(modelResult.Error);
            }
        }
    }
}
