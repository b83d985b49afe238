/*
 * Managed view of the Java callback cn/jpush/android/api/TagAliasCallback. gotResult receives an
 * int, a string, and a Java Set that is surfaced as ICollection<string>.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using JavaObject = Java.Lang.Object;

namespace CN.Jpush.Android.Api
{
    [global::Android.Runtime.Register("cn/jpush/android/api/TagAliasCallback", "", "CN.Jpush.Android.Api.ITagAliasCallbackInvoker")]
    public interface ITagAliasCallback : IJavaObject, global::Java.Interop.IJavaPeerable
    {


        [global::Android.Runtime.Register("gotResult", "(ILjava/lang/String;Ljava/util/Set;)V", "GetGotResult_ILjava_lang_String_Ljava_util_Set_Handler:CN.Jpush.Android.Api.ITagAliasCallbackInvoker, JPush.Droid")]
        void GotResult(int p0, string p1, ICollection<string> p2);

    }
}
