/*
 * Reads the knowledge-base list and article pages as HTML and sends an up-vote, each returned as
 * an ApiResult. The two read methods parse the page with HtmlParseUtil and turn a null parse into
 * Fail with a fixed parse-error text, so callers never get an OK carrying null from them. The vote
 * goes out as a PUT with RequestClient.CnblogCookies and is judged by the IsSuccess flag in its
 * JSON reply; the reads send no cookies.
 */
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Response;
using pelvodex.spiders.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace pelvodex.spiders.Data
{
    /// <summary>
    /// 知识库
    /// </summary>
    public class KnowledgeData
    {
        /// <summary>
        /// 获取知识百科的列表
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<KnowledgeModel>>> GetKnowledgeModelListAsync(int pageIndex)
        {
            ApiResult<List<KnowledgeModel>> result = null;
            await RequestGet.GetContentStringAsync($"https://kb.pelvodex.com/{pageIndex}/", content =>
             {
                 var list = HtmlParseUtil.KnowledgeList(content);
                 // Only null is treated as a parse failure; an empty list still passes through as
                 // OK.
                 result = list != null ? ApiResult<List<KnowledgeModel>>.OK(list) : ApiResult<List<KnowledgeModel>>.Fail("解析错误");
                 return;
             }, error =>
             {
                 result = ApiResult<List<KnowledgeModel>>.Fail(error);
                 return;
             });
            return result;
        }

        /// <summary>
        /// 获取知识百科的详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<ApiResult<KnowledgeModel>> GetKnowledgeModelAsync(int id)
        {
            ApiResult<KnowledgeModel> result = null;
            await RequestGet.GetContentStringAsync($"https://kb.pelvodex.com/page/{id}/", content =>
            {
                var model = HtmlParseUtil.KnowledgeContentParse(content);
                // Same null rule as the list: a page for which KnowledgeContentParse returns null
                // yields Fail with the parse-error text, not OK(null).
                result = model != null ? ApiResult<KnowledgeModel>.OK(model) : ApiResult<KnowledgeModel>.Fail("解析错误");
                return;
            }, error =>
            {
                result = ApiResult<KnowledgeModel>.Fail(error);
                return;
            });
            return result;
        }

        /// <summary>
        /// 推荐
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<ApiResult<ResponseIsSuccessMessageModel>> DiggKnowledgeAsync(int id)
        {
            ApiResult<ResponseIsSuccessMessageModel> result = null;
            // The id and the Digg vote type travel in the query string; no request model is
            // passed, only the callbacks and the cookies.
            await RequestPut.PutAsync($"https://kb.pelvodex.com/mvcajax/vote/VoteArticle?id={id}&type=Digg", content =>
             {
                 var model = JsonConvert.DeserializeObject<ResponseIsSuccessMessageModel>(content);
                 // The IsSuccess flag in the JSON reply, not the request outcome, decides OK; a
                 // false flag surfaces the server's Message as the failure text.
                 if (model.IsSuccess)
                 {
                     result = ApiResult<ResponseIsSuccessMessageModel>.OK(model);
                     return;
                 }
                 result = ApiResult<ResponseIsSuccessMessageModel>.Fail(model.Message);
                 return;
             }, error =>
             {
                 result = ApiResult<ResponseIsSuccessMessageModel>.Fail(error);
                 return;
             }, cookieCollection: RequestClient.CnblogCookies);
            return result;
        }
    }
}
