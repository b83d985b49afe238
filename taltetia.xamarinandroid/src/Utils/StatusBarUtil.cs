using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;

namespace taltetia.xamarinandroid.Utils
{
    /// <summary>
    /// Status bar colour and transparency. Below Android 5.0 the bar cannot be coloured and is
    /// left as it is.
    /// </summary>
    public static class StatusBarUtil
    {
        /// <summary>
        /// The layout runs under a transparent status bar. On stock Android 6.0 and later the bar's
        /// icons are turned dark so they stay visible on a light screen.
        /// </summary>
        public static void SetTransparentStatusBar(Activity activity)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }
            var window = activity.Window;
            window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            window.SetStatusBarColor(Color.Transparent);
            var flags = SystemUiFlags.LayoutFullscreen | SystemUiFlags.LayoutStable;
            if (SystemUtil.GetAndroidSystemRomType() == SystemUtil.AndroidSystemRomType.AndroidNative)
            {
                flags |= SystemUiFlags.LightStatusBar;
            }
            window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
        }

        public static void SetColorStatusBar(Activity activity, int colorResId)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }
            var window = activity.Window;
            window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            window.SetStatusBarColor(new Color(ContextCompat.GetColor(activity, colorResId)));
        }
    }
}
