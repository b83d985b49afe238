/*
 * Shows question categories as tabs over a swipeable pager, using the design-library TabLayout.
 * Titles come from a category dictionary in local settings, sorted by key. The first page is
 * refreshed after setup, and each selected tab moves the pager to its page and refreshes it.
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
    [Activity(Label = "QuestionActivity")]
    public class QuestionActivity : BaseHasToolbarActivity, TabLayout.IOnTabSelectedListener
    {
        protected override int LayoutResourceId => Resource.Layout.QuestionActivity;

        protected override string ToolbarTitle => "博问";

        ViewPager viewPager;

        TabLayout tabLayout;

        QuestionCategoryFragmentPagerAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            InitView();
        }

        private void InitView()
        {

            viewPager = FindViewById<ViewPager>(Resource.Id.vpBlog);
            tabLayout = FindViewById<TabLayout>(Resource.Id.tab);

            // Ascending key order fixes the tab order: keys 2, 0, 1 put the title for key 0 first.
            var tabTitles = LocalSettting.QuestionCategoryDict.OrderBy(s => s.Key).Select(s => s.Value).ToArray();
            adapter = new QuestionCategoryFragmentPagerAdapter(this.SupportFragmentManager, tabTitles,false);
            viewPager.Adapter = adapter;

            // Keeps the tab indicator following swipes on the pager.
            viewPager.AddOnPageChangeListener(new TabLayout.TabLayoutOnPageChangeListener(tabLayout));
            // Fixed mode with fill gravity spreads every tab evenly across the width instead of
            // letting the strip scroll.
            tabLayout.TabMode = TabLayout.ModeFixed;
            tabLayout.TabGravity = TabLayout.GravityFill;
            tabLayout.SetupWithViewPager(viewPager);
            // Registered after SetupWithViewPager, and OnTabSelected moves the pager to the tab
            // itself as well as refreshing the page.
            tabLayout.SetOnTabSelectedListener(this);

            // Posted so the first page's refresh runs after OnCreate returns, when the pager
            // already has its adapter.
            tabLayout.Post(() =>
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
