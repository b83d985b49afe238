/*
 * Exposes two Java classes from cn/jpush/android/local to C#: JPushActionInvoker calls the
 * abstract Java methods of JPushAction on an existing Java object, and JPushConstants wraps one
 * Java class's static fields, constants and static methods. Every call follows the same pattern.
 * Reference arguments become JNI handles, with null passed as IntPtr.Zero, and strings and sets
 * are copied into local references that are deleted in a finally block. Arguments are packed into
 * a stack-allocated JniArgumentValue array, and the call is dispatched by a "name.signature"
 * string through the class's shared JniPeerMembers. Returned references are taken over with
 * TransferLocalRef, and GC.KeepAlive holds managed arguments until the Java call has returned.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace CN.Jpush.Android.Local
{

    // Metadata.xml XPath class reference: path="/api/package[@name='cn.jpush.android.local']/class[@name='JPushAction']"
    [Register("cn/jpush/android/local/JPushAction", DoNotGenerateAcw = true)]
    internal class JPushActionInvoker : CN.Jpush.Android.Local.JPushAction
    {
        /// <summary>
        /// Shared, per-class lookup table for the Java class "cn/jpush/android/local/JPushAction".
        /// Each method below finds its Java method here by a "name.signature" string, so that
        /// string must match the Java declaration exactly or the lookup fails at run time.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("cn/jpush/android/local/JPushAction", typeof(JPushActionInvoker));

        /// <summary>
        /// Hands the base class this type's member table, so that JNI lookups resolve against
        /// JPushAction and not a parent class.
        /// </summary>
        public override JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// Reports this invoker's managed type to the base class through the shared member table.
        /// </summary>
        protected override System.Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Wraps a Java object that already exists; the handle and its ownership mode go straight
        /// to the base, and no Java constructor runs here.
        /// </summary>
        public JPushActionInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>
        /// The Register attribute ties this override to the Java method and descriptor, so both
        /// must stay in step with the string passed to InvokeAbstractObjectMethod below.
        /// </summary>
        [Register("beforLogin", "(Landroid/content/Context;Ljava/lang/String;ILjava/lang/String;)Ljava/lang/Object;", "GetBeforLogin_Landroid_content_Context_Ljava_lang_String_ILjava_lang_String_Handler")]
        public override unsafe Java.Lang.Object BeforLogin(global::Android.Content.Context p0, string p1, int p2, string p3)
        {
            // Both strings are copied into new JNI local references before the call; the finally
            // block deletes them, so they do not pile up in the thread's local reference table
            // even if the Java call throws.
            IntPtr native_p1 = JNIEnv.NewString(p1);
            IntPtr native_p3 = JNIEnv.NewString(p3);
            Java.Lang.Object __ret;
            try {
                // The argument array lives on the stack and its length must equal the number of
                // parameters in the descriptor, four here, in the same order: Context, String,
                // int, String.
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                // A null Context is passed as IntPtr.Zero, which reaches Java as null.
                __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
                __args[1] = new JniArgumentValue(native_p1);
                __args[2] = new JniArgumentValue(p2);
                __args[3] = new JniArgumentValue(native_p3);
                // InvokeAbstractObjectMethod dispatches virtually on this object, so the Java
                // subclass's implementation runs.
                var __result = _members.InstanceMethods.InvokeAbstractObjectMethod("beforLogin.(Landroid/content/Context;Ljava/lang/String;ILjava/lang/String;)Ljava/lang/Object;", this, __args);
                // TransferLocalRef hands the returned local reference to the wrapper, which takes
                // ownership of it, so it must not be deleted again here.
                __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(__result.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Deleting the local references only drops this call's handles; Java keeps its own
                // references to anything it retained.
                JNIEnv.DeleteLocalRef(native_p1);
                JNIEnv.DeleteLocalRef(native_p3);
            }
            // Keeps p0's managed wrapper reachable until the Java call is done, so its handle
            // cannot be released while Java is still using it.
            GC.KeepAlive(p0);
            return __ret;
        }

        [Register("getPopWinActivity", "(Landroid/content/Context;)Lcn/jpush/android/local/ProxyActivityAction;", "GetGetPopWinActivity_Landroid_content_Context_Handler")]
        public override unsafe CN.Jpush.Android.Local.ProxyActivityAction GetPopWinActivity(global::Android.Content.Context p0)
        {
            // Single-argument version of the same pattern; no strings are created, so no
            // try/finally is needed.
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            var __result = _members.InstanceMethods.InvokeAbstractObjectMethod("getPopWinActivity.(Landroid/content/Context;)Lcn/jpush/android/local/ProxyActivityAction;", this, __args);
            // The result is wrapped as ProxyActivityAction; the wrapper takes over the returned
            // local reference.
            var __ret = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Local.ProxyActivityAction>(__result.Handle, JniHandleOwnership.TransferLocalRef);
            GC.KeepAlive(p0);
            return __ret;
        }

        [Register("getPushActivity", "(Landroid/content/Context;)Lcn/jpush/android/local/ProxyActivityAction;", "GetGetPushActivity_Landroid_content_Context_Handler")]
        public override unsafe CN.Jpush.Android.Local.ProxyActivityAction GetPushActivity(global::Android.Content.Context p0)
        {
            // Same shape as GetPopWinActivity, differing only in the Java method name looked up.
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            var __result = _members.InstanceMethods.InvokeAbstractObjectMethod("getPushActivity.(Landroid/content/Context;)Lcn/jpush/android/local/ProxyActivityAction;", this, __args);
            var __ret = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Local.ProxyActivityAction>(__result.Handle, JniHandleOwnership.TransferLocalRef);
            GC.KeepAlive(p0);
            return __ret;
        }

        [Register("handleAction", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/Object;)Ljava/lang/Object;", "GetHandleAction_Landroid_content_Context_Ljava_lang_String_Ljava_lang_Object_Handler")]
        public override unsafe Java.Lang.Object HandleAction(global::Android.Content.Context p0, string p1, Java.Lang.Object p2)
        {
            // Only p1 needs a new local reference; p0 and p2 already have handles from their
            // managed wrappers.
            IntPtr native_p1 = JNIEnv.NewString(p1);
            Java.Lang.Object __ret;
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
                __args[1] = new JniArgumentValue(native_p1);
                // p2 is an arbitrary Java object and is passed by its handle, with null becoming
                // IntPtr.Zero.
                __args[2] = new JniArgumentValue((p2 == null) ? IntPtr.Zero : p2.Handle);
                var __result = _members.InstanceMethods.InvokeAbstractObjectMethod("handleAction.(Landroid/content/Context;Ljava/lang/String;Ljava/lang/Object;)Ljava/lang/Object;", this, __args);
                __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(__result.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                JNIEnv.DeleteLocalRef(native_p1);
            }
            // Both reference arguments stay alive through the call; p1 needs no KeepAlive because
            // the Java string is a separate copy.
            GC.KeepAlive(p0);
            GC.KeepAlive(p2);
            return __ret;
        }

        [Register("handleNotificationIntent", "(Landroid/content/Context;Landroid/content/Intent;)V", "GetHandleNotificationIntent_Landroid_content_Context_Landroid_content_Intent_Handler")]
        public override unsafe void HandleNotificationIntent(global::Android.Content.Context p0, global::Android.Content.Intent p1)
        {
            // Void calls use InvokeAbstractVoidMethod, so there is no result to wrap; only the
            // argument handles need care.
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            __args[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod("handleNotificationIntent.(Landroid/content/Context;Landroid/content/Intent;)V", this, __args);
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
        }

        [Register("onJPushMessageReceive", "(Landroid/content/Context;Lcn/jpush/android/service/JPushMessageReceiver;Landroid/content/Intent;)V", "GetOnJPushMessageReceive_Landroid_content_Context_Lcn_jpush_android_service_JPushMessageReceiver_Landroid_content_Intent_Handler")]
        public override unsafe void OnJPushMessageReceive(global::Android.Content.Context p0, global::CN.Jpush.Android.Service.JPushMessageReceiver p1, global::Android.Content.Intent p2)
        {
            // Three reference arguments, each turned into a handle or IntPtr.Zero, in the
            // descriptor's order: Context, JPushMessageReceiver, Intent.
            JniArgumentValue* __args = stackalloc JniArgumentValue[3];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            __args[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            __args[2] = new JniArgumentValue((p2 == null) ? IntPtr.Zero : p2.Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod("onJPushMessageReceive.(Landroid/content/Context;Lcn/jpush/android/service/JPushMessageReceiver;Landroid/content/Intent;)V", this, __args);
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
            GC.KeepAlive(p2);
        }

        [Register("onMessage", "(Landroid/content/Context;Lcn/jpush/android/api/CustomMessage;)V", "GetOnMessage_Landroid_content_Context_Lcn_jpush_android_api_CustomMessage_Handler")]
        public override unsafe void OnMessage(global::Android.Content.Context p0, global::CN.Jpush.Android.Api.CustomMessage p1)
        {
            // Same two-argument pattern as HandleNotificationIntent, with a CustomMessage as the
            // second argument.
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            __args[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod("onMessage.(Landroid/content/Context;Lcn/jpush/android/api/CustomMessage;)V", this, __args);
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
        }

        [Register("onMultiAction", "(Landroid/content/Context;Landroid/content/Intent;)V", "GetOnMultiAction_Landroid_content_Context_Landroid_content_Intent_Handler")]
        public override unsafe void OnMultiAction(global::Android.Content.Context p0, global::Android.Content.Intent p1)
        {
            // Passes the Context and Intent through unchanged; the Java side decides what the
            // action does.
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            __args[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod("onMultiAction.(Landroid/content/Context;Landroid/content/Intent;)V", this, __args);
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
        }

        [Register("onNotifyMessageArrived", "(Landroid/content/Context;Lcn/jpush/android/api/NotificationMessage;)V", "GetOnNotifyMessageArrived_Landroid_content_Context_Lcn_jpush_android_api_NotificationMessage_Handler")]
        public override unsafe void OnNotifyMessageArrived(global::Android.Content.Context p0, global::CN.Jpush.Android.Api.NotificationMessage p1)
        {
            // OnNotifyMessageArrived and OnNotifyMessageOpened share one descriptor and differ
            // only in the Java method name.
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            __args[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod("onNotifyMessageArrived.(Landroid/content/Context;Lcn/jpush/android/api/NotificationMessage;)V", this, __args);
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
        }

        [Register("onNotifyMessageOpened", "(Landroid/content/Context;Lcn/jpush/android/api/NotificationMessage;)V", "GetOnNotifyMessageOpened_Landroid_content_Context_Lcn_jpush_android_api_NotificationMessage_Handler")]
        public override unsafe void OnNotifyMessageOpened(global::Android.Content.Context p0, global::CN.Jpush.Android.Api.NotificationMessage p1)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            __args[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod("onNotifyMessageOpened.(Landroid/content/Context;Lcn/jpush/android/api/NotificationMessage;)V", this, __args);
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
        }

        [Register("onTagAliasResponse", "(Landroid/content/Context;JILandroid/content/Intent;)V", "GetOnTagAliasResponse_Landroid_content_Context_JILandroid_content_Intent_Handler")]
        public override unsafe void OnTagAliasResponse(global::Android.Content.Context p0, long p1, int p2, global::Android.Content.Intent p3)
        {
            // The long and int arguments go by value in slots 1 and 2 (descriptor J then I), so
            // only p0 and p3 need handles and KeepAlive.
            JniArgumentValue* __args = stackalloc JniArgumentValue[4];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            __args[1] = new JniArgumentValue(p1);
            __args[2] = new JniArgumentValue(p2);
            __args[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod("onTagAliasResponse.(Landroid/content/Context;JILandroid/content/Intent;)V", this, __args);
            GC.KeepAlive(p0);
            GC.KeepAlive(p3);
        }

        [Register("setAliasAndTags", "(Landroid/content/Context;Ljava/lang/String;Ljava/util/Set;Lcn/jpush/android/api/CallBackParams;)V", "GetSetAliasAndTags_Landroid_content_Context_Ljava_lang_String_Ljava_util_Set_Lcn_jpush_android_api_CallBackParams_Handler")]
        public override unsafe void SetAliasAndTags(global::Android.Content.Context p0, string p1, global::System.Collections.Generic.ICollection<string> p2, CN.Jpush.Android.Api.CallBackParams p3)
        {
            IntPtr native_p1 = JNIEnv.NewString(p1);
            // Copies the managed collection into a new Java java.util.Set local reference, so
            // changes Java makes to the set are not seen in p2.
            IntPtr native_p2 = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle(p2);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
                __args[1] = new JniArgumentValue(native_p1);
                __args[2] = new JniArgumentValue(native_p2);
                __args[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
                _members.InstanceMethods.InvokeAbstractVoidMethod("setAliasAndTags.(Landroid/content/Context;Ljava/lang/String;Ljava/util/Set;Lcn/jpush/android/api/CallBackParams;)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef(native_p1);
                JNIEnv.DeleteLocalRef(native_p2);
                GC.KeepAlive(p0);
                GC.KeepAlive(p2);
                GC.KeepAlive(p3);
            }
        }

    }

    // Metadata.xml XPath class reference: path="/api/package[@name='cn.jpush.android.local']/class[@name='JPushConstants']"
    [global::Android.Runtime.Register("cn/jpush/android/local/JPushConstants", DoNotGenerateAcw = true)]
    public class JPushConstants : global::Java.Lang.Object
    {
        /// <summary>
        /// Member table for the Java class JPushConstants, shared by all static fields, static
        /// methods and instances of this wrapper.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("cn/jpush/android/local/JPushConstants", typeof(JPushConstants));

        /// <summary>
        /// Raw JNI handle of the Java class, read through the member table each time it is used.
        /// </summary>
        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// ThresholdClass and ThresholdType report this class's Java class handle and managed type
        /// to the base class.
        /// </summary>
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override global::System.Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Wraps an existing Java JPushConstants reference without calling a Java constructor.
        /// </summary>
        protected JPushConstants(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [global::Android.Runtime.RegisterAttribute(".ctor", "()V", "")]
        public unsafe JPushConstants() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If the handle is already set, a Java object was attached during base construction,
            // and creating another would make a second Java object for one wrapper.
            if (Handle != IntPtr.Zero)
                return;

            // Creates the Java instance for the runtime type; GetType() means a managed subclass
            // gets its own matching Java class.
            var __r = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            // The wrapper must own the new handle before FinishCreateInstance runs, because that
            // step runs the Java "()V" constructor on this object.
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        // The following are fields from: cn/jpush/android/local/JPushConstants

        [global::Android.Runtime.Register("BUILD_ID")]
        public static int BuildId {
            get {
                // Static fields are read from Java on every access and never cached, so the value
                // always reflects the Java side; the ".I" suffix is the JNI int type and must
                // match the field.
                return _members.StaticFields.GetInt32Value("BUILD_ID.I");
            }
            set {
                // Writes straight into the Java static field, so every Java and C# reader sees the
                // new value.
                _members.StaticFields.SetValue("BUILD_ID.I", value);
            }
        }

        [global::Android.Runtime.Register("SDK_NAME")]
        public static string SdkName {
            get {
                // The field's string is read as a local reference and copied to a .NET string;
                // TransferLocalRef frees the local reference after the copy.
                return JNIEnv.GetString(_members.StaticFields.GetObjectValue("SDK_NAME.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef);
            }
            set {
                // The new Java string is held only by a local reference until SetValue stores it
                // in the static field, which then keeps it reachable on its own.
                IntPtr native_value = JNIEnv.NewString(value);
                try {
                    // JniObjectReferenceType.Invalid only marks this as a raw handle wrapper;
                    // ownership stays with this method, which deletes it below.
                    _members.StaticFields.SetValue("SDK_NAME.Ljava/lang/String;", new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
                } finally {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        [global::Android.Runtime.Register("SDK_VERSION_CODE")]
        public static int SdkVersionCode {
            get {
                // Like BuildId, this int is read from Java on each access.
                return _members.StaticFields.GetInt32Value("SDK_VERSION_CODE.I");
            }
            set {
                _members.StaticFields.SetValue("SDK_VERSION_CODE.I", value);
            }
        }

        [global::Android.Runtime.Register("SDK_VERSION_NAME")]
        public static string SdkVersionName {
            get {
                return JNIEnv.GetString(_members.StaticFields.GetObjectValue("SDK_VERSION_NAME.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef);
            }
            set {
                // Same string-setting steps as SdkName, targeting a different Java field.
                IntPtr native_value = JNIEnv.NewString(value);
                try {
                    _members.StaticFields.SetValue("SDK_VERSION_NAME.Ljava/lang/String;", new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
                } finally {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        [global::Android.Runtime.Register("SUPPORT_DY")]
        public static bool SupportDy {
            get {
                // ".Z" is the JNI boolean descriptor; SupportDy and ThirdEnable both read a Java
                // boolean static field on each access.
                return _members.StaticFields.GetBooleanValue("SUPPORT_DY.Z");
            }
            set {
                _members.StaticFields.SetValue("SUPPORT_DY.Z", value);
            }
        }

        [global::Android.Runtime.Register("THIRD_ENABLE")]
        public static bool ThirdEnable {
            get {
                return _members.StaticFields.GetBooleanValue("THIRD_ENABLE.Z");
            }
            set {
                _members.StaticFields.SetValue("THIRD_ENABLE.Z", value);
            }
        }

        // The following are constants from: cn/jpush/android/local/JPushConstants
        [global::Android.Runtime.Register("ENCODING_UTF_8")]
        public const string EncodingUtf8 = "UTF-8";

        /// <summary>
        /// ForeGround, ForeGroundNo and ForeGroundUnknown are the distinct ints 0, 1 and -1.
        /// </summary>
        [global::Android.Runtime.Register("FORE_GROUND")]
        public const int ForeGround = 0;

        [global::Android.Runtime.Register("FORE_GROUND_NO")]
        public const int ForeGroundNo = 1;

        [global::Android.Runtime.Register("FORE_GROUND_UNKNOWN")]
        public const int ForeGroundUnknown = -1;

        /// <summary>
        /// HttpsPre and HttpPre are fixed URL scheme prefixes, including the "://".
        /// </summary>
        [global::Android.Runtime.Register("HTTPS_PRE")]
        public const string HttpsPre = "https://";

        [global::Android.Runtime.Register("HTTP_PRE")]
        public const string HttpPre = "http://";

        /// <summary>
        /// Ig is the compile-time constant false, so code that tests it can be compiled out.
        /// </summary>
        [global::Android.Runtime.Register("IG")]
        public const bool Ig = false;

        [global::Android.Runtime.Register("SDK_TYPE")]
        public const string SdkType = "JPUSH";

        // The following are fields from: cn/jpush/android/local/JPushConstants

        [global::Android.Runtime.Register("isForeGround")]
        public static int IsForeGround {
            get {
                // Reads the Java int field isForeGround directly; this is a separate field from
                // the ForeGround constants.
                return _members.StaticFields.GetInt32Value("isForeGround.I");
            }
            set {
                _members.StaticFields.SetValue("isForeGround.I", value);
            }
        }

        // The following are fields from: cn/jpush/android/local/JPushConstants

        [global::Android.Runtime.Register("mApplicationContext")]
        public static global::Android.Content.Context MApplicationContext {
            get {
                // Wraps the Context in the static field; the wrapper takes over the returned local
                // reference.
                return global::Java.Lang.Object.GetObject<global::Android.Content.Context>(_members.StaticFields.GetObjectValue("mApplicationContext.Landroid/content/Context;").Handle, JniHandleOwnership.TransferLocalRef);
            }
            set {
                // Gets a local JNI reference for the Context, or IntPtr.Zero for null, and deletes
                // it in the finally block once the field holds its own reference.
                IntPtr native_value = JNIEnv.ToLocalJniHandle(value);
                try {
                    _members.StaticFields.SetValue("mApplicationContext.Landroid/content/Context;", new JniObjectReference(native_value, JniObjectReferenceType.Invalid));
                } finally {
                    JNIEnv.DeleteLocalRef(native_value);
                }
            }
        }

        /// <summary>
        /// One C# property backed by two Java static methods, isTcpConnected and setTcpConnected,
        /// rather than a field; each get or set is a separate JNI call.
        /// </summary>
        public static unsafe bool TcpConnected {
            [Register("isTcpConnected", "()Z", "")]
            get {
                // A method with no arguments passes a null argument pointer, not an empty array.
                return _members.StaticMethods.InvokeBooleanMethod("isTcpConnected.()Z", (JniArgumentValue*)null);
            }
            [Register("setTcpConnected", "(Z)V", "")]
            set {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The bool is passed by value, so nothing needs to be released after the call.
                __args[0] = new JniArgumentValue(value);
                _members.StaticMethods.InvokeVoidMethod("setTcpConnected.(Z)V", __args);
            }
        }

        [RegisterAttribute("canGetLbsInBackGround", "(Landroid/content/Context;)Z", "")]
        public static unsafe bool CanGetLbsInBackGround(global::Android.Content.Context p0)
        {
            // Static methods go through StaticMethods, so no instance is needed; the Context is
            // passed as a handle or IntPtr.Zero.
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            var __result = _members.StaticMethods.InvokeBooleanMethod("canGetLbsInBackGround.(Landroid/content/Context;)Z", __args);
            GC.KeepAlive(p0);
            return __result;
        }

        [RegisterAttribute("changeForegroudStat", "(Landroid/content/Context;Z)V", "")]
        public static unsafe void ChangeForegroudStat(global::Android.Content.Context p0, bool p1)
        {
            // Context in slot 0, bool in slot 1, as in the descriptor
            // "(Landroid/content/Context;Z)V".
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            __args[1] = new JniArgumentValue(p1);
            _members.StaticMethods.InvokeVoidMethod("changeForegroudStat.(Landroid/content/Context;Z)V", __args);
            GC.KeepAlive(p0);
        }

        [RegisterAttribute("getAppContext", "(Landroid/content/Context;)Landroid/content/Context;", "")]
        public static unsafe global::Android.Content.Context GetAppContext(global::Android.Content.Context p0)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            var __result = _members.StaticMethods.InvokeObjectMethod("getAppContext.(Landroid/content/Context;)Landroid/content/Context;", __args);
            // The returned Context is wrapped and owns its local reference; a null result from
            // Java gives IntPtr.Zero as the handle.
            var __ret = global::Java.Lang.Object.GetObject<global::Android.Content.Context>(__result.Handle, JniHandleOwnership.TransferLocalRef);
            GC.KeepAlive(p0);
            return __ret;
        }

        [RegisterAttribute("getMessageReceiverClass", "(Landroid/content/Context;)Ljava/lang/String;", "")]
        public static unsafe string GetMessageReceiverClass(global::Android.Content.Context p0)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            var __result = _members.StaticMethods.InvokeObjectMethod("getMessageReceiverClass.(Landroid/content/Context;)Ljava/lang/String;", __args);
            // The Java string result is copied into a .NET string, and its local reference is
            // released through TransferLocalRef.
            var __ret = JNIEnv.GetString(__result.Handle, JniHandleOwnership.TransferLocalRef);
            GC.KeepAlive(p0);
            return __ret;
        }

        [RegisterAttribute("getPushMessageReceiver", "(Landroid/content/Context;)Lcn/jpush/android/service/JPushMessageReceiver;", "")]
        public static unsafe global::CN.Jpush.Android.Service.JPushMessageReceiver GetPushMessageReceiver(global::Android.Content.Context p0)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            var __result = _members.StaticMethods.InvokeObjectMethod("getPushMessageReceiver.(Landroid/content/Context;)Lcn/jpush/android/service/JPushMessageReceiver;", __args);
            // Wraps the returned receiver as JPushMessageReceiver, taking over the local
            // reference.
            var __ret = global::Java.Lang.Object.GetObject<global::CN.Jpush.Android.Service.JPushMessageReceiver>(__result.Handle, JniHandleOwnership.TransferLocalRef);
            GC.KeepAlive(p0);
            return __ret;
        }

        [RegisterAttribute("init", "(Landroid/content/Context;)V", "")]
        public static unsafe void Init(global::Android.Content.Context p0)
        {
            // Forwards the Context to the Java static init method; no result comes back.
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            _members.StaticMethods.InvokeVoidMethod("init.(Landroid/content/Context;)V", __args);
            GC.KeepAlive(p0);
        }

        [RegisterAttribute("isAndroidQ", "(Landroid/content/Context;ZLjava/lang/String;)Z", "")]
        public static unsafe bool IsAndroidQ(global::Android.Content.Context p0, bool p1, string p2)
        {
            // The string argument gets its own local reference, freed in the finally block, and
            // the result is captured inside the try so the cleanup still runs before it is
            // returned.
            IntPtr native_p2 = JNIEnv.NewString(p2);
            bool __result;
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
                __args[1] = new JniArgumentValue(p1);
                __args[2] = new JniArgumentValue(native_p2);
                __result = _members.StaticMethods.InvokeBooleanMethod("isAndroidQ.(Landroid/content/Context;ZLjava/lang/String;)Z", __args);
            } finally {
                JNIEnv.DeleteLocalRef(native_p2);
            }
            // KeepAlive only for p0; p1 is a value and p2 was copied into a separate Java string.
            GC.KeepAlive(p0);
            return __result;
        }

        [RegisterAttribute("isSameProcessWithJCommonService", "(Landroid/content/Context;)Z", "")]
        public static unsafe bool IsSameProcessWithJCommonService(global::Android.Content.Context p0)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            // Returns the Java boolean result of isSameProcessWithJCommonService for the given
            // Context.
            var __result = _members.StaticMethods.InvokeBooleanMethod("isSameProcessWithJCommonService.(Landroid/content/Context;)Z", __args);
            GC.KeepAlive(p0);
            return __result;
        }

        [RegisterAttribute("testAndroidQ", "()V", "")]
        public static unsafe void TestAndroidQ()
        {
            // No-argument static void call; like the TcpConnected getter, it passes a null
            // argument pointer.
            _members.StaticMethods.InvokeVoidMethod("testAndroidQ.()V", (JniArgumentValue*)null);
        }

    }

}
