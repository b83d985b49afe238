/*
 * Loads the question list for a category by passing the category model's Url to
 * QuestionData.GetQuestionListAsync, then calls either the success method with the list or the
 * fail method with Error.
 */
using static taltetia.xamarinandroid.Contracts.QuestionListContract;
using taltetia.xamarinandroid.ViewModels.Request;
using pelvodex.spiders.HttpData;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    public class QuestionListPresenter : BasePresenter<IQuestionListView>, IQuestionListModel
    {
        public QuestionListPresenter(IQuestionListView questionListView) : base(questionListView)
        {
            view = questionListView;
        }

        /// <summary>
        /// 问题列表
        /// </summary>
        /// <param name="questionCategoryModel"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task GetQuestionListDataAsync(QuestionCategoryModel questionCategoryModel, IQuestionListCallBack callBack)
        {
            // Only Url is read from the category model, so a null model throws here before any
            // request is made.
            var questionModelResult = await QuestionData.GetQuestionListAsync(questionCategoryModel.Url);
            if (questionModelResult.Success)
            {
                callBack.GetQuestionListSuccess(questionModelResult.Data);
            }
            else
            {
                callBack.GetQuestionListFail(questionModelResult.Error);
            }
        }
    }
}
