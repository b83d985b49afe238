/*
 * Presenter for an answer's comments. Each method awaits one static data-layer call, then uses the
 * result's Success flag to invoke exactly one success or fail method on the callback it was given,
 * passing Error on failure. Adding, deleting and voting go straight to CommentData. Listing
 * instead loads the whole question through QuestionData and picks the answer's comments out of it.
 * If an awaited call throws, no callback runs and the exception surfaces through the returned
 * Task.
 */
using static taltetia.xamarinandroid.Contracts.AnswerCommentContract;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Response;
using System.Linq;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    public class AnswerCommentPresenter : BasePresenter<IAnswerCommentView>, IAnswerCommentModel
    {
        public AnswerCommentPresenter(IAnswerCommentView View) : base(View)
        {
            view = View;
        }

        /// <summary>
        /// 新建评论
        /// </summary>
        /// <param name="model"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task AddAnswerCommentAsync(QuestionAnswerAddCommentModel model, IAddAnswerCommentCallBack callBack)
        {
            var result = await CommentData.AddCommentAnswerAsync(model);
            if (result.Success)
            {
                callBack.AddAnswerCommentSuccess();
            }
            else
            {
                callBack.AddAnswerCommentFail(result.Error);
            }
        }

        /// <summary>
        /// 删除回答评论
        /// </summary>
        /// <param name="questionId"></param>
        /// <param name="commentId"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task DeleteAnswerCommentAsync(int questionId, int commentId, IDeleteAnswerCommentCallBack callBack)
        {
            var result = await CommentData.DeleteAnswerCommentAsync(questionId, commentId);
            if (result.Success)
            {
                callBack.DeleteAnswerCommentSuccess();
            }
            else
            {
                callBack.DeleteAnswerCommentFail(result.Error);
            }
        }

        /// <summary>
        /// actionType is passed to the data layer unchanged, and the success callback receives
        /// result.Data, whatever the data layer returned for the vote.
        /// </summary>
        public async Task DiggOrBuryAnswerCommentAsync(int commentId, string actionType, IDiggOrBuryAnswerCommentCallBack callBack)
        {
            var result = await CommentData.DiggOrBuryAnswerCommentAsync(commentId, actionType);
            if (result.Success)
            {
                callBack.DiggOrBuryAnswerCommentSuccess(result.Data);
            }
            else
            {
                callBack.DiggOrBuryAnswerCommentFail(result.Error);
            }
        }

        public async Task GetAnswerCommentListAsync(int questionId, int answerId, IGetAnswerCommentListCallBack callBack)
        {
            // There is no per-answer comment request here: the full question detail is fetched and
            // the comments are read from its answer list.
            var questionModelResult = await QuestionData.GetQuestionDetailAsync(questionId);
            if (questionModelResult.Success)
            {
                // A question with a null or empty answer list is reported as a failure with the
                // fixed no-comments message, not as an empty success.
                if (questionModelResult.Data.AnswerList == null || questionModelResult.Data.AnswerList.Count <= 0)
                {
                    callBack.GetAnswerCommentListFail("暂时没有评论");
                }
                else
                {
                    // Example: with answers whose ids are 5 and 7 and an answerId of 9, this gives
                    // null, which the next check reports with the same no-comments message. If two
                    // answers shared an AnswerId, the first match would be used.
                    var answerModel = questionModelResult.Data.AnswerList.Where(s => s.AnswerId == answerId).FirstOrDefault();
                    if (answerModel == null || answerModel.CommentList == null || answerModel.CommentList.Count <= 0)
                    {
                        callBack.GetAnswerCommentListFail("暂时没有评论");
                    }
                    else
                    {
                        callBack.GetAnswerCommentListSuccess(answerModel.CommentList);
                    }
                }
            }
            else
            {
                callBack.GetAnswerCommentListFail(questionModelResult.Error);
            }
        }
    }
}
