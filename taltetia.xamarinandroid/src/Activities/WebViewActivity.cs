/*
 * Shows a web page in a WebView, taking the address from the "url" intent extra. Two fixed
 * addresses are served from bundled HTML assets under matching toolbar titles, and any other
 * address is loaded directly. A chrome client drives a progress bar during loading, and a toolbar
 * menu item opens the share helper with the same address.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json;
using Org.Json;
using RestSharp.Serializers;
using Android.Net;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Views.InputMethods;
using Android.Support.V4.View;
using Android.Support.V7.Widget.Helper;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Widgets;
using taltetia.xamarinandroid.Utils;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "WebViewActivity", Theme = "@style/AppTheme")]
    public class WebViewActivity : BaseHasToolbarActivity
    {
        private ProgressDialog getLoginInfoDialog;
        private ProgressBar progressBar;
        private WebView webView;
        private UMShareUtil shareUtil;
        private string url;
        protected override int LayoutResourceId => Resource.Layout.activity_webview;

        protected override string ToolbarTitle => "";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Null if the starting intent carries no such extra.
            url = Intent.GetStringExtra("url");
            progressBar = FindViewById<ProgressBar>(Resource.Id.progress_bar);
            // The bar runs from 0 to 100, matching the progress values the chrome client passes.
            progressBar.Max = 100;
            webView = FindViewById<WebView>(Resource.Id.loginview);
            this.webView.Settings.SetSupportZoom(true);
            this.webView.Settings.JavaScriptEnabled = true;
            this.webView.Settings.BuiltInZoomControls = true;
            // Pages are fetched fresh each time rather than taken from the cache.
            this.webView.Settings.CacheMode = CacheModes.NoCache;
            this.webView.SetWebChromeClient(new LoginWebChromeClient(progressBar));
            this.webView.SetWebViewClient(ContentWebViewClient.Instance(this));
            // Exact string match: these two addresses open the bundled service and privacy HTML
            // files instead of a network page.
            if (url == "https://www.pelvodex.com/0")
            {
                this.SetToolbarTitle("服务协议");
                string content = HtmlUtil.ReadHtml("service.html", this.Assets);
                // The asset base URL lets relative links and images in the bundled HTML resolve
                // inside the app's assets.
                webView.LoadDataWithBaseURL("file:///android_asset/", content, "text/html", "utf-8", null);
            }
            else if (url == "https://www.pelvodex.com/1")
            {
                this.SetToolbarTitle("隐私政策");
                string content = HtmlUtil.ReadHtml("privacy.html", this.Assets);
                webView.LoadDataWithBaseURL("file:///android_asset/", content, "text/html", "utf-8", null);
            }
            else
            {
                webView.LoadUrl(url);

            }
            shareUtil = new UMShareUtil(this, true);
        }

        public override bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_share:
                    // Passes the page address as the first two arguments and empty strings for the
                    // rest; for the asset pages this is the fixed address matched in OnCreate.
                    shareUtil.Open(url, url, "", "");
                    break;
                default:
                    break;
            }
            // Returns whatever the base handler returns, for the share item as well.
            return base.OnMenuItemClick(item);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            this.MenuInflater.Inflate(Resource.Menu.webviewShareMenu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Shows the bar while a page is loading and hides it once progress reaches 100.
        /// </summary>
        public class LoginWebChromeClient : WebChromeClient
        {
            public LoginWebChromeClient(ProgressBar progressBar)
            {
                this.progressbar = progressBar;
            }

            private ProgressBar progressbar;

            public override void OnProgressChanged(WebView view, int newprogress)
            {
                this.progressbar.Progress = newprogress;
                // Below 100 the bar is made visible again, so a new navigation after a finished
                // load shows it once more.
                if (newprogress < 100)
                {
                    if (this.progressbar.Visibility == ViewStates.Gone)
                    {
                        this.progressbar.Visibility = ViewStates.Visible;
                    }
                }
                else
                {

                    this.progressbar.Visibility = ViewStates.Gone;
                }

                base.OnProgressChanged(view, newprogress);
            }
        }
    }
}
