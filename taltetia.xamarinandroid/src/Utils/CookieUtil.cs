/*
 * Reads the WebView cookie string for the site's address, after checking that a default Java
 * cookie handler exists and that the given cookie text is not blank.
 */
using Android.Webkit;
using pelvodex.spiders;
using Java.Net;

namespace taltetia.xamarinandroid.Utils
{
    public class CookieUtil
    {

        /// <summary>
        /// 获取网页的Cookie
        /// </summary>
        /// <param name="webCookies"></param>
        public void GetCookies(string webCookies)
        {
            // Either check failing ends the method with no effect.
            if (CookieHandler.Default == null || string.IsNullOrWhiteSpace(webCookies))
            {
                return;
            }

            string httpCookies = CookieManager.Instance.GetCookie("https://www.pelvodex.com/");
        }
    }
}
