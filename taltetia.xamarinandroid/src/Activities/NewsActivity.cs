/*
 * Shows news categories as pages of a swipeable pager with a sliding tab strip bound to it. Tab
 * titles come from a category dictionary in local settings, and the first page is refreshed once
 * setup is done. Selecting a tab moves the pager to that page and refreshes it through the
 * adapter.
 */
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Utils;
using Android.Text;
using pelvodex.spiders.Model;
using taltetia.xamarinandroid.Fragments;
using Com.Flyco.Tablayout;
using Android.Support.V4.View;
using taltetia.xamarinandroid.Adapter;
using Android.Support.Design.Widget;

using Android.Support.V4.App;


namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "NewsActivity")]
    public class NewsActivity : BaseAppCompatActivity, TabLayout.IOnTabSelectedListener
    {
        protected override int LayoutResourceId => Resource.Layout.NewsActivity;

        protected override string ToolbarTitle => "新闻";

        ViewPager viewPager;
        SlidingTabLayout slidingTabLayout;
        NewsCategoryFragmentPagerAdapter adapter;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            InitView();
        }

        protected void InitView()
        {

            viewPager = FindViewById<ViewPager>(Resource.Id.vpBlog);
            slidingTabLayout = FindViewById<Com.Flyco.Tablayout.SlidingTabLayout>(Resource.Id.tab);

            // Sorted ascending by key, so tab order does not depend on the dictionary's
            // enumeration order: keys 2, 0, 1 give the titles for 0, 1, 2 from left to right.
            var tabTitles = LocalSettting.NewsCategoryDict.OrderBy(s => s.Key).Select(s => s.Value).ToArray();
            adapter = new NewsCategoryFragmentPagerAdapter(this.SupportFragmentManager, tabTitles);
            viewPager.Adapter = adapter;

            slidingTabLayout.SetViewPager(viewPager);
            // Posted so the first page's refresh runs from the UI queue after OnCreate returns,
            // not in the middle of setup.
            slidingTabLayout.Post(() =>
            {
                adapter.OnRefresh(0);
            });
        }

        public void OnTabReselected(TabLayout.Tab tab)
        {
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            viewPager.CurrentItem = tab.Position;
            adapter.OnRefresh(tab.Position);
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }
    }
}
