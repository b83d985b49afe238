/*
 * Shows one monment passed in as JSON through the intent, with its author, its HTML content and
 * its comment list, and lets the user refresh, comment, reply, delete their own comments, follow
 * or unfollow the author, share, or delete the monment if it is their own. Views are first filled
 * from the passed model, then MonmentDetailPresenter is asked for fresh detail. Each user action
 * goes to the presenter with this activity as the callback, and the results come back through the
 * Success/Fail methods, which update views, show a toast, refresh or finish. State shared across
 * these paths includes parameterMonmentModel, tempSelectedCommentModel, followedUserGuid and the
 * follow button's text, which also decides what that button does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using static taltetia.xamarinandroid.Contracts.MonmentDetailContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using Bumptech.Glide;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "MonmentDetailActivity")]
    public class MonmentDetailActivity : BaseActivity<IMonmentDetailView, MonmentDetailPresenter>,IMonmentDetailCallBack,IMonmentDetailView,
        SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener,IAddFollowUserCallBack,IDeleteFollowUserCallBack,
        IMonmentAddCommentCallBack,IMonmentDeleteCommentCallBack,IMonmentDeleteCallBack
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private View emptyView;
        private View failView;
        private TextView tvCommentCount;
        private TextView tvAuthorName;
        private TextView tvPostDate;
        private Button btnFollow;
        private XCircleImageView ivAuthorAvatar;
        private MonmentCommentAdapter adapter;
        private CommonDialog deleteCommentDialog;
        private CommonDialog deleteMonmentDialog;
        /// <summary>
        /// Created again each time a reply is opened, so it is null until the first reply; the
        /// success callbacks check it for null before hiding it.
        /// </summary>
        private CommentDialog replyCommentDialog;
        private CommentDialog defaultCommentDialog;
        /// <summary>
        /// Holds the sorted comments handed to the adapter; DeleteMonmentCommentSuccess removes
        /// items from it directly.
        /// </summary>
        private List<MonmentCommentModel> adapterDataSource;
        //记录删除模式和回复模式时的选中的评论
        private MonmentCommentModel tempSelectedCommentModel;
        /// <summary>
        /// Starts as the model read from the intent and is replaced by every successful detail
        /// load, but it keeps its original MonmentId.
        /// </summary>
        private MonmentModel parameterMonmentModel;
        private Button btnCommentWindow;
        /// <summary>
        /// Created in OnCreate, filled only when a detail load succeeds, and opened on an avatar
        /// click.
        /// </summary>
        private BaseUserInfoModel currentMonmentUserModel;
	    /// <summary>
	    /// Set only by AddFollowUserSuccess, and used as the key when unfollowing.
	    /// </summary>
	    private string followedUserGuid;
	    private WebView wbContent;
        private UMShareUtil shareUtil;
        protected override int LayoutResourceId
        {
            get
            {
                return Resource.Layout.activity_monment_detail;
            }
        }

        protected override string ToolbarTitle
        {
            get
            {
                return "闪存详情";
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The presenter is created before InitActivityView because that method queues the
            // first request through it.
            presenter = CreatePresenter(this);
            InitActivityView(savedInstanceState);
            shareUtil = new UMShareUtil(this);
            currentMonmentUserModel = new BaseUserInfoModel();
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.btnReload)
            {
                OnRefresh();
            }

            // failView is inflated in code, so it is matched by reference rather than by Id.
            if (v == failView)
            {
                RequestStart();
            }

            if (v.Id == Resource.Id.btnCommentWindow)
            {
                defaultCommentDialog.Show();
            }

            if (v.Id == Resource.Id.ivAuthorAvatar)
            {
                //跳转到作者详情页
	            ActivityRoute.GotoBloggerHomeActivity(this, currentMonmentUserModel);
            }

            // btnFollow has the id btnPostAge, and its current text selects the action: "删除" (the
            // user's own monment) opens the delete confirmation, "加关注" follows, and any other text
            // (the "取消关注" set after a follow) unfollows.
            if (v.Id == Resource.Id.btnPostAge)
            {
	            if (btnFollow.Text == "删除")
	            {
		            // The dialog is built inside the posted action on every click, so each click
		            // gets a fresh confirm callback bound to the current parameterMonmentModel.
		            swipe.Post(() =>
		            {
			            deleteMonmentDialog = new CommonDialog(this, "删除提示", "你确定删除这条闪存?", "确认", "取消",
				            async () =>
				            {
					            await presenter.DeleteMonmentAsync(parameterMonmentModel.MonmentId, this);
				            }, () =>
				            {
					            deleteMonmentDialog.Hide();
				            });
			            deleteMonmentDialog.Show();
		            });
		            // Returning here keeps the own-monment case out of the follow/unfollow branch
		            // below.
		            return;
	            }
	            if (btnFollow.Text == "加关注")
	            {
		            swipe.Post(async () =>
		            {
			            await presenter.AddFollowUserAsync(parameterMonmentModel.UserId, this);
		            });
	            }
	            else
	            {
		            swipe.Post(async () =>
		            {
			            // Uses the guid saved by AddFollowUserSuccess during this activity's life.
			            await presenter.DeleteFollowUserAsync(followedUserGuid,this);
		            });
	            }
            }
        }

        public override bool OnMenuItemClick(IMenuItem item)
        {
	        if (item.ItemId == Resource.Id.actionShare2)
	        {
		        // The share link is built from the author's user id and the monment id. For user
		        // 12 and monment 345 it ends with "/u/12/status/345".
		        var shareUrl = "https://ing.pelvodex.com/u/" + parameterMonmentModel.UserId + "/status/" + parameterMonmentModel.MonmentId;
		        // The description is passed as an empty string, and the author's avatar URL is
		        // used as the share image.
		        shareUtil.Open(shareUrl, parameterMonmentModel.UserDisplayName + "的博客园闪存", "", parameterMonmentModel.UserAvatarUrl);
	        }

	        return base.OnMenuItemClick(item);
        }

        /// <summary>
        /// Declared async void because it is the refresh listener callback; the outcome arrives
        /// later through GetMonmentDetailSuccess or GetMonmentDetailFail, not through the return
        /// value.
        /// </summary>
        public async void OnRefresh()
        {
            //获取闪存详情
	        await presenter.GetMonmentDetailAsync(parameterMonmentModel.UserId, parameterMonmentModel.MonmentId, this);
        }

        protected override void InitActivityView(Bundle savedInstanceState)
        {
            // Everything below reads parameterMonmentModel, so it has to be taken from the intent
            // bundle first.
            var bundle = Intent.GetBundleExtra("monmentDetailModel");
            parameterMonmentModel = ObjectTypeConvert.GetJsonModel<MonmentModel>(bundle, "monmentDetailModel");

            // Built once and reused for every comment deletion. The confirm action acts on
            // whatever tempSelectedCommentModel holds when it is pressed.
            deleteCommentDialog = new CommonDialog(this, "删除评论", "你确定删除这条评论?", "确认", "取消", () =>
            {
                DeleteMySelfCommentHandler();
            }, () =>
            {
                deleteCommentDialog.Hide();
            });

            defaultCommentDialog = new CommentDialog(this, "我也来说两句", "确认", "取消", SubmitComment, () =>
            {
                defaultCommentDialog.Hide();
            });
            
            wbContent = FindViewById<WebView>(Resource.Id.wbContent);
            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
            btnCommentWindow = FindViewById<Button>(Resource.Id.btnCommentWindow);
            ivAuthorAvatar = FindViewById<XCircleImageView>(Resource.Id.ivAuthorAvatar);
            tvCommentCount = FindViewById<TextView>(Resource.Id.tvCommentCount);
            tvPostDate = FindViewById<TextView>(Resource.Id.tvPostDate);
            tvAuthorName = FindViewById<TextView>(Resource.Id.tvAuthorName);
            btnFollow = FindViewById<Button>(Resource.Id.btnPostAge);
            var ivCurrentLoginAvatar = FindViewById<XCircleImageView>(Resource.Id.ivCurrentLoginUserAvatar);
            //加载头像
            Glide.With(this).AsBitmap().Load(parameterMonmentModel.UserAvatarUrl).Error(Resource.Drawable.defaultimage1)
	            .Placeholder(Resource.Drawable.defaultimage1).Into(ivAuthorAvatar);
            ivAuthorAvatar.SetOnClickListener(this);
            // Shows the count carried in the passed model until fresh detail arrives. For
            // CommentCount 3 the text is "所有回复（3)".
            tvCommentCount.Text = "所有回复（" + parameterMonmentModel.CommentCount + ")";
            // Fills the asset HTML template by replacing its "#questionContent#" marker with the
            // monment content. The base URL is the asset folder, so relative references in the
            // page resolve there.
            var wbContentHtml = HtmlUtil.ReadHtml("questionDetail.html", Assets).Replace("#questionContent#", parameterMonmentModel.Content);
            wbContent.LoadDataWithBaseURL("file:///android_asset/", wbContentHtml, "text/html", "utf-8", null);
            tvAuthorName.Text = parameterMonmentModel.UserDisplayName;
            // The button starts as a delete action only when the logged-in user wrote this
            // monment; otherwise it starts as follow.
            if (CurrentLoginUser.UserId == parameterMonmentModel.UserId)
            {
	            btnFollow.Text = "删除";
            }
            else
            {
	            btnFollow.Text = "加关注";
            }

            Glide.With(this).AsBitmap().Load(CurrentLoginUser.UserAvatarUrl).Error(Resource.Drawable.defaultimage1)
            .Placeholder(Resource.Drawable.defaultimage1).Into(ivCurrentLoginAvatar);
            swipe.SetColorSchemeResources(Resource.Color.colorPrimary);   
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));
            emptyView = LayoutInflater.Inflate(Resource.Layout.layout_monment_comment_empty, (ViewGroup)recyclerView.Parent, false);
            failView = LayoutInflater.Inflate(Resource.Layout.layout_loadfailview_base, (ViewGroup)recyclerView.Parent, false);
            // The adapter gets the author id and the current user, and calls back into
            // ShowDeleteCommentDialog and ShowReplyCommentDialogHandler when a comment is acted
            // on.
            adapter = new MonmentCommentAdapter(this,parameterMonmentModel.UserId,CurrentLoginUser, ShowDeleteCommentDialog, ShowReplyCommentDialogHandler);
            adapter.SetEmptyView(emptyView);
            recyclerView.SetAdapter(adapter);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            btnCommentWindow.SetOnClickListener(this);
            btnFollow.SetOnClickListener(this);
            InitWebView();
            // Posting delays the first load until the RecyclerView is in the view queue, after the
            // setup above is done.
            recyclerView.Post(()=>
            {
                SetLocalMonmentList();
                RequestStart();
            }); 
        }
        //设置闪存数据
        public void SetLocalMonmentList()
        {
            recyclerView.Post(async () =>
            {
	           
            });
        }
        /// <summary>
        /// 刷新操作
        /// </summary>
        public void RequestStart()
        {
            // Setting Refreshing by hand shows the spinner, because a programmatic refresh does
            // not start it the way a pull does.
            swipe.Refreshing = true;
            OnRefresh();
        }

        /// <summary>        
        /// 刷新完成
        /// </summary>
        public void RequestEnd()
        {
            // Can be reached after the posted handler in GetMonmentDetailFail has already stopped
            // the spinner, so the flag is checked first.
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
        }

        private void InitWebView()
        {
            WebViewJSInterface jsInterface = new WebViewJSInterface(this);
            wbContent.Settings.DomStorageEnabled = true;
            wbContent.Settings.JavaScriptEnabled = true;
            wbContent.Settings.DefaultTextEncodingName = "utf-8";
            wbContent.Settings.SetSupportZoom(false);
            wbContent.Settings.DisplayZoomControls = false;
            wbContent.Settings.BuiltInZoomControls = false;
            // CacheElseNetwork uses cached resources even when they are stale, and goes to the
            // network only when nothing is cached.
            wbContent.Settings.CacheMode = CacheModes.CacheElseNetwork;
            wbContent.ScrollBarStyle = ScrollbarStyles.InsideOverlay;
            wbContent.Settings.LoadsImagesAutomatically = true;
            wbContent.Settings.UseWideViewPort = true;
            // Exposes jsInterface to page script under the name "openlistner", so the HTML
            // template must call it by that exact name.
            wbContent.AddJavascriptInterface(jsInterface, "openlistner");
            wbContent.SetWebViewClient(ContentWebViewClient.Instance(this));
            wbContent.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
        }

        public void GetMonmentDetailSuccess(MonmentModel data)
        {
            // View updates are queued on the RecyclerView's UI message queue.
            recyclerView.Post(async () =>
            {
	            if (!swipe.Enabled)
	            {
		            swipe.Enabled = true;
	            }

	            if (swipe.Refreshing)
	            {
		            swipe.Refreshing = false;
	            }

	            currentMonmentUserModel.UserId = data.UserId; 
	            currentMonmentUserModel.UserDisplayName = data.UserDisplayName; 
	            currentMonmentUserModel.UserAvatarUrl = data.UserAvatarUrl; 
	           
	           
                adapterDataSource = data.Comments;
                // The id the activity was opened with is copied onto the loaded model before that
                // model replaces parameterMonmentModel, so refresh, share, delete and comment
                // calls keep the same MonmentId.
                data.MonmentId = parameterMonmentModel.MonmentId;
                parameterMonmentModel = data;
                var wbContentHtml = HtmlUtil.ReadHtml("questionDetail.html", Assets).Replace("#questionContent#", parameterMonmentModel.Content);
                wbContent.LoadDataWithBaseURL("file:///android_asset/", wbContentHtml, "text/html", "utf-8", null);
                tvPostDate.Text = DatetimeUtil.ToCommonString(data.DateAdded);
                tvAuthorName.Text = data.UserDisplayName;
                Glide.With(this).AsBitmap().Load(data.UserAvatarUrl).Error(Resource.Drawable.defaultimage1)
                .Placeholder(Resource.Drawable.defaultimage1).Into(ivAuthorAvatar);

                // With zero comments, the count text and the list are left as they were.
                if (data.Comments.Count > 0)
                {
                    tvCommentCount.Text = "所有回复（" + data.Comments.Count + ")";
                    //由近及远判排序
                    adapterDataSource = adapterDataSource.OrderByDescending(s => s.DateAdded).ToList();
                    //刷新数据源
                    adapter.SetNewData(adapterDataSource);
                    adapter.NotifyDataSetChanged();
                }
                
            });
        }

        public void GetMonmentDetailFail(string error)
        {
            recyclerView.Post(() =>
            {
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                ToastUtil.ToastShort(this,error);
	            
            });
            // Runs right away, while the posted handler above runs later; both check Refreshing
            // before clearing it.
            RequestEnd();
        }
	    public override bool OnCreateOptionsMenu(IMenu menu)
	    {
		    MenuInflater.Inflate(Resource.Menu.item_menu_share_2,menu);
		    return base.OnCreateOptionsMenu(menu);
	    }

	    #region "对presenter的创建"

        protected override MonmentDetailPresenter CreatePresenter(IMonmentDetailView view)
        {
            return new MonmentDetailPresenter(view);
        }

        #endregion

        /// <summary>
        /// 显示回复列表中的dialog,个人发布的评论时显示删除二字,他人的评论时显示回复
        /// </summary>
        /// <param name="model"></param>
        void ShowReplyCommentDialogHandler(MonmentCommentModel model)
        {
            var commentText = string.Empty;
            var userDisplayName = model.UserDisplayName;
            // A new dialog is built for each reply, with "@" plus the commenter's display name and
            // an empty comment text. For a commenter named "abc" that string is "@abc".
            replyCommentDialog = new CommentDialog(this, "我也来说两句", "确认", "取消", false, false, "@" + userDisplayName, commentText, SubmitReplyComment, () =>
            {
                replyCommentDialog.Hide();
            });
            // The selected comment is kept so that SubmitReplyComment, which runs later, can read
            // its name and id.
            tempSelectedCommentModel = model;
            replyCommentDialog.Show();
        }

        /// <summary>
        /// 显示删除评论dialog
        /// </summary>
        /// <param name="model"></param>
        private void ShowDeleteCommentDialog(MonmentCommentModel model)
        {
            // The shared delete dialog reads this field when it is confirmed, so it must be set
            // before Show.
            tempSelectedCommentModel = model;
            deleteCommentDialog.Show();
        }

        /// <summary>
        /// 删除自己的评论
        /// </summary>
        private void DeleteMySelfCommentHandler()
        {
            swipe.Post(async () =>
            {
                  // Acts on the comment last stored by either dialog.
                  await presenter.DeleteMonmentCommentAsync(tempSelectedCommentModel.CommentId, this);
            });
        }
        /// <summary>
        /// 回复他人的评论
        /// </summary>
        /// <param name="commentText">Text.</param>
        /// <param name="isQuoteChecked">If set to <c>true</c> is quote cehcked.</param>
        private void SubmitReplyComment(string commentText, bool isQuoteChecked)
        {
            if (string.IsNullOrEmpty(commentText))
            {
	            ToastUtil.ToastShort(this, "评论内容不能为空");
                return;
            }

            swipe.Post(async () =>
            {
	            // ReplyToUserId is the monment author's integer id, and ParentCommentId links the
	            // reply to the selected comment.
	            MonmentAddCommentModel model = new MonmentAddCommentModel();
	            model.ReplyToUserId = parameterMonmentModel.UserIdInt;
	            model.IngId = parameterMonmentModel.MonmentId;
	            // The reply text gets the quoted name as a prefix. Selecting "abc" and typing "hi"
	            // sends "@abc：hi".
	            model.Content = "@" + tempSelectedCommentModel.UserDisplayName + "：" + commentText;
	            model.ParentCommentId = tempSelectedCommentModel.CommentId;
                await presenter.AddMonmentCommentAsync(model,this);
	            
            });
        }
        /// <summary>
        /// 提交评论
        /// </summary>
        /// <param name="commentText"></param>
        private void SubmitComment(string commentText)
        {
            if (string.IsNullOrEmpty(commentText))
            {
                ToastUtil.ToastShort(this, "评论内容不能为空");
                return;
            }

            swipe.Post(() =>
            {
	            swipe.Post(async () =>
	            {
		            MonmentAddCommentModel model = new MonmentAddCommentModel();
		            // A top-level comment sets no ParentCommentId, and its ReplyToUserId is the
		            // monment author.
		            model.ReplyToUserId = parameterMonmentModel.UserIdInt;
		            model.IngId = parameterMonmentModel.MonmentId;
		            model.Content = commentText;
		            await presenter.AddMonmentCommentAsync(model,this);
	            });
            });

        }

        public void AddFollowUserSuccess(string guid)
        {
	        followedUserGuid = guid;
	        ToastUtil.ToastShort(this,"关注成功");
	        // Changing the text switches the next click to the unfollow branch in OnClick.
	        btnFollow.Text = "取消关注";
        }

        public void AddFollowUserFail(string error)
        {
	        ToastUtil.ToastShort(this,error);
        }

        public void DeleteFollowUserSuccess()
        {
	        ToastUtil.ToastShort(this,"取消成功");
	        // Resets the text so the next click follows again.
	        btnFollow.Text = "加关注";
        }

        public void DeleteFollowUserFail(string error)
        {
	        ToastUtil.ToastShort(this,error);
        }

        public void AddMonmentCommentSuccess()
        {
            // Either comment dialog may have been the one submitted, so both are hidden if they
            // exist.
            if(replyCommentDialog != null) replyCommentDialog.Hide();
            if(defaultCommentDialog != null) defaultCommentDialog.Hide();
            // Reloads the detail, so the new comment and the new count come from the server rather
            // than being added locally.
            OnRefresh();
	       
        }

        public void AddMonmentCommentFail(string error)
        {
	        ToastUtil.ToastShort(this,error);
        }

        public void DeleteMonmentCommentSuccess()
        {
            if(deleteCommentDialog != null) deleteCommentDialog.Hide();
            if(defaultCommentDialog != null) defaultCommentDialog.Hide();
            // Looks the comment up by CommentId in adapterDataSource and removes that entry, then
            // tells the adapter to redraw. The count text is not changed here.
            var model = adapterDataSource.FirstOrDefault(s => s.CommentId == tempSelectedCommentModel.CommentId);
            adapterDataSource.Remove(model);
            adapter.NotifyDataSetChanged();
            ToastUtil.ToastShort(this, "删除评论成功");
        }

        public void DeleteMonmentCommentFail(string error)
        {
            ToastUtil.ToastShort(this,error);
        }

        public void DeleteMonmentSuccess()
        {
            deleteMonmentDialog.Hide();
            ToastUtil.ToastShort(this, "删除成功");
            var intent = new Intent();
            // Sends "deleteResult" = true back with Result.Ok, so the activity that started this
            // one can react to the deletion.
            intent.PutExtra("deleteResult",true);
            SetResult(Result.Ok, intent);
            // Finishes the activity, running the exit transition if one is set.
            ActivityCompat.FinishAfterTransition(this);
        }

        public void DeleteMonmentFail(string error)
        {
            ToastUtil.ToastShort(this,error);
        }
    }
}
