/*
 * Wraps Java objects so managed code can call them as IAIDLInvoke, and routes calls from Java back
 * into managed implementations. IAIDLInvokeInvoker handles objects that only implement the Java
 * interface. Its public methods look up a JNI method ID on the object's own class once, then call
 * it through JNIEnv. Its static n_ methods handle the other direction: the Get...Handler methods
 * create those delegates and cache them, and the interface's Register attributes name those
 * getters. AIDLInvokeStubInvoker handles instances of the abstract IAIDLInvoke$Stub class and
 * dispatches through JniPeerMembers.
 */
using System;
using Android.Runtime;
using Java.Interop;
using CN.Jiguang.Android;
using CN.Jpush.Android.Api;
using CN.Jpush.Android.Ups;
using JavaObject = Java.Lang.Object;

namespace CN.Asus.Push
{
    [global::Android.Runtime.Register("cn/asus/push/IAIDLInvoke", DoNotGenerateAcw = true)]
    internal class IAIDLInvokeInvoker : Java.Lang.Object, IAIDLInvoke
    {
        /// <summary>
        /// Peer member table for the Java interface type. java_class_ref reads the interface's
        /// class handle from it for Validate, and JniPeerMembers and ThresholdType expose it to the
        /// runtime.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("cn/asus/push/IAIDLInvoke", typeof(IAIDLInvokeInvoker));

        static IntPtr java_class_ref => _members.JniPeerType.PeerReference.Handle;

        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// Returns the wrapped object's concrete class rather than the interface class, so lookups
        /// resolve against the object's actual type.
        /// </summary>
        protected override IntPtr ThresholdClass => class_ref;

        protected override global::System.Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Global reference to the wrapped object's runtime class. The constructor creates it,
        /// Dispose frees it, and every GetMethodID lookup here uses it.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// The delegate fields are static and built once for the whole process. The method ID
        /// fields belong to each instance because they are resolved against that instance's
        /// class_ref. IntPtr.Zero means the ID has not been looked up yet.
        /// </summary>
        static Delegate cb_asyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_;
        IntPtr id_asyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_;
        static Delegate cb_syncCall_Lcn_asus_push_DataBuffer_;
        IntPtr id_syncCall_Lcn_asus_push_DataBuffer_;
        static Delegate cb_asBinder;
        IntPtr id_asBinder;

        /// <summary>
        /// Returns the managed peer for a Java handle. transfer decides whether the peer takes
        /// ownership of that reference.
        /// </summary>
        public static IAIDLInvoke GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<IAIDLInvoke>(handle, transfer);
        }

