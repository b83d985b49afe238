/*
 * Declares the model side of comments on question answers: delete, vote, list and add. Each async
 * method returns a plain Task and reports its outcome through its own callback. Each callback
 * pairs a success method with a fail method that takes an error string.
 */
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Response;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 提问墙的评论
    /// </summary>
    public class AnswerCommentContract
    {
        public interface IAnswerCommentView : IBaseView
        {
        }

        public interface IAnswerCommentModel
        {
            /// <summary>
            /// Deletion names the question as well as the comment.
            /// </summary>
            Task DeleteAnswerCommentAsync(int questionId, int commentId, IDeleteAnswerCommentCallBack callBack);
            Task DiggOrBuryAnswerCommentAsync(int commentId, string actionType, IDiggOrBuryAnswerCommentCallBack callBack);
            Task GetAnswerCommentListAsync(int questionId, int answerId, IGetAnswerCommentListCallBack callBack);
            Task AddAnswerCommentAsync(QuestionAnswerAddCommentModel model, IAddAnswerCommentCallBack callBack);
        }

        #region CallBack

        public interface IDeleteAnswerCommentCallBack
        {
            void DeleteAnswerCommentSuccess();
            void DeleteAnswerCommentFail(string error);
        }

        public interface IDiggOrBuryAnswerCommentCallBack
        {
            /// <summary>
            /// Success passes on the server's JSON reply rather than only signalling completion.
            /// </summary>
            void DiggOrBuryAnswerCommentSuccess(ResponseJsonModel resultModel);
            void DiggOrBuryAnswerCommentFail(string error);
        }

        public interface IGetAnswerCommentListCallBack
        {
            /// <summary>
            /// Answer comments reuse BlogCommentModel, the type that blog and news comments also
            /// use.
            /// </summary>
            void GetAnswerCommentListSuccess(List<BlogCommentModel> commentList);
            void GetAnswerCommentListFail(string error);
        }

        public interface IAddAnswerCommentCallBack
        {
            void AddAnswerCommentSuccess();
            void AddAnswerCommentFail(string error);
        }
        #endregion
    }
}
