/*
 * Declares the three message lists (inbox, outbox and unread), each loaded one page at a time. All
 * three deliver a list of MsgModel, yet each has its own callback interface with distinctly named
 * methods. This lets one class implement all three and still tell which list a result belongs to.
 */
using pelvodex.spiders.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    /// <summary>
    /// 站内信三个列表（收信，发信，未读）
    /// </summary>
    public class MsgListContract
    {
        public interface IMsgListView : IBaseView
        {
        }


        /// <summary>
        /// Every method takes the page index first and the callback second.
        /// </summary>
        public interface IMsgListModel
        {
            /// <summary>
            /// 收件箱列表数据
            /// </summary>
            /// <param name="callBack"></param>
            /// <param name="pageIndex"></param>
            /// <returns></returns>
            Task GetMsgInListDataAsync(int pageIndex,IGetMsgInListCallBack callBack);

            /// <summary>
            /// 发件箱列表数据
            /// </summary>
            /// <param name="callBack"></param>
            /// <param name="pageIndex"></param>
            /// <returns></returns>
            Task GetMsgOutListDataAsync(int pageIndex, IGetMsgOutListCallBack callBack);

            /// <summary>
            /// 未读的站内信列表
            /// </summary>
            /// <param name="callBack"></param>
            /// <param name="pageIndex"></param>
            /// <returns></returns>
            Task GetMsgUnReadListDataAsync(int pageIndex, IGetMsgUnreadListCallBack callBack);
        }

        #region CallBack
        public interface IGetMsgInListCallBack
        {
            void GetMsgInListSuccess(List<MsgModel> model);
            void GetMsgInListFail(string error);
        }

        public interface IGetMsgOutListCallBack
        {
            void GetMsgOutListSuccess(List<MsgModel> model);
            void GetMsgOutListFail(string error);
        }

        public interface IGetMsgUnreadListCallBack
        {
            /// <summary>
            /// Unread messages use the same MsgModel shape as the other two lists.
            /// </summary>
            void GetMsgUnreadListSuccess(List<MsgModel> model);
            void GetMsgUnreadListFail(string error);
        }



        #endregion
    }
}
