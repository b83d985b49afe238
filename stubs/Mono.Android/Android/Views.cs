// Stand-in for Xamarin.Android's Android.Views (View, ViewGroup, LayoutInflater, menus, key events, Window) and Android.Views.InputMethods.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AndroidDevice;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum ScrollbarStyles
    {
        InsideOverlay = 0,
    }

    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
    }

    public enum Keycode
    {
        Back = 4,
    }

    public enum KeyEventActions
    {
        Down = 0,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
    }

    public class View : Java.Lang.Object
    {
        IOnClickListener clickListener;
        IOnLongClickListener longClickListener;
        ViewStates visibility;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context) { }

        public Context Context { get; }

        public int Id { get; set; } = -1;

        public Java.Lang.Object Tag { get; set; }

        public IViewParent Parent { get; internal set; }

        public virtual ViewStates Visibility
        {
            get => visibility;
            set => visibility = value;
        }

        public virtual bool Enabled { get; set; } = true;

        public bool Focusable { get; set; }

        public Drawable Background { get; set; }

        public Drawable Foreground { get; set; }

        /// <summary>
        /// Always null here; Android returns the window's token once the view is attached, so code
        /// that hides the keyboard always passes null.
        /// </summary>
        public IBinder WindowToken => null;

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public StatusBarVisibility SystemUiVisibility { get; set; }

        /// <summary>
        /// Fixed at 100 here, whatever was laid out, whereas Android reports the measured size,
        /// which is 0 before layout.
        /// </summary>
        public int Width => 100;

        public int Height => 100;

        /// <summary>
        /// The padding getters always give 0 here; Android reports the padding set on the view.
        /// </summary>
        public int PaddingLeft => 0;

        public int PaddingRight => 0;

        public int PaddingTop => 0;

        public int PaddingBottom => 0;

        /// <summary>
        /// Does nothing and nothing calls OnDraw, so custom drawing never runs here, unlike
        /// Android, which redraws the view.
        /// </summary>
        public void Invalidate() { }

        protected virtual void OnDraw(Canvas canvas) { }

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetBackgroundDrawable(Drawable d) => Background = d;

        public bool Post(Action action)
        {
            Device.Post(action);
            return true;
        }

        public T FindViewById<T>(int id) where T : View
        {
            var v = FindViewById(id);
            if (v == null)
                return null;
            if (v is T t)
                return t;
            throw new InvalidCastException("view '" + Device.Res.NameOf(id) + "' is a " + v.GetType().FullName + ", not a " + typeof(T).FullName);
        }

        public View FindViewById(int id) => id == -1 ? null : FindViewTraversal(id);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
        }

        public void SetOnLongClickListener(IOnLongClickListener l) => longClickListener = l;

        public event EventHandler Click
        {
            add
            {
                if (!(clickListener is ClickForwarder f))
                    SetOnClickListener(f = new ClickForwarder());
                f.Handlers += value;
            }
            remove
            {
                if (clickListener is ClickForwarder f)
                    f.Handlers -= value;
            }
        }

        public bool PerformClick()
        {
            if (clickListener == null)
                return false;
            clickListener.OnClick(this);
            return true;
        }

        public bool PerformLongClick() => longClickListener != null && longClickListener.OnLongClick(this);

        internal bool HasLongClickListener => longClickListener != null;

        /// <summary>What `screen` shows after the type name: text, state.</summary>
        internal virtual string Describe() => null;

        sealed class ClickForwarder : Java.Lang.Object, IOnClickListener
        {
            public EventHandler Handlers;

            public void OnClick(View v) => Handlers?.Invoke(v, EventArgs.Empty);
        }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener : IJavaObject
        {
            bool OnLongClick(View v);
        }

        public interface IOnScrollChangeListener : IJavaObject
        {
            void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
        }
    }

    public class ViewGroup : View, IViewParent
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual void AddView(View child) => AddView(child, -1);

        public void AddView(View child, int width, int height)
        {
            child.LayoutParameters = new LayoutParams(width, height);
            AddView(child, -1);
        }

        public virtual void AddView(View child, int index)
        {
            // A child that already has a parent is silently moved here, whereas Android throws
            // IllegalStateException until it is removed from the old parent.
            if (child.Parent is ViewGroup old)
                old.RemoveView(child);
            // Any out-of-range index, not only -1, appends here; Android throws
            // IndexOutOfBoundsException for an index past the end.
            if (index < 0 || index > Children.Count)
                Children.Add(child);
            else
                Children.Insert(index, child);
            child.Parent = this;
        }

        public virtual void RemoveView(View view)
        {
            if (Children.Remove(view))
                view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var c in Children)
                c.Parent = null;
            Children.Clear();
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
                return this;
            foreach (var c in Children)
            {
                var v = c.FindViewTraversal(id);
                if (v != null)
                    return v;
            }
            return null;
        }

        /// <summary>The children `screen` and the input commands look at (a pager shows only its current page).</summary>
        internal virtual IEnumerable<View> ShownChildren => Children;

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() : base(null) { }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => Device.Inflater.Inflate(context, resource, root, attachToRoot);
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        bool IsVisible { get; }
        IMenuItem SetVisible(bool visible);
    }

    public interface IMenu : IJavaObject
    {
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        public void Inflate(int menuRes, IMenu menu) => Device.Inflater.InflateMenu(menuRes, menu);
    }

    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 67108864,
        DrawsSystemBarBackgrounds = -2147483648,
    }

    [Flags]
    public enum SystemUiFlags
    {
        LayoutStable = 256,
        LayoutFullscreen = 1024,
        LightStatusBar = 8192,
    }

    [Flags]
    public enum StatusBarVisibility
    {
    }

    public class Window : Java.Lang.Object
    {
        internal Window(View decor)
        {
            DecorView = decor;
        }

        public View DecorView { get; }

        /// <summary>
        /// These window calls do nothing here; on Android they set the window animations, flags and
        /// status bar colour.
        /// </summary>
        public void SetWindowAnimations(int resId) { }
        public void AddFlags(WindowManagerFlags flags) { }
        public void ClearFlags(WindowManagerFlags flags) { }
        public void SetStatusBarColor(Color color) { }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Unspecified = 0,
        Search = 3,
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
    }

    public class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Instance = new InputMethodManager();

        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}

namespace Android.Views.Animations
{
    /// <summary>Placeholder so that `using Android.Views.Animations;` resolves.</summary>
    public class Animation : Java.Lang.Object { }
}

namespace Android.Util
{
    /// <summary>The XML attributes of a view element, handed to view constructors by the inflater.</summary>
    public interface IAttributeSet : IJavaObject
    {
    }

    /// <summary>Android's log: the device keeps no log.</summary>
    public static class Log
    {
        /// <summary>
        /// Writes nothing and returns 0, whereas Android's Log.i returns the number of bytes
        /// written to the log.
        /// </summary>
        public static int Info(string tag, string msg) => 0;
    }

}
