/*
 * Shows one news article. The model comes in as JSON inside the launching intent's bundle, the
 * presenter fetches its HTML body, and the result is merged into a bundled template and loaded
 * into a WebView. Agree, collect and comment submission run through swipe.Post and answer through
 * the callback methods on this activity, which update counts, close the comment dialog or toast
 * errors. Every button action needs a logged-in user and otherwise opens the login dialog, while
 * sharing from the toolbar menu does not. Image taps in the page come back through a JavaScript
 * bridge and open the photo viewer.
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
using static taltetia.xamarinandroid.Contracts.NewsContentContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Response;
using pelvodex.spiders.Model.Request;
using HtmlAgilityPack;

namespace taltetia.xamarinandroid
{
    /// <summary>
    /// Serves as view and as callback target for content, agree, collect and comment requests, so
    /// each request ends in one of the Success or Fail methods below.
    /// </summary>
    [Activity(Label = "NewsDetailActivity")]
    public class NewsDetailActivity : BaseActivity<INewsContentView, NewsContentPresenter>, INewsContentView,
        INewsContentCallBack, IAgreeNewsCallBack, IAddCollectCallBack, IAddCommentNewsCallBack, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        Button btnComment;

        Button btnCollect;
        Button btnAgree;
        Button btnCommentWindow;
        NewsModel newsModel;
        SwipeRefreshLayout swipe;
        WebView wbContent;
        WebViewJSInterface webJsInterface;
        /// <summary>
        /// Created once in InitActivityView and reused; it is shown from the comment-window button
        /// and hidden on cancel or after a successful comment.
        /// </summary>
        CommentDialog commentDialog;
        EditText etComment;
        UMShareUtil shareUtil;
        protected override int LayoutResourceId => Resource.Layout.activity_news_detail;

        protected override string ToolbarTitle => "新闻详情";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The bundle key and the JSON key are both newsModel.
            var bundle = this.Intent.GetBundleExtra("newsModel");
            presenter = CreatePresenter(this);
            this.newsModel = ObjectTypeConvert.GetJsonModel<NewsModel>(bundle, "newsModel");
            // Runs after newsModel is parsed, because the counts on the comment and agree buttons
            // come from it.
            InitActivityView(savedInstanceState);

            // RequestStart only sets the spinner and posts work for later, and shareUtil is first
            // used on a menu tap, so creating it afterward still works.
            RequestStart();
            this.shareUtil = new UMShareUtil(this);
        }

        protected override void OnResume()
        {
            // Any login dialog opened by a button tap is hidden whenever the activity resumes.
            if (this.loginDialog != null)
            {
                loginDialog.Hide();
            }
            base.OnResume();
        }
        protected override NewsContentPresenter CreatePresenter(INewsContentView v)
        {
            return new NewsContentPresenter(this);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Inflates the share item that OnMenuItemClick handles.
            this.MenuInflater.Inflate(Resource.Menu.share_menu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_share:
                    // The share link is built from NewsId; only the title is filled in, and the
                    // other two text arguments are empty.
                    var url = "https://news.pelvodex.com/n/"+this.newsModel.NewsId.ToString();

                    this.shareUtil.Open(url,newsModel.Title,"","");
                    break;
                default:
                    break;
            }
            return base.OnMenuItemClick(item);
        }

        protected override  void  InitActivityView(Bundle savedInstanceState)
        {
            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            btnComment = FindViewById<Button>(Resource.Id.btnComment);
            btnCollect = FindViewById<Button>(Resource.Id.btnCollect);
            btnAgree = FindViewById<Button>(Resource.Id.btnAgree);
            btnCommentWindow = FindViewById<Button>(Resource.Id.btnCommentWindow);
            swipe.SetColorSchemeResources(Resource.Color.primary);
            swipe.SetOnRefreshListener(this);
            wbContent = FindViewById<WebView>(Resource.Id.wbContent);
         
            // Submit passes the entered text to SubmitCommentHandler, and cancel calls
            // CancelCommentHandler.
            commentDialog = new CommentDialog(this, "我也来说两句", "提交", "取消", SubmitCommentHandler, CancelCommentHandler);

            // btnCommentWindow opens the comment dialog, while btnComment opens the full comment
            // list; OnClick handles both.
            this.btnCommentWindow.SetOnClickListener(this);
            // Both counts start from the model passed in; only the agree count is later replaced,
            // with the value from the server.
            btnComment.Text = newsModel.CommentCount.ToString();
            btnAgree.Text = newsModel.AgreeCount.ToString();
            btnAgree.SetOnClickListener(this);
            btnComment.SetOnClickListener(this);
            btnCollect.SetOnClickListener(this);
            this.InitWebView();
        }

        //初始化内容webview
        private void InitWebView()
        {
            webJsInterface = new WebViewJSInterface(this);
            wbContent.Settings.DomStorageEnabled = true;
            wbContent.Settings.JavaScriptEnabled = true;
            wbContent.Settings.DefaultTextEncodingName = "utf-8";
            wbContent.Settings.SetSupportZoom(false);//设置缩放
            wbContent.Settings.DisplayZoomControls = false;//隐藏webview缩放按钮
            wbContent.Settings.BuiltInZoomControls = false;
            wbContent.Settings.CacheMode = CacheModes.CacheElseNetwork;
            wbContent.ScrollBarStyle = ScrollbarStyles.InsideOverlay;
            wbContent.Settings.LoadsImagesAutomatically = true;
            wbContent.Settings.UseWideViewPort = true;
            // Exposes the bridge to page script as openlistner; its CallFromPageReceived event is
            // routed to OnClickWebImage.
            wbContent.AddJavascriptInterface(webJsInterface, "openlistner");
            webJsInterface.CallFromPageReceived += OnClickWebImage;
            wbContent.SetWebViewClient(ContentNewsWebViewClient.Instance(this));
            wbContent.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);



        }
        //点击图片
        private void OnClickWebImage(object sender, WebViewJSInterface.CallFromPageReceivedEventArgs e)
        {
            // Result is split as it is and Index is passed unchanged: for "a.jpg,b.jpg" and an
            // Index of 1, the viewer opens b.jpg.
            var images = e.Result.Split(',');
            ActivityRoute.GotoPhotoViewActivity(this, images, e.Index);
        }

        public void RequestStart()
        {
            // Pull-to-refresh has already set Refreshing, so the spinner is only switched on when
            // it is off.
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
                    await this.presenter.GetNewsContentDataAsync(newsModel.NewsId, this);
                }
                catch (Exception e)
                {
                    // On an exception the spinner is cleared here and the message is shown, then
                    // the exception is passed to BuglyUtil.
                    swipe.Refreshing = false;
                    ToastUtil.ToastLong(this,e.Message);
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
        private void SubmitCommentHandler(string commentText)
        {
            // Null or empty text is rejected with a toast and nothing is sent; whitespace-only
            // text still passes this check.
            if (string.IsNullOrEmpty(commentText))
            {
                ToastUtil.ToastShort(this, "评论内容不能为空");
                return;
            }

            this.swipe.Post(async () =>
            {
                // The comment is tied to this article by NewsId and sent with ParentCommentId "0".
                var model = new NewsAddCommentModel();
                model.ContentID = this.newsModel.NewsId;
                model.Content = commentText;
                model.ParentCommentId = "0";
                await this.presenter.AddCommentNewsAsync(model, this);
            });
        }

        private void CancelCommentHandler()
        {
            this.commentDialog.Hide();
        }
        public void GetNewsContentSuccess(string htmlContent)
        {
            // The placeholders are replaced in turn. The body is inserted as raw HTML, the title
            // is HTML-encoded, the view count gets a reading suffix and the date is formatted by
            // DatetimeUtil. Title, count and date come from the model passed in, not from the
            // fetched content.
            var htmlText = HtmlUtil.ReadHtml("newsContent.html", this.Assets).Replace("#newsContent#", htmlContent);
            htmlText = htmlText.Replace("#新闻标题#", WebUtility.HtmlEncode(newsModel.Title));
            htmlText = htmlText.Replace("#阅读次数#", newsModel.ViewCount.ToString() + "次阅读");
            htmlText = htmlText.Replace("#新闻发布时间#", DatetimeUtil.ToCommonString(newsModel.DateAdded));

            // The asset folder is the base URL, so relative links in the template resolve to files
            // bundled with the app.
            this.wbContent.LoadDataWithBaseURL("file:///android_asset/", htmlText, "text/html", "utf-8", null);
            this.RequestEnd();
        }

        public void GetNewsContentFail(string error)
        {
            ToastUtil.ToastShort(this, error);
            this.RequestEnd();
        }

        public void OnRefresh()
        {
            this.RequestStart();
        }

        public void AgreeNewsSuccess(ResponseAgreeNewsModel model)
        {
            ToastUtil.ToastShort(this, model.Message);
            // The displayed count is replaced by the DiggCount the server returns instead of being
            // incremented locally.
            this.btnAgree.Text = model.DiggCount.ToString();
        }

        public void AgreeNewsFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }



        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btnCollect:
                    // Each button case returns early with the login dialog when no user is logged
                    // in, so no request is posted.
                    if (!this.IsLogin)
                    {
                        this.loginDialog.Show();
                        return;
                    }
                    this.swipe.Post(async () =>
                    {
                        var url = "https://news.pelvodex.com/n/" + this.newsModel.NewsId.ToString();
                        await this.presenter.AddCollectAsync(url, newsModel.Title, this);
                    });
                    break;
                case Resource.Id.btnAgree:
                    if (!this.IsLogin)
                    {
                        this.loginDialog.Show();
                        return;
                    }
                    this.swipe.Post(async () =>
                    {
                        await this.presenter.AgreeNewsAsync(newsModel.NewsId, this);
                    });
                   
                    break;
                case Resource.Id.btnCommentWindow:
                    if (!this.IsLogin)
                    {
                        this.loginDialog.Show();
                        return;
                    }
                    // The dialog only collects the text; submission happens in
                    // SubmitCommentHandler.
                    this.commentDialog.Show();
                    break;
                case Resource.Id.btnComment:
                    if (!this.IsLogin)
                    {
                        this.loginDialog.Show();
                        return;
                    }
                     // The comment list receives a fresh NewsModel carrying only NewsId, so any
                     // other field it reads keeps its default value.
                     ActivityRoute.GotoNewsCommentActivity(this, new NewsModel()
                     {
                         NewsId = this.newsModel.NewsId
                     });
                    break;
                default:
                    break;
            }
        }

        public void AddCollectSuccess()
        {
            ToastUtil.ToastShort(this,"收藏成功");
        }

        public void AddCollectFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void AddCommentNewsSuccess()
        {
            // The dialog closes only on success, so after a failed submit it stays open for
            // another try.
            commentDialog.Hide();
            ToastUtil.ToastShort(this, "评论成功");
        }

        public void AddCommentNewsFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }
    }
}
