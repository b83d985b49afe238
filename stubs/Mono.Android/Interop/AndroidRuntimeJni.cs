// Stand-in for the JNI parts of Xamarin.Android's Android.Runtime (JNIEnv, JValue, XAPeerMembers,
// JNINativeWrapper, JavaSet<T>). There is no Java VM here: a JNI call does nothing and returns
// default, so binding code can be compiled and constructed.
using System;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
    public struct JValue
    {
        readonly IntPtr l;

        public JValue(IntPtr l) { this.l = l; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public static class JNIEnv
    {
        public static IntPtr NewString(string text) => IntPtr.Zero;

        public static string GetString(IntPtr value, JniHandleOwnership transfer) => null;

        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;

        public static void DeleteGlobalRef(IntPtr jobject) { }

        public static void DeleteLocalRef(IntPtr jobject) { }

        public static IntPtr GetObjectClass(IntPtr jobject) => IntPtr.Zero;

        // No Java class can be asked; every handle is taken to be what the binding expects.
        public static bool IsInstanceOf(IntPtr jobject, IntPtr jclass) => true;

        public static string GetClassNameFromInstance(IntPtr jobject) => null;

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => IntPtr.Zero;

        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) { }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
    }

    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public class JavaSet<T>
    {
        public static IntPtr ToLocalJniHandle(ICollection<T> items) => IntPtr.Zero;
    }
}
