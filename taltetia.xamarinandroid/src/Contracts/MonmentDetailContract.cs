/*
 * Declares the moment detail screen: loading one moment for a user, adding and deleting its
 * comments, deleting the moment, and following or unfollowing a user. Each model method reports
 * through its own callback, and every fail method takes an error string.
 */
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 闪存详情信息
    /// </summary>
    public class MonmentDetailContract
    {
        #region View


        public interface IMonmentDetailView : IBaseView
        {
            void SetLocalMonmentList();

        }

        #endregion

        #region Presenter


        #endregion

        #region Model

        public interface IMonmentDetailModel
        {
            Task GetMonmentDetailAsync(string userId, int  monmentId,IMonmentDetailCallBack callBack);
            Task AddMonmentCommentAsync(MonmentAddCommentModel model, IMonmentAddCommentCallBack callBack);
            Task DeleteMonmentCommentAsync(int commentId, IMonmentDeleteCommentCallBack callBack);
            Task DeleteMonmentAsync(int monmentId, IMonmentDeleteCallBack callBack);
            /// <summary>
            /// Following takes a user id but unfollowing takes a user GUID, so the caller has to
            /// keep the GUID that AddFollowUserSuccess may pass back.
            /// </summary>
            Task AddFollowUserAsync(string userId, IAddFollowUserCallBack callBack);
            Task DeleteFollowUserAsync(string userGuid, IDeleteFollowUserCallBack callBack);

        }

        #endregion

        #region CallBack

        public interface IMonmentDeleteCallBack
        {
            void DeleteMonmentSuccess();
            void DeleteMonmentFail(string error);
        }

        public interface IAddFollowUserCallBack
        {
            /// <summary>
            /// The GUID defaults to null, so implementations should allow for being called without
            /// one.
            /// </summary>
            void AddFollowUserSuccess(string userGuid=null);
            void AddFollowUserFail(string error);
        }

        public interface IDeleteFollowUserCallBack
        {
            void DeleteFollowUserSuccess();
            void DeleteFollowUserFail(string error);
        }

        public interface IMonmentDetailCallBack
        {
            void GetMonmentDetailSuccess(MonmentModel model);
            void GetMonmentDetailFail(string error);
        }

        /// <summary>
        /// Adding a comment reports only success or an error, with no data about the new comment.
        /// </summary>
        public interface IMonmentAddCommentCallBack
        {
            void AddMonmentCommentSuccess();
            void AddMonmentCommentFail(string error);
        }
        public interface IMonmentDeleteCommentCallBack
        {
            void DeleteMonmentCommentSuccess();
            void DeleteMonmentCommentFail(string error);
        }





        #endregion

    }
}
