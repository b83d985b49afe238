/*
 * Presenter for a question's detail screen: loading the question, adding, editing and deleting
 * answers, deleting the question, and following or unfollowing a user. Every call except following
 * is one awaited QuestionData or FansFocusUserData request, followed by exactly one success or
 * fail callback method. Following first resolves the userId to a UserGuid through UserData. The
 * follow pair repeats the code in MonmentDetailPresenter and UserHomePresenter.
 */
using static taltetia.xamarinandroid.Contracts.QuestionDetailContract;
using pelvodex.spiders.Data;
using pelvodex.spiders.HttpData;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    public class QuestionDetailPresenter : BasePresenter<IQuestionDetailView>, IQuestionDetailModel
    {
        public QuestionDetailPresenter(IQuestionDetailView View) : base(View)
        {
            view = View;
        }

        /// <summary>
        /// 回答
        /// </summary>
        /// <param name="answerContent"></param>
        /// <param name="questionId"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task AddAnswerAsync(string answerContent, int questionId, IAddAnswerCallBack callBack)
        {
            // The answer text goes to QuestionData with the question id; success carries no data,
            // so the new answer is not returned here.
            var modelResult = await QuestionData.AddAnswerAsync(answerContent, questionId);
            if (modelResult.Success)
            {
                callBack.AddAnswerSuccess();
            }
            else
            {
                callBack.AddAnswerFail(modelResult.Error);
            }
        }

        /// <summary>
        /// Deletion is keyed by answerId alone; the question id is not needed.
        /// </summary>
        public async Task DeleteAnswerAsync(int answerId, IDeleteAnswerCallBack callBack)
        {
            var modelResult = await QuestionData.DeleteAnswerAsync(answerId);
            if (modelResult.Success)
            {
                callBack.DeleteAnswerSuccess();
            }
            else
            {
                callBack.DeleteAnswerFail(modelResult.Error);
            }
        }

        /// <summary>
        /// Deleting the question needs only its id, and success carries no data.
        /// </summary>
        public async Task DeleteQuestionAsync(int questionId, IDeleteQuestionCallBack callBack)
        {
            var modelResult = await QuestionData.DeleteQuestionAsync(questionId);
            if (modelResult.Success)
            {
                callBack.DeleteQuestionSuccess();
            }
            else
            {
                callBack.DeleteQuestionFail(modelResult.Error);
            }
        }

        /// <summary>
        /// The whole question detail from the result's Data goes to the callback;
        /// AnswerCommentPresenter also fetches this detail to read an answer's comments.
        /// </summary>
        public async Task GetQuestionDetailAsync(int questionId, IQuestionDetailCallBack callBack)
        {
            var questionDetailModelResult = await QuestionData.GetQuestionDetailAsync(questionId);
            if (questionDetailModelResult.Success)
            {
                callBack.GetQuestionDetailSuccess(questionDetailModelResult.Data);
            }
            else
            {
                callBack.GetQuestionDetailFail(questionDetailModelResult.Error);
            }
        }

        /// <summary>
        /// The new text comes first, then answerId, matching the order of the data-layer call.
        /// </summary>
        public async Task ModifyAnswerAsync(string answerContent, int answerId, IModifyAnswerCallBack callBack)
        {
            var modelResult = await QuestionData.ModifyAnswerAsync(answerContent, answerId);
            if (modelResult.Success)
            {
                callBack.ModifyAnswerSuccess();
            }
            else
            {
                callBack.ModifyAnswerFail(modelResult.Error);
            }
        }

        public async Task AddFollowUserAsync(string userId, IAddFollowUserCallBack callBack)
        {
            // The userId is turned into a UserGuid by a profile lookup. If that lookup fails, no
            // follow request is sent and the lookup's Error is reported.
            var userModelResult = await UserData.GetUserProfileDataAsync(userId);
            if (userModelResult.Success)
            {
                var modelResult = await FansFocusUserData.AddFocusAsync(userModelResult.Data.UserGuid);
                if (modelResult.Success)
                {
                    // The guid handed back is the value DeleteFollowUserAsync takes.
                    callBack.AddFollowUserSuccess(userModelResult.Data.UserGuid);
                }
                else
                {
                    callBack.AddFollowUserFail(modelResult.Error);
                }
            }
            else
            {
                callBack.AddFollowUserFail(userModelResult.Error);
            }
        }

        /// <summary>
        /// Unfollow uses the user guid directly, with no profile lookup.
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
    }
}
