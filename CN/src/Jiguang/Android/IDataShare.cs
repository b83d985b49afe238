/*
 * Maps the Java Android IInterface cn/jiguang/android/IDataShare to a managed interface. Its
 * methods pass strings and Bundles, and return a string, a Bundle, an IBinder or nothing. Every
 * Register attribute points to a handler getter on IDataShareInvoker.
 */
using System;
using Android.Runtime;
using JavaObject = Java.Lang.Object;

namespace CN.Jiguang.Android
{
    [global::Android.Runtime.Register("cn/jiguang/android/IDataShare", "", "CN.Jiguang.Android.IDataShareInvoker")]
    public interface IDataShare : global::Android.OS.IInterface
    {

        /// <summary>
        /// The first parameter is itself an IDataShare, so an implementation receives another peer
        /// of this same interface.
        /// </summary>
        [global::Android.Runtime.Register("bind", "(Lcn/jiguang/android/IDataShare;Ljava/lang/String;)Ljava/lang/String;", "GetBind_Lcn_jiguang_android_IDataShare_Ljava_lang_String_Handler:CN.Jiguang.Android.IDataShareInvoker, JPush.Droid")]
        string Bind(global::CN.Jiguang.Android.IDataShare p0, string p1);

        /// <summary>
        /// Execute and OnAction take the same (String, String, Bundle) parameters. Execute returns
        /// a Bundle, while OnAction returns nothing.
        /// </summary>
        [global::Android.Runtime.Register("execute", "(Ljava/lang/String;Ljava/lang/String;Landroid/os/Bundle;)Landroid/os/Bundle;", "GetExecute_Ljava_lang_String_Ljava_lang_String_Landroid_os_Bundle_Handler:CN.Jiguang.Android.IDataShareInvoker, JPush.Droid")]
        global::Android.OS.Bundle Execute(string p0, string p1, global::Android.OS.Bundle p2);

        [global::Android.Runtime.Register("getBinderByType", "(Ljava/lang/String;Ljava/lang/String;)Landroid/os/IBinder;", "GetGetBinderByType_Ljava_lang_String_Ljava_lang_String_Handler:CN.Jiguang.Android.IDataShareInvoker, JPush.Droid")]
        global::Android.OS.IBinder GetBinderByType(string p0, string p1);

        [global::Android.Runtime.Register("onAction", "(Ljava/lang/String;Ljava/lang/String;Landroid/os/Bundle;)V", "GetOnAction_Ljava_lang_String_Ljava_lang_String_Landroid_os_Bundle_Handler:CN.Jiguang.Android.IDataShareInvoker, JPush.Droid")]
        void OnAction(string p0, string p1, global::Android.OS.Bundle p2);

    }
}
