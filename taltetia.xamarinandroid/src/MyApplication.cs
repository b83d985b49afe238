/*
 * Android creates this Application subclass before any activity. Its OnCreate sets up user info
 * and cookie state, opens the SQLite database, and then starts crash reporting, analytics and
 * social-sharing configuration, and push messaging. The public static fields hold process-wide
 * state that any code can read. ReplaceSystemDefaultFont loads a font from assets and writes it
 * into Typeface's static SERIF field by Java reflection.
 */
using System;
using Android.App;
using Android.Graphics;
using taltetia.xamarinandroid.Shared;
using Newtonsoft.Json;
using pelvodex.spiders.ClientRequest;
using CN.Jpush.Android.Api;
using Com.Umeng.Commonsdk;
using pelvodex.spiders.Model;
using System.Runtime;
using Com.Umeng.Socialize;
using taltetia.xamarinandroid.Db;

namespace taltetia.xamarinandroid {
    [Application]
    public class MyApplication : Application   {

        public static UserProfileModel CurrentLoginUser;

        /// <summary>
        /// 启动画面时是否提示更新弹窗
        /// </summary>
        public static bool IsEnableDialog = false;

        private string channelId = "";

        public MyApplication()
        {
        }

        /// <summary>
        /// Xamarin calls this when the Java side already exists and a managed peer must wrap its
        /// handle.
        /// </summary>
        public MyApplication(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

           
            UserInfoManager.Init(this);
            // Stored cookies go into the static RequestClient field before any activity can start
            // a request.
            RequestClient.CnblogCookies = CookieSharedPreferences.GetCookie(this);

            SqliteDatabase.Instance();

            //bugly 初始化
            Com.Chteam.Agent.BuglyAgentHelper.Init(this.ApplicationContext, "YOUR_BUGLY_APP_ID");

            //umeng 初始化
            InitUmeng();

            //极光推送
            JPushInterface.SetDebugMode(true);
            JPushInterface.Init(this);
        }

        void InitUmeng()
        {
            // The channel is fixed here and passed to UMConfigure.Init below.
            channelId = "xiaomi";

            UMConfigure.SetLogEnabled(false);
            UMConfigure.Init(this,"YOUR_UMENG_APP_KEY",channelId ,UMConfigure.DeviceTypePhone ,"YOUR_UMENG_PUSH_SECRET");


            //微信 appid appsecret
            PlatformConfig.SetWeixin("YOUR_WEIXIN_APP_ID", "YOUR_WEIXIN_APP_SECRET");

            //QQ  appid appkey
            PlatformConfig.SetQQZone("YOUR_QQ_APP_ID", "YOUR_QQ_APP_KEY");

        }


        /// 使用自定义字体文件
        /// 在app中文件目录下的assets下新建fonts子文件夹，然后将字体文件拷贝到fonts文件夹下
        public  void ReplaceSystemDefaultFont(Android.Content.Context context, string fontPath)
        {
            Typeface typeface = Typeface.CreateFromAsset(context.Assets, fontPath);
            // Only SERIF is swapped, so only views that resolve to the serif typeface show the new
            // font.
            ReplaceTypefaceField("SERIF",typeface);
        }

        
        private  void ReplaceTypefaceField(string fieldName, Object value)
        {
            try
            {
               // The Java field is static, so the target object is null.
               var field = Java.Lang.Class.FromType(typeof(Typeface)).GetDeclaredField(fieldName);
               // Writing a final static field through reflection needs this flag.
               field.Accessible = true;
               // If the field does not exist, the catch below swallows the error and leaves fonts
               // unchanged.
               field.Set(null, (Java.Lang.Object)value);
            }
            catch (Java.Lang.NoSuchFieldException  e)
            {
              
            }
          
        }
    }
}
