// The device: a plain stand-in for the phone that runs the app (start-up, main loop, activity/dialog host, data folder, toasts, input commands).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;

namespace AndroidDevice
{
    /// <summary>
    /// Runs an app assembly as a phone would: creates its [Application], starts its MainLauncher activity, then reads one
    /// command a line from <c>input</c> (click, longclick, type, refresh, more, tab, menu, back, web, js, push, screen, quit),
    /// runs until idle after each and writes what happened (toasts, screens) to <c>output</c>.
    /// App data (shared preferences, databases, files) lives in $ANDROID_DEVICE_DATA, or in the temp folder's android-device-data.
    /// </summary>
    public static class Device
    {
        internal const int HomeId = 16908332;
        internal const int ContentId = 16908290;

        static TextWriter output = TextWriter.Null;
        static readonly List<string> toasts = new List<string>();

        internal static MainLoop Loop = new MainLoop();
        internal static ResourceMap Res = ResourceMap.Empty;
        internal static Inflation Inflater = new Inflation();
        internal static ActivityStack Activities = new ActivityStack();
        internal static DialogHost Dialogs = new DialogHost();
        internal static WebHost Web = new WebHost();
        internal static Application App;
        internal static Assembly AppAssembly;
        internal static string AppDir = AppContext.BaseDirectory;
        internal static string DataDir = Path.Combine(Path.GetTempPath(), "android-device-data");

        /// <summary>Starts <paramref name="app"/> on the device and serves the commands read from <paramref name="input"/> until `quit` or the end of the input.</summary>
        public static void Run(Assembly app, TextReader input, TextWriter output)
        {
            Device.output = output;
            AppAssembly = app;
            AppDir = Path.GetDirectoryName(app.Location);
            DataDir = Environment.GetEnvironmentVariable("ANDROID_DEVICE_DATA") is string d && d.Length > 0 ? d : Path.Combine(Path.GetTempPath(), "android-device-data");
            Directory.CreateDirectory(DataDir);
            Loop = new MainLoop();
            Res = new ResourceMap(app, Path.Combine(AppDir, "Resources"));
            Inflater = new Inflation();
            Activities = new ActivityStack();
            Dialogs = new DialogHost();
            Web = new WebHost();
            SharedPreferences.Reset();
            Android.Webkit.CookieManager.Instance.RemoveAllCookie();
            lock (toasts)
                toasts.Clear();
            var commands = new Commands();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(Loop.Context);
            try
            {
                Post(Boot);
                Settle();
                bool echo = input != Console.In || Console.IsInputRedirected;
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    if (echo)
                        Print("> " + line);
                    if (line == "quit")
                        break;
                    Loop.Invoke(() => commands.Execute(line));
                    Settle();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                output.Flush();
            }
        }

        static void Boot()
        {
            var types = AppAssembly.GetTypes();
            var appType = types.FirstOrDefault(t => !t.IsAbstract && typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null)
                ?? types.FirstOrDefault(t => !t.IsAbstract && typeof(Application).IsAssignableFrom(t));
            App = appType == null ? new Application() : (Application)Activator.CreateInstance(appType);
            App.OnCreate();
            var launcher = types.FirstOrDefault(t => !t.IsAbstract && typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (launcher == null)
                throw new InvalidOperationException("the app has no [Activity(MainLauncher = true)]");
            Activities.Start(new Intent(App, launcher), App, -1);
        }

        static void Settle()
        {
            Loop.RunUntilIdle();
            string[] shown;
            lock (toasts)
            {
                shown = toasts.ToArray();
                toasts.Clear();
            }
            foreach (var t in shown)
                Print("toast: " + t);
        }

        internal static void Print(string line)
        {
            lock (output)
                output.WriteLine(line);
        }

        internal static void Toast(string text)
        {
            lock (toasts)
                toasts.Add(text);
        }

        internal static void Post(Action action) => Loop.Post(action);

        internal static void PostDelayed(Action action, long delayMillis) => Loop.PostDelayed(action, delayMillis);

        internal static void RunOnUiThread(Action action)
        {
            if (Loop.IsMainThread)
                action();
            else
                Loop.Post(action);
        }

        internal static void OperationStarted() => Loop.Started();

        internal static void OperationCompleted() => Loop.Completed();

        internal static Java.IO.File DataSubdir(string name)
        {
            var dir = Path.Combine(DataDir, name);
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }

        internal static string AssetPath(string name) => Path.Combine(AppDir, "Assets", name);

        /// <summary>Delivers a broadcast to every receiver class of the app.</summary>
        internal static void SendBroadcast(Context context, Intent intent)
        {
            foreach (var t in AppAssembly.GetTypes().Where(t => !t.IsAbstract && typeof(BroadcastReceiver).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var receiver = (BroadcastReceiver)Activator.CreateInstance(t);
                Post(() => receiver.OnReceive(context, intent));
            }
        }
    }
}
