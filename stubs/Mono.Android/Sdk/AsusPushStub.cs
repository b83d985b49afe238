// Stand-in for the Asus push SDK's IAIDLInvoke.Stub (CN.Asus.Push.AIDLInvokeStub), the Binder base
// of CN's AIDLInvokeStubInvoker. Its signature names CN's own IAIDLInvoke and IAIDLCallback,
// so it can't be built into this assembly (CN references it): CN/CN.csproj compiles this
// file with CN_STUBS defined; here it is empty.
#if CN_STUBS
using System;
using Android.Runtime;

namespace CN.Asus.Push
{
    [Register("cn/asus/push/IAIDLInvoke$Stub", DoNotGenerateAcw = true)]
    public abstract class AIDLInvokeStub : global::Android.OS.Binder, IAIDLInvoke
    {
        protected AIDLInvokeStub(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract void AsyncCall(DataBuffer p0, IAIDLCallback p1);

        public abstract void SyncCall(DataBuffer p0);

        public global::Android.OS.IBinder AsBinder() => this;
    }
}
#endif
