/*
 * Runs the settings screen. InitActivityView looks up the sign-out button, the clear-cache row,
 * the version-check row and two text links, and registers the activity as their click listener. It
 * shows the sign-out button only while a user is logged in. OnClick then dispatches on the clicked
 * view's id. Signing out reports to analytics, ends the session and returns a result to the
 * caller. Clearing the cache asks for confirmation in a CommonDialog, and the other views start an
 * update check or open a web page.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Com.Umeng.Analytics;
using taltetia.xamarinandroid.Activities;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using Java.Lang;

namespace taltetia.xamarinandroid
{
    [Activity(Label = "SettingActivity")]
    public class SettingActivity : BaseHasToolbarActivity, View.IOnClickListener
    {
        private SwipeRefreshLayout swipe;
        private WebView wbContent;
        WebViewJSInterface webJsInterface;

        private Button btnSign;
        private LinearLayout llClear;
        private LinearLayout llCheckVersion;
        private TextView tvServices;
        private TextView tvPrivacy;

        private CommonDialog dialog;

        protected override int LayoutResourceId => Resource.Layout.content_setting;
        protected override string ToolbarTitle => "设置";

        /// <summary>
        /// Every registered view routes here, so a new clickable view needs both a
        /// SetOnClickListener call in InitActivityView and a case matching its id.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btnSign: //退出登录
                    // Ends the analytics account session before the UserInfoManager sign-out call.
                    Com.Umeng.Analytics.MobclickAgent.OnProfileSignOff(); //账号统计
                    // 退出相关业务逻辑
                    UserInfoManager.Instance().SignOut();
                    ToastUtil.ToastShort(this, "退出登录成功");

                    //// 定义一个Intent对象
                    Intent intent = new Intent();
                    // A caller that started this screen for a result can read signResult as true
                    // together with Result.Ok to learn that the session has ended.
                    intent.PutExtra("signResult", true);

                    // 设置返回数据
                    this.SetResult(Result.Ok, intent);

                    // 关闭Activity
                    ActivityCompat.FinishAfterTransition(this);
                    break;
                case Resource.Id.llClear:
                    // 获取Glide缓存
                    string cacheSizeStr = GlideUtil.GetCacheSize(this);
                    // The cache size is read once, when the row is tapped, so the dialog message
                    // shows the size before clearing. Both buttons hide the dialog, and only the
                    // confirm action clears the Glide image cache.
                    dialog = new CommonDialog(this, "清除缓存", "清除缓存" + cacheSizeStr, "确定", "取消", () =>
                    {
                        // 清除Glide缓存
                        global::taltetia.xamarinandroid.Utils.GlideUtil.ClearImageCache(this);
                        ToastUtil.ToastShort(this, "清除缓存成功");
                        dialog.Hide();
                    }, () => { dialog.Hide(); });

                    dialog.Show();
                    break;
                case Resource.Id.llCheckVersion: // 检查版本
                    BuglyUtil.CheckUpdate(this);
                    break;
                // Both links open the same web-view activity, each with its own page address.
                case Resource.Id.tvPrivacy:
                    ActivityRoute.GotoWebViewActivity(this, "https://www.pelvodex.com/1");
                    break;
                case Resource.Id.tvServices:
                    ActivityRoute.GotoWebViewActivity(this, "https://www.pelvodex.com/0");
                    break;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            InitActivityView();
            
            ClipboardManager clipboardManager = (ClipboardManager) GetSystemService(ClipboardService);
        }

        private void InitActivityView()
        {
            this.btnSign = this.FindViewById<Button>(Resource.Id.btnSign);
            this.llCheckVersion = this.FindViewById<LinearLayout>(Resource.Id.llCheckVersion);
            this.llClear = this.FindViewById<LinearLayout>(Resource.Id.llClear);
            this.tvPrivacy = this.FindViewById<TextView>(Resource.Id.tvPrivacy);
            this.tvServices = this.FindViewById<TextView>(Resource.Id.tvServices);
            this.tvPrivacy.SetOnClickListener(this);
            this.tvServices.SetOnClickListener(this);

            llClear.SetOnClickListener(this);
            llCheckVersion.SetOnClickListener(this);
            btnSign.SetOnClickListener(this);
            // Visibility is set only here, during creation, so it reflects the login state at the
            // moment the screen opens.
            if (!UserInfoManager.Instance().IsLogin())
            {
                this.btnSign.Visibility = ViewStates.Gone;
            }
            else
            {
                this.btnSign.Visibility = ViewStates.Visible;
            }
        }
    }
}
