/*
 * Managed view of the Java interface cn/jpush/android/api/PushNotificationBuilder. The Java getter
 * getDeveloperArg0 appears as the read-only property DeveloperArg0, next to two ways of building
 * an Android Notification.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using CN.Jiguang.Android;
using JavaObject = Java.Lang.Object;

namespace CN.Jpush.Android.Api
{
    [global::Android.Runtime.Register("cn/jpush/android/api/PushNotificationBuilder", "", "CN.Jpush.Android.Api.IPushNotificationBuilderInvoker")]
    public interface IPushNotificationBuilder : IJavaObject, global::Java.Interop.IJavaPeerable
    {

        /// <summary>
        /// Only a getter is registered, so the property cannot be set from managed code.
        /// </summary>
        string DeveloperArg0
        {
            [global::Android.Runtime.Register("getDeveloperArg0", "()Ljava/lang/String;", "GetGetDeveloperArg0Handler:CN.Jpush.Android.Api.IPushNotificationBuilderInvoker, JPush.Droid")]
            get;
        }

        [global::Android.Runtime.Register("buildNotification", "(Landroid/content/Context;Lcn/jpush/android/api/NotificationMessage;)Landroid/app/Notification;", "GetBuildNotification_Landroid_content_Context_Lcn_jpush_android_api_NotificationMessage_Handler:CN.Jpush.Android.Api.IPushNotificationBuilderInvoker, JPush.Droid")]
        global::Android.App.Notification BuildNotification(global::Android.Content.Context p0, NotificationMessage p1);

        /// <summary>
        /// Both overloads share the Java name buildNotification, so the signature string in
        /// Register decides which Java method each one binds to. The Java Map parameter is surfaced
        /// as IDictionary&lt;string, string&gt;.
        /// </summary>
        [global::Android.Runtime.Register("buildNotification", "(Ljava/util/Map;)Landroid/app/Notification;", "GetBuildNotification_Ljava_util_Map_Handler:CN.Jpush.Android.Api.IPushNotificationBuilderInvoker, JPush.Droid")]
        global::Android.App.Notification BuildNotification(IDictionary<string, string> p0);


    }
}
