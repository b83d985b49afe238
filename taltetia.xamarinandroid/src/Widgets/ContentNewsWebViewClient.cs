using Android.Content;

namespace taltetia.xamarinandroid.Widgets
{
    /// <summary>
    /// Client of the news page; links open in the web view screen as on the other content pages.
    /// </summary>
    public class ContentNewsWebViewClient : ContentWebViewClient
    {
        protected ContentNewsWebViewClient(Context context) : base(context)
        {
        }

        public static new ContentNewsWebViewClient Instance(Context context)
        {
            return new ContentNewsWebViewClient(context);
        }
    }
}
