/*
 * Shows a three-page swipeable pager of fragments, with a sliding tab strip bound to it so that
 * taps and swipes stay in step. Setup runs once from OnCreate, after the base class has set the
 * layout. Results of activities started from within the pages arrive at the activity first. They
 * are then handed on to every fragment the support fragment manager holds.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter;
using taltetia.xamarinandroid.Fragments;

using Android.Support.V4.View;

using Android.Support.Design.Widget;
using Com.Flyco.Tablayout;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "MonmentAboutMeActivity")]
    public class MonmentAboutMeActivity : BaseAppCompatActivity, TabLayout.IOnTabSelectedListener
    {
        protected override int LayoutResourceId => Resource.Layout.MonmentAboutMeActivity;

        protected override string ToolbarTitle => "我的博客";


        ViewPager vpBlog;
        SlidingTabLayout slidingTabLayout;
        MonmentAboutMeFragmentPagerAdapter adapter;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            InitActivityView(savedInstanceState);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The moment detail a page opened (code 10) reports here: every page gets the result
            // and checks requestCode itself.
            foreach (Android.Support.V4.App.Fragment fragment in SupportFragmentManager.Fragments)
            {
                // The Result enum is cast to int because the support fragment's override takes the
                // raw code.
                fragment.OnActivityResult(requestCode, (int)resultCode, data);
            }
        }

        /// <summary>
        /// The adapter is attached to the pager before the strip is bound, since the strip takes
        /// its tabs from the pager's adapter.
        /// </summary>
        protected void InitActivityView(Bundle savedInstanceState)
        {
            vpBlog = FindViewById<ViewPager>(Resource.Id.vpBlog);
            slidingTabLayout = FindViewById<SlidingTabLayout>(Resource.Id.tab);
         
                adapter = new MonmentAboutMeFragmentPagerAdapter(this.SupportFragmentManager, new string[] {
                    "回复我","提到我","我发布"});
                vpBlog.Adapter = adapter;
          

            slidingTabLayout.SetViewPager(vpBlog);
        }

        public void OnTabReselected(TabLayout.Tab tab)
        {
        }

        /// <summary>
        /// Moves the pager to the tab's index, so tab 2 shows the third page.
        /// </summary>
        public void OnTabSelected(TabLayout.Tab tab)
        {
            vpBlog.CurrentItem = tab.Position;
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }
    }
}
