/*
 * Sends HTTP DELETE requests, optionally with a JSON body, through a client from
 * RequestClient.GetRestClient, and reports the outcome only through the success or error callback,
 * so the returned Task carries no result. Both overloads attach the shared
 * RequestClient.CnblogCookies rather than taking cookies as a parameter. They then add the
 * caller's headers, then a JSON Content-Type, and send.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace pelvodex.spiders.ClientRequest
{
    public class RequestDelete
    {
        /// <summary>
        /// Body-less overload: the request carries only cookies, headers and the DELETE method,
        /// though the JSON Content-Type header is still set.
        /// </summary>
        public static async Task DeleteAsync(string url, Action<string> success, Action<string> error, List<HttpHeader> restHeaders = null)
        {
            try
            {
                var client = RequestClient.GetRestClient(url);
                RestRequest request = new RestRequest();
                if (RequestClient.CnblogCookies != null && RequestClient.CnblogCookies.Count > 0)
                {
                    RequestClient.CnblogCookies.ForEach(f =>
                    {
                        request.AddCookie(f.Name, f.Value);
                    });
                }
                // Null or empty header lists are skipped; each entry becomes one request header by
                // name and value.
                if (restHeaders != null && restHeaders.Count > 0)
                {
                    restHeaders.ForEach(f =>
                    {
                        request.AddHeader(f.Name, f.Value);
                    });
                }
                request.AddHeader("Content-Type", "application/json");
                request.Method = Method.DELETE;
                IRestResponse response = await client.ExecuteTaskAsync(request);
                // Only 200 counts as success; any other status, including other 2xx codes such as
                // 204, goes to error.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    success(response.Content);
                }
                else
                {
                    // A status of 0 means no HTTP status came back, for example when the
                    // connection failed, so a generic network message is reported instead of
                    // status text.
                    if (response.StatusCode == 0)
                    {
                        error("请打开网络连接");
                    }
                    else
                    {
                        // Otherwise error gets the status enum name and reason phrase, for example
                        // "NotFound Not Found".
                        error($"{response.StatusCode.ToString()} {response.StatusDescription}");
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from building or sending the request, and any thrown by the success
                // callback, become a call to error with the exception message.
                error(e.Message);
            }
        }

        /// <summary>
        /// delete请求
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url">路径（最后不能有"/"）</param>
        /// <param name="model">请求的实体对象</param>
        /// <param name="success"></param>
        /// <param name="error"></param>
        /// <param name="restHeaders"></param>
        /// <returns></returns>
        public static async Task DeleteAsync<T>(string url, T model, Action<string> success, Action<string> error, List<HttpHeader> restHeaders = null)
        {
            try
            {
                var client = RequestClient.GetRestClient(url);
                RestRequest request = new RestRequest();
                // The model is serialized to JSON as the request body before cookies and headers
                // are added.
                request.AddJsonBody(model);
                if (RequestClient.CnblogCookies != null && RequestClient.CnblogCookies.Count > 0)
                {
                    RequestClient.CnblogCookies.ForEach(f =>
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
                request.Method = Method.DELETE;
                IRestResponse response = await client.ExecuteTaskAsync(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    success(response.Content);
                }
                else
                {
                    if (response.StatusCode == 0)
                    {
                        error("请打开网络连接");
                    }
                    else
                    {
                        error($"{response.StatusCode.ToString()} {response.StatusDescription}");
                    }
                }
            }
            catch (Exception e)
            {
                error(e.Message);
            }
        }
    }
}
