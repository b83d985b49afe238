// Stand-in for Xamarin.Android's Android.Content, Android.Content.PM and Android.Content.Res (context, intents, receivers, preferences, clipboard, packages, resources, assets).
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using AndroidDevice;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ClipboardService = "clipboard";
        public const string InputMethodService = "input_method";

        protected Context() { }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Context ApplicationContext => Device.App;
        public virtual AssetManager Assets => AssetManager.Instance;
        public virtual Resources Resources => Resources.Instance;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual Java.IO.File CacheDir => Device.DataSubdir("cache");
        public virtual Java.IO.File FilesDir => Device.DataSubdir("files");

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ClipboardService: return ClipboardManager.Instance;
                case InputMethodService: return Android.Views.InputMethods.InputMethodManager.Instance;
                // Any name other than clipboard or input method gives null in this stub; Android
                // returns many more system services.
                default: return null;
            }
        }

        public virtual void StartActivity(Intent intent) => Device.Activities.Start(intent, this, -1);

        public virtual void SendBroadcast(Intent intent) => Device.SendBroadcast(this, intent);
    }

    /// <summary>
    /// Unlike Android's ContextWrapper, which forwards every call to its base context, this one
    /// only stores the base. Its members use the stub Context's device-wide defaults.
    /// </summary>
    public class ContextWrapper : Context
    {
        readonly Context baseContext;

        public ContextWrapper(Context @base)
        {
            baseContext = @base;
        }

        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context BaseContext => baseContext;
    }

    public enum FileCreationMode
    {
        Private = 0,
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 67108864,
        NewTask = 268435456,
    }

    public class Intent : Java.Lang.Object
    {
        public Intent() { }

        /// <summary>
        /// packageContext is ignored here; Android takes the component's package from it.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        internal Type ComponentType { get; set; }
        internal Bundle ExtrasBundle { get; } = new Bundle();

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; set; }

        public Bundle Extras => ExtrasBundle.Values.Count == 0 ? null : new Bundle(ExtrasBundle);

        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        public Intent PutExtra(string name, string value) { ExtrasBundle.PutString(name, value); return this; }
        public Intent PutExtra(string name, bool value) { ExtrasBundle.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, int value) { ExtrasBundle.PutInt(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { ExtrasBundle.PutBundle(name, value); return this; }

        public string GetStringExtra(string name) => ExtrasBundle.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => ExtrasBundle.GetBoolean(name, defaultValue);
        public Bundle GetBundleExtra(string name) => ExtrasBundle.GetBundle(name);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }

        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }
    }

    public class ClipData : Java.Lang.Object
    {
        ClipData(string label, string text)
        {
            Label = label;
            Text = text;
        }

        internal string Label { get; }
        internal string Text { get; }

        public static ClipData NewPlainText(string label, string text) => new ClipData(label, text);
    }

    public class ClipboardManager : Java.Lang.Object
    {
        internal static readonly ClipboardManager Instance = new ClipboardManager();
        ClipData clip;

        public ClipData PrimaryClip
        {
            get => clip;
            // Setting a clip also calls Device.Print with its text in this stub, while Android
            // only stores it.
            set { clip = value; Device.Print("clipboard: " + value?.Text); }
        }

        public string Text
        {
            get => clip?.Text;
            set => PrimaryClip = ClipData.NewPlainText("text", value);
        }
    }

    public interface ISharedPreferences : IJavaObject
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }

    // Thrown by StartActivity when no installed app handles the Intent.
    public class ActivityNotFoundException : Java.Lang.Throwable
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        KeyboardHidden = 32,
        ScreenSize = 1024,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MatchAll = 131072,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        // The device has only this app installed.
        public IList<PackageInfo> GetInstalledPackages(PackageInfoFlags flags) => new List<PackageInfo> { new PackageInfo { PackageName = "com.pelvodex.xamarinandroid", VersionName = "1.0", VersionCode = 1 } };
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        public Stream Open(string fileName) => File.OpenRead(Device.AssetPath(fileName));
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        public string GetString(int id) => Device.Res.GetString(id);

        public Android.Graphics.Color GetColor(int id) => Device.Res.GetColor(id);

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable { ResourceName = Device.Res.NameOf(id) };
    }
}
