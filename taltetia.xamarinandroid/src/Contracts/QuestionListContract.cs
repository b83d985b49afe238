/*
 * Declares the question wall list: the model loads questions for a QuestionCategoryModel from the
 * app's own request view models. It returns a list of QuestionModel or an error string, and the
 * view can also show a stored list.
 */
using taltetia.xamarinandroid.ViewModels.Request;
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 提问墙列表信息
    /// </summary>
    public class QuestionListContract
    {
        #region View


        public interface IQuestionListView : IBaseView
        {
            void SetLocalQuestionList();

        }

        #endregion

        #region Presenter


        #endregion

        #region Model

        public interface IQuestionListModel
        {
            /// <summary>
            /// The category model carries the category and paging.
            /// </summary>
            Task GetQuestionListDataAsync(QuestionCategoryModel questionCategoryModel,IQuestionListCallBack callBack);

        }

        #endregion

        #region CallBack

      

        public interface IQuestionListCallBack
        {
            /// <summary>
            /// Entries use the same QuestionModel type that the detail screen receives.
            /// </summary>
            void GetQuestionListSuccess(List<QuestionModel> model);
            void GetQuestionListFail(string error);
        }

        #endregion

    }
}
