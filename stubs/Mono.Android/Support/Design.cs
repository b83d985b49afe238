// Stand-in for the Android Support design library's Android.Support.Design.Widget (TabLayout, CollapsingToolbarLayout, FloatingActionButton, AppBarLayout, CoordinatorLayout).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class TabLayout : FrameLayout
    {
        public const int GravityFill = 0;
        public const int ModeFixed = 1;

        readonly List<Tab> tabs = new List<Tab>();
        readonly List<IOnTabSelectedListener> listeners = new List<IOnTabSelectedListener>();
        ViewPager pager;
        int selected = -1;

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int TabGravity { get; set; }

        public int TabMode { get; set; }

        public void SetOnTabSelectedListener(IOnTabSelectedListener listener)
        {
            listeners.Clear();
            if (listener != null)
                listeners.Add(listener);
        }

        public void SetupWithViewPager(ViewPager viewPager)
        {
            pager = viewPager;
            // A null pager throws here, while the support library accepts null and unlinks the
            // tabs. Each call adds another page listener and adapter hook, and none added earlier
            // is removed, while the library detaches from the previous pager.
            viewPager.AddOnPageChangeListener(new TabLayoutOnPageChangeListener(this));
            viewPager.AdapterChanged.Add(FillFromPager);
            FillFromPager();
        }

        void FillFromPager()
        {
            tabs.Clear();
            selected = -1;
            var adapter = pager.Adapter;
            if (adapter == null)
                return;
            for (int i = 0; i < adapter.Count; i++)
                tabs.Add(new Tab { Position = i, Text = adapter.GetPageTitle(i) });
            if (tabs.Count > 0)
                Select(Math.Min(pager.CurrentItem, tabs.Count - 1));
        }

        /// <summary>A tap on tab N: listeners hear of the change and a linked pager turns to that page.</summary>
        internal void Select(int position)
        {
            if (position < 0 || position >= tabs.Count)
                return;
            if (position == selected)
            {
                foreach (var l in listeners.ToList())
                    l.OnTabReselected(tabs[position]);
                return;
            }
            var old = selected >= 0 && selected < tabs.Count ? tabs[selected] : null;
            selected = position;
            if (old != null)
                foreach (var l in listeners.ToList())
                    l.OnTabUnselected(old);
            foreach (var l in listeners.ToList())
                l.OnTabSelected(tabs[position]);
            if (pager != null && pager.CurrentItem != position)
                pager.CurrentItem = position;
        }

        internal override string Describe() => "tabs " + string.Join(" | ", tabs.Select(t => (t.Position == selected ? "*" : "") + t.Text));

        public class Tab : Java.Lang.Object
        {
            internal Tab() { }

            public int Position { get; internal set; } = -1;

            public string Text { get; internal set; }
        }

        public interface IOnTabSelectedListener : IJavaObject
        {
            void OnTabReselected(Tab tab);
            void OnTabSelected(Tab tab);
            void OnTabUnselected(Tab tab);
        }

        public class TabLayoutOnPageChangeListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
        {
            readonly TabLayout tabLayout;

            public TabLayoutOnPageChangeListener(TabLayout tabLayout)
            {
                this.tabLayout = tabLayout;
            }

            public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }

            public virtual void OnPageScrollStateChanged(int state) { }

            public virtual void OnPageSelected(int position)
            {
                if (tabLayout.selected != position)
                    tabLayout.Select(position);
            }
        }
    }

    public class CollapsingToolbarLayout : FrameLayout
    {
        public CollapsingToolbarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Title { get; set; }

        public int ExpandedTitleGravity { get; set; }

        public void SetTitle(string title) => Title = title;

        /// <summary>
        /// The color setters at 898 and 900 store nothing and change nothing on screen, while the
        /// library uses these colors for the title.
        /// </summary>
        public void SetCollapsedTitleTextColor(int color) { }

        public void SetExpandedTitleColor(int color) { }

        internal override string Describe() => Title == null ? null : "\"" + Title + "\"";
    }

    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
