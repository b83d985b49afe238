/*
 * Declares the managed form of the Java interface cn/asus/push/IAIDLCallback, an Android
 * IInterface with one void call method that takes a DataBuffer, bound through
 * IAIDLCallbackInvoker.
 */
using System;
using Android.Runtime;
using CN.Jiguang.Android;
using CN.Jpush.Android.Api;
using CN.Jpush.Android.Ups;
using JavaObject = Java.Lang.Object;

namespace CN.Asus.Push
{
    [global::Android.Runtime.Register("cn/asus/push/IAIDLCallback", "", "CN.Asus.Push.IAIDLCallbackInvoker")]
    public interface IAIDLCallback : global::Android.OS.IInterface
    {

        [global::Android.Runtime.Register("call", "(Lcn/asus/push/DataBuffer;)V", "GetCall_Lcn_asus_push_DataBuffer_Handler:CN.Asus.Push.IAIDLCallbackInvoker, JPush.Droid")]
        void Call(DataBuffer p0);

    }
}
