/*
 * Shows the service agreement and privacy policy in a WebView and records the user's consent.
 * InitView fills an HTML asset template with the agreement text and loads it. Agreeing saves a
 * preference and hides the dialog, while declining finishes the host activity.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using System;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Shared;
using Android.Webkit;

namespace taltetia.xamarinandroid.Widgets
{
    public class QQDialog : Android.App.Dialog
    {
        Context context;

        public QQDialog(Context context) : base(context, Resource.Style.CommonDialog)
        {
            this.context = context;
            SetAnimation(Resource.Style.CommentAnimation);
        }
        public void SetAnimation(int resId)
        {
            Window.SetWindowAnimations(resId);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.dialog_qq);
            // Outside taps are ignored, so the user must choose one of the two buttons.
            SetCanceledOnTouchOutside(false);
            InitView();
        }

        void InitView()
        {
            var btnConfirm = FindViewById<Button>(Resource.Id.btn_confirm);
            var btnCancel = FindViewById<Button>(Resource.Id.btn_cancel);
            var tvTitle = FindViewById<TextView>(Resource.Id.tv_title);
            var webView = FindViewById<WebView>(Resource.Id.webview);

            // No handler is attached to CallFromPageReceived here, so page calls into this object
            // raise the event with no listener.
            var webViewJSInterface = new WebViewJSInterface(context);

            webView.Settings.DomStorageEnabled = true;
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DefaultTextEncodingName = "utf-8";
            webView.Settings.SetSupportZoom(false);
            webView.Settings.DisplayZoomControls = false;
            webView.Settings.BuiltInZoomControls = false;
            webView.Settings.CacheMode = CacheModes.CacheElseNetwork;
            webView.ScrollBarStyle = ScrollbarStyles.InsideOverlay;
            webView.Settings.LoadsImagesAutomatically = true;
            webView.Settings.UseWideViewPort = true;
            webView.SetWebViewClient(ContentWebViewClient.Instance(context));
            // The page script reaches the bridge under the name "openlistner".
            webView.AddJavascriptInterface(webViewJSInterface, "openlistner");


            //强制页面在一列中显示，防止页面内容被浏览器压缩导致字体极小
            string defaultContent = "我们包括不限于为向你提供博客内容服务，我们需要手机的设备信息、操作日志等个人信息，你可以在“设置“中查看、变更、删除个人信息并管理你的授权。<br>你可阅读<a href='https://www.pelvodex.com/0'>《服务协议》</a>和<a href='https://www.pelvodex.com/1'>《隐私政策》</a>了解详细信息。如你统计，请点击”同意“开始接受我们的服务“";
            // The template is read from the app's assets and must contain the "#content#"
            // placeholder that the agreement text replaces.
            string htmlTemplate = HtmlUtil.ReadHtml("qq.html", context.Assets);

            webView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
            string finalHtml = htmlTemplate.Replace("#content#", defaultContent);
            // The asset base URL lets relative links in the template resolve against bundled
            // files.
            webView.LoadDataWithBaseURL("file:///android_asset/", finalHtml, "text/html", "utf-8", null);


            tvTitle.Text = "服务协议和隐私政策";

            btnConfirm.Text = "同意";
            btnCancel.Text = "暂不使用";

            btnConfirm.Click += (s, e) =>
            {
                // Consent is saved before hiding, so the preference is written even if the dialog
                // is never shown again.
                ReadAgreementSharedPreferences.SaveReadAgreement(context);
                Hide();
            };
            // The cast requires the dialog to have been created with a MainActivity context.
            btnCancel.Click += (s, e) =>
            {
                (context as MainActivity).Finish();
            };
        }
    }
}
