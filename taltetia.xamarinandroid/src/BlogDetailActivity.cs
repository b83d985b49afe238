/*
 * Shows one blog post: the post model arrives as JSON in the starting intent, its known fields
 * fill the header at once, and a presenter fetches the body and any missing counts, calling back
 * into this activity's success and failure methods. The body is merged into an HTML asset template
 * and shown in a WebView whose injected JS bridge reports image clicks, which open a photo viewer.
 * A second WebView loads the post's web page so that AntiforgeryTokenClient can copy the site's
 * cookies into the request layer. Once content arrives, the daily reading limit is checked and a
 * read-history row is written to SQLite, while comment, recommend, collect and share actions reuse
 * the token and images stored from that load.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid;
using taltetia.xamarinandroid.Activities;
using taltetia.xamarinandroid.Contracts;
using static taltetia.xamarinandroid.Contracts.BlogContentContract;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Models;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;
using System;
using System.Collections.Generic;
using System.Linq;
using static taltetia.xamarinandroid.Shared.VipUtil;

namespace taltetia.xamarinandroid
{
    /// <summary>
    /// Serves as both the presenter's view and the target of every presenter callback;
    /// parameterBlogModel is the state shared between them, and most async presenter calls are
    /// queued through swipe.Post so the lambdas start from the UI thread's message queue.
    /// </summary>
    [Activity(Label = "BlogDetailActivity")]
    public class BlogDetailActivity : BaseActivity<IBlogContentView, BlogContentPresenter>, IBlogContentView, IBlogContentCallBack,
           IDiggBlogCallBack, IAddCommentBlogCallBack, AddCollectContract.IAddCollectCallBack,
           SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        private TextView tvBlogAuthor;
        private TextView tvBlogPostDate;
        private TextView tvBlogViewCount;
        private TextView tvBlogTitle;
        private Button btnComment;
        private Button btnAgree;
        private Button btnBloggerHome;
        private Button btnCommentWindow;
        private ImageButton ibtnShare;
        /// <summary>
        /// Deserialized in OnCreate and read right away by InitActivityView; GetBlogContentSuccess
        /// later adds AntiforgeryToken and ImgUrlList, which commenting, recommending, sharing and
        /// the comment list all depend on.
        /// </summary>
        private BlogModel parameterBlogModel;
        private Android.Widget.ImageView ivBloggerAvatar;
        private SwipeRefreshLayout swipe;
        private WebView wbContent; //博客正文
        private WebViewJSInterface webJsInterface;//webview加载网页完成后，js执行代码为 window.openlistner.OnClickImage(this.src);，通过该对象处理返回
        private CommentDialog commentDialog;//评论窗口
        private EditText etComment;
        private UMShareUtil shareUtil;
        private WebView webviewAntiforgeryToken; //反伪令牌,含有Cookie的WebView,用于捕获Cookie信息
        /// <summary>
        /// Created only when CheckVip finds the daily limit reached; kept as a field so the submit
        /// lambda can dismiss the same dialog it belongs to.
        /// </summary>
        private InputCodeDialog inputCodeDialog;

        protected override int LayoutResourceId
        {
            get
            {
                return Resource.Layout.BlogDetailActivity;
            }
        }

        /// <summary>
        /// The toolbar title is left empty because the post title is shown in tvBlogTitle instead.
        /// </summary>
        protected override string ToolbarTitle { get => string.Empty; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The model must be read before InitActivityView runs, since that method dereferences
            // parameterBlogModel on its first lines.
            var bundle = Intent.GetBundleExtra("blogModel");
            parameterBlogModel = ObjectTypeConvert.GetJsonModel<BlogModel>(bundle, "blogModel");
            // The presenter has to exist before RequestStart, which uses it in its posted lambda.
            presenter = CreatePresenter(this);
            InitActivityView(savedInstanceState);
            shareUtil = new UMShareUtil(this);

            RequestStart();//加载博客正文
            // The login dialog from the base class is kept hidden on entry; the menu and click
            // handlers show it only when the user is not logged in.
            loginDialog.Hide();
        }



        protected override BlogContentPresenter CreatePresenter(IBlogContentView v)
        {
            return new BlogContentPresenter(this);
        }

      


        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.blog_detail_toolbar, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// When not logged in, any menu item opens the login dialog and returns false without
        /// reaching the base handler, so nothing else runs.
        /// </summary>
        public override bool OnMenuItemClick(IMenuItem item)
        {
            if (!IsLogin)
            {
                //打开登录窗口
                loginDialog.Show();
                return false;
            }

            if (item.ItemId == Resource.Id.menu_collect)
            {
                // The collect request is queued so the menu handler returns at once; its outcome
                // arrives through AddCollectSuccess or AddCollectFail.
                swipe.Post(async () =>
                {
                    await presenter.AddCollectAsync(this.parameterBlogModel.Url, parameterBlogModel.Title, this);
                });
            }
            return base.OnMenuItemClick(item);
        }



        /// <summary>
        /// 初始化视图
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected override void InitActivityView(Bundle savedInstanceState)
        {
            tvBlogAuthor = FindViewById<TextView>(Resource.Id.tv_BlogAuthor);
            tvBlogPostDate = FindViewById<TextView>(Resource.Id.tv_BlogPostDate);
            tvBlogViewCount = FindViewById<TextView>(Resource.Id.tv_BlogViewCount);
            tvBlogTitle = FindViewById<TextView>(Resource.Id.tv_BlogTitle);
            ivBloggerAvatar = FindViewById<Widgets.XCircleImageView>(Resource.Id.iv_BloggerAvatar);
            webviewAntiforgeryToken = this.FindViewById<WebView>(Resource.Id.wb_AntiforgeryToken);

            // Error and placeholder both use the same fallback avatar, so an empty or failing URL
            // still shows an image.
            Glide.With(this).AsBitmap().Load(parameterBlogModel.UserAvatarUrl).Error(Resource.Mipmap.avatar_error).Placeholder(Resource.Mipmap.avatar_error).Into(ivBloggerAvatar);
            if (!string.IsNullOrEmpty(parameterBlogModel.UserAvatarUrl))
            {
                Glide.With(this).AsBitmap().Load(parameterBlogModel.UserAvatarUrl)
                    .Error(Resource.Mipmap.avatar_error)
                    .Placeholder(Resource.Mipmap.avatar_error)
                    .Into(ivBloggerAvatar);

            }

            ibtnShare = FindViewById<ImageButton>(Resource.Id.ibtn_Share);
            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            btnComment = FindViewById<Button>(Resource.Id.btn_BlogComment);
            btnAgree = FindViewById<Button>(Resource.Id.btn_BlogAgree);
            btnBloggerHome = FindViewById<Button>(Resource.Id.btn_BloggerHome);
            btnCommentWindow = FindViewById<Button>(Resource.Id.btn_BlogCommentWindow); //评论按钮
            swipe.SetColorSchemeResources(Resource.Color.primary); //加载动画颜色
            swipe.SetOnRefreshListener(this);
            wbContent = FindViewById<WebView>(Resource.Id.wb_BlogContent);

            tvBlogTitle.Text = parameterBlogModel.Title; //标题
            // Header fields are filled here only when the passed model already carries them;
            // otherwise GetBlogContentSuccess fills author and date and RequestStart fills the
            // read and comment counts.
            if (parameterBlogModel.IsHasBlogInfo)
            { //博客作者 博客昵称
                tvBlogAuthor.Text = parameterBlogModel.UserDisplayName;
            }

            // DateTime.MinValue is treated as "no date known", the same test GetBlogContentSuccess
            // uses to decide whether to fill the date from the fetched model.
            if (parameterBlogModel.PostDate != DateTime.MinValue) //发布日期
            {
                tvBlogPostDate.Text = parameterBlogModel.PostDate.ToCommonString();
            }

            if (parameterBlogModel.IsHasStatisCount)
            {
                tvBlogViewCount.Text = parameterBlogModel.ReadCount.ToString() + "次阅读"; //阅读数量
                btnComment.Text = parameterBlogModel.CommentCount.ToString(); //评论数量
                btnAgree.Text = parameterBlogModel.AgreeCount.ToString(); //推荐数量
            }


            btnCommentWindow.SetOnClickListener(this);
            btnAgree.SetOnClickListener(this);
            ibtnShare.SetOnClickListener(this);
            btnBloggerHome.SetOnClickListener(this);
            btnComment.SetOnClickListener(this);
            ivBloggerAvatar.SetOnClickListener(this);
            // The dialog calls SubmitCommentHandler with the typed text or CancelCommentHandler
            // when dismissed by its second button.
            commentDialog = new CommentDialog(this, "我也来说两句", "提交", "取消", SubmitCommentHandler, CancelCommentHandler);
            InitWebView();
        }

        /// <summary>
        /// 初始化web
        /// </summary>
        private void InitWebView()
        {
            // The bridge object is registered below under the name the page script calls; its
            // event is wired to OnClickWebImage so image taps in the post open the viewer.
            webJsInterface = new WebViewJSInterface(this);
            wbContent.Settings.DomStorageEnabled = true;
            wbContent.Settings.JavaScriptEnabled = true; //支持JS
            wbContent.Settings.DefaultTextEncodingName = "utf-8";
            wbContent.Settings.SetSupportZoom(false);
            wbContent.Settings.DisplayZoomControls = false;

            wbContent.Settings.BuiltInZoomControls = false;// 是否可缩放，默认true 
            wbContent.Settings.CacheMode = CacheModes.CacheElseNetwork; //优先使用缓存
            wbContent.ScrollBarStyle = ScrollbarStyles.InsideOverlay; //滚动条的样式
            wbContent.Settings.LoadsImagesAutomatically = true;//自动加载图片
            wbContent.Settings.UseWideViewPort = true;//适配   
            wbContent.AddJavascriptInterface(webJsInterface, "openlistner");//web设置接口 供JS调用

            // 监听JS返回
            webJsInterface.CallFromPageReceived += OnClickWebImage;

            // The content WebView gets a shared client instance from ContentWebViewClient,
            // separate from the cookie-capturing client used for the second WebView.
            wbContent.SetWebViewClient(taltetia.xamarinandroid.Widgets.ContentWebViewClient.Instance(this));

            //WebView适应手机的屏幕大小
            wbContent.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);

            // The page address is built from the post's UserId and BlogId; only the second WebView
            // loads it, purely so its client can read the cookies set by that page.
            var url = $"https://www.pelvodex.com/{parameterBlogModel.UserId}/p/{parameterBlogModel.BlogId}.html";
            webviewAntiforgeryToken.SetWebViewClient(new AntiforgeryTokenClient(this));
            webviewAntiforgeryToken.LoadUrl(url);
        }

        /// <summary>
        /// 点击查看大图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickWebImage(object sender, WebViewJSInterface.CallFromPageReceivedEventArgs e)
        {
            //点击图片时,图片序号
            var imgSrcs = e.Result.Remove(0, 1).Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // The first character of the result is dropped before splitting on commas, and only
            // entries containing "//", "http" and "." are kept as image URLs.
            List<string> imgUrlList = new List<string>();
            foreach (var item in imgSrcs)
            {
                if (item.Contains("//") && item.Contains("http") && item.Contains("."))
                {
                    imgUrlList.Add(item);
                }
            }
            ActivityRoute.GotoPhotoViewActivity(this, imgUrlList.ToArray(), e.Index - 1);
        }


        /// <summary>
        /// 开始请求
        /// </summary>
        public void RequestStart()
        {
            // Pull-to-refresh already sets Refreshing before OnRefresh calls this, so the spinner
            // is only switched on when started from code.
            if (!swipe.Refreshing)
            {
                swipe.Refreshing = true;
            }

            swipe.Post(async () =>
            {
                try
                {
                    // The presenter reports back through GetBlogContentSuccess or
                    // GetBlogContentFail, and both of those end the spinner.
                    await presenter.GetBlogContentDataAsync(parameterBlogModel.UserId, parameterBlogModel.BlogId, this);
                    // View and comment counts are fetched one after the other only when the passed
                    // model lacked statistics, and are stored on the model so the read-history row
                    // uses them.
                    if (!parameterBlogModel.IsHasStatisCount)
                    {
                        int viewCount = await presenter.GetBlogViewCountAsync(parameterBlogModel.UserId, parameterBlogModel.BlogId);
                        int commentCount = await presenter.GetBlogCommentCountAsync(parameterBlogModel.UserId, parameterBlogModel.BlogId);
                        parameterBlogModel.CommentCount = commentCount;
                        parameterBlogModel.ReadCount = viewCount;
                        this.btnComment.Text = commentCount.ToString();//评论数量
                        tvBlogViewCount.Text = viewCount.ToString() + "次阅读";
                    }
                }
                catch (Exception ex)
                {
                    // Only the failure path resets the spinner here; the error message is toasted
                    // and the exception is also reported through BuglyUtil.
                    this.RunOnUiThread(() =>
                    {
                        swipe.Refreshing = false;
                        ToastUtil.ToastLong(this, ex.Message);
                    });

                    BuglyUtil.PostException(ex);
                }
            });
        }

        public void RequestEnd()
        {
            // Called from both the success and failure callbacks, so it only clears the spinner
            // when it is still showing.
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
        }

        #region 检查激活
        /// <summary>
        /// Enforces a per-day reading limit for non-activated users: activated users return at
        /// once; after four reads on the same day a blocking activation dialog is shown and nothing
        /// is counted; otherwise the count is reset on a new day, stamped with today and
        /// incremented. Example: UseTotal 3 today becomes 4, so the next post opened that day shows
        /// the dialog; UseTotal 4 stamped yesterday resets to 0 and becomes 1.
        /// </summary>
        public void CheckVip(Context context)
        {
            var vipModel = VipUtil.GetVip(context);
            if (vipModel.IsVip)
            {
                return;
            }
            if (vipModel.UseTotal >= 4 && vipModel.UseDt.Date == DateTime.Now.Date)
            {
                inputCodeDialog = new InputCodeDialog(context, "阅读提示", "未激活用户每天只能阅读4篇博客\n已激活用户阅读无限制\n激活方式：\n关注公众号 【示例订阅号】，\n关注后回复 【激活】即可获取激活码\n点击复制公众号，微信搜索[示例订阅号]", "确认激活", "复制公众号", () =>
                {
                    // The second dialog button copies the account name to the clipboard so the
                    // user can paste it into a search.
                    ClipboardManager m = (ClipboardManager)new ContextWrapper(context)
                        .GetSystemService(Context.ClipboardService);
                    ClipData c = ClipData.NewPlainText("label", "示例订阅号");
                    m.PrimaryClip = c;
                    ToastUtil.ToastShort(context, "已复制[示例订阅号]，请打开微信关注");
                }, code =>
                {
                    if (string.IsNullOrEmpty(code))
                    {
                        ToastUtil.ToastShort(context, "请输入激活码");
                        return;
                    }
                    // A code is accepted only if it parses as an int that is divisible by both 13
                    // and 17; it then marks the model activated, saves it and closes the dialog.
                    if (int.TryParse(code, out var result1))
                    {
                        if ((result1 % 13) == 0 && (result1 % 17) == 0)
                        {
                            vipModel.IsVip = true;
                            VipUtil.SaveVip(vipModel, context);
                            inputCodeDialog.Dismiss();
                            ToastUtil.ToastShort(context, "谢谢关注，激活成功，使用无限制");
                        }
                        else
                        {
                            ToastUtil.ToastShort(context, "激活码错误");
                        }
                    }
                    else
                    {
                        ToastUtil.ToastShort(context, "请输入四位整数的激活码");
                    }
                });
                // Not cancelable, so the dialog stays open until a code is accepted.
                inputCodeDialog.SetCancelable(false);
                inputCodeDialog.Show();
                return;
            }
            if (vipModel.UseDt.Date != DateTime.Now.Date) vipModel.UseTotal = 0;
            vipModel.UseDt = DateTime.Now.Date;
            vipModel.UseTotal += 1;
            VipUtil.SaveVip(vipModel, context);
        }

        #endregion

        /// <summary>
        /// 获取博客内容成功
        /// </summary>
        public void GetBlogContentSuccess(BlogModel model)
        {
            // The posted lambda does the bookkeeping, while the HTML load and RequestEnd below run
            // synchronously, so the content appears before the limit check and database writes
            // finish.
            swipe.Post(async () =>
            {
                try
                {
                    // The reading-limit check runs only when the application flag enables dialogs;
                    // the content is loaded regardless, with the dialog shown over it.
                    if (MyApplication.IsEnableDialog)
                    {
                        //检查激活
                        CheckVip(this);
                    }
                    if (!parameterBlogModel.IsHasBlogInfo)//没有展示博客作者 赋值
                    {
                        tvBlogAuthor.Text = model.UserDisplayName;
                        parameterBlogModel.UserDisplayName = model.UserDisplayName;
                    }

                    if (parameterBlogModel.PostDate == DateTime.MinValue) //发布日期
                    {
                        tvBlogPostDate.Text = model.PostDate.ToCommonString();
                    }

                    // Stored on the shared model because later comment, recommend, share and
                    // comment-list actions read the token and image list from it.
                    parameterBlogModel.AntiforgeryToken = model.AntiforgeryToken;
                    parameterBlogModel.ImgUrlList = model.ImgUrlList;

                    // Recommend count and avatar are fetched only when statistics weren't passed
                    // in and the fetched model supplies both a user guid and a nonzero numeric
                    // user id.
                    if (!parameterBlogModel.IsHasStatisCount
                        && !string.IsNullOrEmpty(model.UserGuid)
                        && model.UserIdInt != 0)
                    {
                        var diggCountAndAvatarModel = await presenter.GetBlogDiggCountAndUserAvatarUrlAsync(
                            parameterBlogModel.UserId, model.UserIdInt, parameterBlogModel.BlogId , model.UserGuid);
                        // A null result returns from the whole lambda, so the read-history row
                        // below is not written in that case.
                        if (diggCountAndAvatarModel == null) return;//如果异常为空 直接跳过
                        parameterBlogModel.AgreeCount = diggCountAndAvatarModel.AgreeCount;
                        btnAgree.Text = diggCountAndAvatarModel.AgreeCount.ToString();
                        //新对象不存在头像，用旧的。
                        if (string.IsNullOrEmpty(parameterBlogModel.UserAvatarUrl)
                            || !string.IsNullOrEmpty(diggCountAndAvatarModel.UserAvatarUrl))
                        {
                            parameterBlogModel.UserAvatarUrl = diggCountAndAvatarModel.UserAvatarUrl;
                            Glide.With(this).AsBitmap().Load(diggCountAndAvatarModel.UserAvatarUrl)
                              .Error(Resource.Mipmap.avatar_error)
                              .Placeholder(Resource.Mipmap.avatar_error)
                              .Into(ivBloggerAvatar);

                        }

                        //更新数据库数据
                        await SqliteDatabase.Instance().UpdateReadHistory(parameterBlogModel.BlogId, parameterBlogModel.UserAvatarUrl, diggCountAndAvatarModel.AgreeCount);
                    }
                    //保存阅读数据
                    var readHistoryModel = new ReadHistoryModel()
                    {
                        ReadDate = System.DateTime.Now, //阅读时间
                        Id = parameterBlogModel.BlogId, //博客ID
                        AgreeCount = parameterBlogModel.AgreeCount,
                        CommentCount = parameterBlogModel.CommentCount,
                        ReadCount = parameterBlogModel.ReadCount,
                        Title = parameterBlogModel.Title,
                        PostDate = model.PostDate,
                        UserAvatarUrl = parameterBlogModel.UserAvatarUrl,
                        UserDisplayName = parameterBlogModel.UserDisplayName,
                        UserId = parameterBlogModel.UserId
                    };

                    // The history row combines the shared model's counts and avatar with the post
                    // date from the fetched model.
                    await SqliteDatabase.Instance().AddReadHistoryModel(readHistoryModel);
                }
                catch (Exception ex)
                {
                    // Failures in this bookkeeping are only reported, not shown to the user, since
                    // the content itself has already loaded.
                    BuglyUtil.PostException(ex);
                }
            });
            // The asset template's "#blogContent#" marker is replaced with the post body, and the
            // asset base URL lets the template's relative references resolve against the app's
            // assets.
            var readhtmltext = HtmlUtil.ReadHtml("blogContent.html", this.Assets).Replace("#blogContent#", model.Content);
            wbContent.LoadDataWithBaseURL("file:///android_asset/",
                readhtmltext, "text/html", "utf-8", null);//不使用history.back
            // Ends the spinner as soon as the HTML is handed to the WebView, before the posted
            // bookkeeping completes.
            RequestEnd();
        }

        protected override void OnResume()
        {
            // The login dialog is hidden again each time the activity returns to the foreground.
            if (loginDialog != null)
            {
                loginDialog.Hide();
            }
            base.OnResume();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }


        /// <summary>
        /// 提交评论
        /// </summary>
        /// <param name="commentText">评论文本</param>
        private void SubmitCommentHandler(string commentText)
        {
            // Empty text is rejected before any request is made, leaving the dialog open for
            // correction.
            if (string.IsNullOrEmpty(commentText))
            {
                ToastUtil.ToastShort(this, "评论内容不能为空");
                return;
            }
            swipe.Post(async () =>
            {
                // Uses the antiforgery token saved by GetBlogContentSuccess; the result comes back
                // through AddCommentBlogSuccess or AddCommentBlogFail, and only a successful
                // result hides the dialog.
                await presenter.AddCommentBlog(parameterBlogModel.UserId, parameterBlogModel.AntiforgeryToken
                    , new AddCommentBlogModel(commentText, parameterBlogModel.BlogId, 0), this);
            });
        }

        /// <summary>
        /// 取消评论
        /// </summary>
        private void CancelCommentHandler()
        {
            commentDialog.Hide();
        }

        /// <summary>
        /// 获取博客内容失败
        /// </summary>
        /// <param name="error"></param>
        public void GetBlogContentFail(string error)
        {
            ToastUtil.ToastShort(this, error);
            RequestEnd();
        }

        /// <summary>
        /// 下拉刷新事件处理
        /// </summary>
        public void OnRefresh()
        {
            RequestStart();
        }


        /// <summary>
        /// 推荐
        /// </summary>
        public void DiggBlogSuccess()
        {
            ToastUtil.ToastShort(this, "推荐成功");
            // The count is incremented locally rather than refetched, so the button shows the new
            // value straight away.
            parameterBlogModel.AgreeCount += 1;
            btnAgree.Text = parameterBlogModel.AgreeCount.ToString();
        }

        public void DiggBlogFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void OnClick(View v)
        {
            // Login gating applies only to views that carry a Tag while the user is not logged in:
            // the avatar always opens the login dialog, other tagged views open it when their Tag
            // parses as true (for example "True"), and any other tagged view does nothing; views
            // without a Tag skip this block even when logged out.
            if (v.Tag != null && !IsLogin)
            {
                bool isNeedGotoLogin = false;
                if (v.Id == Resource.Id.iv_BloggerAvatar)
                {
                    loginDialog.Show();
                    return;
                }
                else if (bool.TryParse(v.Tag.ToString(), out isNeedGotoLogin))
                {
                    if (isNeedGotoLogin)
                    {
                        loginDialog.Show();
                        return;
                    }
                }
                return;
            }

            // Built up front from the shared model and used only by the blogger-home navigation
            // cases.
            var baseUser = new BaseUserInfoModel();
            baseUser.UserId = parameterBlogModel.UserId;
            baseUser.UserDisplayName = parameterBlogModel.UserDisplayName;
            baseUser.UserAvatarUrl = parameterBlogModel.UserAvatarUrl;
            switch (v.Id)
            {
                case Resource.Id.btn_BlogAgree: //推荐
                    swipe.Post(async () =>
                    {
                        await presenter.DiggBlog(parameterBlogModel.BlogId, parameterBlogModel.UserId, parameterBlogModel.AntiforgeryToken, this);
                    });
                    break;
                case Resource.Id.ibtn_Share: //分享
                    swipe.Post(async () =>
                    {
                        var shareImageUrl = string.Empty;
                        // The first image found in the post is used for sharing, falling back to
                        // the author's avatar when the list is missing, empty or its first entry
                        // is empty.
                        if (parameterBlogModel.ImgUrlList != null && parameterBlogModel.ImgUrlList.Count > 0)//获取图片
                        {
                            shareImageUrl = parameterBlogModel.ImgUrlList.FirstOrDefault();
                        }
                        if (string.IsNullOrEmpty(shareImageUrl))
                        {
                            //如果解析不到文章内的图片，就使用个人头像
                            shareImageUrl = parameterBlogModel.UserAvatarUrl;
                        }
                        shareUtil.Open(parameterBlogModel.Url, parameterBlogModel.Title, parameterBlogModel.Description, shareImageUrl);
                    });
                    break;
                case Resource.Id.btn_BlogCommentWindow://评论窗口
                    // Opening the dialog only; submission goes through SubmitCommentHandler.
                    commentDialog.Show();
                    break;
                case Resource.Id.btn_BlogComment://浏览评论列表
                    // The comment list receives the same antiforgery token as this page so it can
                    // make requests of its own.
                    ActivityRoute.GotoBlogCommentActivity(this, parameterBlogModel.UserId, parameterBlogModel.BlogId, parameterBlogModel.AntiforgeryToken);
                    break;
                // Both the avatar and the home button fall through to the same navigation with the
                // author's id, name and avatar.
                case Resource.Id.iv_BloggerAvatar: //博主头像
                case Resource.Id.btn_BloggerHome://浏览博主主页
                    ActivityRoute.GotoBloggerHomeActivity(this, baseUser);
                    break;
                default:
                    break;
            }
        }

        #region 接口

        /// <summary>
        /// 收藏博客成功
        /// </summary>
        public void AddCollectSuccess()
        {
            ToastUtil.ToastShort(this, "收藏成功");
        }

        public void AddCollectFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void AddCommentBlogSuccess(ResponseAddCommentBlogModel model)
        {
            // A completed request can still carry a failure, so IsSuccess decides between hiding
            // the dialog and showing the server's message.
            if (model.IsSuccess)
            {
                commentDialog.Hide();
                ToastUtil.ToastShort(this, "感谢回复,服务器端执行耗时" + model.Seconds.ToString() + "毫秒");
            }
            else
            {
                ToastUtil.ToastShort(this, model.Message);
            }

        }

        public void AddCommentBlogFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }
        #endregion



    }


    /// <summary>
    /// Watches the page loaded into the second WebView and, once it finishes, parses the site's
    /// cookie string into name/value pairs and hands them to UserInfoManager; if the request client
    /// still has no cookies afterwards, a dialog tells the user automatic login is unavailable.
    /// </summary>
    public class AntiforgeryTokenClient : WebViewClient
    {
        private Context context;
        /// <summary>
        /// Set on page start and cleared on the first finish, so the cookie copy runs once per
        /// started load even if finish is reported again.
        /// </summary>
        private bool isLoading; //是否已经域切换 用于判断已经请求完成
        private CommonDialog getCookieErrorDialog;
        private Handler handler;

        public AntiforgeryTokenClient(Context context)
        {
            this.context = context;
            handler = new Handler();
        }

        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            // Returning false keeps every navigation inside this WebView, so redirects still land
            // on the site whose cookies are read.
            return false;
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return base.ShouldOverrideUrlLoading(view, url);
        }

        public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
            isLoading = true;
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            if (!isLoading) return;
            isLoading = false;
            // Below API 21, CookieSyncManager has to be created before its Instance and Sync are
            // used further down.
            if ((int)Build.VERSION.SdkInt < 21)
            {
                CookieSyncManager.CreateInstance(context);
            }
            // An empty or blank cookie string ends the method without saving anything or showing
            // the error dialog.
            var cookieString = CookieManager.Instance.GetCookie("https://www.pelvodex.com/");
            if (string.IsNullOrWhiteSpace(cookieString))
                return;
            // A string such as "a=1; b=2" splits into "a=1" and " b=2"; each pair is trimmed and
            // split at its first "=", so "k=v=w" gives name "k" and value "v=w".
            var cookiePairs = cookieString.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            var cookies = new List<RestSharp.HttpCookie>();
            foreach (var item in cookiePairs)
            {
                if (string.IsNullOrWhiteSpace(item))
                    continue;
                var pair = item.Trim();
                var cookie = new RestSharp.HttpCookie();
                var index = pair.IndexOf("=");
                cookie.Name = pair.Substring(0, index);
                cookie.Value = pair.Substring(index + 1, pair.Length - index - 1);
                cookies.Add(cookie);
            }
            UserInfoManager.Instance().SaveCookie(cookies);
            // Sync flushes the cookie store after the pairs have been handed on.
            CookieSyncManager.Instance.Sync();
            // The request client's cookie collection is checked after saving; if it is still null
            // or empty, the error dialog is shown and the method returns.
            if (RequestClient.CnblogCookies == null || RequestClient.CnblogCookies.Count == 0)
            {
                getCookieErrorDialog = new CommonDialog(context, "登录",
                           "暂时无法自动登录 \n1.请重新打开应用并授权Cookie信息 \n2.或者退出登录\n3.或者打开网址【m.pelvodex.com】登录",
                           "确定", false, new Action(() =>
                           {
                               // The dialog's single button just hides it; nothing is retried.
                               getCookieErrorDialog.Hide();
                           }));
                getCookieErrorDialog.Show();
                return;
            }
            base.OnPageFinished(view, url);
        }
    }
}
