// Stand-in for the JPush SDK binding (CN.Jpush.Android.*): JPushInterface, the message types, the
// JPushMessageReceiver and JCommonService bases, and the JPushAction/ProxyActivityAction types the
// CN binding code sits on. Calls print what they were asked; nothing connects to a push server.
// (Inside CN.Jpush.* the name Android means CN.Jpush.Android, hence the usings up here.)
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using CN.Jpush.Android.Api;
using CN.Jpush.Android.Service;

namespace CN.Jpush.Android.Api
{
    public class JPushInterface : Java.Lang.Object
    {
        public const string ActionRegistrationId = "cn.jpush.android.intent.REGISTRATION";
        public const string ActionMessageReceived = "cn.jpush.android.intent.MESSAGE_RECEIVED";
        public const string ActionNotificationReceived = "cn.jpush.android.intent.NOTIFICATION_RECEIVED";
        public const string ActionNotificationOpened = "cn.jpush.android.intent.NOTIFICATION_OPENED";
        public const string ActionConnectionChange = "cn.jpush.android.intent.CONNECTION";
        public const string ExtraRegistrationId = "cn.jpush.android.REGISTRATION_ID";
        public const string ExtraNotificationId = "cn.jpush.android.NOTIFICATION_ID";
        public const string ExtraConnectionChange = "cn.jpush.android.CONNECTION_CHANGE";
        public const string ExtraNotificationTitle = "cn.jpush.android.NOTIFICATION_CONTENT_TITLE";
        public const string ExtraAlert = "cn.jpush.android.ALERT";
        public const string ExtraExtra = "cn.jpush.android.EXTRA";

        public static void SetDebugMode(bool debug) => AndroidDevice.Device.Print("[jpush] debug mode " + (debug ? "on" : "off"));

        public static void Init(Context context) => AndroidDevice.Device.Print("[jpush] init");
    }

    public class NotificationMessage : Java.Lang.Object
    {
        public string NotificationTitle { get; set; }

        public string NotificationContent { get; set; }

        // The notification's extras as a JSON object text.
        public string NotificationExtras { get; set; }
    }

    public class CustomMessage : Java.Lang.Object
    {
        public string Message { get; set; }

        public string Extra { get; set; }
    }

    public class JPushMessage : Java.Lang.Object
    {
        public int Sequence { get; set; }

        public int ErrorCode { get; set; }
    }

    public class CmdMessage : Java.Lang.Object
    {
    }

    public class CallBackParams : Java.Lang.Object
    {
    }
}

namespace CN.Jpush.Android.Service
{
    // The SDK delivers its events to the app by calling these; by default each does nothing.
    public abstract class JPushMessageReceiver : BroadcastReceiver
    {
        // A tapped notification (the device's `push`) arrives as JPush's "notification opened" broadcast.
        public override void OnReceive(Context context, Intent intent)
        {
            AndroidDevice.Device.Print("[jpush] receive " + intent.Action);
            // The other actions reach no method: registration IDs, custom messages, arrivals and
            // connection changes are only printed, so this stub never calls OnRegister, OnMessage,
            // OnNotifyMessageArrived or OnConnected, which the SDK calls for those events.
            if (intent.Action == JPushInterface.ActionNotificationOpened)
                OnNotifyMessageOpened(context, new NotificationMessage
                {
                    NotificationTitle = intent.GetStringExtra(JPushInterface.ExtraNotificationTitle),
                    NotificationContent = intent.GetStringExtra(JPushInterface.ExtraAlert),
                    NotificationExtras = intent.GetStringExtra(JPushInterface.ExtraExtra),
                });
        }

        public virtual void OnMessage(Context context, CustomMessage customMessage) { }

        public virtual void OnNotifyMessageOpened(Context context, NotificationMessage message) { }

        public virtual void OnNotifyMessageArrived(Context context, NotificationMessage message) { }

        public virtual void OnNotifyMessageDismiss(Context context, NotificationMessage message) { }

        public virtual void OnMultiActionClicked(Context context, Intent intent) { }

        public virtual void OnRegister(Context context, string registrationId) { }

        public virtual void OnConnected(Context context, bool isConnected) { }

        public virtual void OnCommandResult(Context context, CmdMessage cmdMessage) { }

        public virtual void OnTagOperatorResult(Context context, JPushMessage jPushMessage) { }

        public virtual void OnCheckTagOperatorResult(Context context, JPushMessage jPushMessage) { }

        public virtual void OnAliasOperatorResult(Context context, JPushMessage jPushMessage) { }

        public virtual void OnMobileNumberOperatorResult(Context context, JPushMessage jPushMessage) { }

        public virtual void OnNotificationSettingsCheck(Context context, bool isOn, int source) { }
    }

    public class JCommonService : global::Android.App.Service
    {
    }
}

namespace CN.Jpush.Android.Local
{
    public class ProxyActivityAction : Java.Lang.Object
    {
    }

    public abstract class JPushAction : Java.Lang.Object
    {
        protected JPushAction(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract Java.Lang.Object BeforLogin(Context p0, string p1, int p2, string p3);

        public abstract ProxyActivityAction GetPopWinActivity(Context p0);

        public abstract ProxyActivityAction GetPushActivity(Context p0);

        public abstract Java.Lang.Object HandleAction(Context p0, string p1, Java.Lang.Object p2);

        public abstract void HandleNotificationIntent(Context p0, Intent p1);

        public abstract void OnJPushMessageReceive(Context p0, JPushMessageReceiver p1, Intent p2);

        public abstract void OnMessage(Context p0, CustomMessage p1);

        public abstract void OnMultiAction(Context p0, Intent p1);

        public abstract void OnNotifyMessageArrived(Context p0, NotificationMessage p1);

        public abstract void OnNotifyMessageOpened(Context p0, NotificationMessage p1);

        public abstract void OnTagAliasResponse(Context p0, long p1, int p2, Intent p3);

        public abstract void SetAliasAndTags(Context p0, string p1, ICollection<string> p2, CallBackParams p3);
    }
}
