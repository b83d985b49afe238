// Stand-in for Xamarin.Android's Android.OS (Bundle, Handler, Message, Build, Environment, IBinder, IInterface, Binder).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
    /// <summary>Typed key/value extras; a missing key reads as null/0/false.</summary>
    public class Bundle : Java.Lang.Object
    {
        /// <summary>
        /// A key given as null is stored here, though every Get treats a null key as missing.
        /// </summary>
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public Bundle() { }

        public Bundle(Bundle other)
        {
            if (other != null)
                foreach (var kv in other.Values)
                    Values[kv.Key] = kv.Value;
        }

        T Get<T>(string key, T def) => key != null && Values.TryGetValue(key, out var v) && v is T t ? t : def;

        public void PutString(string key, string value) => Values[key] = value;
        public string GetString(string key) => Get<string>(key, null);
        public void PutInt(string key, int value) => Values[key] = value;
        public int GetInt(string key) => Get(key, 0);
        public void PutBoolean(string key, bool value) => Values[key] = value;
        public bool GetBoolean(string key) => Get(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
        public void PutStringArray(string key, string[] value) => Values[key] = value;
        public string[] GetStringArray(string key) => Get<string[]>(key, null);
        public void PutBundle(string key, Bundle value) => Values[key] = value;
        public Bundle GetBundle(string key) => Get<Bundle>(key, null);
    }

    public class Message : Java.Lang.Object
    {
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }

        // Nothing on the device sends messages, so the callback is never called.
        public Handler(Action<Message> handler) { }

        public bool Post(Action action)
        {
            AndroidDevice.Device.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            AndroidDevice.Device.PostDelayed(action, delayMillis);
            return true;
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21, M = 23, N = 24, P = 28,
    }

    public class Build : Java.Lang.Object
    {
        public static string Display => "device-stand-in";

        public class VERSION : Java.Lang.Object
        {
            /// <summary>
            /// Always reports P (28) here, whatever the host, whereas Android reports the API level
            /// of the running device.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public class Environment : Java.Lang.Object
    {
        public static string DirectoryPictures => "Pictures";

        /// <summary>The system folder, in the device's data folder: it holds the phone's build.prop (a plain phone's, no vendor ROM).</summary>
        public static Java.IO.File RootDirectory
        {
            get
            {
                var dir = System.IO.Path.Combine(AndroidDevice.Device.DataDir, "system");
                System.IO.Directory.CreateDirectory(dir);
                var prop = System.IO.Path.Combine(dir, "build.prop");
                if (!System.IO.File.Exists(prop))
                    System.IO.File.WriteAllText(prop, "ro.build.version.release=9\nro.build.version.sdk=28\n");
                return new Java.IO.File(dir);
            }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            // Creates the folder under the device's data folder, whereas Android returns the path
            // without creating it and leaves that to the caller.
            var dir = System.IO.Path.Combine(AndroidDevice.Device.DataDir, "sdcard", type);
            System.IO.Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }
    }

    public interface IBinder : IJavaObject
    {
    }

    public interface IInterface : IJavaObject
    {
        IBinder AsBinder();
    }

    public class Binder : Java.Lang.Object, IBinder
    {
        public Binder() { }

        public Binder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
