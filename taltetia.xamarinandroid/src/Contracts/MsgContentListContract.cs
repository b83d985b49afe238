/*
 * Declares the conversation view: the model loads every message of the thread identified by a
 * message id, and sends a reply described by ReplyMsgDto.
 */
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Contracts
{
    public class MsgContentListContract
    {
        public interface IMsgContentListView : IBaseView
        {
        }

        public interface IMsgContentListModel
        {
            /// <summary>
            /// 与某个人的全部站内信消息列表
            /// </summary>
            /// <param name="msgId"></param>
            /// <param name="callBack"></param>
            /// <returns></returns>
            Task GetMsgContentListDataAsync(int msgId, IGetMsgContentListCallBack callBack);

            Task ReplyMsgAsync(ReplyMsgDto dto, IReplyMsgCallBack callBack);
        }

        #region CallBack

        public interface IGetMsgContentListCallBack
        {
            /// <summary>
            /// Messages arrive as MsgContentModel, not the MsgModel used by the inbox lists.
            /// </summary>
            void GetMsgContentListSuccess(List<MsgContentModel> model);
            void GetMsgContentListFail(string error);
        }
        public interface IReplyMsgCallBack
        {
            /// <summary>
            /// Success carries no copy of the sent reply.
            /// </summary>
            void ReplyMsgSuccess();
            void ReplyMsgFail(string error);
        }

        #endregion
    }
}
