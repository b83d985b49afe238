/*
 * Shows a tab strip above a swipeable pager of ranking pages, where picking a tab moves the pager
 * and tells the adapter to refresh that page. InitView builds a TopFragmentPagerAdapter from the
 * child fragment manager and four titles, links the TabLayout and ViewPager both ways, and
 * registers this fragment as the tab listener. Page 0 is refreshed once through a posted call.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using taltetia.xamarinandroid.Adapter;
using taltetia.xamarinandroid.Utils;


namespace taltetia.xamarinandroid.Fragments
{
    public class FindFragment : BaseFragment, TabLayout.IOnTabSelectedListener
    {
        private ViewPager vpTop;
        private TabLayout tabLayoutTop;
        private TopFragmentPagerAdapter adapter;

        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_find;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
        }

        protected override void InitView()
        {
            HasOptionsMenu = true;
            //TabLayoutTop
            vpTop = rootView.FindViewById<ViewPager>(Resource.Id.vpTop);
            tabLayoutTop = rootView.FindViewById<TabLayout>(Resource.Id.tabLayoutTop);
            string[] titles = new string[] { "阅读榜", "推荐榜", "收藏榜", "用户榜" };
            // ChildFragmentManager is passed in, so the pages are nested fragments owned by this
            // fragment rather than by the activity.
            adapter = new TopFragmentPagerAdapter(ChildFragmentManager, titles);
            vpTop.Adapter = adapter;
            vpTop.AddOnPageChangeListener(new TabLayout.TabLayoutOnPageChangeListener(tabLayoutTop));
            tabLayoutTop.TabMode = TabLayout.ModeFixed;
            tabLayoutTop.TabGravity = TabLayout.GravityFill;
            tabLayoutTop.SetupWithViewPager(vpTop);
            tabLayoutTop.SetOnTabSelectedListener(this);
            // The tab listener is registered after SetupWithViewPager, so the first selection of
            // tab 0 is never reported to OnTabSelected. Page 0 is therefore refreshed here, posted
            // so it runs later on the UI thread once the view is attached.
            tabLayoutTop.Post(() =>
            {
                adapter.OnRefresh(0);
            });
        }

        public void OnTabReselected(TabLayout.Tab tab)
        {
        }

        /// <summary>
        /// Sets the pager's current item directly, so a tap moves the pager whichever listener the
        /// tab layout keeps, then refreshes the page at that position.
        /// </summary>
        public void OnTabSelected(TabLayout.Tab tab)
        {
            vpTop.CurrentItem = tab.Position;
            adapter.OnRefresh(tab.Position);
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }
    }
}
