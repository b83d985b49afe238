/*
 * Fetches user and account data: profile pages, the logged-in user's id, a user's feed and the top
 * bloggers list, mostly as HTML fetched with RequestGet or RequestPost and parsed by
 * HtmlParseUtil. Most methods return an ApiResult filled by the success or error callback.
 * GetLoginUserProfileDataAsync and GetUserIdByUserCookie instead pass results straight to actions
 * the caller supplies. GetIsEnableDialogAsync stands apart: it builds its own RestSharp client,
 * reads one document and returns a flag, throwing on any failure. Requests that need the login
 * send the shared cookie list from RequestClient, while GetBaseUserInfoAsync takes its cookies
 * from the caller.
 */
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Utils;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace pelvodex.spiders.HttpData
{
    public class UserData
    {
        /// <summary>
        /// 异步获取对话开关
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> GetIsEnableDialogAsync()
        {
            try
            {
                RestClient client = RequestClient.GetRestClient("https://shimo.im/docs/DOC_ID_PLACEHOLDER/read");
                RestRequest request = new RestRequest();
                var response = await client.ExecuteGetTaskAsync(request);
                // Only HTTP 200 is parsed. Status 0 is treated as no network, and any other status
                // throws with the code and RestSharp's error message.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var htmlStr = response.Content;
                    HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                    doc.LoadHtml(htmlStr);
                    var node = doc.DocumentNode.SelectSingleNode("//div[@id='editor']");
                    // The flag is true only when the text of the div whose id is editor contains
                    // "2004"; any other text gives false.
                    if (node.InnerText.Contains("2004"))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if ((int)response.StatusCode == 0)
                {
                    throw new Exception($"请求dialog1001===无网络===");
                }
                else
                {
                    throw new Exception($"请求dialog1002==={response.StatusCode} {response.ErrorMessage}===");
                }
            }
            catch (Exception ex)
            {
                // The throws above sit inside this try, so they are caught here too. Every
                // exception leaving the method carries this catch-all prefix, with the earlier
                // message embedded and the original kept as InnerException.
                throw new Exception($"请求dialog1003==={ex.Message}===", ex);
            }
        }

        /// <summary>
        /// 异步获取登陆后的用户资料
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static async Task GetLoginUserProfileDataAsync(string userId, Action<UserProfileModel> successAction, Action<string> errorAction)
        {
            try
            {
                UserProfileModel model = null;
                await RequestGet.GetContentStringAsync($"https://home.pelvodex.com/u/{userId}/",
                    (htmlContent) =>
                    {
                        // The parsed model is handed to successAction even when it is null. UserId
                        // is filled in only when parsing produced a model.
                        model = HtmlParseUtil.UserInfoParse(htmlContent);

                        if (model != null)
                        {
                            model.UserId = userId;
                        }

                        successAction.Invoke(model);
                    },
                    (error) =>
                    {
                        errorAction.Invoke(error);
                    },
                    RequestClient.CnblogCookies);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 用户cookie 找登陆的用户编号
        /// </summary>
        /// <returns></returns>
        public static async Task GetUserIdByUserCookie(Action<string, string> successAction, Action<string> errorAction)
        {
            try
            {
                await RequestGet.GetContentStringAsync("https://passport.pelvodex.com/user/LoginInfo",
                      (content) =>
                      {
                          // Removes each "('" and "')" from the reply before parsing; for example
                          // "('abc')" becomes "abc". The stripped text is also passed to
                          // successAction along with the parsed id.
                          content = content.Replace("('", "").Replace("')", "");
                          var userId = HtmlParseUtil.UserIdParse(content);
                          successAction.Invoke(userId, content);
                      },
                     (error) =>
                     {
                         errorAction.Invoke(error);
                     },
                     RequestClient.CnblogCookies);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 异步获取用户资料
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<UserProfileModel>> GetUserProfileDataAsync(string userId)
        {
            ApiResult<UserProfileModel> result = null;

            // Fetches the same page as GetLoginUserProfileDataAsync, but wraps the outcome in an
            // ApiResult and stamps the requested userId onto the model.
            await RequestGet.GetContentStringAsync($"https://home.pelvodex.com/u/{userId}/",
                (htmlContent) =>
                {
                    var model = HtmlParseUtil.UserInfoParse(htmlContent);
                    model.UserId = userId;
                    result = ApiResult<UserProfileModel>.OK(model);
                },
                (error) =>
                {
                    result = ApiResult<UserProfileModel>.Fail(error);
                },
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获取基本用户信息
        /// </summary>
        /// <param name="cookieList"></param>
        /// <returns></returns>
        public static async Task<ApiResult<UserProfileModel>> GetBaseUserInfoAsync(List<RestSharp.HttpCookie> cookieList)
        {
            ApiResult<UserProfileModel> result = null;

            // The account page is fetched with whatever cookies the caller passes rather than the
            // shared list. UserId is not filled in on the returned model.
            await RequestGet.GetContentStringAsync("https://home.pelvodex.com/set/account/",
                (htmlContent) =>
                {
                    var model = HtmlParseUtil.UserInfoParse(htmlContent);
                    result = ApiResult<UserProfileModel>.OK(model);
                },
                (error) =>
                {
                    result = ApiResult<UserProfileModel>.Fail(error);
                },
                cookieList);

            return result;
        }
        /// <summary>
        /// 获得用户的闪
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<UserMonmentModel>>> GetUserMonmentListAsync(string userId, int pageIndex)
        {
            // Starts as an empty ApiResult rather than null, so the caller gets that default if
            // neither callback assigns it.
            ApiResult<List<UserMonmentModel>> result = new ApiResult<List<UserMonmentModel>>();
            // The page index travels in the posted body through UserMonmentDto, while the user
            // goes unencoded in the alias query parameter.
            var reqDto = new UserMonmentDto(pageIndex);
            await RequestPost.PostAsync<UserMonmentDto>($"https://home.pelvodex.com/ajax/feed/recent?alias={ userId}",
                reqDto,
                (htmlContent) =>
                {
                    var userMonmentList = HtmlParseUtil.UserMonmentParse(htmlContent);
                    result = ApiResult<List<UserMonmentModel>>.OK(userMonmentList);
                },
                (error) =>
                {
                    result = ApiResult<List<UserMonmentModel>>.Fail(error);
                },
                null,
                RequestClient.CnblogCookies);

            return result;
        }

        /// <summary>
        /// 获得Top3000
        /// </summary>
        /// <returns></returns>
        public static async Task<ApiResult<List<TopUserModel>>> GetTop3000UserListAsync()
        {
            // This result also starts as an empty ApiResult. No cookies are sent, and the parsed
            // list is returned as OK without a null test.
            var result = new ApiResult<List<TopUserModel>>();
            await RequestGet.GetContentStringAsync("https://www.pelvodex.com/AllBloggers.aspx",
                (htmlContent) =>
                {
                    var topUserList = HtmlParseUtil.ListTopUserParse(htmlContent);
                    result = ApiResult<List<TopUserModel>>.OK(topUserList);
                },
                (error) =>
                {
                    result = ApiResult<List<TopUserModel>>.Fail(error);
                });

            return result;
        }
    }
}
