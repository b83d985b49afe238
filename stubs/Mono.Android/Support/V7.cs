// Stand-in for the Android Support v7 library: Android.Support.V7.App (AppCompatActivity, ActionBar), Android.Support.V7.Widget (RecyclerView, layout managers, CardView, Toolbar) and Android.Support.V7.Widget.Helper (ItemTouchHelper).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidDevice;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : FragmentActivity
    {
        public AppCompatActivity() { }

        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
            if (toolbar != null)
                toolbar.ActionBarOf = this;
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        readonly Android.Support.V7.Widget.Toolbar toolbar;

        internal ActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            this.toolbar = toolbar;
        }

        public string Title
        {
            get => toolbar.Title;
            set => toolbar.Title = value;
        }

        /// <summary>
        /// Ignores the flag and shows no up arrow; on Android this turns the toolbar's home-as-up
        /// arrow on or off.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }

    }
}

namespace Android.Support.V7.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Toolbar : ViewGroup
    {
        internal Android.Support.V7.App.AppCompatActivity ActionBarOf;

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Title { get; set; }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        /// <summary>
        /// The icon is ignored and nothing is drawn; Android sets it as the toolbar's navigation
        /// button.
        /// </summary>
        public void SetNavigationIcon(int resId) { }

        /// <summary>A tap on the navigation (up) button.</summary>
        internal void ClickNavigation()
        {
            if (NavigationClick != null)
                NavigationClick(this, new NavigationClickEventArgs());
            else
                ActionBarOf?.OnOptionsItemSelected(new DeviceMenuItem(Device.HomeId, "home"));
        }

        internal override string Describe() => Title == null ? null : "\"" + Title + "\"";

        public class NavigationClickEventArgs : EventArgs
        {
        }

    }

    public class RecyclerView : ViewGroup
    {
        /// <summary>How many items fit on the device's screen at once.</summary>
        internal const int ScreenItems = 10;

        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;

        readonly List<ViewHolder> holders = new List<ViewHolder>();
        readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
        readonly Observer observer;
        Adapter adapter;
        LayoutManager layout;
        int first;
        bool layoutPending;

        public RecyclerView(Context context) : base(context)
        {
            observer = new Observer(this);
        }

        public RecyclerView(Context context, IAttributeSet attrs) : this(context) { }

        public void SetAdapter(Adapter adapter)
        {
            this.adapter?.UnregisterAdapterDataObserver(observer);
            this.adapter = adapter;
            first = 0;
            foreach (var h in holders)
                RemoveView(h.ItemView);
            holders.Clear();
            if (adapter != null)
            {
                adapter.RegisterAdapterDataObserver(observer);
                adapter.OnAttachedToRecyclerView(this);
            }
            RequestLayout();
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            this.layout = layout;
            if (layout != null)
                layout.RecyclerView = this;
            RequestLayout();
        }

        public LayoutManager GetLayoutManager() => layout;

        public void AddOnScrollListener(OnScrollListener listener) => scrollListeners.Add(listener);

        internal int FirstShown => holders.Count == 0 ? -1 : first;

        internal int LastShown => holders.Count == 0 ? -1 : first + holders.Count - 1;

        internal int Count => adapter?.ItemCount ?? 0;

        void RequestLayout()
        {
            if (layoutPending)
                return;
            layoutPending = true;
            Device.Post(Layout);
        }

        /// <summary>Binds the items on screen: asks the adapter for ItemCount, and for each shown position creates a holder (or reuses the one there of the same view type) and binds it.</summary>
        internal void Layout()
        {
            layoutPending = false;
            if (adapter == null || layout == null)
                return;
            int count = adapter.ItemCount;
            if (first > Math.Max(0, count - ScreenItems))
                first = Math.Max(0, count - ScreenItems);
            // At most ScreenItems positions are bound from first, whatever the item views' sizes,
            // while Android lays out as many as fit the view; e.g. 25 items scrolled to the end
            // give first 15 and positions 15 to 24.
            int shown = Math.Min(ScreenItems, count - first);
            for (int k = 0; k < shown; k++)
            {
                int position = first + k;
                int type = adapter.GetItemViewType(position);
                ViewHolder holder = k < holders.Count ? holders[k] : null;
                if (holder == null || holder.ItemViewType != type)
                {
                    var fresh = adapter.OnCreateViewHolder(this, type);
                    fresh.ItemViewType = type;
                    if (holder != null)
                    {
                        RemoveView(holder.ItemView);
                        holders[k] = fresh;
                    }
                    else
                        holders.Add(fresh);
                    if (fresh.ItemView.Parent is ViewGroup old)
                        old.RemoveView(fresh.ItemView);
                    AddView(fresh.ItemView, k);
                    holder = fresh;
                }
                holder.AdapterPosition = position;
                adapter.OnBindViewHolder(holder, position);
            }
            while (holders.Count > shown)
            {
                RemoveView(holders[holders.Count - 1].ItemView);
                holders.RemoveAt(holders.Count - 1);
            }
        }

        /// <summary>A swipe to the end of the list: the last screenful is shown and the scroll listeners hear of it.</summary>
        internal void ScrollToEnd()
        {
            int count = Count;
            first = Math.Max(0, count - ScreenItems);
            Layout();
            foreach (var l in scrollListeners.ToList())
            {
                l.OnScrollStateChanged(this, ScrollStateDragging);
                // Reports a fixed dy of 1 however far the list moved; Android passes the scroll
                // distance in pixels.
                l.OnScrolled(this, 0, 1);
                l.OnScrollStateChanged(this, ScrollStateIdle);
            }
        }

        internal override string Describe() => adapter == null ? "no adapter" : "items " + (holders.Count == 0 ? "none" : first + "-" + (first + holders.Count - 1)) + " of " + Count;

        sealed class Observer : AdapterDataObserver
        {
            readonly RecyclerView view;

            public Observer(RecyclerView view)
            {
                this.view = view;
            }

            public override void OnChanged() => view.RequestLayout();
        }

        public abstract class Adapter : Java.Lang.Object
        {
            readonly List<AdapterDataObserver> observers = new List<AdapterDataObserver>();

            protected Adapter() { }

            public abstract int ItemCount { get; }

            public virtual int GetItemViewType(int position) => 0;

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }

            public void RegisterAdapterDataObserver(AdapterDataObserver observer) => observers.Add(observer);

            public void UnregisterAdapterDataObserver(AdapterDataObserver observer) => observers.Remove(observer);

            public void NotifyDataSetChanged() => observers.ToList().ForEach(o => o.OnChanged());

            public void NotifyItemChanged(int position) => observers.ToList().ForEach(o => o.OnItemRangeChanged(position, 1));

            public void NotifyItemInserted(int position) => observers.ToList().ForEach(o => o.OnItemRangeInserted(position, 1));

            public void NotifyItemRemoved(int position) => observers.ToList().ForEach(o => o.OnItemRangeRemoved(position, 1));

            public void NotifyItemMoved(int fromPosition, int toPosition) => observers.ToList().ForEach(o => o.OnItemRangeMoved(fromPosition, toPosition, 1));
        }

        public abstract class AdapterDataObserver : Java.Lang.Object
        {
            public virtual void OnChanged() { }
            /// <summary>
            /// Each range callback falls back to OnChanged in this stub, while Android's base
            /// observer leaves them empty, so an observer that overrides only OnChanged hears of
            /// item changes here that it would not hear of on Android.
            /// </summary>
            public virtual void OnItemRangeChanged(int positionStart, int itemCount) => OnChanged();
            public virtual void OnItemRangeInserted(int positionStart, int itemCount) => OnChanged();
            public virtual void OnItemRangeRemoved(int positionStart, int itemCount) => OnChanged();
            public virtual void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) => OnChanged();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(Android.Views.View itemView)
            {
                ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView));
            }

            public Android.Views.View ItemView { get; }

            public int AdapterPosition { get; internal set; } = -1;

            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView;
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }

        public class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            // reverseLayout is ignored, so items always run from first to last; Android lays them
            // out from the end when it is true.
            Orientation = orientation;
        }

        public int Orientation { get; set; }

        public int FindLastVisibleItemPosition() => RecyclerView?.LastShown ?? -1;

    }

    public class GridLayoutManager : LinearLayoutManager
    {
        /// <summary>
        /// spanCount is ignored and items form a single column, as with LinearLayoutManager;
        /// Android arranges them in spanCount columns.
        /// </summary>
        public GridLayoutManager(Context context, int spanCount) : base(context) { }
    }
}

namespace Android.Support.V7.Widget.Helper
{
    public class ItemTouchHelper : Java.Lang.Object
    {
        public const int Up = 1;
        public const int Down = 2;
        public const int Left = 4;
        public const int Right = 8;

        readonly Callback callback;

        public ItemTouchHelper(Callback callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Does nothing, so no drag or swipe ever reaches the callback's OnMove, OnSwiped or
        /// OnSelectedChanged; on Android this hooks touch handling into the list.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView) { }

        public abstract class Callback : Java.Lang.Object
        {
            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);

            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            public virtual void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState) { }

            public static int MakeMovementFlags(int dragFlags, int swipeFlags) => (swipeFlags | dragFlags) | (swipeFlags << 8) | (dragFlags << 16);
        }
    }
}
