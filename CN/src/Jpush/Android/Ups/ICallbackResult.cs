/*
 * Managed view of the generic Java interface cn/jpush/android/ups/ICallbackResult<R>. The managed
 * interface is not generic, so OnResult receives a Java.Lang.Object and callers must cast it to
 * the expected type.
 */
using System;
using Android.Runtime;
using JavaObject = Java.Lang.Object;

namespace CN.Jpush.Android.Ups
{
    [Java.Interop.JavaTypeParameters(new[] { "R" })]
    [global::Android.Runtime.Register("cn/jpush/android/ups/ICallbackResult", "", "CN.Jpush.Android.Ups.ICallbackResultInvoker")]
    public interface ICallbackResult : IJavaObject, global::Java.Interop.IJavaPeerable
    {

        [global::Android.Runtime.Register("onResult", "(Ljava/lang/Object;)V", "GetOnResult_Ljava_lang_Object_Handler:CN.Jpush.Android.Ups.ICallbackResultInvoker, JPush.Droid")]
        void OnResult(JavaObject p0);

    }
}
