/*
 * Sends a PUT with no body to a URL and reports the outcome through callbacks instead of a return
 * value. It sends the process-wide cookies and the caller's headers. A 200 reply passes the body
 * to success, and any other status or thrown exception goes to error.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace pelvodex.spiders.ClientRequest
{
    public class RequestPut
    {
        /// <summary>
        /// The cookieCollection parameter is ignored. Cookies always come from
        /// RequestClient.CnblogCookies.
        /// </summary>
        public static async Task PutAsync(string url, Action<string> success, Action<string> error, List<HttpCookie> cookieCollection, List<HttpHeader> restHeaders = null)
        {
            try
            {
                // The URL goes through SiteUrl first, so a set PELVODEX_SITE variable redirects
                // the request.
                var client = RequestClient.GetRestClient(url);
                RestRequest request = new RestRequest();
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
                request.Method = Method.PUT;
                // A status code of 0 means no HTTP response was received, so it is reported as a
                // connection problem rather than a status.
                IRestResponse response = await client.ExecuteTaskAsync(request);
                // Only 200 counts as success, so a 201 or 204 reply is reported through error.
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
                        // The status enum name is followed by the description, so a 404 reply
                        // gives "NotFound Not Found".
                        error($"{response.StatusCode.ToString()} {response.StatusDescription}");
                    }
                }
            }
            catch (Exception e)
            {
                // This also catches exceptions thrown inside the success callback, so error can
                // run after success has started.
                error(e.Message);
            }
        }
    }
}
