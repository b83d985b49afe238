// The device's web engine for WebView: shows given html, fetches URLs through the site setting (PELVODEX_SITE) with the CookieManager's cookies, fires the page callbacks, and runs page-script calls into JS interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Webkit;

namespace AndroidDevice
{
    /// <summary>
    /// Serves WebView pages without a browser engine. ShowData and Load set the view's Url, Html
    /// and Title and post the client callbacks to the main loop. Load's fetch and each script call
    /// run on a worker, counted with Device.OperationStarted/Completed so the loop waits for them.
    /// Fetch follows redirects itself for up to ten requests, sending and storing cookies under the
    /// unrewritten URL. CallScript picks the first matching JavascriptInterface method and converts
    /// the words to its parameter types, the last parameter taking the remaining words joined by
    /// spaces.
    /// </summary>
    sealed class WebHost
    {
        static readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });

        static string Site => Environment.GetEnvironmentVariable("PELVODEX_SITE")?.TrimEnd('/');

        /// <summary>https://host/path → $PELVODEX_SITE/host/path when the setting is there; unchanged otherwise.</summary>
        public static string Rewrite(string url)
        {
            var site = Site;
            if (string.IsNullOrEmpty(site) || !Uri.TryCreate(url, UriKind.Absolute, out var u) || (u.Scheme != "http" && u.Scheme != "https"))
                return url;
            return site + "/" + u.Host + u.PathAndQuery;
        }

        static string Unrewrite(string url)
        {
            var site = Site;
            if (string.IsNullOrEmpty(site) || !url.StartsWith(site + "/"))
                return url;
            return "https://" + url.Substring(site.Length + 1);
        }

        public void ShowData(WebView view, string url, string html)
        {
            view.Url = url;
            view.Html = html;
            view.Title = TitleOf(html);
            Device.Post(() =>
            {
                view.Client?.OnPageStarted(view, url, null);
                view.ChromeClient?.OnProgressChanged(view, 100);
                view.Client?.OnPageFinished(view, url);
            });
        }

        /// <summary>Loads a page: OnPageStarted, the fetch (redirects followed, cookies sent and kept per original host), then progress 100 and OnPageFinished.</summary>
        public void Load(WebView view, string url, string unused)
        {
            Device.Post(() =>
            {
                view.Client?.OnPageStarted(view, url, null);
                view.ChromeClient?.OnProgressChanged(view, 10);
            });
            Device.OperationStarted();
            Task.Run(async () =>
            {
                string finalUrl = url, html;
                try
                {
                    (finalUrl, html) = await Fetch(url);
                }
                catch (Exception e)
                {
                    // A failed fetch still finishes the page with an error body, so progress 100
                    // and OnPageFinished are still posted.
                    html = "<html><body>net::ERR " + WebUtility.HtmlEncode(e.Message) + "</body></html>";
                }
                Device.Post(() =>
                {
                    view.Url = finalUrl;
                    view.Html = html;
                    view.Title = TitleOf(html);
                    view.ChromeClient?.OnProgressChanged(view, 100);
                    view.Client?.OnPageFinished(view, finalUrl);
                });
            }).ContinueWith(t => Device.OperationCompleted());
        }

        static async Task<(string, string)> Fetch(string url)
        {
            for (int hop = 0; hop < 10; hop++)
            {
                var request = new HttpRequestMessage(HttpMethod.Get, Rewrite(url));
                var cookie = CookieManager.Instance.GetCookie(url);
                if (cookie != null)
                    request.Headers.TryAddWithoutValidation("Cookie", cookie);
                using (var response = await http.SendAsync(request))
                {
                    if (response.Headers.TryGetValues("Set-Cookie", out var setCookies))
                        foreach (var c in setCookies)
                            CookieManager.Instance.SetCookie(url, c);
                    int status = (int)response.StatusCode;
                    if (status >= 300 && status < 400 && response.Headers.Location != null)
                    {
                        var next = response.Headers.Location.IsAbsoluteUri ? response.Headers.Location : new Uri(request.RequestUri, response.Headers.Location);
                        url = Unrewrite(next.ToString());
                        continue;
                    }
                    return (url, await response.Content.ReadAsStringAsync());
                }
            }
            throw new HttpRequestException("too many redirects");
        }

        static string TitleOf(string html)
        {
            var m = Regex.Match(html ?? "", "<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value.Trim()) : null;
        }

        /// <summary>The page navigates to <paramref name="url"/>: the client may take it over (ShouldOverrideUrlLoading), else the view loads it.</summary>
        public void Navigate(WebView view, string url)
        {
            if (view.Client != null && view.Client.ShouldOverrideUrlLoading(view, new Request(url)))
                return;
            Load(view, url, null);
        }

        /// <summary>Page script calls a JS interface method (by method name, or interface.method); as on a phone it runs on a background thread.</summary>
        public void CallScript(WebView view, string name, string[] args)
        {
            var candidates = view.JsInterfaces
                .Where(kv => !name.Contains('.') || string.Equals(kv.Key, name.Substring(0, name.IndexOf('.')), StringComparison.OrdinalIgnoreCase))
                .SelectMany(kv => kv.Value.GetType().GetMethods().Select(m => (Target: kv.Value, Method: m)))
                .Where(c => c.Method.GetCustomAttribute<JavascriptInterfaceAttribute>() != null
                    && string.Equals(c.Method.Name, name.Substring(name.IndexOf('.') + 1), StringComparison.OrdinalIgnoreCase))
                .ToList();
            if (candidates.Count == 0)
            {
                Device.Print("! no JS interface method " + name + " on this page");
                return;
            }
            var (target, method) = candidates[0];
            var ps = method.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                string arg = i < args.Length ? (i == ps.Length - 1 ? string.Join(" ", args.Skip(i)) : args[i]) : null;
                values[i] = ps[i].ParameterType == typeof(string) ? arg : Convert.ChangeType(arg, ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
            }
            Device.OperationStarted();
            Task.Run(() =>
            {
                try { method.Invoke(target, values); }
                catch (TargetInvocationException e) { Device.Post(() => System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw()); }
            }).ContinueWith(t => Device.OperationCompleted());
        }

        sealed class Request : Java.Lang.Object, IWebResourceRequest
        {
            public Request(string url)
            {
                Url = Android.Net.Uri.Parse(url);
            }

            public Android.Net.Uri Url { get; }
        }
    }
}
