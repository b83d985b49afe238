// Stand-in for FlycoTabLayout's Com.Flyco.Tablayout.SlidingTabLayout: a tab strip whose tabs are the pages of a ViewPager.
using System.Linq;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Widget;

namespace Com.Flyco.Tablayout
{
    public class SlidingTabLayout : HorizontalScrollView
    {
        ViewPager pager;

        public SlidingTabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetViewPager(ViewPager vp)
        {
            pager = vp;
        }

        // The strip reads its titles from the pager's adapter whenever it is shown.
        public void NotifyDataSetChanged() { }

        public int TabCount => pager?.Adapter?.Count ?? 0;

        public int CurrentTab
        {
            get => pager?.CurrentItem ?? 0;
            set
            {
                if (pager != null)
                    pager.CurrentItem = value;
            }
        }

        internal override string Describe() => pager?.Adapter == null ? null
            : "tabs " + string.Join(" | ", Enumerable.Range(0, TabCount).Select(i => (i == CurrentTab ? "*" : "") + pager.Adapter.GetPageTitle(i)));
    }
}
