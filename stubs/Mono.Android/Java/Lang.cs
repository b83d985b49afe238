// Stand-in for Xamarin.Android's Java.Lang binding (Object, Throwable, String, Double, Thread, Class, ICharSequence) and Java.Lang.Reflect.Field.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static long nextHandle;
        IntPtr handle;

        public Object()
        {
            handle = new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle));
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            this.handle = handle;
        }

        public IntPtr Handle => handle;

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
        }

        public virtual JniPeerMembers JniPeerMembers => null;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        // Plain run: a handle is never a live Java object, so there is nothing to wrap.
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        public Throwable() { }

        public Throwable(string message) : base(message) { }

        public IntPtr Handle => IntPtr.Zero;

        public void Dispose()
        {
        }
    }

    public interface ICharSequence : IJavaObject
    {
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString() => value;
    }

    public sealed class Double : Object
    {
        public static string ToString(double d)
        {
            var s = d.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
            // Java prints values from 10^7 up and below 10^-3 in E notation (1.0E7 there,
            // 10000000.0 here) and prints NaN bare, while this method turns NaN into NaN.0.
            return s.Contains(".") || s.Contains("E") ? s : s + ".0";
        }
    }

    public class Thread : Object
    {
        readonly Action run;

        public Thread(Action runnable)
        {
            run = runnable;
        }

        public void Start()
        {
            AndroidDevice.Device.OperationStarted();
            // Java threads keep the process alive by default, but this one is a background thread
            // and ends when the process does.
            new System.Threading.Thread(() =>
            {
                try { run(); }
                finally { AndroidDevice.Device.OperationCompleted(); }
            }) { IsBackground = true }.Start();
        }
    }
}

namespace Java.Lang
{
    public class NoSuchFieldException : Throwable { }

    // A class as Java reflection sees it: its static fields are the binding type's public static fields.
    public sealed class Class : Object
    {
        readonly Type type;
        Class(Type type) { this.type = type; }

        public static Class FromType(Type type) => new Class(type);

        public Reflect.Field GetDeclaredField(string name) =>
            new Reflect.Field(type.GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static) ?? throw new NoSuchFieldException());
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Field : Object
    {
        readonly System.Reflection.FieldInfo field;
        internal Field(System.Reflection.FieldInfo field) { this.field = field; }

        public bool Accessible { get; set; }

        public void Set(Object obj, Object value) => field.SetValue(obj, value);
    }
}

namespace Java.Lang.Ref
{
    /// <summary>Placeholder so that `using Java.Lang.Ref;` resolves.</summary>
    public class WeakReference : Java.Lang.Object { }
}
