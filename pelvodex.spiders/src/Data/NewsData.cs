/*
 * Fetches news lists and article bodies as HTML and posts a recommendation vote for a news item,
 * each returned as an ApiResult. The list takes its URL from the NewsCategoryModel argument, so
 * the category decides which page is scraped, and a null parse becomes Fail with a fixed
 * parse-error text. Article HTML is reduced by NewsContentParse and returned as a string. Only the
 * vote sends RequestClient.CnblogCookies; it posts a NewsAgreeModel and reads the IsSucceed flag
 * of the JSON reply.
 */
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;
using pelvodex.spiders.Model;
using pelvodex.spiders.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using pelvodex.spiders.ClientRequest;

namespace pelvodex.spiders.Data
{
    /// <summary>
    /// 新闻相关
    /// </summary>
    public class NewsData
    {
        /// <summary>
        /// 获取新闻列表
        /// </summary>
        /// <returns></returns>
        public static async Task<ApiResult<List<NewsModel>>> GetNewsModelListAsync(NewsCategoryModel newsCategoryModel)
        {
            ApiResult<List<NewsModel>> result = null;
            // Url is used as given, so it must be a full address; a null newsCategoryModel throws
            // a NullReferenceException before any request is made.
            await RequestGet.GetContentStringAsync(newsCategoryModel.Url, content =>
             {
                 var list = HtmlParseUtil.NewsList(content);
                 result = list != null ? ApiResult<List<NewsModel>>.OK(list) : ApiResult<List<NewsModel>>.Fail("解析错误");
                 return;
             }, error =>
             {
                 result = ApiResult<List<NewsModel>>.Fail(error);
                 return;
             });
            return result;
        }

        /// <summary>
        /// 获取新闻详情
        /// </summary>
        /// <param name="newsId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<string>> GetNewsContentAsync(int newsId)
        {
            //确保get方式请求时 https://news.pelvodex.com/n/11111/  -> https://news.pelvodex.com/n/11111
            //也就是结尾没有 "/"
            ApiResult<string> result = null;
            await RequestGet.GetContentStringAsync($"https://news.pelvodex.com/n/{newsId}", content =>
             {
                 // The lambda overwrites its own content parameter with the parsed result, so the
                 // OK value is the extracted article content, not the raw page; no null check is
                 // made here.
                 content = HtmlParseUtil.NewsContentParse(content);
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
        /// 推荐新闻
        /// </summary>
        /// <param name="newsId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<ResponseAgreeNewsModel>> AgreeNewsAsync(int newsId)
        {
            ApiResult<ResponseAgreeNewsModel> result = null;
            // The news id is wrapped in NewsAgreeModel, which RequestPost sends as the request
            // model.
            NewsAgreeModel newsAgreeModel = new NewsAgreeModel(newsId);
            await RequestPost.PostAsync("https://news.pelvodex.com/News/VoteNews",
                newsAgreeModel,
                content =>
                {
                    var model = JsonConvert.DeserializeObject<ResponseAgreeNewsModel>(content);
                    if (model.IsSucceed)
                    {
                        // A success message that begins with 推荐成功 under ordinal comparison is cut
                        // down to exactly that prefix, so any longer text starting with it is
                        // replaced; a null Message is left as it is.
                        if (model.Message != null && model.Message.StartsWith("推荐成功", StringComparison.Ordinal))
                        {
                            model.Message = "推荐成功";
                        }
                        result = ApiResult<ResponseAgreeNewsModel>.OK(model);
                        return;
                    }
                    // When IsSucceed is false, the server's Message becomes the Fail text.
                    result = ApiResult<ResponseAgreeNewsModel>.Fail(model.Message);
                    return;
                }, error =>
                {
                    result = ApiResult<ResponseAgreeNewsModel>.Fail(error);
                    return;
                }, cookieCollection: RequestClient.CnblogCookies);
            return result;
        }
    }
}
