using Android.Content;
using Android.Webkit;

namespace taltetia.xamarinandroid.Widgets
{
    /// <summary>
    /// Client of the web views that show a page made from an asset template. A link tapped in such
    /// a page does not replace it: it opens in the web view screen. Pages loaded from the network
    /// follow their links in place.
    /// </summary>
    public class ContentWebViewClient : WebViewClient
    {
        private const string AssetBaseUrl = "file:///android_asset/";
        private Context context;

        protected ContentWebViewClient(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// A new client per screen, so no client keeps an earlier screen alive.
        /// </summary>
        public static ContentWebViewClient Instance(Context context)
        {
            return new ContentWebViewClient(context);
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            if (view.Url != null && view.Url.StartsWith(AssetBaseUrl))
            {
                ActivityRoute.GotoWebViewActivity(context, url);
                return true;
            }
            return false;
        }
    }
}
