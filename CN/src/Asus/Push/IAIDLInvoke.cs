/*
 * Declares the managed form of the Java interface cn/asus/push/IAIDLInvoke: an asynchronous call
 * that carries a DataBuffer and an IAIDLCallback, and a synchronous call that carries only a
 * DataBuffer.
 */
using System;
using Android.Runtime;
using CN.Jiguang.Android;
using CN.Jpush.Android.Api;
using CN.Jpush.Android.Ups;
using JavaObject = Java.Lang.Object;

namespace CN.Asus.Push
{
    [global::Android.Runtime.Register("cn/asus/push/IAIDLInvoke", "", "CN.Asus.Push.IAIDLInvokeInvoker")]
    public interface IAIDLInvoke : global::Android.OS.IInterface
    {

        /// <summary>
        /// The third Register argument names a handler getter and the type IAIDLInvokeInvoker,
        /// which is where the runtime gets the delegate for calls coming from Java.
        /// </summary>
        [global::Android.Runtime.Register("asyncCall", "(Lcn/asus/push/DataBuffer;Lcn/asus/push/IAIDLCallback;)V", "GetAsyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_Handler:CN.Asus.Push.IAIDLInvokeInvoker, JPush.Droid")]
        void AsyncCall(DataBuffer p0, IAIDLCallback p1);

        [global::Android.Runtime.Register("syncCall", "(Lcn/asus/push/DataBuffer;)V", "GetSyncCall_Lcn_asus_push_DataBuffer_Handler:CN.Asus.Push.IAIDLInvokeInvoker, JPush.Droid")]
        void SyncCall(DataBuffer p0);

    }
}
