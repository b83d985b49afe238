/*
 * Shows one knowledge-base article. The model arrives as JSON in the launching intent's bundle,
 * the presenter fetches its body, and the result is merged into a bundled HTML template and loaded
 * into a WebView. Network work is queued through swipe.Post and reports back through the callback
 * methods on this activity, which end the refresh spinner or show a toast. Agree and collect need
 * a logged-in user, otherwise the shared login dialog opens. Share builds a page address from the
 * article Id, and image taps inside the page arrive through a JavaScript bridge and open the photo
 * viewer.
 */
using System;
using System.Net;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using taltetia.xamarinandroid.Activities;
using static taltetia.xamarinandroid.Contracts.AddCollectContract;
using static taltetia.xamarinandroid.Contracts.KnowledgeContentContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Response;

namespace taltetia.xamarinandroid
{
    /// <summary>
    /// Acts as both the view and the callback target handed to the presenter, so each request's
    /// result comes back to one of the Success or Fail methods below.
    /// </summary>
    [Activity(Label = "KnowledgeDetailActivity")]
    public class KnowledgeDetailActivity : BaseActivity<IKnowledgeContentView, KnowledgeContentPresenter>, IKnowledgeContentView, IKnowledgeContentCallBack, IDiggKnowledgeCallBack, IAddCollectCallBack, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        Button btnCollect;
        Button btnAgree;
        ImageButton btnShare;
        /// <summary>
        /// Parsed from the intent in OnCreate and read later for Id, title, counts and category;
        /// its Diggcount is also incremented here after a successful digg.
        /// </summary>
        KnowledgeModel knowledgeModel;
        SwipeRefreshLayout swipe;
        WebView wbContent;
        WebViewJSInterface webJsInterface;
        UMShareUtil shareUtil;
        private string firstImgUrl;
        protected override int LayoutResourceId => Resource.Layout.activity_knowledge_detail;
        protected override string ToolbarTitle => "知识库";
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The bundle is stored under the key knowledgeModel, and the JSON model inside it is
            // read under the same key.
            var bundle = this.Intent.GetBundleExtra("knowledgeModel");
            // The presenter must exist before RequestStart, which calls it.
            presenter = CreatePresenter(this);
            this.knowledgeModel = ObjectTypeConvert.GetJsonModel<KnowledgeModel>(bundle, "knowledgeModel");
            // Must run after knowledgeModel is set, since InitActivityView reads its Diggcount for
            // the agree button.
            InitActivityView(savedInstanceState);
            this.shareUtil = new UMShareUtil(this);
            // Loads the article body at once and shows the refresh spinner.
            RequestStart();
        }
        protected override void OnResume()
        {
            // Any login dialog opened by a tap on agree or collect is hidden whenever the activity
            // resumes.
            if (this.loginDialog!=null)
            {
                loginDialog.Hide();
            }
            base.OnResume();
        }
        protected override KnowledgeContentPresenter CreatePresenter(IKnowledgeContentView v)
        {
          return   new KnowledgeContentPresenter(this);
        }
        protected override void InitActivityView(Bundle savedInstanceState)
        {
            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            btnCollect = FindViewById<Button>(Resource.Id.btnCollect);
            btnAgree = FindViewById<Button>(Resource.Id.btnAgree);
            swipe.SetColorSchemeResources(Resource.Color.primary);
            swipe.SetOnRefreshListener(this);
            wbContent = FindViewById<WebView>(Resource.Id.wbContent);
            btnShare = FindViewById<ImageButton>(Resource.Id.btnShare);
            this.btnShare.SetOnClickListener(this);
            // Shows the count carried in with the model until a successful digg bumps it.
            btnAgree.Text = knowledgeModel.Diggcount.ToString();
            btnAgree.SetOnClickListener(this);
            btnCollect.SetOnClickListener(this);
            this.InitWebView();
        }
        //初始化内容webview
        private void InitWebView()
        {
            // JavaScript must be enabled for page script to reach the bridge registered below.
            webJsInterface = new WebViewJSInterface(this);
            wbContent.Settings.DomStorageEnabled = true;
            wbContent.Settings.JavaScriptEnabled = true;
            wbContent.Settings.DefaultTextEncodingName = "utf-8";
            wbContent.Settings.SetSupportZoom(false);//设置缩放
            wbContent.Settings.DisplayZoomControls = false;//隐藏webview缩放按钮
            wbContent.Settings.BuiltInZoomControls = false;
            // Uses cached resources when available and goes to the network only otherwise.
            wbContent.Settings.CacheMode = CacheModes.CacheElseNetwork;
            wbContent.ScrollBarStyle = ScrollbarStyles.InsideOverlay;
            wbContent.Settings.LoadsImagesAutomatically = true;
            wbContent.Settings.UseWideViewPort = true;
            // Exposes the bridge to page script as openlistner; its CallFromPageReceived event is
            // routed to OnClickWebImage, so an image tap in the page opens the native photo
            // viewer.
            wbContent.AddJavascriptInterface(webJsInterface, "openlistner");
            webJsInterface.CallFromPageReceived += OnClickWebImage;
            wbContent.SetWebViewClient(ContentWebViewClient.Instance(this));
            wbContent.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
        }
        //点击图片
        private void OnClickWebImage(object sender, WebViewJSInterface.CallFromPageReceivedEventArgs e)
        {
            // The first character of Result is dropped before splitting on commas, and Index is
            // shifted down by one: for a Result of ",a.jpg,b.jpg" and an Index of 2, the images
            // are [a.jpg, b.jpg] and position 1 (b.jpg) opens.
            var images = e.Result.Remove(0, 1).Split(',');
            ActivityRoute.GotoPhotoViewActivity(this, images, e.Index-1);
        }


        public void RequestStart()
        {
            // Pull-to-refresh has already set Refreshing, while the call from OnCreate has not, so
            // the spinner is only switched on when it is off.
            if (!this.swipe.Refreshing)
            {
                this.swipe.Refreshing = true;
            }
            // Posting starts the request on the UI thread, so the presenter's callbacks can update
            // views.
            this.swipe.Post(async () =>
            {
                try
                {
                    await this.presenter.GetKnowledgeContentDataAsync(this.knowledgeModel.Id, this);
                }
                catch (Exception e)
                {
                    // Exceptions are passed to BuglyUtil instead of escaping the posted action.
                    BuglyUtil.PostException(e);
                }
            });
        }

        public void RequestEnd()
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
        }

        public void GetKnowledgeContentSuccess(KnowledgeModel model)
        {

            // Content goes in as raw HTML, while category and title are HTML-encoded, so a title
            // like A<B shows as text (A&lt;B). The view count gets a reading suffix and the
            // publish time is formatted to the minute. All fields except Content come from the
            // model passed in by the intent, not from the fetched one.
            var htmlText = HtmlUtil.ReadHtml("knowledgeContent.html", this.Assets).Replace("#内容#", model.Content).Replace("#分类#", WebUtility.HtmlEncode(this.knowledgeModel.KnowledgeCategoryName)).Replace("#标题#", WebUtility.HtmlEncode(this.knowledgeModel.Title))
                .Replace("#阅读次数#",this.knowledgeModel.ViewCount+"次阅读").Replace("#发布时间#",
                    this.knowledgeModel.DateAdded.ToString("yyyy-MM-dd HH:mm"));
            // The asset folder is the base URL, so relative links in the template resolve to files
            // bundled with the app.
            this.wbContent.LoadDataWithBaseURL("file:///android_asset/", htmlText, "text/html", "utf-8", null);
            this.RequestEnd();
        }

        public void GetKnowledgeContentFail(string error)
        {
            ToastUtil.ToastShort(this, error);
            this.RequestEnd();
        }

        public void OnRefresh()
        {
            // Pull-to-refresh reloads the same article through the same path as the first load.
            this.RequestStart();
        }
        public void DiggKnowledgeSuccess(ResponseIsSuccessMessageModel model)
        {
            ToastUtil.ToastShort(this,model.Message);
            // The count is incremented locally rather than read back from the response; for
            // example, 5 becomes 6.
            this.knowledgeModel.Diggcount += 1;
            this.btnAgree.Text = knowledgeModel.Diggcount.ToString();
        }

        public void DiggKnowledgeFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void AddCollectSuccess()
        {
            ToastUtil.ToastShort(this, "收藏成功");
        }

        public void AddCollectFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void OnClick(View v)
        {
         
            switch (v.Id)
            {
                case Resource.Id.btnAgree:
                    // Both agree and collect return early with the login dialog when no user is
                    // logged in, so nothing is sent.
                    if (!this.IsLogin)
                    {
                        this.loginDialog.Show();
                        return;
                    }
                
                    this.swipe.Post(async () =>
                    {
                        await this.presenter.DiggKnowledgeAsync(this.knowledgeModel.Id, this);
                    });
                    break;
                case Resource.Id.btnCollect:
                    if (!this.IsLogin)
                    {
                        this.loginDialog.Show();
                        return;
                    }
                    this.swipe.Post(async () =>
                    {
                        // Collect stores a page address built from the article Id together with
                        // its title.
                        var url = "https://kb.pelvodex.com/page/" + this.knowledgeModel.Id.ToString();
                         await this.presenter.AddCollectAsync(url,knowledgeModel.Title,this);
                    });
                    break;
                case Resource.Id.btnShare:
                    var shareUrl = "https://kb.pelvodex.com/page/" + this.knowledgeModel.Id.ToString();
                    // The title is passed both as the share title and as the description, with an
                    // empty last argument.
                    shareUtil.Open(shareUrl,this.knowledgeModel.Title,this.knowledgeModel.Title,"");
                    break;
                default:
                    break;
            }

         
        }
    }
}
