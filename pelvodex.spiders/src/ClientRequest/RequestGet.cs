/*
 * Runs HTTP GET requests through RestSharp and reports the outcome through callbacks instead of a
 * return value. GetContentStringAsync adds the given cookies and headers to the request and sends
 * it with the client from RequestClient.GetRestClient for the url. It passes the body to success
 * only on status 200; anything else reaches error as a message. GetContentStringAjaxAsync adds the
 * X-Requested-With header and delegates to it. The returned Task completes only after the chosen
 * callback has returned.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace pelvodex.spiders.ClientRequest
{
    public class RequestGet
    {
        /// <summary>
        /// get请求，回调在返回的Task完成前执行
        /// </summary>
        /// <param name="url">请求URL</param>
        /// <param name="success">Action回调返回请求成功后的数据</param>
        /// <param name="error">Action回调返回请求失败的信息</param>
        /// <param name="restCookies">请求时携带的Cookies列表</param>
        /// <param name="restHeaders">请求时携带的Header列表</param>
        public static async Task GetContentStringAsync(string url, Action<string> success, Action<string> error, List<HttpCookie> restCookies = null, List<HttpHeader> restHeaders = null)
        {
            // Declared outside the try so the status checks after the catch can read it; the catch
            // returns, so it is always assigned by then.
            IRestResponse response;
            try
            {
                var client = RequestClient.GetRestClient(url);
                var request = new RestRequest();
                // A null or empty list adds nothing.
                if (restCookies != null && restCookies.Count > 0)
                {
                    restCookies.ForEach(f =>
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
                response = await client.ExecuteGetTaskAsync(request);
                // Only 200 counts as success; a 204 or an unfollowed redirect goes to error with
                // its status.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    success(response.Content);
                    // Returning here keeps error from also running for a successful response.
                    return;
                }
            }
            catch (Exception e)
            {
                // As in RequestPost.PostAsync<M>, an exception (also one thrown by success) reaches error.
                error(e.Message);
                return;
            }
            // error runs outside the try, so an exception it throws reaches the caller.
            if (response.StatusCode == 0)
            {
                // StatusCode 0 means no HTTP status came back, as when the request never reached a
                // server, so the message asks the user to turn on the network connection.
                error("请打开网络连接");
            }
            else
            {
                // For example, a 404 whose description is "Not Found" is reported as "NotFound Not
                // Found", because the enum name comes first.
                error($"{response.StatusCode.ToString()} {response.StatusDescription}");
            }
        }

        /// <summary>
        /// ajax get请求（带X-Requested-With头）
        /// </summary>
        public static Task GetContentStringAjaxAsync(string url, Action<string> success, Action<string> error, List<HttpCookie> restCookies = null)
        {
            // A new list is built on each call, so callers never share it.
            var restHeaders = new List<HttpHeader> { new HttpHeader { Name = "X-Requested-With", Value = "XMLHttpRequest" } };
            return GetContentStringAsync(url, success, error, restCookies, restHeaders);
        }
    }
}
