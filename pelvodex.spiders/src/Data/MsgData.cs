/*
 * Reads the private-message inbox, outbox, unread list, a single conversation and the unread
 * count, and posts replies, all against the msg host with RequestClient.CnblogCookies. Each method
 * has the same shape: a null local result, one awaited request helper, and success and error
 * lambdas that assign OK or Fail before the result is returned. The three folder lists share
 * ListMsgListParse and differ only in the path segment, while a conversation goes through
 * ListMsgContentListParse. The reply and count calls inspect the raw body with a regex or
 * int.TryParse instead of an HTML parser.
 */
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Utils;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace pelvodex.spiders.Data
{
    /// <summary>
    /// 短消息
    /// </summary>
    public class MsgData
    {
        /// <summary>
        /// Returns one inbox page; pageIndex goes straight into the path, so its range is whatever
        /// the site accepts. RequestGet runs one of the callbacks before it returns, so result is
        /// OK or Fail, never null.
        /// </summary>
        public static async Task<ApiResult<List<MsgModel>>> GetMsgInListAsync(int pageIndex)
        {
            ApiResult<List<MsgModel>> result = null;
            await RequestGet.GetContentStringAsync($"https://msg.pelvodex.com/Inbox/{pageIndex}",
                content =>
                {
                    // Whatever ListMsgListParse returns is passed on as OK with no null check.
                    var list = HtmlParseUtil.ListMsgListParse(content);
                    result = ApiResult<List<MsgModel>>.OK(list);
                }, error =>
                {
                    result = ApiResult<List<MsgModel>>.Fail(error);
                }, RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获取消息详情
        /// </summary>
        /// <param name="msgId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<MsgContentModel>>> GetMsgContentListAsync(int msgId)
        {
            ApiResult<List<MsgContentModel>> result = null;
            // msgId selects one conversation; its page goes to ListMsgContentListParse, which
            // yields a list of message entries rather than a single model.
            await RequestGet.GetContentStringAsync($"https://msg.pelvodex.com/item/{msgId}",
                content =>
                {
                    var list = HtmlParseUtil.ListMsgContentListParse(content);
                    result = ApiResult<List<MsgContentModel>>.OK(list);
                }, error =>
                {
                    result = ApiResult<List<MsgContentModel>>.Fail(error);
                }, RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获取发件箱的消息列表
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<MsgModel>>> GetMsgOutListAsync(int pageIndex)
        {
            ApiResult<List<MsgModel>> result = null;
            // Same parser as the inbox, so outbox rows come back in the same MsgModel shape; only
            // the Outbox path segment differs.
            await RequestGet.GetContentStringAsync($"https://msg.pelvodex.com/Outbox/{pageIndex}",
                content =>
                {
                    var list = HtmlParseUtil.ListMsgListParse(content);
                    result = ApiResult<List<MsgModel>>.OK(list);
                }, error =>
                {
                    result = ApiResult<List<MsgModel>>.Fail(error);
                }, RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获取未读的消息列表
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<MsgModel>>> GetMsgUnreadListAsync(int pageIndex)
        {
            ApiResult<List<MsgModel>> result = null;
            await RequestGet.GetContentStringAsync($"https://msg.pelvodex.com/unread/{pageIndex}",
                content =>
                {
                    var list = HtmlParseUtil.ListMsgListParse(content);
                    result = ApiResult<List<MsgModel>>.OK(list);
                }, error =>
                {
                    result = ApiResult<List<MsgModel>>.Fail(error);
                }, RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 回复短消息
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public static async Task<ApiResult<bool>> ReplyMsgAsync(ReplyMsgDto dto)
        {
            ApiResult<bool> result = null;
            // The dto goes to RequestPost unchanged as the request model, with the cookie
            // collection passed by name.
            await RequestPost.PostAsync("https://msg.pelvodex.com/api/message/reply", dto,
                content =>
                {
                    // The pattern is a single character class, so any one digit, '(' or '['
                    // anywhere in the body counts as success; a body with none of those characters
                    // is returned whole as the Fail message.
                    var isSuccess = Regex.Match(content, @"[([0-9]+", RegexOptions.IgnoreCase).Success;
                    if (isSuccess)
                    {
                        result = ApiResult<bool>.OK(true);
                    }
                    else
                    {
                        result = ApiResult<bool>.Fail(content);
                    }
                }, error =>
                {
                    result = ApiResult<bool>.Fail(error);
                }, cookieCollection: RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获取未读消息数量
        /// </summary>
        /// <returns></returns>
        public static async Task<ApiResult<int>> GetMsgUnreadCountAsync()
        {
            ApiResult<int> result = null;
            await RequestGet.GetContentStringAsync("https://msg.pelvodex.com/api/message/GetNewMsgCount",
                content =>
                {
                    // int.TryParse decides the outcome: a body of "3" gives OK(3), while "3 new",
                    // an empty body or a number beyond int range fails the parse and the raw body
                    // becomes the Fail message.
                    if (int.TryParse(content, out int unreadCount))
                    {
                        result = ApiResult<int>.OK(unreadCount);
                    }
                    else
                    {
                        result = ApiResult<int>.Fail(content);
                    }
                }, error =>
                {
                    result = ApiResult<int>.Fail(error);
                }, RequestClient.CnblogCookies);
            return result;
        }
    }
}
