// Stand-in for the Android Support v4 library's Android.Support.V4.View (PagerAdapter, ViewPager) and Android.Support.V4.Widget (SwipeRefreshLayout).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidDevice;

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int POSITION_NONE = -2;
        public const int POSITION_UNCHANGED = -1;

        internal readonly List<ViewPager> Pagers = new List<ViewPager>();

        public abstract int Count { get; }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("InstantiateItem");

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { }

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        public virtual int GetItemPosition(Java.Lang.Object @object) => POSITION_UNCHANGED;

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();

        public virtual void NotifyDataSetChanged()
        {
            foreach (var p in Pagers.ToList())
                p.DataSetChanged();
        }
    }

    public class ViewPager : ViewGroup
    {
        readonly Dictionary<int, Java.Lang.Object> items = new Dictionary<int, Java.Lang.Object>();
        readonly Dictionary<Java.Lang.Object, List<Android.Views.View>> itemViews = new Dictionary<Java.Lang.Object, List<Android.Views.View>>();
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        internal readonly List<Action> AdapterChanged = new List<Action>();
        PagerAdapter adapter;
        int current;
        int offscreenLimit = 1;
        bool populatePending;

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    foreach (var kv in items.ToList())
                        DestroyItem(kv.Key, kv.Value);
                    adapter.Pagers.Remove(this);
                }
                adapter = value;
                current = 0;
                adapter?.Pagers.Add(this);
                SchedulePopulate();
                foreach (var a in AdapterChanged.ToList())
                    a();
            }
        }

        public int CurrentItem
        {
            get => current;
            set => SetCurrentItem(value, true);
        }

        public int OffscreenPageLimit
        {
            get => offscreenLimit;
            set { offscreenLimit = Math.Max(1, value); SchedulePopulate(); }
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0)
                return;
            item = Math.Max(0, Math.Min(item, adapter.Count - 1));
            if (item == current)
                return;
            current = item;
            SchedulePopulate();
            // Only OnPageSelected is ever called on the listeners; OnPageScrolled and
            // OnPageScrollStateChanged never fire here, while Android calls them as the pages
            // move.
            foreach (var l in listeners.ToList())
                l.OnPageSelected(item);
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

        void SchedulePopulate()
        {
            if (populatePending)
                return;
            populatePending = true;
            Device.Post(Populate);
        }

        /// <summary>Instantiates the current page and its neighbours within the offscreen limit; destroys the rest.</summary>
        internal void Populate()
        {
            populatePending = false;
            if (adapter == null)
                return;
            int count = adapter.Count;
            int from = Math.Max(0, current - offscreenLimit), to = Math.Min(count - 1, current + offscreenLimit);
            foreach (var kv in items.ToList())
                if (kv.Key < from || kv.Key > to)
                    DestroyItem(kv.Key, kv.Value);
            for (int i = from; i <= to; i++)
            {
                if (items.ContainsKey(i))
                    continue;
                var before = Children.ToList();
                var obj = adapter.InstantiateItem(this, i);
                items[i] = obj;
                itemViews[obj] = Children.Where(c => !before.Contains(c) || adapter.IsViewFromObject(c, obj)).ToList();
            }
        }

        void DestroyItem(int position, Java.Lang.Object obj)
        {
            items.Remove(position);
            adapter.DestroyItem(this, position, obj);
            itemViews.Remove(obj);
        }

        internal void DataSetChanged()
        {
            foreach (var kv in items.ToList())
            {
                // Only POSITION_NONE or an index past the end drops a page; a page whose
                // GetItemPosition returns some other index stays under its old index here, where
                // Android moves it to the index returned.
                int pos = adapter.GetItemPosition(kv.Value);
                if (pos == PagerAdapter.POSITION_NONE || pos >= adapter.Count)
                    DestroyItem(kv.Key, kv.Value);
            }
            if (current >= adapter.Count)
                current = Math.Max(0, adapter.Count - 1);
            SchedulePopulate();
            foreach (var a in AdapterChanged.ToList())
                a();
        }

        internal override IEnumerable<Android.Views.View> ShownChildren
        {
            get
            {
                if (!items.TryGetValue(current, out var obj))
                    return Enumerable.Empty<Android.Views.View>();
                return Children.Where(c => adapter.IsViewFromObject(c, obj) || (itemViews.TryGetValue(obj, out var vs) && vs.Contains(c)));
            }
        }

        internal override string Describe() => adapter == null ? null : "page " + current + "/" + adapter.Count;

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageScrollStateChanged(int state);
            void OnPageSelected(int position);
        }
    }
}

namespace Android.Support.V4.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        IOnRefreshListener listener;

        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Refreshing { get; set; }

        public void SetOnRefreshListener(IOnRefreshListener l) => listener = l;

        /// <summary>
        /// Ignores the colours it is given; Android's layout uses them for the refresh spinner.
        /// </summary>
        public void SetColorSchemeResources(params int[] colorResIds) { }

        /// <summary>A pull: shows the spinner and tells the listener, as the gesture does.</summary>
        internal void Pull()
        {
            Refreshing = true;
            listener?.OnRefresh();
        }

        internal override string Describe() => Refreshing ? "refreshing" : null;

        public interface IOnRefreshListener : IJavaObject
        {
            void OnRefresh();
        }
    }
}
