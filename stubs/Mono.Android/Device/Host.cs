// The device's activity host (back stack, results, options menus), its dialog layer and its shared-preferences store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Views;

namespace AndroidDevice
{
    sealed class ActivityStack
    {
        public readonly List<Activity> Stack = new List<Activity>();

        public Activity Top => Stack.LastOrDefault();

        /// <summary>Starts the activity an Intent names, after the current message (as on a phone); an Intent for another app is printed, or refused when no app on the phone takes it.</summary>
        public void Start(Intent intent, Java.Lang.Object caller, int requestCode)
        {
            if (intent.ComponentType == null)
            {
                // The phone has this app and a browser: an Intent for another scheme finds no app.
                if (intent.Data?.Scheme is string scheme && scheme != "http" && scheme != "https")
                    throw new ActivityNotFoundException("No Activity found to handle Intent { act=" + intent.Action + " dat=" + intent.Data + " }");
                Device.Print("intent: " + intent.Action + (intent.Data != null ? " " + intent.Data : ""));
                return;
            }
            Device.Post(() => Launch(intent, caller, requestCode));
        }

        void Launch(Intent intent, Java.Lang.Object caller, int requestCode)
        {
            if ((intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                int index = Stack.FindIndex(a => a.GetType() == intent.ComponentType);
                if (index >= 0)
                    foreach (var a in Stack.Skip(index).Reverse().ToList())
                        Destroy(a, false);
            }
            var previous = Top;
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            previous?.PerformPause();
            Stack.Add(activity);
            activity.PerformCreate(null);
            activity.Created = true;
            if (activity.IsFinishing)
                return;
            activity.PerformStart();
            activity.PerformResume();
            Device.Post(() =>
            {
                if (!activity.Destroyed)
                    CreateOptionsMenu(activity);
            });
        }

        public void Finish(Activity activity)
        {
            if (activity.IsFinishing)
                return;
            activity.IsFinishing = true;
            Device.Post(() => Destroy(activity, true));
        }

        /// <summary>Ends an activity: pause, stop, destroy; its result goes to the one that started it for a result, which then resumes if it is on top.</summary>
        void Destroy(Activity activity, bool resumeNext)
        {
            if (activity.Destroyed || !Stack.Contains(activity))
                return;
            bool wasTop = Top == activity;
            activity.IsFinishing = true;
            if (activity.Created)
            {
                activity.PerformPause();
                activity.PerformDestroy();
            }
            activity.Destroyed = true;
            Stack.Remove(activity);
            Device.Dialogs.RemoveOwnedBy(activity);
            if (activity.RequestCode >= 0)
            {
                if (activity.Caller is Activity caller && !caller.Destroyed)
                    caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
                else if (activity.Caller is Fragment fragment && fragment.IsAdded)
                    fragment.OnActivityResult(activity.RequestCode, (int)activity.ResultCode, activity.ResultData);
            }
            if (resumeNext && wasTop && Top != null)
            {
                Top.PerformStart();
                Top.PerformResume();
            }
            if (Stack.Count == 0)
                Device.Print("(no activity left: the app is closed)");
        }

        /// <summary>Builds the options menu: the activity's OnCreateOptionsMenu, then each shown fragment that has one.</summary>
        public void CreateOptionsMenu(Activity activity)
        {
            var menu = new DeviceMenu();
            if (!activity.OnCreateOptionsMenu(menu))
                menu.Clear();
            foreach (var f in MenuFragments(activity))
                f.OnCreateOptionsMenu(menu, activity.MenuInflater);
            activity.OptionsMenu = menu;
        }

        public static IEnumerable<Fragment> MenuFragments(Activity activity) =>
            activity is FragmentActivity fa && fa.ManagerIfAny != null ? Shown(fa.ManagerIfAny).Where(f => f.HasOptionsMenu) : Enumerable.Empty<Fragment>();

        static IEnumerable<Fragment> Shown(FragmentManager manager)
        {
            foreach (var f in manager.Fragments.Where(f => f.IsAdded && !f.IsHidden && f.View?.Parent != null))
            {
                yield return f;
                foreach (var child in Shown(f.ChildFragmentManager))
                    yield return child;
            }
        }
    }

    sealed class DialogHost
    {
        readonly List<Dialog> shown = new List<Dialog>();

        public void Show(Dialog dialog)
        {
            shown.Remove(dialog);
            shown.Add(dialog);
        }

        public void Remove(Dialog dialog) => shown.Remove(dialog);

        public void RemoveOwnedBy(Activity activity) => shown.RemoveAll(d => Owner(d) == activity);

        /// <summary>The dialog shown over the top activity, if any.</summary>
        public Dialog Top(Activity top) => shown.LastOrDefault(d => Owner(d) == null || Owner(d) == top);

        static Activity Owner(Dialog d)
        {
            var c = d.Context;
            while (c is ContextWrapper w && !(c is Activity) && w.BaseContext != null)
                c = w.BaseContext;
            return c as Activity;
        }
    }

    /// <summary>Named string/int/bool stores, kept as JSON files in the data folder's shared_prefs.</summary>
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly string file;
        readonly Dictionary<string, JsonElement> values;

        SharedPreferences(string file)
        {
            this.file = file;
            values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
        }

        public static void Reset()
        {
            lock (open)
                open.Clear();
        }

        public static SharedPreferences Open(string name)
        {
            lock (open)
            {
                if (!open.TryGetValue(name, out var prefs))
                    open[name] = prefs = new SharedPreferences(Path.Combine(Device.DataSubdir("shared_prefs").Path, name + ".json"));
                return prefs;
            }
        }

        public string GetString(string key, string defValue)
        {
            // A key whose stored value is not a string gives defValue here, while Android's
            // getString throws a ClassCastException for it.
            lock (values)
                return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        void Commit(Dictionary<string, object> changes)
        {
            lock (values)
            {
                foreach (var kv in changes)
                {
                    if (kv.Value == null)
                        values.Remove(kv.Key);
                    else
                        values[kv.Key] = JsonSerializer.SerializeToElement(kv.Value);
                }
                File.WriteAllText(file, JsonSerializer.Serialize(values));
            }
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();

            public Editor(SharedPreferences prefs)
            {
                this.prefs = prefs;
            }

            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }
            /// <summary>
            /// This writes the whole file before returning and leaves the pending changes in place,
            /// so a second Apply on the same editor writes them again. Android's apply updates
            /// memory at once, writes to disk in the background and empties the editor's pending
            /// changes.
            /// </summary>
            public void Apply() => prefs.Commit(changes);
        }
    }
}
