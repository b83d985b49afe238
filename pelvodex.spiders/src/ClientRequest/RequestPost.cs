/*
 * Sends POST requests through clients from RequestClient.GetRestClient and reports results via
 * success and error callbacks. One method fetches an access token with a client-credentials grant
 * and hands back a parsed Token. Two overloads post either a JSON-serialized model or a raw
 * form-encoded string and pass the response body through as text. Unlike RequestDelete, these
 * overloads take cookies as a parameter instead of reading RequestClient.CnblogCookies, so callers
 * that need the shared cookies must pass them in.
 */
using pelvodex.spiders.Model;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace pelvodex.spiders.ClientRequest
{
    public class RequestPost
    {
        #region access_token
        /// <summary>
        /// 获取Token
        /// </summary>
        /// <param name="successAction"></param>
        /// <param name="errorAction"></param>
        /// <returns></returns>
        public static async Task Client_Credentials(Action<Token> successAction, Action<string> errorAction)
        {
            try
            {
                var client = RequestClient.GetRestClient("https://oauth.pelvodex.com/connect/token");
                var request = new RestRequest();
                request.AddParameter("client_id", "<client-id>");
                request.AddParameter("client_secret", "<client-secret>");
                // The three values are added as plain parameters; on a POST with no body set,
                // RestSharp sends them form-encoded.
                request.AddParameter("grant_type", "client_credentials");
                IRestResponse response = await client.ExecutePostTaskAsync(request);
                // Any status other than 200 is reported with the status name alone, and the method
                // returns before parsing.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    errorAction($"网络请求失败:{response.StatusCode.ToString()}");
                    return;
                }

                // An empty 200 body is rejected separately, so deserialization is never attempted
                // on it.
                if (string.IsNullOrEmpty(response.Content))
                {
                    errorAction("返回数据有误");
                    return;
                }
                var model = JsonConvert.DeserializeObject<Token>(response.Content);
                // RefreshTime records the local time the token was received. If the body
                // deserializes to null, this line throws and the catch reports it through
                // errorAction.
                model.RefreshTime = DateTime.Now;
                successAction(model);
            }
            catch (Exception e)
            {
                errorAction(e.Message);
            }
        }
        #endregion

        #region post请求

        /// <summary>
        /// Post请求
        /// </summary>
        /// <typeparam name="M"></typeparam>
        /// <param name="url">请求URL</param>
        /// <param name="model">请求的实体对象</param>
        /// <param name="success">Action回调返回请求成功后的数据</param>
        /// <param name="error">Action回调返回请求失败的信息</param>
        /// <param name="restHeaders">请求时携带的Header列表</param>
        /// <param name="cookieCollection">请求时携带的Cookies列表 有时可能验证用户还需携带Cookies</param>
        /// <returns></returns>
        public static async Task PostAsync<M>(string url, M model, Action<string> success, Action<string> error, List<HttpHeader> restHeaders = null, List<HttpCookie> cookieCollection = null)
        {
            try
            {
                var client = RequestClient.GetRestClient(url);
                var request = new RestRequest();
                request.AddJsonBody(model);
                // Cookies come only from cookieCollection; null or empty means none are sent.
                if (cookieCollection != null && cookieCollection.Count > 0)
                {
                    cookieCollection.ForEach(f =>
                    {
                        request.AddCookie(f.Name, f.Value);
                    });
                }
                if (restHeaders != null && restHeaders.Count > 0)
                {
                    restHeaders.ForEach(f =>
                    {
                        request.AddHeader(f.Name, f.Value);
                    });
                }
                request.AddHeader("Content-Type", "application/json");
                IRestResponse response = await client.ExecutePostTaskAsync(request);
                // Only 200 is success, and the response body goes to success unparsed.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    success(response.Content);
                }
                else
                {
                    if (response.StatusCode == 0)
                    {
                        // Status 0 means no HTTP status came back; this overload reports a retry
                        // hint rather than the network message RequestDelete uses.
                        error("请刷新再试试");
                    }
                    else
                    {
                        error($"{response.StatusCode.ToString()} {response.StatusDescription}");
                    }
                }
            }
            catch (Exception e)
            {
                // An exception here, including one thrown by the success callback, reaches error.
                error(e.Message);
            }
        }

        /// <summary>
        /// post请求
        /// </summary>
        /// <param name="url">路径（最后不能有"/"）</param>
        ///  <param name="bodyContent">SearchForm SearchFormId=a15d5c72-f2de-2bf0-3407-4d349155c86c&SearchFormResult={"AutoNo":"333333"}</param>
        /// <param name="success"></param>
        /// <param name="error"></param>
        /// <param name="restHeaders"></param>
        /// <param name="restCookies"></param>
        /// <returns></returns>
        public static async Task PostAsync(string url, string bodyContent, Action<string> success, Action<string> error, List<HttpHeader> restHeaders, List<HttpCookie> restCookies = null)
        {
            try
            {
                var client = RequestClient.GetRestClient(url);
                var request = new RestRequest();
                // The string is sent verbatim as the body with the x-www-form-urlencoded content
                // type, so the caller must encode it. No JSON Content-Type header is added in this
                // overload.
                request.AddParameter("application/x-www-form-urlencoded", bodyContent, ParameterType.RequestBody);
                if (restCookies != null && restCookies.Count > 0)
                {
                    restCookies.ForEach(f =>
                    {
                        request.AddCookie(f.Name, f.Value);
                    });
                }
                // restHeaders has no default here, so callers must pass it explicitly, though null
                // is accepted and skipped.
                if (restHeaders != null && restHeaders.Count > 0)
                {
                    restHeaders.ForEach(f =>
                    {
                        request.AddHeader(f.Name, f.Value);
                    });
                }
                IRestResponse response = await client.ExecutePostTaskAsync(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    success(response.Content);
                }
                else
                {
                    if (response.StatusCode == 0)
                    {
                        error("请刷新再试试");
                    }
                    else
                    {
                        error($"{response.StatusCode.ToString()} {response.StatusDescription}");
                    }
                }
            }
            catch (Exception e)
            {
                // As in the JSON overload, exceptions, including those thrown from success, end up
                // in error.
                error(e.Message);
            }
        }
        #endregion
    }
}
