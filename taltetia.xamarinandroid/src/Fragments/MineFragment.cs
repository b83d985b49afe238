/*
 * Drives the signed-in user's "mine" tab: it shows follower, following and membership-age counts,
 * the user name, the avatar and an unread-message badge, and it routes taps on its menu rows to
 * other activities through ActivityRoute. On view creation it first renders whatever profile
 * UserInfoManager has cached, then RequestStart asks the presenter for the profile, the unread
 * count and the blog count in that order. Each presenter callback stops the pull-to-refresh
 * spinner and updates the view. A fresh profile is saved back through UserInfoManager before it is
 * redrawn. Returning from login or registration, or becoming visible again, redraws from the
 * cache.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using static taltetia.xamarinandroid.Contracts.UserHomeContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using System;
using System.Text;

namespace taltetia.xamarinandroid.Fragments
{
    /// <summary>
    /// The fragment acts as its own presenter view, click listener, refresh listener and the
    /// callback target for all three presenter requests, so every result comes back to a method on
    /// this instance.
    /// </summary>
    public class MineFragment : BaseV4Fragment<IUserHomeView, UserHomePresenter>, View.IOnClickListener, IUserHomeView, IGetMsgUnreadCountCallBack, IGetUserProfileCallBack, SwipeRefreshLayout.IOnRefreshListener, IGetUserBlogCountCallBack
    {
        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_me;
        }
        /// <summary>
        /// View references filled in InitFragmentChildView; they are null until that method has
        /// run.
        /// </summary>
        TextView tvNoLogin, tvCountReadHistory, tvCountFans, tvCountFollow, tvCountTimes, tvUserName, tvUnreadCount;
        XCircleImageView userAvatar;
        Handler handler;
        LinearLayout llHistory, llUser, llKnowledge, llNews, llQuestion, llMyCollect, llMyBlog, llFeedback, llAbout, llMsg, llSetting;
        /// <summary>
        /// Snapshot of the current user's id, name and avatar, handed to the message screen when
        /// its row is tapped; it is refilled in OnCreate and each time the fragment is shown again
        /// while logged in.
        /// </summary>
        BaseUserInfoModel baseUserInfoModel;
        SwipeRefreshLayout swipe;
        /// <summary>
        /// Set by GetUserBlogCountSuccess.
        /// </summary>
        int blogCount;
        /// <summary>
        /// Built once in OnCreate because its button actions hide this same instance.
        /// </summary>
        CommonDialog feedbackDialog;
        /// <summary>
        /// Creates the presenter and the feedback dialog before any view exists, so both are ready
        /// by the time InitFragmentChildView and OnClick use them.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            handler = new Handler();
            baseUserInfoModel = new BaseUserInfoModel();
            if (IsLogin)
            {
                baseUserInfoModel.UserId = this.CurrentLoginUser.UserId;
                baseUserInfoModel.UserDisplayName = this.CurrentLoginUser.UserDisplayName;
                baseUserInfoModel.UserAvatarUrl = this.CurrentLoginUser.UserAvatarUrl;
            }
            presenter = CreatePresenter(this);

            // The first button copies an id to the clipboard, then toasts and hides the dialog;
            // the second opens QQ feedback and then hides it.
            feedbackDialog = new CommonDialog(Activity, "联系与反馈", "QQ不常用，同龄人的qq都已不再联系，一天最多打开一次，如果在使用的过程中遇到问题，请联系微信 feedback_demo01 ，点击复制即可！", "复制", "联系QQ", () =>
            {
                //复制微信号码
                CapyWechatNum("feedback_demo01");
                ToastUtil.ToastShort(Activity, "复制成功");
                feedbackDialog.Hide();
            }, () =>
            {
                QQUtil.GotoQQFeedback(Activity);
                feedbackDialog.Hide();
            });
        }
        /// <summary>
        /// Redraws the header after the login or registration screens return, which are request
        /// codes 10 and 20. If both result flags are true, the header is redrawn twice. With no
        /// result data, the method returns before the base handler runs.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (data == null)
            {
                return;
            }
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 10 || requestCode == 20)
            {
                if (data != null)
                {
                    bool loginResult = data.GetBooleanExtra("loginResult", false);
                    if (loginResult)
                    {
                        InitLoginUserInfo();
                    }
                    bool signResult = data.GetBooleanExtra("signResult", false);
                    if (signResult)
                    {
                        InitLoginUserInfo();
                    }
                }
            }
        }
        //复制微信号码
        private void CapyWechatNum(string weChatNum)
        {
            // The clipboard service is fetched through a ContextWrapper around the hosting
            // activity, so Activity must be attached when a dialog button is pressed.
            Android.Content.ClipboardManager clipboardManager = (Android.Content.ClipboardManager)new Android.Content.ContextWrapper(Activity).GetSystemService(Android.Content.Context.ClipboardService);
            Android.Content.ClipData clipData = Android.Content.ClipData.NewPlainText("Label", weChatNum);
            clipboardManager.PrimaryClip = clipData;
        }
        /// <summary>
        /// Finds every view and hooks up listeners. It then draws the cached profile at once and
        /// starts a network refresh, so the header is filled before the requests finish. The views
        /// must be found first, because InitLoginUserInfo writes to them.
        /// </summary>
        protected override void InitFragmentChildView(View view)
        {
            this.swipe = this.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            this.swipe.SetColorSchemeResources(Resource.Color.colorPrimary);
            this.swipe.SetOnRefreshListener(this);

            tvCountFans = rootView.FindViewById<TextView>(Resource.Id.tv_countFans);
            tvCountFollow = rootView.FindViewById<TextView>(Resource.Id.tv_countFollow);
            tvCountTimes = rootView.FindViewById<TextView>(Resource.Id.tv_countTimes);
            tvUserName = rootView.FindViewById<TextView>(Resource.Id.tv_userName);
            userAvatar = rootView.FindViewById<XCircleImageView>(Resource.Id.iv_avatar);
            tvUnreadCount = rootView.FindViewById<TextView>(Resource.Id.tv_unReadCount);
            // The badge stays hidden until GetMsgUnreadCountSuccess reports a positive count.
            tvUnreadCount.Visibility = ViewStates.Gone;

            llHistory = rootView.FindViewById<LinearLayout>(Resource.Id.ll_blogReadHistory);
            llUser = rootView.FindViewById<LinearLayout>(Resource.Id.ll_userCenter);
            llMyCollect = rootView.FindViewById<LinearLayout>(Resource.Id.ll_myCollect);
            llKnowledge = rootView.FindViewById<LinearLayout>(Resource.Id.ll_myKnowledge);
            llMyBlog = rootView.FindViewById<LinearLayout>(Resource.Id.ll_myblog);
            llMsg = rootView.FindViewById<LinearLayout>(Resource.Id.ll_message);
            llNews = rootView.FindViewById<LinearLayout>(Resource.Id.ll_news);
            llQuestion = rootView.FindViewById<LinearLayout>(Resource.Id.ll_question);
            llSetting = rootView.FindViewById<LinearLayout>(Resource.Id.ll_slideSetting);
            llAbout = rootView.FindViewById<LinearLayout>(Resource.Id.ll_about_us);
            llFeedback = rootView.FindViewById<LinearLayout>(Resource.Id.ll_feedback_us);


            llAbout.SetOnClickListener(this);
            llFeedback.SetOnClickListener(this);
            llSetting.SetOnClickListener(this);
            llNews.SetOnClickListener(this);
            llQuestion.SetOnClickListener(this);
            llMsg.SetOnClickListener(this);
            llMyBlog.SetOnClickListener(this);
            llUser.SetOnClickListener(this);
            llHistory.SetOnClickListener(this);
            llMyCollect.SetOnClickListener(this);
            llKnowledge.SetOnClickListener(this);
            InitLoginUserInfo();
            this.RequestStart();
        }
        /// <summary>
        /// Redraws the header from the profile stored in UserInfoManager. When a freshly fetched
        /// model is passed in, it is first stamped with the current user's LastLoginDateTime and
        /// saved, so the stored record keeps that value and the redraw reads the new data.
        /// </summary>
        void InitLoginUserInfo(UserProfileModel model = null)
        {
            if (model != null)
            {
                model.LastLoginDateTime = this.CurrentLoginUser.LastLoginDateTime;
                UserInfoManager.Instance().SaveLoginUserInfo(model);
            }
            // Each count is rendered as a large white number followed by a small grey label. For
            // example, a CountFans of 12 formats to the number 12 in a big white font, then the
            // fans label in a small font, parsed with legacy HTML mode.
            var userInfoTemplate = "<font color='#ffffff'><big>{0}</big></font> <font color='#f1f1f1'><small>{1}</small></font>";
            if (this.IsLogin)
            {
                var loginUserInfo = UserInfoManager.Instance().GetLoginUserInfo();
                tvCountFans.SetText(HtmlUtil.GetHtml(string.Format(userInfoTemplate, loginUserInfo.CountFans, "粉丝"), FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
                tvCountFollow.SetText(HtmlUtil.GetHtml(string.Format(userInfoTemplate, loginUserInfo.CountFollow, "关注"), FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
                tvCountTimes.SetText(HtmlUtil.GetHtml(string.Format(userInfoTemplate, loginUserInfo.AddCnblogDateStr, "园龄"), FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
                tvUserName.Text = loginUserInfo.UserDisplayName;
                Glide.With(this)
                    .AsBitmap()
                    .Load(loginUserInfo.UserAvatarUrl)
                    .Into(userAvatar);
            }
            else
            {
                // When logged out, the avatar falls back to the bundled avatar mipmap as its error
                // image, and all three counts show 0 under the default user name.
                Glide.With(this)
                    .AsBitmap()
                    .Load("")
                    .Error(Resource.Mipmap.avatar)
                    .Into(userAvatar);
                tvCountFans.SetText(HtmlUtil.GetHtml(string.Format(userInfoTemplate, 0, "粉丝"), FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
                tvCountFollow.SetText(HtmlUtil.GetHtml(string.Format(userInfoTemplate, 0, "关注"), FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
                tvCountTimes.SetText(HtmlUtil.GetHtml(string.Format(userInfoTemplate, 0, "园龄"), FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
                tvUserName.Text = base.Resources.GetString(Resource.String.mine_username_default);
            }
            // The two count views are made clickable on every redraw; OnClick routes them to the
            // fans or following list only when the user is logged in.
            tvCountFans.SetOnClickListener(this);
            tvCountFollow.SetOnClickListener(this);
        }
        /// <summary>
        /// When the tab becomes visible again, it refreshes the cached user snapshot, or hides the
        /// login dialog if nobody is logged in, and redraws the header from storage without
        /// refetching.
        /// </summary>
        public override void OnHiddenChanged(bool hidden)
        {
            if (!hidden)
            {
                if (IsLogin)
                {
                    baseUserInfoModel.UserId = this.CurrentLoginUser.UserId;
                    baseUserInfoModel.UserDisplayName = this.CurrentLoginUser.UserDisplayName;
                    baseUserInfoModel.UserAvatarUrl = this.CurrentLoginUser.UserAvatarUrl;
                }
                else
                {
                    loginDialog.Hide();
                }
                InitLoginUserInfo();
            }
            base.OnHiddenChanged(hidden);
        }
        /// <summary>
        /// The user-center row always opens the web login, whatever the login state. Any other view
        /// with a Tag is blocked while logged out. If the tag text parses as a bool, either "true"
        /// or "false", the login dialog is shown; any other tag text returns silently. Untagged
        /// views, and all views once logged in, fall through to the switch.
        /// </summary>
        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.ll_userCenter)
            {
                ActivityRoute.GotoWebLoginActivity(this.Activity);
                return;
            }
            if (v.Tag != null && !IsLogin)
            {
                var result = false;
                if (bool.TryParse(v.Tag.ToString(), out result))
                {
                    this.loginDialog.Show();
                    return;
                }
                return;
            }
            switch (v.Id)
            {
                case Resource.Id.ll_myCollect:
                    ActivityRoute.GotoCollectActivity(this.Activity);
                    break;
                case Resource.Id.ll_blogReadHistory:
                    ActivityRoute.GotoHistoryBlogActivity(this.Activity);
                    break;
                case Resource.Id.ll_myblog:
                    ActivityRoute.GotoBloggerHomeActivity(Activity, CurrentLoginUser);
                    break;
                case Resource.Id.ll_myKnowledge:
                    ActivityRoute.GotoKnowledgeActivity(Activity);
                    break;
                // The fans and following lists share one activity; the bool selects following
                // (true) or fans (false), and the id comes from the stored profile.
                case Resource.Id.tv_countFans:
                    ActivityRoute.GotoUserFocusFansActivity(Activity, false, UserInfoManager.Instance().GetLoginUserInfo().UserId);
                    break;
                case Resource.Id.tv_countFollow:
                    ActivityRoute.GotoUserFocusFansActivity(Activity, true, UserInfoManager.Instance().GetLoginUserInfo().UserId);
                    break;
                case Resource.Id.ll_message:
                    ActivityRoute.GotoMsgActivity(Activity, baseUserInfoModel);
                    break;
                case Resource.Id.ll_news:
                    ActivityRoute.GotoNewsActivity(Activity);
                    break;
                case Resource.Id.ll_question:
                    ActivityRoute.GotoQuestionActivity(Activity);
                    break;
                case Resource.Id.ll_slideSetting:
                    ActivityRoute.GotoSettingActivity(Activity);
                    break;
                case Resource.Id.ll_feedback_us:
                    feedbackDialog.Show();
                    break;
                case Resource.Id.ll_about_us:
                    ActivityRoute.GotoAboutActivity(Activity);
                    break;

            }
        }

        protected override UserHomePresenter CreatePresenter(IUserHomeView v)
        {
            return new UserHomePresenter(v);
        }
        /// <summary>
        /// Starts the pull-to-refresh cycle. When logged in, it shows the spinner and posts the
        /// three presenter calls to the swipe view's queue. They are awaited one after another, so
        /// the profile request finishes before the unread count is asked for, and the blog count
        /// comes last. When logged out, it only stops the spinner.
        /// </summary>
        public void RequestStart()
        {
            if (IsLogin)
            {
                swipe.Refreshing = true;
                swipe.Post(async () =>
                {
                    await presenter.GetUserProfileAsync(CurrentLoginUser.UserId, this);
                    await presenter.GetMsgUnreadCountAsync(this);
                    await presenter.GetUserBlogCountAsync(this.CurrentLoginUser.UserId, this);
                });
                // This runs right after posting and does not wait for the requests;
                // GetUserProfileFail shows the dialog again if the profile fetch fails.
                loginDialog.Hide();
            }
            else
            {
                swipe.Refreshing = false;
            }
        }
        public void RequestEnd()
        {
        }
        /// <summary>
        /// Whichever callback runs first stops the spinner; the Refreshing check makes the later
        /// ones no-ops for that step. A count of 3 shows the badge with "3", while 0 or a negative
        /// count hides it.
        /// </summary>
        public void GetMsgUnreadCountSuccess(int count)
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
            if (count > 0)
            {
                tvUnreadCount.Visibility = ViewStates.Visible;
                tvUnreadCount.Text = count.ToString();
            }
            else
            {
                tvUnreadCount.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// On failure the badge is hidden rather than left showing an old count, and the error text
        /// is toasted.
        /// </summary>
        public void GetMsgUnreadCountFail(string error)
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
            tvUnreadCount.Visibility = ViewStates.Gone;
            ToastUtil.ToastLong(Activity, error);
        }

        /// <summary>
        /// Persists and redraws the fetched profile through InitLoginUserInfo, then dismisses any
        /// login prompt.
        /// </summary>
        public void GetUserProfileSuccess(UserProfileModel model)
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
            InitLoginUserInfo(model);
            loginDialog.Hide();
        }

        /// <summary>
        /// A failed profile fetch is treated as needing a new login, so the login dialog is shown
        /// after the error toast.
        /// </summary>
        public void GetUserProfileFail(string error)
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
            ToastUtil.ToastLong(Activity, error);
            loginDialog.Show();
        }

        /// <summary>
        /// The pull gesture reruns the same sequence as the first load.
        /// </summary>
        public void OnRefresh()
        {
            RequestStart();
        }

        /// <summary>
        /// This is the only callback of the three that does not touch the spinner.
        /// </summary>
        public void GetUserBlogCountSuccess(int count)
        {
            blogCount = count;
        }

        public void GetUserBlogCountFail(string error)
        {
            ToastUtil.ToastLong(Activity, error);
        }
    }
}
