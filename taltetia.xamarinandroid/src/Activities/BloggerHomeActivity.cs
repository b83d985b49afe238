/*
 * Shows one user's home page: the user comes in as JSON under the "userHome" key of the launching
 * intent, and the page has a two-tab pager, a collapsing header with avatar and blurred
 * background, and fan and follow counters. OnCreate creates the presenter before InitActivityView,
 * which ends by posting OnRefresh, so the first profile request runs once the view is attached.
 * Presenter results come back through the callback interfaces this class implements. Profile
 * success fills the counters and the adapter's detail list. Follow and unfollow callbacks
 * re-enable and relabel the focus button, which is disabled while a request is pending.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter;
using taltetia.xamarinandroid.Contracts;
using static taltetia.xamarinandroid.Contracts.UserHomeContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders;
using pelvodex.spiders.Model;
using Com.Flyco.Tablayout;

namespace taltetia.xamarinandroid.Activities
{
    /// <summary>
    /// 用户主页
    /// </summary>
    [Android.App.ActivityAttribute(Label = "BloggerHomeActivity")]
    public class BloggerHomeActivity : BaseActivity<IUserHomeView, UserHomePresenter>,
        IUserHomeView, IGetUserProfileCallBack, IGetUserBlogCountCallBack, IAddFollowUserCallBack,
        IDeleteFollowUserCallBack, View.IOnClickListener, SwipeRefreshLayout.IOnRefreshListener
    {
        ViewPager viewPager;
        SlidingTabLayout slidingTabLayout;
        UserBloggerHomeFragmentPagerAdapter fragmentPageAdapter;

        SwipeRefreshLayout swipe;
        public BaseUserInfoModel parameterBaseUserModel;//使用路由传递过来的基类，使用动态获取的父类属性值才能赋值到这里

        TextView toolbarTitle, tvCountFans, tvCountFollow, tvFocus;
        ImageView ivAvatarBg;
        int blogCount;
        /// <summary>
        /// This is the followed user's guid returned by AddFollowUserSuccess. It is null until a
        /// follow succeeds on this screen, and that null is what gets passed to
        /// DeleteFollowUserAsync.
        /// </summary>
        string followedUserGuid;
        XCircleImageView ivAvatar;
        Android.Support.Design.Widget.CollapsingToolbarLayout mCollapsingToolbarLayout;

        protected override int LayoutResourceId => Resource.Layout.userhome;

        protected override string ToolbarTitle => "";

        protected override UserHomePresenter CreatePresenter(IUserHomeView v)
        {
            return new UserHomePresenter(v);
        }

        protected override void InitActivityView(Bundle savedInstanceState)
        {
            //初始化视图
            var bundle = this.Intent.GetBundleExtra("userHome");

            // The model is read from the bundle's JSON, and later code uses it without null
            // checks, so the intent must carry a valid "userHome" entry.
            parameterBaseUserModel = ObjectTypeConvert.GetJsonModel<BaseUserInfoModel>(bundle, "userHome");

            viewPager = FindViewById<ViewPager>(Resource.Id.blogger_home_viewpager);
            slidingTabLayout = FindViewById<SlidingTabLayout>(Resource.Id.blogger_home_onlinelist_tab);
            // The order of these titles sets the order of the two tabs.
            fragmentPageAdapter = new UserBloggerHomeFragmentPagerAdapter(SupportFragmentManager, new string[] { "资料", "动态" });
            viewPager.Adapter = fragmentPageAdapter;
            // The tabs are bound only after the pager has its adapter, so they match the adapter's
            // pages.
            slidingTabLayout.SetViewPager(viewPager);

            var appbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar_title);

            // FinishAfterTransition closes the page and plays a shared-element return transition
            // if one was set up.
            appbar.NavigationClick += (s, e) =>
            {
                ActivityCompat.FinishAfterTransition(this);
            };
            var headLayout = FindViewById<FrameLayout>(Resource.Id.layout_head);
            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.blogger_home_swid_refresh);

            mCollapsingToolbarLayout = FindViewById<Android.Support.Design.Widget.CollapsingToolbarLayout>(Resource.Id.mCollapsingToolbarLayout);



            ivAvatarBg = FindViewById<ImageView>(Resource.Id.blogger_home_ivAvatarBg);

            tvCountFans = FindViewById<TextView>(Resource.Id.tv_countFans);
            tvCountFollow = FindViewById<TextView>(Resource.Id.tv_countFollow);
            tvFocus = FindViewById<TextView>(Resource.Id.tv_focusOn);
            tvFocus.SetOnClickListener(this);
            tvCountFans.SetOnClickListener(this);
            tvCountFollow.SetOnClickListener(this);
            // The follow button is hidden on the user's own page. With nobody logged in the left
            // side is null, so the button stays visible unless the passed UserId is null too.
            if (CurrentLoginUser?.UserId == parameterBaseUserModel.UserId)
            {
                tvFocus.Visibility = ViewStates.Gone;
            }
            ivAvatar = FindViewById<XCircleImageView>(Resource.Id.blogger_home_ivAvatar);
            SetBloggerBgImage();
            ivAvatar.setBorderWidth(5);
            ivAvatar.setBorderColor(Resources.GetColor(Resource.Color.white_transparent));
            ivAvatar.setBorderOverlay(true);

            // The default avatar is both the placeholder and the image shown on a load error.
            Glide.With(this).AsBitmap().Load(parameterBaseUserModel.UserAvatarUrl).Error(Resource.Mipmap.image_default_avatar).Placeholder(
                Resource.Mipmap.image_default_avatar).Into(ivAvatar);

            headLayout.SetBackgroundColor(Color.ParseColor("#000000"));
            // Alpha 0x80 (about 50%) black over a black background darkens the header behind the
            // avatar and title.
            headLayout.Foreground = (new ColorDrawable(Color.ParseColor("#80000000")));   //设置遮罩层  

            mCollapsingToolbarLayout.SetTitle(parameterBaseUserModel.UserDisplayName); //设置toolbar标题  
            mCollapsingToolbarLayout.ExpandedTitleGravity = (int)GravityFlags.CenterHorizontal;  //扩张时标题的gravity  
            mCollapsingToolbarLayout.SetCollapsedTitleTextColor((int)Color.White);                           //折叠时的字体颜色  
            mCollapsingToolbarLayout.SetExpandedTitleColor((int)Color.White);                          //扩张时的字体颜色  

            Toolbar.SetNavigationIcon(Resource.Drawable.ic_back);

            swipe.SetColorSchemeResources(Resource.Color.holo_blue_light);
            swipe.SetOnRefreshListener(this);
            // The first refresh is queued on the view so it runs after layout. OnRefresh posts
            // once more before it sets the spinner and calls the presenter.
            swipe.Post(() =>
            {


                this.OnRefresh();
            });
        }


        /// <summary>
        /// Builds the blurred header background. Glide's DownloadOnly(500, 300).Get() blocks, so
        /// the work runs on a new Java thread, and only the final SetImageBitmap goes back to the
        /// UI thread. An empty avatar URL blurs the bundled default avatar instead.
        /// GetUserProfileSuccess calls this again once it fills in a missing URL.
        /// </summary>
        private void SetBloggerBgImage()
        {
            swipe.Post(() =>
            {
                new Java.Lang.Thread(() =>
                {
                    try
                    {
                        Bitmap bitmap = null;
                        if (!string.IsNullOrEmpty(parameterBaseUserModel.UserAvatarUrl))
                        {
                            bitmap = BitmapFactory.DecodeFile((Glide.With(this).Load(parameterBaseUserModel.UserAvatarUrl).DownloadOnly(500, 300).Get() as Java.IO.File).Path);
                        }
                        else
                        {
                            bitmap = BitmapFactory.DecodeResource(Resources, Resource.Mipmap.image_default_avatar);
                        }
                        // The decoded bitmap is passed to ImageFilter.BlurBitmap with 1f, and the
                        // result replaces the header image.
                        var blurredBitmap = ImageFilter.BlurBitmap(this, bitmap, 1f);
                        RunOnUiThread(() =>
                        {
                            ivAvatarBg.SetImageBitmap(blurredBitmap);
                        });
                    }
                    catch (Exception)
                    {

                        // On any failure in download, decode or blur, the default avatar is shown
                        // unblurred.
                        Bitmap bitmap = BitmapFactory.DecodeResource(Resources, Resource.Mipmap.image_default_avatar);
                        RunOnUiThread(() =>
                        {
                            ivAvatarBg.SetImageBitmap(bitmap);
                        });
                    }


                }).Start();
            });
        }

        /// <summary>
        /// The presenter must exist before InitActivityView, because the refresh it queues calls
        /// presenter.GetUserProfileAsync.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            presenter = CreatePresenter(this);
            InitActivityView(savedInstanceState);

            SetToolbarTitle(parameterBaseUserModel.UserDisplayName);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.loginusermenu, menu);

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_logout:
                    swipe.Post(async () =>
                    {
                        await presenter.AddFollowUserAsync(parameterBaseUserModel.UserId, this);
                    });
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Stops the spinner first, then fills in a missing avatar, writes the two counters as HTML
        /// and hands ProfileItems to the adapter as KeyValueModel pairs in the same order. Any
        /// exception is reported through BuglyUtil and not rethrown, so the spinner is already off
        /// when something later fails.
        /// </summary>
        public void GetUserProfileSuccess(UserProfileModel model)
        {
            try
            {
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                // This runs only when the passed model had no avatar URL. Storing the profile's
                // URL means later refreshes skip this block.
                if (string.IsNullOrEmpty(parameterBaseUserModel.UserAvatarUrl))
                {
                    parameterBaseUserModel.UserAvatarUrl = model.UserAvatarUrl;
                    Glide.With(this).AsBitmap().Load(parameterBaseUserModel.UserAvatarUrl).Error(Resource.Mipmap.image_default_avatar).Placeholder(
                Resource.Mipmap.image_default_avatar).Into(ivAvatar);
                    SetBloggerBgImage();
                }
                // For CountFans = 12 this gives a large white "12" followed by a small light-grey
                // "粉丝" label; the follow counter uses the same format.
                var countHtmlFormat = "<font color='#ffffff'><big>{0}</big></font> <font color='#f1f1f1'><small>{1}</small></font>";
                this.tvCountFans.SetText(HtmlUtil.GetHtml(string.Format(countHtmlFormat, model.CountFans, "粉丝")), TextView.BufferType.Spannable);
                this.tvCountFollow.SetText(HtmlUtil.GetHtml(string.Format(countHtmlFormat, model.CountFollow, "关注")), TextView.BufferType.Spannable);

                List<KeyValueModel> keyValueModelList = new List<KeyValueModel>();

                foreach (var item in model.ProfileItems)
                {
                    keyValueModelList.Add(new KeyValueModel
                    {
                        Key = item.Key,
                        Value = item.Value
                    });
                }
                fragmentPageAdapter.RefreshUserDetailData(keyValueModelList);
            }
            catch (Exception ex)
            {
                BuglyUtil.PostException(ex);
            }

        }

        /// <summary>
        /// A failed profile load only stops the spinner and shows no message.
        /// </summary>
        public void GetUserProfileFail(string error)
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.tv_countFans:
                    // false opens the fans list and true (below) opens the follow list, both for
                    // the user shown on this page.
                    ActivityRoute.GotoUserFocusFansActivity(this, false, parameterBaseUserModel.UserId);
                    break;
                case Resource.Id.tv_countFollow:
                    ActivityRoute.GotoUserFocusFansActivity(this, true, parameterBaseUserModel.UserId);
                    break;
                case Resource.Id.tv_focusOn:
                    // The Enabled check blocks repeated taps. The button is disabled right away
                    // and re-enabled by each add or delete callback, success or failure.
                    if (tvFocus.Enabled)
                    {
                        swipe.Post(async () =>
                        {
                            // The action depends on the current label: "加关注" means follow, and any
                            // other text means unfollow using the guid saved by
                            // AddFollowUserSuccess.
                            if (tvFocus.Text == "加关注")
                            {
                                await presenter.AddFollowUserAsync(parameterBaseUserModel.UserId, this);
                            }
                            else
                            {
                                await presenter.DeleteFollowUserAsync(followedUserGuid, this);
                            }
                        });
                        // Post only queues the lambda, so this line runs before the request
                        // starts. The label check inside still sees the unchanged text.
                        tvFocus.Enabled = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Called on a swipe gesture and once at startup. It reloads the adapter's activity data
        /// and requests the profile. The profile success and fail callbacks turn the spinner off.
        /// </summary>
        public void OnRefresh()
        {
            swipe.Post(async () =>
          {

              swipe.Refreshing = true;
              fragmentPageAdapter.RefreshUserMonmentData();
              await presenter.GetUserProfileAsync(parameterBaseUserModel.UserId, this);
          });
        }

        /// <summary>
        /// 请求开始
        /// </summary>
        public new void RequestStart()
        {
        }

        /// <summary>
        /// 请求结束
        /// </summary>
        public new void RequestEnd()
        {
        }

        public void GetUserBlogCountSuccess(int count)
        {
            blogCount = count;
        }

        public void GetUserBlogCountFail(string error)
        {

            // The blog-count error is shown as a long toast.
            ToastUtil.ToastLong(this, error);
        }

        public void AddFollowUserSuccess(string userGuid = null)
        {
            // The guid is kept for the next unfollow, and the new label sends the next tap down
            // the delete branch.
            followedUserGuid = userGuid;
            tvFocus.Enabled = true;
            tvFocus.Text = "取消关注";
            ToastUtil.ToastShort(this, "关注成功");
        }

        public void AddFollowUserFail(string error)
        {
            tvFocus.Enabled = true;
            ToastUtil.ToastShort(this, error);
        }

        public void DeleteFollowUserSuccess()
        {
            tvFocus.Enabled = true;
            // The label goes back to "加关注", so the next tap follows again. followedUserGuid keeps
            // its old value.
            tvFocus.Text = "加关注";
            ToastUtil.ToastShort(this, "取消成功");
        }

        public void DeleteFollowUserFail(string error)
        {
            tvFocus.Enabled = true;
            ToastUtil.ToastShort(this, error);
        }
    }
}
