/*
 * Keeps the shared request state (a static cookie list and access token, both null until assigned
 * elsewhere) and builds each RestSharp client by passing the URL through SiteUrl, then applying
 * the timeouts from RequestConstant.
 */
using pelvodex.spiders.Model;
using RestSharp;
using RestSharp.Deserializers;
using System.Collections.Generic;

namespace pelvodex.spiders.ClientRequest
{
    public class RequestClient
    {
        #region 一些请求参数（cookie,token）

        /// <summary>
        /// 博客园请求COOKIE（访问博客园任何地址必备）
        /// </summary>
        public static List<HttpCookie> CnblogCookies;

        /// <summary>
        /// 访问开放接口需要有ACCESS TOKEN
        /// </summary>
        public static Token AccessToken;

        #endregion

        #region 初始化RestSharp的Client方法,进行一些基本操作
        /// <summary>
        /// Site setting: PELVODEX_SITE=http://127.0.0.1:5080 sends https://news.pelvodex.com/n/12 to http://127.0.0.1:5080/news.pelvodex.com/n/12
        /// </summary>
        public static string SiteUrl(string url)
        {
            var site = System.Environment.GetEnvironmentVariable("PELVODEX_SITE");
            return string.IsNullOrEmpty(site) ? url : site.TrimEnd('/') + "/" + url.Substring(url.IndexOf("://") + 3);
        }

        internal static RestClient GetRestClient(string url)
        {
            url = SiteUrl(url);
            RestClient client = new RestClient(url);
            client.Timeout = RequestConstant.RequestTimeout;
            client.ReadWriteTimeout = RequestConstant.ReadWriteTimeout;
            return client;
        }
        #endregion
    }
}
