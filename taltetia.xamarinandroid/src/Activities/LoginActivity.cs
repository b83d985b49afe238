/*
 * Hosts the web sign-in page in a WebView, shows load progress in a bar, and after each page
 * finishes reads the site's cookies from the WebView cookie store. The cookies are split into
 * name/value pairs and saved through UserInfoManager. If RequestClient then has no cookies, an
 * error dialog opens. Otherwise the user id is looked up from the cookie, the login profile is
 * fetched and saved, and the activity finishes with Result.Ok and "loginResult" = true. Failures
 * hide the progress dialog and report an exception tagged 100, 200, 300 or 400.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders;
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model;
using Newtonsoft.Json.Linq;
using Org.Json;
using RestSharp;
using Console = System.Console;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "LoginActivity", Theme = "@style/AppTheme")]
    public class LoginActivity : BaseHasToolbarActivity
    {
        ProgressDialog getLoginInfoDialog;
        private ProgressBar progressBar;
        private WebView loginview;
        protected override int LayoutResourceId => Resource.Layout.login_activity;

        protected override string ToolbarTitle => "博客园登录";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            progressBar = FindViewById<ProgressBar>(Resource.Id.progress_bar);
            // 100 matches the 0–100 range that OnProgressChanged reports.
            progressBar.Max = 100;

            loginview = FindViewById<WebView>(Resource.Id.loginview);
            loginview.Settings.SetSupportZoom(true);
            loginview.Settings.JavaScriptEnabled = true;
            loginview.Settings.BuiltInZoomControls = true;
            // NoCache makes every load go to the network, not to cached pages.
            loginview.Settings.CacheMode = CacheModes.NoCache;
            var client = new WebViewClient();
            loginview.SetWebChromeClient(new LoginWebChromeClient(progressBar));

            // This dialog goes to the cookie client, which shows it while the user id and profile
            // are fetched and hides it on every outcome.
            var progressDialog = new ProgressDialog(this);
            progressDialog.SetTitle("获取登录用户信息");
            progressDialog.SetMessage("正在获取，请稍后");

            loginview.SetWebViewClient(new LoginGetCookieClient(this, progressDialog));
            loginview.LoadUrl("https://account.pelvodex.com/signin");

            var mHandler = new Handler(message =>
            {
            });
        }


        /// <summary>
        /// Mirrors page progress in the bar. For example, 40 sets the bar to 40 and makes it
        /// visible, and 100 hides it.
        /// </summary>
        public class LoginWebChromeClient : WebChromeClient
        {
            ProgressBar progressbar;

            public LoginWebChromeClient(ProgressBar progressBar)
            {
                progressbar = progressBar;
            }

            public override void OnProgressChanged(WebView view, int newprogress)
            {
                progressbar.Progress = newprogress;

                if (newprogress < 100)
                {

                    if (progressbar.Visibility == ViewStates.Gone)
                    {


                        progressbar.Visibility = ViewStates.Visible;
                    }

                }
                else
                {
                    progressbar.Visibility = ViewStates.Gone;
                }

                base.OnProgressChanged(view, newprogress);
            }
        }

        /// <summary>
        /// Turns a finished sign-in page into a saved login: cookies, then user id, then profile,
        /// then a result for the caller. Dialogs are shown and hidden on the activity's UI thread.
        /// </summary>
        public class LoginGetCookieClient : WebViewClient
        {
            Context context;
            /// <summary>
            /// OnPageStarted sets this and OnPageFinished clears it, so cookie handling runs at
            /// most once per started load. A finish with no start before it returns early.
            /// </summary>
            private bool isLoading;
            private ProgressDialog getLoginInfoDialog;
            CommonDialog getCookieErrorDialog;
            Handler handler;
            public LoginGetCookieClient(Context context, ProgressDialog dialog)
            {
                this.context = context;
                getLoginInfoDialog = dialog;
                // The first button copies the contact id to the clipboard and shows a toast. The
                // second opens the feedback page. Both hide the dialog. The lambdas read the
                // field, which is already assigned by the time a button can be pressed.
                getCookieErrorDialog = new CommonDialog(context, "获取cookie失败", "获取cookie失败，无法同步个人信息，请重新进入登录页面，再登录，如果还是无法解决请联系微信 demo_wechat_id，点击 复制 微信号,QQ不常用，一天最多打开一次", "复制", "QQ反馈", () =>
                {
                    CapyWechatNum("demo_wechat_id");
                    ToastUtil.ToastShort(context, "复制成功");
                    getCookieErrorDialog.Hide();
                }, () =>
                {
                    QQUtil.GotoQQFeedback(context);
                    getCookieErrorDialog.Hide();
                });
                // A Handler created without a looper binds to the current thread's looper. This
                // constructor runs from the activity's OnCreate, so handler.Post runs its work on
                // the UI thread.
                handler = new Handler();
            }

            void CapyWechatNum(string weChatNum)
            {
                ClipboardManager clipboard = (ClipboardManager)new ContextWrapper(context).GetSystemService(Context.ClipboardService);
                ClipData clip = ClipData.NewPlainText("Label", weChatNum);
                clipboard.PrimaryClip = clip;

            }

            /// <summary>
            /// Returning false lets the WebView load every request URL itself, redirects included.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
            {
                return false;
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                return base.ShouldOverrideUrlLoading(view, url);
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                isLoading = true;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);

                if (!isLoading)
                    return;

                isLoading = false;

                // Before API 21, CookieSyncManager must be created before the Sync call below.
                if ((int)Android.OS.Build.VERSION.SdkInt < 21)
                {
                    CookieSyncManager.CreateInstance(context);
                }
                // A null or blank cookie string ends handling silently, with no error dialog, so
                // pages before sign-in pass through.
                string _cookie = CookieManager.Instance.GetCookie("https://www.pelvodex.com/");
                if (string.IsNullOrWhiteSpace(_cookie))
                    return;

                //保存
                var childCookies = _cookie.Split(';');
                List<HttpCookie> cookiesList = new List<HttpCookie>();

                // For "a=1; b=x=y" the parts are "a=1" and " b=x=y". After trimming, each is split
                // at its first '=', so b's value is "x=y".
                foreach (var cookiesValue in childCookies)
                {
                    // A part with no '=' (a flag such as HttpOnly) holds no cookie value.
                    if (string.IsNullOrWhiteSpace(cookiesValue) || !cookiesValue.Contains("="))
                        continue;

                    string cookiePart = cookiesValue.Trim();
                    int separatorIndex = cookiePart.IndexOf('=');
                    HttpCookie newCookie = new HttpCookie
                    {
                        Name = cookiePart.Substring(0, separatorIndex),
                        Value = cookiePart.Substring(separatorIndex + 1, cookiePart.Length - separatorIndex - 1)
                    };
                    cookiesList.Add(newCookie);
                }

                // The check below reads RequestClient.CnblogCookies after this save. A null or
                // empty collection opens the error dialog and stops the login.
                UserInfoManager.Instance().SaveCookie(cookiesList);

                // Flushes the WebView cookie store. On old API levels this depends on the instance
                // created above.
                CookieSyncManager.Instance.Sync();

                if (RequestClient.CnblogCookies == null || RequestClient.CnblogCookies.Count == 0)
                {
                    getCookieErrorDialog.Show();
                    return;
                }
                // 添加获取用户信息的loading

                handler.Post(async () =>
                {

                    // Each callback casts context to LoginActivity, so this client must be built
                    // with a LoginActivity.
                    try
                    {
                        (context as LoginActivity).RunOnUiThread(() =>
                        {
                            getLoginInfoDialog.Show();
                        });
                        var res = new UserProfileModel();
                        // The user id comes from the saved cookie. An empty id is failure 100 and
                        // reports the returned HTML. A non-empty id goes on to the profile
                        // request.
                        await UserData.GetUserIdByUserCookie(async (userId, htmlResult) =>
                        {

                            if (!string.IsNullOrEmpty(userId))
                            {
                                await UserData.GetLoginUserProfileDataAsync(userId, model =>
                                {
                                    // The login time is stamped before the profile is saved, so
                                    // the stored record has it.
                                    model.LastLoginDateTime = DateTime.Now;
                                    UserInfoManager.Instance().SaveLoginUserInfo(model);
                                    (context as LoginActivity).RunOnUiThread(() =>
                                    {
                                        var resultIntent = new Intent();
                                        // The caller receives Result.Ok with "loginResult" = true.
                                        resultIntent.PutExtra("loginResult", true);
                                        (context as LoginActivity).SetResult(Result.Ok, resultIntent);
                                        getLoginInfoDialog.Hide();
                                        ToastUtil.ToastLong(this.context, "获取用户信息成功");

                                        // The analytics sign-in uses the display name read back
                                        // from the just-saved login info.
                                        Com.Umeng.Analytics.MobclickAgent.OnProfileSignIn(UserInfoManager.Instance().GetLoginUserInfo().UserDisplayName);

                                        ActivityCompat.FinishAfterTransition((Activity)context);
                                    });
                                }, (error) =>
                                {
                                    (context as LoginActivity).RunOnUiThread(() =>
                                    {
                                        getLoginInfoDialog.Hide();
                                        ToastUtil.ToastLong(this.context, "登录失败200，请重新进入再登录" + error);
                                        BuglyUtil.PostException(new Exception("登录失败200，已获取UserId:" + userId + error));
                                    });
                                });

                            }
                            else
                            {

                                (context as LoginActivity).RunOnUiThread(() =>
                                {

                                    getLoginInfoDialog.Hide();
                                    BuglyUtil.PostException(new Exception("登录失败100,未获取userId####" + htmlResult + "####"));
                                    ToastUtil.ToastLong(this.context, "登录失败100，请退出登录再进入登录");
                                });
                            }
                        }, (error) =>
                        {
                            (context as LoginActivity).RunOnUiThread(() =>
                            {
                                getLoginInfoDialog.Hide();
                            });
                            // Failure 300 hides the dialog and reports the error, with no toast
                            // for the user.
                            BuglyUtil.PostException(new Exception("登录失败300" + error));
                        });
                    }
                    catch (Exception e)
                    {
                        (context as LoginActivity).RunOnUiThread(() =>
                        {
                            getLoginInfoDialog.Hide();
                        });
                        // Exceptions thrown in this block before a callback runs are reported as
                        // failure 400 with the original exception attached.
                        BuglyUtil.PostException(new Exception("登录失败400" + e.Message, e));

                    }
                });

                base.OnPageFinished(view, url);
            }
        }
    }


}
