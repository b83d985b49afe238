/*
 * Declares the knowledge base list: the model fetches one page by index, with no category filter,
 * and returns a list of KnowledgeModel or an error string through the callback. The view can also
 * show a stored list.
 */
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 知识库列表接口
    /// </summary>
    public class KnowledgeListContract
    {
        #region View


        public interface IKnowledgeListView : IBaseView
        {
            void SetLocalKnowledgeList();

        }

        #endregion

        #region Presenter


        #endregion

        #region Model

        public interface IKnowledgeListModel
        {
            Task GetKnowledgeListDataAsync(int pageIndex,IKnowledgeListCallBack callBack);

        }

        #endregion

        #region CallBack

       
        public interface IKnowledgeListCallBack
        {
            void GetKnowledgeListSuccess(List<KnowledgeModel> model);
            void GetKnowledgeListFail(string error);
        }

        #endregion

    }
}
