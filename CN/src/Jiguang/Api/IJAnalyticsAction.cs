using System;
using Android.Runtime;
using JavaObject = Java.Lang.Object;

namespace CN.Jiguang.Api
{
    [global::Android.Runtime.Register("cn/jiguang/api/JAnalyticsAction", "", "CN.Jiguang.Api.IJAnalyticsActionInvoker")]
    public interface IJAnalyticsAction : IJavaObject, global::Java.Interop.IJavaPeerable
    {


        /// <summary>
        /// DispatchPause and DispatchResume take only the Context.
        /// </summary>
        [global::Android.Runtime.Register("dispatchPause", "(Landroid/content/Context;)V", "GetDispatchPause_Landroid_content_Context_Handler:CN.Jiguang.Api.IJAnalyticsActionInvoker, JPush.Droid")]
        void DispatchPause(global::Android.Content.Context p0);

        [global::Android.Runtime.Register("dispatchResume", "(Landroid/content/Context;)V", "GetDispatchResume_Landroid_content_Context_Handler:CN.Jiguang.Api.IJAnalyticsActionInvoker, JPush.Droid")]
        void DispatchResume(global::Android.Content.Context p0);

        [global::Android.Runtime.Register("dispatchStatus", "(Landroid/content/Context;Ljava/lang/String;)V", "GetDispatchStatus_Landroid_content_Context_Ljava_lang_String_Handler:CN.Jiguang.Api.IJAnalyticsActionInvoker, JPush.Droid")]
        void DispatchStatus(global::Android.Content.Context p0, string p1);

    }
}
