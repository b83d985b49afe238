/*
 * Declares the screen for one knowledge base article: the model loads the article by id and likes
 * it by the same id. Each call reports through its own callback with a model or an error string.
 */
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Response;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    public class KnowledgeContentContract
    {
        public interface IKnowledgeContentView : IBaseView
        {
        }


        public interface IKnowledgeContentModel
        {
            Task GetKnowledgeContentDataAsync(int id,IKnowledgeContentCallBack callBack);
            Task DiggKnowledgeAsync(int id, IDiggKnowledgeCallBack callBack);
        }

        #region CallBack

        public interface IKnowledgeContentCallBack
        {
            void GetKnowledgeContentSuccess(KnowledgeModel model);
            void GetKnowledgeContentFail(string error);
        }

        public interface IDiggKnowledgeCallBack
        {
            /// <summary>
            /// Liking passes on the server's reply model instead of only signalling completion.
            /// </summary>
            void DiggKnowledgeSuccess(ResponseIsSuccessMessageModel model);
            void DiggKnowledgeFail(string error);
        }

        #endregion


    }
}
