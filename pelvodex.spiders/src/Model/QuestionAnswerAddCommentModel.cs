/*
 * Carries the fields for a comment on an answer. The constructor sets answer, question and
 * content, and always fixes FormatType at 2.
 */
namespace pelvodex.spiders.Model
{
    public class QuestionAnswerAddCommentModel
    {
        public QuestionAnswerAddCommentModel(int answerId, int questionId, string content)
        {
            AnswerId = answerId;
            QuestionId = questionId;
            Content = content;
            FormatType = 2;
        }
        public int AnswerId { get; set; }
        /// <summary>
        /// ParentCommentId and QuestionTitle are not set by the constructor and stay 0 or null
        /// unless assigned later.
        /// </summary>
        public int ParentCommentId { get; set; }
        public int QuestionId { get; set; }
        public string QuestionTitle { get; set; }
        public string Content { get; set; }
        public int FormatType { get; set; }
    }
}
