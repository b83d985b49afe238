// Stand-in for the UMeng SDK bindings: share (Com.Umeng.Socialize: ShareAction, UMWeb, UMImage,
// SHARE_MEDIA, SnsPlatform, PlatformConfig, the listeners, Weixin's WXCallbackActivity), common
// set-up (UMConfigure) and analytics (MobclickAgent). Each call prints what it was asked; nothing
// is shared or sent. (Lines go to the device's output.)
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Com.Umeng.Socialize.Bean;
using Com.Umeng.Socialize.Media;
using Com.Umeng.Socialize.Shareboard;
using Com.Umeng.Socialize.Utils;

namespace Com.Umeng.Socialize
{
    public interface IUMShareListener
    {
        void OnStart(SHARE_MEDIA p0);

        void OnResult(SHARE_MEDIA p0);

        void OnError(SHARE_MEDIA p0, Java.Lang.Throwable p1);

        void OnCancel(SHARE_MEDIA p0);
    }

    public class ShareAction : Java.Lang.Object
    {
        readonly List<string> board = new List<string>();
        UMWeb media;
        SHARE_MEDIA platform;

        public ShareAction(Activity activity) { }

        public ShareAction SetDisplayList(params SHARE_MEDIA[] list)
        {
            foreach (var m in list)
                board.Add(m.ToString());
            return this;
        }

        public ShareAction AddButton(string showWord, string keyword, string icon, string grayIcon)
        {
            board.Add(showWord);
            return this;
        }

        public ShareAction SetShareboardclickCallback(IShareBoardlistener listener) => this;

        public ShareAction WithMedia(UMWeb web)
        {
            media = web;
            return this;
        }

        public ShareAction SetPlatform(SHARE_MEDIA platform)
        {
            this.platform = platform;
            return this;
        }

        public ShareAction SetCallback(IUMShareListener listener) => this;

        public void Open() => AndroidDevice.Device.Print("[umeng] share board: " + string.Join(", ", board));

        public void Close() => AndroidDevice.Device.Print("[umeng] share board closed");

        public void Share() => AndroidDevice.Device.Print("[umeng] share to " + platform + ": " + media?.ToUrl());
    }

    public class PlatformConfig : Java.Lang.Object
    {
        public static void SetWeixin(string appId, string appSecret) => AndroidDevice.Device.Print("[umeng] weixin app " + appId);

        public static void SetQQZone(string appId, string appKey) => AndroidDevice.Device.Print("[umeng] qq app " + appId);
    }
}

namespace Com.Umeng.Socialize.Bean
{
    public sealed class SHARE_MEDIA : Java.Lang.Object
    {
        readonly string name;

        SHARE_MEDIA(string name)
        {
            this.name = name;
        }

        public static SHARE_MEDIA Qq { get; } = new SHARE_MEDIA("QQ");
        public static SHARE_MEDIA Qzone { get; } = new SHARE_MEDIA("QZONE");
        public static SHARE_MEDIA Weixin { get; } = new SHARE_MEDIA("WEIXIN");
        public static SHARE_MEDIA WeixinCircle { get; } = new SHARE_MEDIA("WEIXIN_CIRCLE");
        public static SHARE_MEDIA WeixinFavorite { get; } = new SHARE_MEDIA("WEIXIN_FAVORITE");

        public override string ToString() => name;
    }
}

namespace Com.Umeng.Socialize.Media
{
    public abstract class BaseMediaObject : Java.Lang.Object
    {
        readonly string url;

        protected BaseMediaObject(string url)
        {
            this.url = url;
        }

        public string Title { get; set; }

        public string Description { get; set; }

        public void SetThumb(UMImage thumb) { }

        public string ToUrl() => url;
    }

    public class UMWeb : BaseMediaObject
    {
        public UMWeb(string url) : base(url) { }
    }

    public class UMImage : BaseMediaObject
    {
        public UMImage(Context context, int resourceId) : base(null) { }

        public UMImage(Context context, string imageUrl) : base(imageUrl) { }
    }
}

namespace Com.Umeng.Socialize.Shareboard
{
    public class SnsPlatform : Java.Lang.Object
    {
        public string MKeyword { get; set; }
    }
}

namespace Com.Umeng.Socialize.Utils
{
    public interface IShareBoardlistener
    {
        void Onclick(SnsPlatform snsPlatform, SHARE_MEDIA media);
    }
}

namespace Com.Umeng.Socialize.Weixin.View
{
    // The activity Weixin calls back into after a share; it has nothing to show here.
    public class WXCallbackActivity : Activity
    {
    }
}

namespace Com.Umeng.Commonsdk
{
    public class UMConfigure : Java.Lang.Object
    {
        public const int DeviceTypePhone = 1;

        public static void SetLogEnabled(bool enabled) => AndroidDevice.Device.Print("[umeng] log " + (enabled ? "on" : "off"));

        public static void Init(Context context, string appkey, string channel, int deviceType, string pushSecret) => AndroidDevice.Device.Print("[umeng] init channel " + channel);
    }
}

namespace Com.Umeng.Analytics
{
    public class MobclickAgent : Java.Lang.Object
    {
        public static void OnProfileSignIn(string id) => AndroidDevice.Device.Print("[umeng] profile sign-in " + id);

        public static void OnProfileSignOff() => AndroidDevice.Device.Print("[umeng] profile sign-off");
    }
}
