/*
 * Declares the user's saved-items screen: the model loads a page of saved items and deletes one by
 * id, and each call reports through its own callback. The view adds a method for showing the
 * stored list.
 */
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 我的收藏
    /// </summary>
    public class CollectListContract
    {

        #region View


        public interface ICollectListView : IBaseView
        {
            void SetLocalCollectList();

        }



        #endregion

        #region Presenter


        #endregion

        #region Model


        public interface ICollectModel
        {
            /// <summary>
            /// 获取收藏的列表数据
            /// </summary>
            /// <param name="pageIndex"></param>
            /// <param name="callBack"></param>
            Task GetCollectListDataAsync(int pageIndex, ICollectListCallBack callBack);


            /// <summary>
            /// 删除收藏
            /// </summary>
            /// <param name="collectId"></param>
            /// <param name="callBack"></param>
            Task DeleteCollectAsync(int collectId, IDeleteCollectCallBack callBack);
        }

        #endregion

        #region CallBack


        public interface ICollectListCallBack
        {
            /// <summary>
            /// Items arrive as CollectTable rows, the same type the 30-day ranking in TopContract
            /// returns.
            /// </summary>
            void GetCollectListSuccess(List<CollectTable> model);
            void GetCollectListFail(string error);
        }

        public interface IDeleteCollectCallBack
        {
            /// <summary>
            /// Success carries nothing about the removed item, and failure gives only an error
            /// string.
            /// </summary>
            void DeleteSuccess();
            void DeleteFail(string error);
        }



        #endregion


    }
}