        /// <summary>
        /// Runs before the base constructor. A handle whose object is not a
        /// cn.asus.push.IAIDLInvoke fails with InvalidCastException, so no wrapper is ever built
        /// around it.
        /// </summary>
        static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                    JNIEnv.GetClassNameFromInstance(handle), "cn.asus.push.IAIDLInvoke"));
            return handle;
        }

        /// <summary>
        /// Frees the class reference before base disposal. Zeroing the field stops a second Dispose
        /// call from deleting the same global reference twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        /// <summary>
        /// GetObjectClass returns a local reference that is only valid in the current JNI frame.
        /// The constructor promotes it to a global reference so later calls can use it, then
        /// deletes the local one.
        /// </summary>
        public IAIDLInvokeInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
            this.class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }

        /// <summary>
        /// Builds the Java-callable delegate on first request and returns the cached one after
        /// that. The runtime finds this method by the name given in IAIDLInvoke's Register
        /// attribute.
        /// </summary>
        static Delegate GetAsyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_Handler()
        {
            if (cb_asyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_ == null)
                cb_asyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_ = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr, IntPtr>(n_AsyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_));
            return cb_asyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_;
        }

        /// <summary>
        /// Entry point when Java calls asyncCall on a managed implementation. The handles belong to
        /// the Java caller, so they are wrapped with DoNotTransfer, and the call is forwarded to
        /// the managed object.
        /// </summary>
        static void n_AsyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            var __this = global::Java.Lang.Object.GetObject<IAIDLInvoke>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = global::Java.Lang.Object.GetObject<DataBuffer>(native_p0, JniHandleOwnership.DoNotTransfer);
            var p1 = global::Java.Lang.Object.GetObject<IAIDLCallback>(native_p1, JniHandleOwnership.DoNotTransfer);
            __this.AsyncCall(p0, p1);
        }

        /// <summary>
        /// Looks up the method ID on the first call only, then passes the argument handles in a
        /// stack-allocated array. A null argument reaches Java as null (IntPtr.Zero).
        /// </summary>
        public unsafe void AsyncCall(DataBuffer p0, IAIDLCallback p1)
        {
            if (id_asyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_ == IntPtr.Zero)
                id_asyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_ = JNIEnv.GetMethodID(class_ref, "asyncCall", "(Lcn/asus/push/DataBuffer;Lcn/asus/push/IAIDLCallback;)V");
            JValue* __args = stackalloc JValue[2];
            __args[0] = new JValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            __args[1] = new JValue((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p1).Handle);
            JNIEnv.CallVoidMethod(Handle, id_asyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_, __args);
        }

        static Delegate GetSyncCall_Lcn_asus_push_DataBuffer_Handler()
        {
            if (cb_syncCall_Lcn_asus_push_DataBuffer_ == null)
                cb_syncCall_Lcn_asus_push_DataBuffer_ = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr>(n_SyncCall_Lcn_asus_push_DataBuffer_));
            return cb_syncCall_Lcn_asus_push_DataBuffer_;
        }

        static void n_SyncCall_Lcn_asus_push_DataBuffer_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<IAIDLInvoke>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = global::Java.Lang.Object.GetObject<DataBuffer>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.SyncCall(p0);
        }

        /// <summary>
        /// Same pattern as AsyncCall, with a single DataBuffer argument and the signature
        /// (Lcn/asus/push/DataBuffer;)V.
        /// </summary>
        public unsafe void SyncCall(DataBuffer p0)
        {
            if (id_syncCall_Lcn_asus_push_DataBuffer_ == IntPtr.Zero)
                id_syncCall_Lcn_asus_push_DataBuffer_ = JNIEnv.GetMethodID(class_ref, "syncCall", "(Lcn/asus/push/DataBuffer;)V");
            JValue* __args = stackalloc JValue[1];
            __args[0] = new JValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            JNIEnv.CallVoidMethod(Handle, id_syncCall_Lcn_asus_push_DataBuffer_, __args);
        }

        static Delegate GetAsBinderHandler()
        {
            if (cb_asBinder == null)
                cb_asBinder = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, IntPtr>(n_AsBinder));
            return cb_asBinder;
        }

        /// <summary>
        /// The managed IBinder is turned into a new local reference, because the Java caller needs
        /// a reference it can use as its return value.
        /// </summary>
        static IntPtr n_AsBinder(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<IAIDLInvoke>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.AsBinder());
        }

        /// <summary>
        /// CallObjectMethod returns a local reference. TransferLocalRef gives that reference to the
        /// managed IBinder wrapper instead of leaving it with the caller.
        /// </summary>
        public global::Android.OS.IBinder AsBinder()
        {
            if (id_asBinder == IntPtr.Zero)
                id_asBinder = JNIEnv.GetMethodID(class_ref, "asBinder", "()Landroid/os/IBinder;");
            return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder>(JNIEnv.CallObjectMethod(Handle, id_asBinder), JniHandleOwnership.TransferLocalRef);
        }
    }

    /// <summary>
    /// Wraps Java instances of the abstract Stub class. Unlike IAIDLInvokeInvoker, it keeps no
    /// class reference or method ID fields and resolves each method through _members.
    /// </summary>
    [global::Android.Runtime.Register("cn/asus/push/IAIDLInvoke$Stub", DoNotGenerateAcw = true)]
    internal class AIDLInvokeStubInvoker : AIDLInvokeStub
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("cn/asus/push/IAIDLInvoke$Stub", typeof(AIDLInvokeStubInvoker));

        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

        protected override global::System.Type ThresholdType => _members.ManagedPeerType;

        public AIDLInvokeStubInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        [global::Android.Runtime.Register("asyncCall", "(Lcn/asus/push/DataBuffer;Lcn/asus/push/IAIDLCallback;)V", "GetAsyncCall_Lcn_asus_push_DataBuffer_Lcn_asus_push_IAIDLCallback_Handler")]
        public override unsafe void AsyncCall(DataBuffer p0, IAIDLCallback p1)
        {

            // The ID string joins the Java method name and its JNI signature with a dot.
            // InvokeAbstractVoidMethod uses it to find the method and call it as a virtual call on
            // this instance.
            const string __id = "asyncCall.(Lcn/asus/push/DataBuffer;Lcn/asus/push/IAIDLCallback;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            __args[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p1).Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod(__id, this, __args);
            // Only raw handles were passed to Java, so p0 and p1 are kept reachable until the call
            // returns. Otherwise their handles could be released while Java still uses them.
            GC.KeepAlive(p0);
            GC.KeepAlive(p1);
        }

        [global::Android.Runtime.Register("syncCall", "(Lcn/asus/push/DataBuffer;)V", "GetSyncCall_Lcn_asus_push_DataBuffer_Handler")]
        public override unsafe void SyncCall(DataBuffer p0)
        {

            const string __id = "syncCall.(Lcn/asus/push/DataBuffer;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            _members.InstanceMethods.InvokeAbstractVoidMethod(__id, this, __args);
            GC.KeepAlive(p0);
        }
    }
}
