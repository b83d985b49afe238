// Stand-in for the UMeng SDK bindings: share (Com.Umeng.Socialize: ShareAction, UMWeb, UMImage,
// SHARE_MEDIA, SnsPlatform, PlatformConfig, the listeners, Weixin's WXCallbackActivity), common
// set-up (UMConfigure) and analytics (MobclickAgent). The share board is a panel of buttons to tap. Each call prints what it was asked; nothing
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
        readonly List<(string Word, string Keyword, SHARE_MEDIA Media)> entries = new List<(string, string, SHARE_MEDIA)>();
        readonly Activity activity;
        IShareBoardlistener boardListener;
        Dialog shown;
        UMWeb media;
        SHARE_MEDIA platform;

        public ShareAction(Activity activity)
        {
            this.activity = activity;
        }

        public ShareAction SetDisplayList(params SHARE_MEDIA[] list)
        {
            foreach (var m in list)
            {
                board.Add(m.ToString());
                entries.Add((m.ToString(), m.ToString().ToLowerInvariant(), m));
            }
            return this;
        }

        public ShareAction AddButton(string showWord, string keyword, string icon, string grayIcon)
        {
            board.Add(showWord);
            entries.Add((showWord, keyword, null));
            return this;
        }

        public ShareAction SetShareboardclickCallback(IShareBoardlistener listener)
        {
            boardListener = listener;
            return this;
        }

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

        /// <summary>
        /// The listener is dropped, so OnStart, OnResult, OnError and OnCancel are never called,
        /// while the SDK reports each share's outcome to the listener.
        /// </summary>
        public ShareAction SetCallback(IUMShareListener listener) => this;

        // The board slides up over the screen: one button per entry, id named by its keyword; a tap closes the board and reports the entry.
        public void Open()
        {
            AndroidDevice.Device.Print("[umeng] share board: " + string.Join(", ", board));
            var panel = new Android.Widget.LinearLayout(activity);
            foreach (var e in entries)
            {
                var button = new Android.Widget.Button(activity) { Text = e.Word, Id = AndroidDevice.Device.Res.IdFor(e.Keyword) };
                button.Click += (s, a) =>
                {
                    shown.Dismiss();
                    boardListener?.Onclick(new SnsPlatform { MKeyword = e.Keyword }, e.Media);
                };
                panel.AddView(button);
            }
            shown = new Dialog(activity);
            shown.SetContentView(panel);
            shown.Show();
        }

        public void Close()
        {
            AndroidDevice.Device.Print("[umeng] share board closed");
            shown?.Dismiss();
        }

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

        /// <summary>
        /// The thumbnail is ignored, whereas the SDK attaches it to the shared item.
        /// </summary>
        public void SetThumb(UMImage thumb) { }

        public string ToUrl() => url;
    }

    public class UMWeb : BaseMediaObject
    {
        public UMWeb(string url) : base(url) { }
    }

    public class UMImage : BaseMediaObject
    {
        /// <summary>
        /// The resource is not kept, so ToUrl returns null for an image made this way.
        /// </summary>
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
