/*
 * Declares the question detail screen: loading a question, adding, editing and deleting answers,
 * deleting the question, and following or unfollowing a user. Each model method answers through
 * its own callback, whose fail method takes an error string.
 */
using pelvodex.spiders.Model;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 提问详情信息
    /// </summary>
    public class QuestionDetailContract
    {
        #region View


        public interface IQuestionDetailView : IBaseView
        {
            void SetLocalQuestionList();

        }

        #endregion

        #region Presenter


        #endregion

        #region Model

        public interface IQuestionDetailModel
        {
            Task GetQuestionDetailAsync(int questionId, IQuestionDetailCallBack callBack);
            /// <summary>
            /// Adding an answer is keyed by question id, while editing and deleting are keyed by
            /// answer id.
            /// </summary>
            Task AddAnswerAsync(string answerContent,int questionId,IAddAnswerCallBack callBack);
            Task ModifyAnswerAsync(string answerContent, int answerId, IModifyAnswerCallBack callBack);
            Task DeleteAnswerAsync(int answerId,IDeleteAnswerCallBack callBack);
            Task DeleteQuestionAsync(int questionId, IDeleteQuestionCallBack callBack);

            /// <summary>
            /// Following takes a user id and unfollowing a user GUID; the GUID comes back through
            /// AddFollowUserSuccess.
            /// </summary>
            Task AddFollowUserAsync(string userId, IAddFollowUserCallBack callBack);
            Task DeleteFollowUserAsync(string userGuid, IDeleteFollowUserCallBack callBack);

        }

        #endregion

        #region CallBack

        public interface IDeleteQuestionCallBack
        {
            void DeleteQuestionSuccess();
            void DeleteQuestionFail(string error);
        }

        public interface IAddFollowUserCallBack
        {
            /// <summary>
            /// Here the GUID has no default, unlike the same-named callbacks in
            /// MonmentDetailContract and UserHomeContract.
            /// </summary>
            void AddFollowUserSuccess(string userGuid);
            void AddFollowUserFail(string error);
        }

        public interface IDeleteFollowUserCallBack
        {
            void DeleteFollowUserSuccess();
            void DeleteFollowUserFail(string error);
        }

        public interface IModifyAnswerCallBack
        {
            void ModifyAnswerSuccess();
            void ModifyAnswerFail(string error);

        }

        public interface IAddAnswerCallBack
        {
            void AddAnswerSuccess();
            void AddAnswerFail(string error);
        }

        public interface IQuestionDetailCallBack
        {
            /// <summary>
            /// Success passes the whole QuestionModel rather than separate parts.
            /// </summary>
            void GetQuestionDetailSuccess(QuestionModel model);
            void GetQuestionDetailFail(string error);
        }

        public interface IDeleteAnswerCallBack
        {
            void DeleteAnswerSuccess();
            void DeleteAnswerFail(string error);
        }

        public interface IMonmentDeleteCallBack
        {
            void DeleteMonmentSuccess();
            void DeleteMonmentFail(string error);
        }

        public interface IMonmentDeleteCommentCallBack
        {
            void DeleteMonmentCommentSuccess();
            void DeleteMonmentCommentFail(string error);
        }

        #endregion
    }
}
