/*
 * Shows one question with its HTML body and its answers, and lets the reader answer, edit or
 * delete their own answer, follow or unfollow the asker, delete their own question and share it.
 * The question passed in the intent bundle fills the header at once. A posted RequestStart then
 * asks the presenter for the full detail, and GetQuestionDetailSuccess renders the body into a
 * WebView from an asset template and loads the sorted answers into the adapter. Each user action
 * goes through the presenter with this activity as the callback, and the matching Success or Fail
 * method updates dialogs, the follow button text and the list. The follow button's current text
 * decides whether a tap deletes, follows or unfollows.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.Util;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Contracts;
using static taltetia.xamarinandroid.Contracts.QuestionDetailContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using Android.Content;
using Android.App;
using Android.Webkit;
using Android.OS;

namespace taltetia.xamarinandroid.Activities
{
    /// <summary>
    /// Serves as both the presenter's view and the target of every callback interface, which is why
    /// each presenter call below passes this.
    /// </summary>
    [Activity(Label = "QuestionDetailActivity")]
    public class QuestionDetailActivity : BaseActivity<IQuestionDetailView, QuestionDetailPresenter>, IQuestionDetailView, IQuestionDetailCallBack, IAddAnswerCallBack, IDeleteAnswerCallBack, IDeleteQuestionCallBack, IModifyAnswerCallBack, IAddFollowUserCallBack, IDeleteFollowUserCallBack, MonmentDetailContract.IMonmentDeleteCommentCallBack, MonmentDetailContract.IMonmentDeleteCallBack, View.IOnClickListener, SwipeRefreshLayout.IOnRefreshListener
    {
        SwipeRefreshLayout swipe;
        RecyclerView recyclerView;
        View emptyView;
        View failView;

        TextView tvCommentCount;
        TextView tvMonmentContent;
        TextView tvAuthorName;
        TextView tvPostDate;
        TextView tvTitle;

        Button btnFollow;
        XCircleImageView ivAuthorAvatar;

        AnswerAdapter adapter;

        CommonDialog deleteAnswerDialog;
        CommonDialog deleteQuestionDialog;
        CommentDialog modifyMySelfAnswerDialog;
        CommentDialog addAnswerDialog;
        /// <summary>
        /// Sorted answer list handed to the adapter on each successful load. DeleteAnswerSuccess
        /// removes from this list and then notifies the adapter.
        /// </summary>
        List<AnswerModel> adapterDataSource;

        /// <summary>
        /// Answer chosen in the adapter for editing or deleting. The confirm handlers read its
        /// AnswerId later, so it must be set before either dialog is shown.
        /// </summary>
        AnswerModel tempSelectedAnswerModel;
        /// <summary>
        /// Question read from the intent bundle in InitActivityView. Its QuestionId drives every
        /// refresh, answer and share request, and its Title is overwritten on each successful load.
        /// </summary>
        QuestionModel parameterQuestionModel;

        /// <summary>
        /// Asker data, refreshed on each successful load and passed to the blogger home page when
        /// the avatar is tapped. It is created after InitActivityView, whose first request is
        /// posted and so runs later.
        /// </summary>
        BaseUserInfoModel currentQuestionUserModel;

        Button btnCommentWindow;
        WebView wbContent;

        /// <summary>
        /// Id returned by a successful follow and needed to undo it. It stays null until
        /// AddFollowUserSuccess runs.
        /// </summary>
        string followedUserGuid;

        UMShareUtil shareUtil;

        protected override int LayoutResourceId => Resource.Layout.activity_question_detail;
        protected override string ToolbarTitle => "问题详情";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The presenter must exist before InitActivityView, because that method queues the
            // first detail request.
            presenter = CreatePresenter(this);
            InitActivityView(savedInstanceState);
            shareUtil = new UMShareUtil(this);
            currentQuestionUserModel = new BaseUserInfoModel();
        }

        protected override void OnResume()
        {
            loginDialog?.Hide();

            base.OnResume();
        }

        public void OnClick(View v)
        {
            // A Tag that parses as true marks a view that needs a login. When the user is logged
            // out, the login dialog opens and nothing else runs. Tags that don't parse as a bool
            // are ignored.
            if (v.Tag != null)
            {
                bool isLoginView;
                if (bool.TryParse(v.Tag.ToString(), out isLoginView))
                {
                    if (isLoginView && !IsLogin)
                    {
                        loginDialog.Show();
                        return;
                    }
                }
            }

            // Avatar taps also need a login, since they open the asker's home page.
            if (v.Id == Resource.Id.ivAuthorAvatar && !IsLogin)
            {
                loginDialog.Show();
                return;
            }

            // Tapping the empty view reloads without turning on the spinner, and tapping the fail
            // view reloads with it.
            if (v.Id == Resource.Id.emptyView)
            {
                OnRefresh();
            }

            if (v == failView)
            {
                RequestStart();
            }

            if (v.Id == Resource.Id.btnAddComment)
            {
                addAnswerDialog.Show();
            }

            if (v.Id == Resource.Id.ivAuthorAvatar)
            {
                ActivityRoute.GotoBloggerHomeActivity(this, currentQuestionUserModel);
            }

            // The button text holds the state. The delete label is set when the question is the
            // user's own, and the follow label means not yet followed. Any other text, such as the
            // unfollow label set by AddFollowUserSuccess, unfollows using followedUserGuid.
            if (v.Id == Resource.Id.btnFollow)
            {
                if (btnFollow.Text == "删除")
                {
                    // The confirmation dialog is rebuilt on every tap and shown from a callback
                    // posted to the swipe layout. Confirming deletes the question by its id.
                    swipe.Post(async () =>
                    {
                        deleteQuestionDialog = new CommonDialog(this, "删除提示", "你确定删除这条提问?", "确认", "取消", async () =>
                        {
                            await presenter.DeleteQuestionAsync(parameterQuestionModel.QuestionId, this);
                        }, () =>
                        {
                            deleteQuestionDialog.Hide();
                        });
                        deleteQuestionDialog.Show();
                    });
                }
                else if (btnFollow.Text == "加关注")
                {
                    swipe.Post(async () =>
                    {
                        await presenter.AddFollowUserAsync(parameterQuestionModel.UserId, this);
                    });
                }
                else
                {
                    swipe.Post(async () =>
                    {
                        await presenter.DeleteFollowUserAsync(followedUserGuid, this);
                    });
                }
            }
        }

        /// <summary>
        /// async void because it is the refresh listener callback. Results come back through
        /// GetQuestionDetailSuccess or GetQuestionDetailFail, not a return value. AddAnswerSuccess
        /// and ModifyAnswerSuccess also call it to reload.
        /// </summary>
        public async void OnRefresh()
        {
            await presenter.GetQuestionDetailAsync(parameterQuestionModel.QuestionId, this);
        }

        public override bool OnMenuItemClick(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.action_share)
            {
                // The share link is built from the question id and sent with the title and the
                // asker's avatar. All items, including share, still go on to the base handler.
                var shareUrl = "https://q.pelvodex.com/q/" + parameterQuestionModel.QuestionId;
                shareUtil.Open(shareUrl, parameterQuestionModel.Title, "", parameterQuestionModel.UserAvatarUrl);
            }

            return base.OnMenuItemClick(item);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.action_share_menu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        protected override void InitActivityView(Bundle savedInstanceState)
        {
            // The question arrives as JSON inside a bundle stored under the same key, and
            // everything below reads the model built from it.
            var bundle = Intent.GetBundleExtra("questionDetailModel");
            parameterQuestionModel = ObjectTypeConvert.GetJsonModel<QuestionModel>(bundle, "questionDetailModel");

            // Built once and reused. Confirming deletes whichever answer tempSelectedAnswerModel
            // holds at that moment.
            deleteAnswerDialog = new CommonDialog(this, "删除评论", "你确定删除回答?", "确认", "取消", () =>
             {
                 DeleteMySelfAnswer();
             }, () =>
             {
                 deleteAnswerDialog.Hide();
             });

            // The entered text goes to SubmitAnswer, which rejects empty input.
            addAnswerDialog = new CommentDialog(this, "我也来说回答这个问题", "确认", "取消", SubmitAnswer, () =>
            {
                addAnswerDialog.Hide();
            });

            wbContent = FindViewById<WebView>(Resource.Id.wbContent);
            InitWebView();

            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);

            btnCommentWindow = FindViewById<Button>(Resource.Id.btnAddComment);
            ivAuthorAvatar = FindViewById<XCircleImageView>(Resource.Id.ivAuthorAvatar);

            tvCommentCount = FindViewById<TextView>(Resource.Id.tvCommentCount);
            tvPostDate = FindViewById<TextView>(Resource.Id.tvPostDate);
            tvAuthorName = FindViewById<TextView>(Resource.Id.tvAuthorName);

            btnFollow = FindViewById<Button>(Resource.Id.btnFollow);
            tvTitle = FindViewById<TextView>(Resource.Id.tvTitle);

            var ivCommentAvatar = FindViewById<XCircleImageView>(Resource.Id.ivCommentAvatar);

            // The header is filled from the passed model before any network load.
            // GetQuestionDetailSuccess refreshes the name and avatar only when the passed model
            // had no display name.
            Glide.With(this).AsBitmap().Load(parameterQuestionModel.UserAvatarUrl).Error(Resource.Mipmap.defaultAvatar).Placeholder(Resource.Mipmap.defaultAvatar).Into(ivAuthorAvatar);

            ivAuthorAvatar.SetOnClickListener(this);

            // This count comes from the passed model. A successful load that returns answers
            // replaces it with the loaded list's count.
            tvCommentCount.Text = "所有回复（" + parameterQuestionModel.AnswerCount + ")";
            tvPostDate.Text = parameterQuestionModel.ViewCount + "次浏览 " + parameterQuestionModel.DateAddedStr;
            tvAuthorName.Text = parameterQuestionModel.UserDisplayName;
            tvTitle.SetText(HtmlUtil.GetHtml(parameterQuestionModel.Title, FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);

            // When logged out, CurrentLoginUser?.UserId is null, so the follow label is shown
            // unless the asker id is also null.
            if (CurrentLoginUser?.UserId == parameterQuestionModel.UserId)
            {
                btnFollow.Text = "删除";
            }
            else
            {
                btnFollow.Text = "加关注";
            }

            // Avatar of the current user beside the comment button, falling back to the default
            // image.
            Glide.With(this).AsBitmap().Load(CurrentLoginUser?.UserAvatarUrl).Error(Resource.Mipmap.defaultAvatar).Placeholder(Resource.Mipmap.defaultAvatar).Into(ivCommentAvatar);

            swipe.SetColorSchemeResources(Resource.Color.primary);
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));

            // Inflated against the list's parent for layout parameters but not attached, because
            // the adapter places them itself.
            emptyView = LayoutInflater.Inflate(Resource.Layout.item_empty_view, recyclerView.Parent as ViewGroup, false);
            failView = LayoutInflater.Inflate(Resource.Layout.item_error_view, recyclerView.Parent as ViewGroup, false);

            // The adapter gets the asker id, the current user and the login dialog, plus callbacks
            // that open the delete and modify dialogs for a chosen answer.
            adapter = new AnswerAdapter(this, parameterQuestionModel.UserId, CurrentLoginUser, loginDialog, ShowDeleteAnswerDialog, ShowModifyMySelfAnswerDialog);
            adapter.SetEmptyView(emptyView);

            recyclerView.SetAdapter(adapter);
            adapter.SetEmptyView(emptyView);

            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            btnCommentWindow.SetOnClickListener(this);
            btnFollow.SetOnClickListener(this);

            // Posted so the first load runs after the view tree is set up. RequestStart shows the
            // spinner and then loads.
            recyclerView.Post(() =>
            {
                SetLocalQuestionList();
                RequestStart();
            });
        }

        private void InitWebView()
        {
            // Bridge object exposed to page JavaScript. Its event reports taps on images in the
            // question body.
            var webviewInterface = new WebViewJSInterface(this);
            // 设置与Js交互的权限
            wbContent.Settings.DomStorageEnabled = true;
            wbContent.Settings.JavaScriptEnabled = true;
            wbContent.Settings.DefaultTextEncodingName = "utf-8";
            wbContent.Settings.SetSupportZoom(false);//不开启缩放 
            wbContent.Settings.DisplayZoomControls = false;
            wbContent.Settings.BuiltInZoomControls = false;

            // Uses cached content when available and goes to the network otherwise.
            wbContent.Settings.CacheMode = CacheModes.CacheElseNetwork;
            wbContent.ScrollBarStyle = ScrollbarStyles.InsideOverlay;
            wbContent.Settings.LoadsImagesAutomatically = true;
            wbContent.Settings.UseWideViewPort = true;
            // Page scripts reach the bridge only through this exact name.
            wbContent.AddJavascriptInterface(webviewInterface, "openlistner");
            webviewInterface.CallFromPageReceived += OnClickWebImage;
            wbContent.SetWebViewClient(ContentWebViewClient.Instance(this));
            wbContent.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
        }

        public void SetLocalQuestionList()
        {
            recyclerView.Post(async () =>
            {
            });
        }

        private void OnClickWebImage(object sender, WebViewJSInterface.CallFromPageReceivedEventArgs e)
        {
            // Result holds the page's image URLs joined by commas, so "a,b,c" becomes three URLs.
            // Index marks the tapped one, and the photo viewer opens there.
            var imageUrls = e.Result.Split(',');
            ActivityRoute.GotoPhotoViewActivity(this, imageUrls, e.Index);
        }

        public void RequestStart()
        {
            // The spinner is turned on here because OnRefresh does not set it, while a swipe
            // gesture sets it on its own.
            swipe.Refreshing = true;
            OnRefresh();
        }

        public void RequestEnd()
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
        }

        public void GetQuestionDetailSuccess(QuestionModel data)
        {
            // View updates are posted to the RecyclerView's queue. Swipe is re-enabled and the
            // spinner is stopped before the content changes.
            recyclerView.Post(() =>
            {
                if (!swipe.Enabled)
                {
                    swipe.Enabled = true;
                }

                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }

                // Keeps the asker model current for the avatar tap.
                currentQuestionUserModel.UserId = data.UserId;
                currentQuestionUserModel.UserDisplayName = data.UserDisplayName;
                currentQuestionUserModel.UserAvatarUrl = data.UserAvatarUrl;

                // Keeps the share title in step with the loaded question.
                parameterQuestionModel.Title = data.Title;

                if (string.IsNullOrEmpty(parameterQuestionModel.UserDisplayName))
                {
                    tvAuthorName.Text = data.UserDisplayName;
                    Glide.With(this).AsBitmap().Load(data.UserAvatarUrl).Error(Resource.Mipmap.defaultAvatar).Placeholder(Resource.Mipmap.defaultAvatar).Into(ivAuthorAvatar);
                }

                // The template's placeholder is replaced with the question HTML. The asset base
                // URL lets the template's relative references resolve inside the app's assets.
                var html = HtmlUtil.ReadHtml("questionDetail.html", Assets).Replace("#questionContent#", data.Content);
                wbContent.LoadDataWithBaseURL("file:///android_asset/", html, "text/html", "utf-8", null);

                // When the load returns no answers, the adapter and the count keep their earlier
                // values.
                if (data.AnswerList.Count > 0)
                {
                    // Stamps the question id onto every answer.
                    data.AnswerList.ForEach(f =>
                    {
                        f.QuestionId = parameterQuestionModel.QuestionId;
                    });
                    adapterDataSource = data.AnswerList;
                    tvCommentCount.Text = "所有回复（" + data.AnswerList.Count + ")";

                    // Sorted by IsBest descending, then PostDate descending. For example, A is
                    // best and posted at time 1, while B at time 3 and C at time 2 are not best,
                    // so the order is A, B, C.
                    adapterDataSource = adapterDataSource.OrderByDescending(s => s.IsBest).ThenByDescending(s => s.PostDate).ToList();
                    adapter.SetNewData(adapterDataSource);
                    adapter.NotifyDataSetChanged();
                }
            });
        }

        public void GetQuestionDetailFail(string error)
        {
            // The spinner is stopped and the error toasted on the queue, and RequestEnd also runs
            // immediately.
            recyclerView.Post(() =>
            {
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                ToastUtil.ToastShort(this, error);
                return;
            });
            RequestEnd();
        }

        protected override QuestionDetailPresenter CreatePresenter(IQuestionDetailView view)
        {
            return new QuestionDetailPresenter(view);
        }

        private void ShowModifyMySelfAnswerDialog(AnswerModel model)
        {
            // Only the author of an answer can edit it. Taps on other answers are ignored without
            // a message.
            if (model.UserId != CurrentLoginUser?.UserId)
            {
                return;
            }

            // Rebuilt for each answer and prefilled with its current content. Confirming calls
            // SubmitModifyAnswerHandler.
            modifyMySelfAnswerDialog = new CommentDialog(this, "修改答案", "确认", "取消", false, false, "", model.Content, SubmitModifyAnswerHandler, () =>
            {
                modifyMySelfAnswerDialog.Hide();
            });

            // Recorded before showing, so the confirm handler knows which answer to change.
            tempSelectedAnswerModel = model;
            modifyMySelfAnswerDialog.Show();
        }

        private void ShowDeleteAnswerDialog(AnswerModel model)
        {
            tempSelectedAnswerModel = model;
            deleteAnswerDialog.Show();
        }

        private void DeleteMySelfAnswer()
        {
            swipe.Post(async () =>
            {
                await presenter.DeleteAnswerAsync(tempSelectedAnswerModel.AnswerId, this);
            });
        }

        private void SubmitModifyAnswerHandler(string commentText, bool isQuoteChecked)
        {
            // Null or empty text is refused with a toast. Whitespace-only text is still sent.
            if (string.IsNullOrEmpty(commentText))
            {
                ToastUtil.ToastShort(this, "回答内容不能为空");
                return;
            }

            swipe.Post(async () =>
            {
                await presenter.ModifyAnswerAsync(commentText, tempSelectedAnswerModel.AnswerId, this);
            });
        }

        private void SubmitAnswer(string commentText)
        {
            if (string.IsNullOrEmpty(commentText))
            {
                ToastUtil.ToastShort(this, "回答内容不能为空");
                return;
            }

            swipe.Post(async () =>
            {
                await presenter.AddAnswerAsync(commentText, parameterQuestionModel.QuestionId, this);
            });
        }

        public void AddFollowUserSuccess(string guid)
        {
            // The returned id is kept for a later unfollow. The new label sends the next tap to
            // the unfollow branch of OnClick.
            followedUserGuid = guid;
            ToastUtil.ToastShort(this, "关注成功");
            btnFollow.Text = "取消关注";
        }

        public void AddFollowUserFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void DeleteFollowUserSuccess()
        {
            ToastUtil.ToastShort(this, "取消成功");
            // Restoring the follow label makes the next tap follow again.
            btnFollow.Text = "加关注";
        }

        public void DeleteFollowUserFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void AddAnswerSuccess()
        {
            // Reloads the whole detail so the new answer appears with server data.
            addAnswerDialog?.Hide();
            OnRefresh();
        }

        public void AddAnswerFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void DeleteMonmentCommentSuccess()
        {
            // Hides the delete-answer dialog and redraws the list without changing
            // adapterDataSource.
            deleteAnswerDialog?.Hide();
            adapter.NotifyDataSetChanged();
            ToastUtil.ToastShort(this, "删除评论成功");
        }

        public void DeleteMonmentCommentFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void DeleteMonmentSuccess()
        {
            deleteQuestionDialog.Hide();
            ToastUtil.ToastShort(this, "删除成功");
        }

        public void DeleteMonmentFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void ModifyAnswerSuccess()
        {
            // Hides the dialog and then reloads so the edited content is shown.
            modifyMySelfAnswerDialog.Hide();
            OnRefresh();
            ToastUtil.ToastShort(this, "修改答案成功");
        }

        public void ModifyAnswerFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void DeleteAnswerSuccess()
        {
            deleteAnswerDialog?.Hide();

            // Matches by AnswerId rather than by reference, because each load replaces the list.
            // If nothing matches, FirstOrDefault gives null and Remove(null) removes nothing.
            var deleteModel = adapterDataSource.FirstOrDefault(s => s.AnswerId == tempSelectedAnswerModel.AnswerId);
            adapterDataSource.Remove(deleteModel);
            adapter.NotifyDataSetChanged();
            ToastUtil.ToastShort(this, "删除评论成功");
        }

        public void DeleteAnswerFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void DeleteQuestionSuccess()
        {
            // The question is deleted, the dialog is hidden and a toast is shown, and the activity
            // stays open.
            deleteQuestionDialog.Hide();
            ToastUtil.ToastShort(this, "删除成功");
        }

        public void DeleteQuestionFail(string error)
        {
            // A failure also hides the dialog before the error is shown.
            deleteQuestionDialog.Hide();
            ToastUtil.ToastShort(this, error);
        }
    }
}
