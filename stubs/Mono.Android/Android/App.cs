// Stand-in for Xamarin.Android's Android.App (Activity, Application, Dialog, ProgressDialog, Service, the manifest attributes).
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidDevice;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Activity : ContextThemeWrapper
    {
        internal readonly FrameLayout Content;
        internal Java.Lang.Object Caller;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal IMenu OptionsMenu;
        internal bool Created, Destroyed;
        Window window;

        public Activity()
        {
            Content = new FrameLayout(this) { Id = Device.ContentId };
        }

        public Intent Intent { get; set; }

        public bool IsFinishing { get; internal set; }

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public Window Window => window ?? (window = new Window(Content));

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>
        /// In this stub Back finishes the activity on key down. Android's Activity only starts
        /// tracking Back on key down and calls onBackPressed on key up.
        /// </summary>
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                Finish();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only key-down events reach OnKeyDown here, and key-up events are dropped; Android
        /// dispatches both, with up events going to onKeyUp.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e) => e.Action == KeyEventActions.Down && OnKeyDown(e.KeyCode, e);

        public virtual void SetContentView(int layoutResID)
        {
            Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Content, true);
        }

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        public virtual void Finish() => Device.Activities.Finish(this);

        public void RunOnUiThread(Action action) => Device.RunOnUiThread(action);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode) => Device.Activities.Start(intent, this, requestCode);

        internal void PerformCreate(Bundle state) => OnCreate(state);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public class Application : ContextWrapper
    {
        public Application() : base(null) { }

        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public static Context Context => Device.App;

        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
    }

    public abstract class Service : ContextWrapper
    {
        protected Service() : base(null) { }
    }

    public class Notification : Java.Lang.Object
    {
    }

    public class Dialog : Java.Lang.Object
    {
        internal readonly FrameLayout Content;
        internal bool Cancelable = true;
        internal string DialogTitle;
        bool created;
        Window window;

        public Dialog(Context context) : this(context, 0) { }

        public Dialog(Context context, int themeResId)
        {
            Context = context;
            Content = new FrameLayout(context) { Id = Device.ContentId };
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        public Window Window => window ?? (window = new Window(Content));

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }

        public virtual void Show()
        {
            if (!created)
            {
                created = true;
                OnCreate(null);
            }
            if (IsShowing)
                return;
            OnStart();
            IsShowing = true;
            Device.Dialogs.Show(this);
        }

        public virtual void Hide()
        {
            IsShowing = false;
            Device.Dialogs.Remove(this);
        }

        /// <summary>
        /// Dismiss and Cancel only hide the dialog in this stub. On Android, dismiss also runs
        /// onStop and the dismiss listener, and cancel first notifies the cancel listener.
        /// </summary>
        public virtual void Dismiss() => Hide();

        public virtual void Cancel() => Dismiss();

        public void SetContentView(int layoutResID)
        {
            Content.RemoveAllViews();
            new LayoutInflater(Context).Inflate(layoutResID, Content, true);
        }

        public void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        public void SetCancelable(bool flag) => Cancelable = flag;

        /// <summary>
        /// The flag is ignored here, while Android stores it and then closes the dialog on a touch
        /// outside it.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }

        public virtual void SetTitle(string title) => DialogTitle = title;
    }

    public class ProgressDialog : Dialog
    {
        internal string DialogMessage;

        public ProgressDialog(Context context) : base(context) { }

        public void SetMessage(string message) => DialogMessage = message;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public string Name { get; set; }
        public bool Exported { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
    }
}

namespace Android.App.Job
{
    /// <summary>Placeholder so that `using Android.App.Job;` resolves.</summary>
    public class JobInfo : Java.Lang.Object { }
}
