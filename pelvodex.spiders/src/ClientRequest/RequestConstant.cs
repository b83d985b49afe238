using RestSharp;

namespace pelvodex.spiders.ClientRequest
{
    public class RequestConstant
    {
        /// <summary>
        /// The cookie name is empty here, so nothing should rely on matching a cookie by this name.
        /// </summary>
        public const string CookieName = "";

        /// <summary>
        /// Set the Timeout period for a request to web api,default is 5000 milliseconds.
        /// 请求超时时间
        /// </summary>
        public const int RequestTimeout = 5000;

        /// <summary>
        /// The read/write time-out value (in milliseconds) of a request, 5000 milliseconds.
        /// 设置请求超时时间的读写时间
        /// </summary>
        public const int ReadWriteTimeout = 5000;
    }
}
