/*
 * Wraps the site's short-post endpoints. Three methods fetch pages through RequestGet and turn the
 * text into models with HtmlParseUtil, and two post form bodies through RequestPost to publish or
 * delete a post. Each method declares a local result, hands the request helper a success callback
 * and an error callback that each assign it, and returns it after the await, so the value comes
 * from whichever callback ran. Every request sends the shared cookie list from RequestClient.
 * Parse failures and transport errors both come back as ApiResult.Fail with a message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using pelvodex.spiders.Utils;
using RestSharp;

namespace pelvodex.spiders.HttpData
{
    /// <summary>
    /// 闪(评论)
    /// </summary>
    public class MonmentData
    {
        /// <summary>
        /// 获得闪(评论)列表
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<MonmentModel>>> GetMonmentListAsync(string url)
        {
            // Stays null unless one of the two callbacks runs before the awaited call finishes,
            // since the method makes no other assignment.
            ApiResult<List<MonmentModel>> result = null;

            // The URL is used exactly as given, so callers build paging and filters into it. A
            // null list from the parser becomes Fail with a fixed message, while an empty list is
            // still OK.
            await RequestGet.GetContentStringAjaxAsync(url,
                (content) =>
                {
                    var monmentList = HtmlParseUtil.MonmentList(content);
                    if (monmentList == null)
                    {
                        result = ApiResult<List<MonmentModel>>.Fail("解析错误");
                    }
                    else
                    {
                        result = ApiResult<List<MonmentModel>>.OK(monmentList);
                    }
                },
                (error) =>
                {
                    result = ApiResult<List<MonmentModel>>.Fail(error);
                },
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获得闪(评论)列表 @Me
        /// </summary>
        /// <param name="monmentType"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<MonmentReplyMeModel>>> GetMonmentReplyMeListAsync(string monmentType, int pageIndex)
        {
            ApiResult<List<MonmentReplyMeModel>> result = null;

            // Page size is fixed at 30 and monmentType is inserted without encoding, so it must
            // already be query-safe; for example type "x" and page 2 give
            // IngListType=x&PageIndex=2&PageSize=30.
            await RequestGet.GetContentStringAjaxAsync($"https://ing.pelvodex.com/ajax/ing/GetIngList?IngListType={ monmentType }&PageIndex={pageIndex}&PageSize={30}",
                (content) =>
                {
                    var replyMeList = HtmlParseUtil.MonmentReplyMyList(content);
                    if (replyMeList == null)
                    {
                        result = ApiResult<List<MonmentReplyMeModel>>.Fail("解析错误");
                    }
                    else
                    {
                        result = ApiResult<List<MonmentReplyMeModel>>.OK(replyMeList);
                    }
                },
                (error) =>
                {
                    result = ApiResult<List<MonmentReplyMeModel>>.Fail(error);
                },
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获得闪(评论)Detail
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="monmentId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<MonmentModel>> GetMonmentDetailAsync(string userId, int monmentId)
        {
            ApiResult<MonmentModel> result = null;

            // The detail page is addressed by both the user id and the post id, and userId is
            // inserted as given, so it must already be a valid path segment.
            await RequestGet.GetContentStringAjaxAsync($"https://ing.pelvodex.com/u/{userId}/status/{ monmentId }/",
                (content) =>
                {
                    var model = HtmlParseUtil.MonmentModelDetailParse(content);
                    if (model == null)
                    {
                        result = ApiResult<MonmentModel>.Fail("解析错误");
                    }
                    else
                    {
                        result = ApiResult<MonmentModel>.OK(model);
                    }
                },
                (error) =>
                {
                    result = ApiResult<MonmentModel>.Fail(error);
                },
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 发布闪
        /// </summary>
        /// <param name="monmentContent"></param>
        /// <returns></returns>
        public static async Task<ApiResult<bool>> AddMonmentAsync(string monmentContent)
        {
            ApiResult<bool> result = null;
            // The content is URL-encoded. publicFlag=1 is always sent.
            var requestContent = $"content={System.Net.WebUtility.UrlEncode(monmentContent)}&publicFlag=1";
            // Success is a substring test: any response text containing "true" counts as
            // published, and otherwise the whole response text becomes the Fail message. The null
            // passed before the cookies is the header slot that DeleteMonmentAsync fills.
            await RequestPost.PostAsync("https://ing.pelvodex.com/ajax/ing/Publish",
                requestContent,
                (content) =>
                {
                    if (content.Contains("true"))
                    {
                        result = ApiResult<bool>.OK(true);
                    }
                    else
                    {
                        result = ApiResult<bool>.Fail(content);
                    }
                },
                (error) =>
                {
                    result = ApiResult<bool>.Fail(error);
                },
                null,
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 删除闪
        /// </summary>
        /// <param name="monmentId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<bool>> DeleteMonmentAsync(int monmentId)
        {
            ApiResult<bool> result = null;
            // Unlike the publish call, this request sets the form Content-Type explicitly through
            // the header list passed to PostAsync.
            var headerList = new List<HttpHeader>();
            headerList.Add(new HttpHeader { Name = "Content-Type", Value = "application/x-www-form-urlencoded;charset=UTF-8" });
            var requestContent = $"ingId={monmentId}";
            await RequestPost.PostAsync($"https://ing.pelvodex.com/ajax/ing/del",
                requestContent,
                (content) =>
                {
                    // Success depends on a fixed text appearing in the response. On any other
                    // response the server text is dropped and a fixed failure message is returned
                    // instead.
                    if (content.Contains("删除成功"))
                    {
                        result = ApiResult<bool>.OK(true);
                    }
                    else
                    {
                        result = ApiResult<bool>.Fail("删除评论失败");
                    }
                },
                (error) =>
                {
                    result = ApiResult<bool>.Fail(error);
                },
                headerList,
                RequestClient.CnblogCookies);
            return result;
        }
    }
}
