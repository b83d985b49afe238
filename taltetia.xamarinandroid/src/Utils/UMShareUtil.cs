/*
 * Shows the Umeng share board for a web link and handles the user's choice. A constructor builds
 * the board, and Open sets the link, title, description and thumbnail and then shows it. Onclick
 * opens the link in a browser, copies it, or shares it to the chosen platform with this object as
 * the result listener. Open must run before any board click, because the click handlers read the
 * umWeb it sets.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Com.Umeng.Socialize;
using Com.Umeng.Socialize.Bean;
using Com.Umeng.Socialize.Media;
using Com.Umeng.Socialize.Shareboard;
using Com.Umeng.Socialize.Utils;

namespace taltetia.xamarinandroid.Utils
{
    public class UMShareUtil : Java.Lang.Object, IShareBoardlistener, IUMShareListener
    {
        Activity context;
        ShareAction shareAction;
        UMWeb umWeb;
        public UMShareUtil(Activity context)
        {
            this.context = context;
            // The keywords of the two custom buttons are the strings Onclick compares against to
            // tell them apart from the five listed platforms.
            this.shareAction = new ShareAction(context)
                .SetDisplayList(SHARE_MEDIA.Qq, SHARE_MEDIA.Qzone, SHARE_MEDIA.Weixin,
                    SHARE_MEDIA.WeixinCircle, SHARE_MEDIA.WeixinFavorite)
                .AddButton("浏览器打开", "umeng_sharebutton_openbrowser", "umeng_socialize_browser", "umeng_sharebutton_openbrowser")
                .AddButton("复制链接", "umeng_sharebutton_copylink", "umeng_socialize_copyurl", "umeng_sharebutton_copylink")
                .SetShareboardclickCallback(this);
        }

        /// <summary>
        /// 纯链接分享
        /// </summary>
        /// <param name="context"></param>
        /// <param name="isOnlyUrl"></param>
        public UMShareUtil(Activity context, bool isOnlyUrl)
        {
            this.context = context;
            // Only the two custom buttons are added; no platforms are set through SetDisplayList.
            this.shareAction = new ShareAction(context)
                .AddButton("浏览器打开", "umeng_sharebutton_openbrowser", "umeng_socialize_browser", "umeng_sharebutton_openbrowser")
                .AddButton("复制链接", "umeng_sharebutton_copylink", "umeng_socialize_copyurl", "umeng_sharebutton_copylink")
                .SetShareboardclickCallback(this);
        }

        public void Open(string url, string title, string description, object icon = null)
        {
            this.umWeb = new UMWeb(url);
            umWeb.Title = title; //标题
            umWeb.Description = description; //描述

            // A null icon, or one whose text is empty, falls back to the launcher icon; anything
            // else is passed to UMImage as text.
            if (icon == null || string.IsNullOrEmpty(icon.ToString()))
            {
                umWeb.SetThumb(new UMImage(context, Resource.Mipmap.ic_launcher));
            }
            else
            {
                umWeb.SetThumb(new UMImage(context, icon.ToString()));
            }


            shareAction.Open();
        }
        public void Close()
        {
            shareAction.Close();
        }

        public void OnCancel(SHARE_MEDIA p0)
        {
            Toast.MakeText(context, "分享取消了", ToastLength.Short).Show();
        }

        public void Onclick(SnsPlatform snsPlatform, SHARE_MEDIA media)
        {
            // MKeyword holds the keyword given to AddButton; an entry matching neither custom
            // keyword is treated as a platform.
            if (snsPlatform.MKeyword.Equals("umeng_sharebutton_openbrowser"))
            {
                try
                {
                    Intent intent = new Intent("android.intent.action.VIEW");
                    intent.SetData(Android.Net.Uri.Parse(umWeb.ToUrl()));
                    context.StartActivity(intent);
                }
                catch (Exception e)
                {
                    // Reached when no app can open the link and StartActivity throws.
                    Toast.MakeText(context, "很抱歉，浏览器打开失败", ToastLength.Short).Show();
                }
            }
            else if (snsPlatform.MKeyword.Equals("umeng_sharebutton_copylink"))
            {
                try
                {
                    // Any failure while copying is ignored with no message.
                    ClipboardManager clipboard = (ClipboardManager)context.GetSystemService(Context.ClipboardService);
                    clipboard.Text = umWeb.ToUrl();
                    Toast.MakeText(context, "已经复制到粘贴板", ToastLength.Short).Show();
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                // A new ShareAction is built for each platform share, with this object as
                // callback, so OnStart, OnResult, OnError or OnCancel follow.
                new ShareAction(context).WithMedia(umWeb)
                    .SetPlatform(media)
                    .SetCallback(this)
                    .Share();
            }
        }

        public void OnError(SHARE_MEDIA p0, Java.Lang.Throwable p1)
        {
            // The platform's error message is appended directly after the fixed text.
            Toast.MakeText(context, "分享失败了" + p1.Message, ToastLength.Short).Show();
        }

        /// <summary>
        /// A successful share gives no feedback; only cancel and error show a toast.
        /// </summary>
        public void OnResult(SHARE_MEDIA p0)
        {
        }

        public void OnStart(SHARE_MEDIA p0)
        {
        }
    }

}
