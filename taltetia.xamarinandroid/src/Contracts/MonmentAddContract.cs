/*
 * Declares posting a moment: the model takes the text and a callback, and reports only success or
 * an error string.
 */
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 博客园闪存新增
    /// </summary>
    public class MonmentAddContract
    {
        public interface IMonmentAddView : IBaseView
        {
        }

        #region View
        #endregion

        #region Presenter
        #endregion

        #region Model

        public interface IMonmentAddModel
        {
            /// <summary>
            /// 根据类型新增不同的闪存信息
            /// 发送的内容不能超过140字
            /// 如果内容过长则自动被截断
            /// </summary>
            /// <param name="monmentContent"></param>
            /// <param name="callBack"></param>
            Task AddMonmentAsync(string monmentContent, IMonmentAddCallBack callBack);
        }

        #endregion

        #region CallBack

        public interface IMonmentAddCallBack
        {
            /// <summary>
            /// Success carries no id or copy of the new post.
            /// </summary>
            void AddMonmentSuccess();
            void AddMonmentFail(string error);
        }



        #endregion
    }
}
