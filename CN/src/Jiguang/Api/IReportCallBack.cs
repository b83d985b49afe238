/*
 * Managed view of the Java callback cn/jiguang/api/ReportCallBack, whose void onFinish receives a
 * single int, as the signature (I)V shows.
 */
using System;
using Android.Runtime;
using JavaObject = Java.Lang.Object;

namespace CN.Jiguang.Api
{
    [global::Android.Runtime.Register("cn/jiguang/api/ReportCallBack", "", "CN.Jiguang.Api.IReportCallBackInvoker")]
    public interface IReportCallBack : IJavaObject, global::Java.Interop.IJavaPeerable
    {

        [global::Android.Runtime.Register("onFinish", "(I)V", "GetOnFinish_IHandler:CN.Jiguang.Api.IReportCallBackInvoker, JPush.Droid")]
        void OnFinish(int p0);

    }
}
