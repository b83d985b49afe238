using Android.App;
using Android.Content.PM;
using Com.Umeng.Socialize.Weixin.View;

namespace taltetia.xamarinandroid.wxapi
{
    /// <summary>
    /// 微信分享及登录回调
    /// </summary>
    [Activity(Name = "com.pelvodex.xamarinandroid.wxapi.WXEntryActivity",
        Exported = true, Theme = "@android:style/Theme.Translucent.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class WXEntryActivity : WXCallbackActivity { }
}
