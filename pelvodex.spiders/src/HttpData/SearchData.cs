/*
 * Runs searches against two services. GetSearchAllContentListAsync calls a JSON API with an
 * Authorization header built from RequestClient.AccessToken, and GetSearchUserAsync reads an XML
 * feed parsed by XmlParseUtil. Both collect their outcome through success and error callbacks into
 * a local ApiResult that is returned after the await.
 */
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace pelvodex.spiders.HttpData
{
    /// <summary>
    /// Holds only static methods and no state. RequestClient.AccessToken is dereferenced for every
    /// content search, so it has to be set before one runs.
    /// </summary>
    public class SearchData
    {
        /// <summary>
        /// 查询[All]
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<SearchContentModel>>> GetSearchAllContentListAsync(SearchDto dto)
        {
            try
            {
                ApiResult<List<SearchContentModel>> result = null;
                // The header value joins token type and token with one space; for example type
                // "Bearer" and token "abc" give "Bearer abc". The null passed before this list
                // leaves out cookies, so the request relies on the token alone.
                var headList = new List<RestSharp.HttpHeader>{
                    new RestSharp.HttpHeader { Name = "Authorization", Value= $"{RequestClient.AccessToken.token_type} {RequestClient.AccessToken.access_token}" }
                };

                // Keywords are URL-encoded into the query string.
                await RequestGet.GetContentStringAsync($"https://api.pelvodex.com/api/ZzkDocuments/{ dto.Category}?keyWords={ System.Net.WebUtility.UrlEncode(dto.KeyWords)}&pageIndex={ dto.PageIndex}",
                     (content) =>
                     {
                         // Every returned item is tagged with the requested category. For
                         // "Question" its Id is also parsed from the item's Uri, while other
                         // categories keep whatever Id the JSON held.
                         var searchContentList = JsonConvert.DeserializeObject<List<SearchContentModel>>(content);
                         searchContentList.ForEach(f =>
                         {
                             f.SearchCategory = dto.Category;
                             if (f.SearchCategory== "Question")
                             {
                                 f.Id = UrlParseUtil.GetQuestionIdByUrl(f.Uri);
                             }
                         });

                         result = ApiResult<List<SearchContentModel>>.OK(searchContentList);
                     },
                    (error) =>
                    {
                        result = ApiResult<List<SearchContentModel>>.Fail(error);
                    },
                    null,
                    headList);
                return result;
            }
            catch (Exception ex)
            {
                // Rethrows with the same message and the caught exception as InnerException, so
                // the first failure's stack stays reachable.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 获得搜索用户
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<FansFocusUserModel>>> GetSearchUserAsync(string userName)
        {
            ApiResult<List<FansFocusUserModel>> result = null;

            // The user name is URL-encoded in the query and no cookies are sent.
            await RequestGet.GetContentStringAsync($"http://wcf.open.pelvodex.com/blog/bloggers/search?t={System.Net.WebUtility.UrlEncode(userName)}",
                 (content) =>
                 {
                     // The parsed list is returned as OK with no null test, and no cookies are
                     // sent with this request.
                     var userList = XmlParseUtil.UserListParse(content);
                     result = ApiResult<List<FansFocusUserModel>>.OK(userList);
                 },
               (error) =>
               {
                   result = ApiResult<List<FansFocusUserModel>>.Fail(error);
               });
            return result;
        }
    }
}
