// Stand-in for Xamarin.Android's Android.Webkit: WebView (keeps the page it was given, fetches URLs through the site setting), its clients, settings and the cookie store.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidDevice;

namespace Android.Webkit
{
    public enum CacheModes
    {
        NoCache = 2,
        CacheElseNetwork = 1,
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool LoadsImagesAutomatically { get; set; }
        public bool UseWideViewPort { get; set; }
        public string DefaultTextEncodingName { get; set; }
        public CacheModes CacheMode { get; set; }

        public void SetLayoutAlgorithm(LayoutAlgorithm l) { }
        public void SetSupportZoom(bool support) { }

        public enum LayoutAlgorithm
        {
            SingleColumn = 1,
        }
    }

    public interface IWebResourceRequest : IJavaObject
    {
        Android.Net.Uri Url { get; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        /// <summary>
        /// Like Android's default, this sends the request's URL string to the string overload.
        /// </summary>
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request.Url.ToString());

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }

        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }

    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }

    public class WebView : ViewGroup
    {
        internal readonly Dictionary<string, Java.Lang.Object> JsInterfaces = new Dictionary<string, Java.Lang.Object>();
        internal WebViewClient Client;
        internal WebChromeClient ChromeClient;

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();

        public ScrollbarStyles ScrollBarStyle { get; set; }

        /// <summary>The page's address (the original one, before the site setting rewrites it).</summary>
        public string Url { get; internal set; }

        /// <summary>The html the view shows.</summary>
        internal string Html { get; set; }

        public string Title { get; internal set; }

        public void SetWebViewClient(WebViewClient client) => Client = client;

        public void SetWebChromeClient(WebChromeClient client) => ChromeClient = client;

        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => JsInterfaces[interfaceName] = obj;

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) =>
            Device.Web.ShowData(this, baseUrl ?? "about:blank", data);

        public void LoadUrl(string url) => Device.Web.Load(this, url, null);

        public void Reload()
        {
            // Only addresses starting with http are reloaded; Android's Reload also reloads pages
            // given as data.
            if (Url != null && Url.StartsWith("http"))
                LoadUrl(Url);
        }

        internal override string Describe()
        {
            var text = Html == null ? "" : System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(Html, "<(script|style)[^>]*>.*?</\\1>", " ", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase), "<[^>]*>", " ");
            text = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(text, "\\s+", " ").Trim());
            return "url=" + (Url ?? "-") + " title=\"" + Title + "\" text=\"" + text + "\"";
        }
    }

    public interface IValueCallback : IJavaObject
    {
    }

    /// <summary>The WebView's cookie store, per host/domain of the original (not rewritten) addresses.</summary>
    public class CookieManager : Java.Lang.Object
    {
        internal readonly List<(string Domain, string Name, string Value)> Cookies = new List<(string, string, string)>();

        public static CookieManager Instance { get; } = new CookieManager();

        public string GetCookie(string url)
        {
            var host = new System.Uri(url).Host;
            lock (Cookies)
            {
                var list = Cookies.Where(c => DomainMatches(host, c.Domain)).Select(c => c.Name + "=" + c.Value).ToList();
                return list.Count == 0 ? null : string.Join("; ", list);
            }
        }

        public void SetCookie(string url, string value)
        {
            var host = new System.Uri(url).Host;
            // Only the name=value pair and the domain, max-age and expires attributes are read;
            // path, Secure and HttpOnly are dropped, so a cookie reaches every path on its host.
            var parts = value.Split(';');
            int eq = parts[0].IndexOf('=');
            if (eq <= 0)
                return;
            string name = parts[0].Substring(0, eq).Trim(), val = parts[0].Substring(eq + 1).Trim(), domain = host;
            bool expired = false;
            foreach (var p in parts.Skip(1))
            {
                var kv = p.Split(new[] { '=' }, 2);
                var key = kv[0].Trim().ToLowerInvariant();
                if (key == "domain" && kv.Length == 2)
                    domain = kv[1].Trim().TrimStart('.');
                else if (key == "max-age" && kv.Length == 2 && int.TryParse(kv[1].Trim(), out var age) && age <= 0)
                    expired = true;
                else if (key == "expires" && kv.Length == 2 && DateTime.TryParse(kv[1].Trim(), out var exp) && exp < DateTime.UtcNow)
                    expired = true;
            }
            lock (Cookies)
            {
                Cookies.RemoveAll(c => c.Name == name && c.Domain == domain);
                if (!expired)
                    Cookies.Add((domain, name, val));
            }
        }

        public void RemoveAllCookie()
        {
            lock (Cookies)
                Cookies.Clear();
        }

        /// <summary>
        /// The callback is never called, whereas Android passes it whether any cookies were
        /// removed.
        /// </summary>
        public void RemoveAllCookies(IValueCallback callback) => RemoveAllCookie();

        static bool DomainMatches(string host, string domain) =>
            string.Equals(host, domain, StringComparison.OrdinalIgnoreCase) || host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase);
    }

    public class CookieSyncManager : Java.Lang.Object
    {
        public static CookieSyncManager Instance { get; private set; } = new CookieSyncManager();

        public static CookieSyncManager CreateInstance(Context context) => Instance;

        public void Sync() { }
    }
}
