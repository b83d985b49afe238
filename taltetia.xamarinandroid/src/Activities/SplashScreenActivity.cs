/*
 * Shows the launcher splash screen with a transparent status bar, then after two seconds opens
 * MainActivity and finishes itself. On API 23 and above it asks for the phone-state permission if
 * it is not yet granted; otherwise it calls requestAds. While the ad container is visible, the
 * Back key is consumed, and any exception from base teardown is passed to BuglyUtil.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using taltetia.xamarinandroid.Utils;
using System;
using System.Collections.Generic;

namespace taltetia.xamarinandroid.Activities
{
    /// <summary>
    /// MainLauncher makes this the app's entry activity, and the SplashScreen theme applies before
    /// the layout is set.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/SplashScreen", MainLauncher = true)]
    public class SplashScreenActivity : AppCompatActivity //启动页面
    {
        /// <summary>
        /// Found in OnCreate, and its visibility decides in DispatchKeyEvent whether Back is
        /// blocked.
        /// </summary>
        private FrameLayout fl_splashAdContainer;//广告布局

        private Context context;

        /// <summary>
        /// create
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SplashScreenView);

            StatusBarUtil.SetTransparentStatusBar(this);

            context = this;

            fl_splashAdContainer = FindViewById<FrameLayout>(Resource.Id.fl_splashAdContainer);

            //延时跳转

            new Handler().PostDelayed(() =>
            {
                // Runs on the main thread after 2000 ms, whatever the permission result or ad
                // state.
                StartActivity(new Intent(this, typeof(MainActivity)));

                // Finishing removes the splash from the back stack, so Back in MainActivity does
                // not return here.
                Finish();
            }, 2000);

            //6.0动态请求权限
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                List<string> permissions = new List<string>();
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadPhoneState) != Permission.Granted)
                {
                    permissions.Add(Android.Manifest.Permission.ReadPhoneState);
                }
                if (permissions != null && permissions.Count > 0)
                {
                    // Request code 1 tags this request. On this branch requestAds is not called
                    // here.
                    ActivityCompat.RequestPermissions(this, permissions.ToArray(), 1);
                }
                else
                {
                    //请求广告
                    requestAds();
                }
            }
        }

        private void requestAds()
        {
        }

        /// <summary>
        /// destroy广告布局
        /// </summary>
        internal void DismissAdContainer()
        {
            RunOnUiThread(() =>
            {
            });
        }

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            //back键的情况下，且广告可见时，点击不关闭
            if ((e.KeyCode == Keycode.Back) && (fl_splashAdContainer.Visibility == ViewStates.Visible))
            {
                // Returning true consumes Back, so the activity stays open.
                return true;
            }
            else
            {
                return base.DispatchKeyEvent(e);
            }
        }

        protected override void OnDestroy()
        {
            // A failure in base teardown is reported through BuglyUtil instead of propagating.
            try
            {
                base.OnDestroy();
            }

            catch (Exception e)
            {
                BuglyUtil.PostException(e);
            }
        }
    }
}
