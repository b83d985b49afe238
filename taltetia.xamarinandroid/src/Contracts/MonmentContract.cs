/*
 * Declares two moment fetches. One is the main list, selected and paged by a MonmentCategoryModel
 * from the app's own request view models. The other is a paged list of replies to the user, chosen
 * by a type string. Each reports through its own callback with a list or an error string.
 */
using taltetia.xamarinandroid.ViewModels.Request;
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    public class MonmentContract
    {
        #region View


        public interface IMonmentListView : IBaseView
        {
            void SetLocalMonmentList();

        }

        #endregion

        #region Presenter


        #endregion

        #region Model

        public interface IMonmentListModel
        {
            Task GetMonmentListDataAsync(MonmentCategoryModel monmentCategoryModel,IMonmentListCallBack callBack);
            /// <summary>
            /// monmentType is a string that selects which list of replies to the user is fetched,
            /// paged by pageIndex.
            /// </summary>
            Task GetMonmentReplyMeListAsync(string monmentType, int pageIndex, IGetMonmentReplyMeListCallBack callBack);
        }

        #endregion

        #region CallBack


        public interface IGetMonmentReplyMeListCallBack
        {
            /// <summary>
            /// Replies arrive as MonmentReplyMeModel, a different shape from the MonmentModel
            /// entries of the main list.
            /// </summary>
            void GetMonmentReplyMeListSuccess(List<MonmentReplyMeModel> model);
            void GetMonmentReplyMeListFail(string error);
        }

        public interface IMonmentListCallBack
        {
            void GetMonmentListSuccess(List<MonmentModel> model);
            void GetMonmentListFail(string error);
        }

        #endregion


    }
}
