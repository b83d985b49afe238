/*
 * Wraps the site's bookmark pages and bookmark API in static async calls that each return an
 * ApiResult. Every method builds a URL, awaits one of the RequestGet, RequestDelete or RequestPost
 * helpers, and lets the success or error lambda set a local result that is returned after the
 * await. The two list methods feed the HTML to the same parser and differ only in the page URL,
 * while add and delete talk to the JSON API. The list and add calls send
 * RequestClient.CnblogCookies; the delete call passes no cookie collection.
 */
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;
using pelvodex.spiders.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace pelvodex.spiders.Data
{
    /// <summary>
    /// 收藏数据
    /// </summary>
    public class CollectData
    {
        /// <summary>
        /// 获取收藏列表
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<CollectTable>>> GetCollectModelListAsync(int pageIndex)
        {
            // Null until a callback assigns it; the lambdas capture this local, so the value read
            // after the await is whatever a callback wrote during the request.
            ApiResult<List<CollectTable>> result = null;
            await RequestGet.GetContentStringAsync($"https://wz.pelvodex.com/my/{pageIndex}.html", content =>
             {
                       
                 // The parsed list is wrapped as OK without a null check, so whatever
                 // CollectTableListParse yields, null included, reaches the caller as a success.
                 var list = HtmlParseUtil.CollectTableListParse(content);
                 result = ApiResult<List<CollectTable>>.OK(list);
                 return;
             }, error =>
             {
                 // The error value handed over by the request helper becomes the Fail payload
                 // unchanged.
                 result = ApiResult<List<CollectTable>>.Fail(error);
                 return;
             }, RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获取热门列表
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<CollectTable>>> GetCollectModelListTop30DayAsync(int pageIndex)
        {
            ApiResult<List<CollectTable>> result = null;
            await RequestGet.GetContentStringAsync($"https://wz.pelvodex.com/hot/onemonth/{pageIndex}", content =>
            {

                var list = HtmlParseUtil.CollectTableListParse(content);
                result = ApiResult<List<CollectTable>>.OK(list);
                return;
            }, error =>
            {
                result = ApiResult<List<CollectTable>>.Fail(error);
                return;
            }, RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 删除收藏
        /// </summary>
        /// <param name="collectedId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<string>> DeleteCollectAsync(int collectedId)
        {
            ApiResult<string> result = null;
            // The reply body is returned verbatim as the OK value and is not checked for a success
            // flag, so any body the helper reports as success counts as a deleted bookmark.
            await RequestDelete.DeleteAsync($"https://wz.pelvodex.com/api/wz/{collectedId}", content =>
             {
                 result = ApiResult<string>.OK(content);
                 return;
             }, error =>
              {
                  result = ApiResult<string>.Fail(error);
                  return;
              });
            return result;
        }

        /// <summary>
        /// 添加收藏
        /// </summary>
        /// <param name="url"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static async Task<ApiResult<ResponseSuccessMessageModel>> AddCollectAsync(string url, string title)
        {
            ApiResult<ResponseSuccessMessageModel> result = null;
            AddCollectModel addCollectModel = new AddCollectModel(url,title);
            await RequestPost.PostAsync("https://wz.pelvodex.com/api/wz", addCollectModel, content =>
            {
                var model = JsonConvert.DeserializeObject<ResponseSuccessMessageModel>(content);
                // Reaching the success callback is not enough: the JSON Success flag picks OK,
                // otherwise the server's Message becomes the Fail text, so a reply saying failure
                // still yields Fail.
                if (model.Success)
                {
                    result = ApiResult<ResponseSuccessMessageModel>.OK(model);
                    return;
                }
                result = ApiResult<ResponseSuccessMessageModel>.Fail(model.Message);
                return;
            }, error =>
            {
                result = ApiResult<ResponseSuccessMessageModel>.Fail(error);
                return;
            }, cookieCollection: RequestClient.CnblogCookies);
            return result;
        }
    }
}
