/*
 * Declares how a link is saved to the user's collection. The caller passes a URL, a title and a
 * callback to AddCollectAsync, and learns the outcome only through the callback, which receives an
 * error text on failure.
 */
using pelvodex.spiders.Model.Response;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 添加收藏的接口
    /// </summary>
    public class AddCollectContract
    {
        public interface IAddCollect
        {
            Task AddCollectAsync(string url, string title, IAddCollectCallBack callBack);
        }

        #region CallBack

        public interface IAddCollectCallBack
        {
            void AddCollectSuccess();
            void AddCollectFail(string error);
        }

        #endregion
    }
}
