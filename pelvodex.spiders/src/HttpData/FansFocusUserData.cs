/*
 * Scrapes a user's following or follower list from HTML pages, and adds or removes a follow
 * through form posts. List requests fetch the page with RequestGet.GetContentStringAsync and hand
 * its text to HtmlParseUtil.FansFocusUserListParse. Follow changes post a form string with
 * XMLHttpRequest and form Content-Type headers, then judge success by a substring in the reply.
 * Each method wraps its outcome in an ApiResult assigned by callbacks and read after the await.
 * Every call sends the shared RequestClient.CnblogCookies.
 */
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Utils;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace pelvodex.spiders.HttpData
{
    public class FansFocusUserData
    {
        /// <summary>
        /// 异步获取指定用户的粉丝列表
        /// </summary>
        /// <param name="userId">用户的唯一Id</param>
        /// <param name="pageIndex">粉丝列表的分页</param>
        /// <returns></returns>
        public async static Task<ApiResult<List<FansFocusUserModel>>> GetFansFocusUserListAsync(string userId, int pageIndex, int position)
        {
            ApiResult<List<FansFocusUserModel>> apiResult = null;
            var url = string.Empty;
            // A position of 0 selects the accounts the user follows, and any other value selects
            // the user's followers. For example, position 1 with pageIndex 2 requests page 2 of
            // followers.
            if(position == 0)
            {
                url =string.Format( @"https://home.pelvodex.com/u/{0}/relation/following?page={1}", userId, pageIndex);
            }
            else
            {
                url = string.Format(@"https://home.pelvodex.com/u/{0}/relation/followers?page={1}", userId, pageIndex);
            }
            // This uses the plain GET rather than the Ajax variant, because the returned page is
            // parsed as HTML.
            await RequestGet.GetContentStringAsync(url, (content) =>
              {
                  // Whatever list the parser returns is wrapped in OK. Only a transport error
                  // leads to a failure.
                  List<FansFocusUserModel> fansFocusUserList = HtmlParseUtil.FansFocusUserListParse(content);
                  apiResult = ApiResult<List<FansFocusUserModel>>.OK(fansFocusUserList);
              }, (error) =>
              {
                  apiResult = ApiResult<List<FansFocusUserModel>>.Fail(error);
              }, RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 异步添加关注操作
        /// </summary>
        /// <param name="userGuid">用户的唯一Guid</param>
        /// <returns></returns>
        public async static Task<ApiResult<bool>> AddFocusAsync(string userGuid)
        {
            ApiResult<bool> apiResult = null;
            var url = @"https://home.pelvodex.com/ajax/follow/followUser";
            List<HttpHeader> httpHeaders = new List<HttpHeader>();
            // The XMLHttpRequest header marks the post as an Ajax call. The Content-Type header
            // matches the hand-built form body.
            httpHeaders.Add(new HttpHeader()
            {
                Name = "X-Requested-With",
                Value = "XMLHttpRequest"
            });
            httpHeaders.Add(new HttpHeader() { Name = "Content-Type", Value = "application/x-www-form-urlencoded;charset=UTF-8" });
            // userGuid is concatenated without URL encoding, and isRemoveGroup is always false.
            var postData = "userId=" + userGuid + "&isRemoveGroup=false";
            await RequestPost.PostAsync(url, postData, (content) =>
            {
                // Success is any body containing "true". Any other reply gets the fixed message
                // "关注失败" rather than the body.
                if (content.Contains("true"))
                {
                    apiResult = ApiResult<bool>.OK(true);
                }
                else
                {
                    apiResult = ApiResult<bool>.Fail("关注失败");
                }
            }, (error) =>
            {
                apiResult = ApiResult<bool>.Fail(error);
            }, httpHeaders, RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 异步移除关注
        /// </summary>
        /// <param name="userGuid">用户的唯一Guid</param>
        /// <returns></returns>
        public async static Task<ApiResult<bool>> DeleteFocusAsync(string userGuid)
        {
            ApiResult<bool> apiResult = null;
            var url = "https://home.pelvodex.com/ajax/follow/RemoveFollow";
            List<HttpHeader> httpHeaders = new List<HttpHeader>();
            httpHeaders.Add(new HttpHeader() { Name = "X-Requested-With", Value = "XMLHttpRequest" });
            httpHeaders.Add(new HttpHeader() { Name = "Content-Type", Value = "application/x-www-form-urlencoded;charset=UTF-8" });
            // The form body and headers match AddFocusAsync exactly; only the endpoint differs.
            var postData = "userId=" + userGuid + "&isRemoveGroup=false";
            await RequestPost.PostAsync(url, postData, (content) =>
            {
                if (content.Contains("true"))
                {
                    apiResult = ApiResult<bool>.OK(true);
                }
                else
                {
                    apiResult = ApiResult<bool>.Fail("");
                }
            }, (error) =>
            {
                apiResult = ApiResult<bool>.Fail(error);
            }, httpHeaders,RequestClient.CnblogCookies);
            return apiResult;
        }
    }
}
