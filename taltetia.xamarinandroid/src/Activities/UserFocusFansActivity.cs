/*
 * Shows a user's following list and fans list as two tabs, with a ViewPager and a SlidingTabLayout
 * kept in step. The bundle named userHome supplies a user id and the isFocus flag. The id is
 * compared with the logged-in user to choose first-person or third-person tab titles. isFocus
 * chooses the tab that opens first.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.Design.Widget;
using taltetia.xamarinandroid.Adapter;
using taltetia.xamarinandroid.Shared;
using Com.Flyco.Tablayout;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "MyFansActivity")]
    public class UserFocusFansActivity : BaseAppCompatActivity, TabLayout.IOnTabSelectedListener
    {
        private ViewPager viewPager;
        private SlidingTabLayout slidingTabLayout;

        private MyFansFragmentPagerAdapter adapter;


        protected override int LayoutResourceId => Resource.Layout.activity_myfans;

        protected override string ToolbarTitle => " ";

        public void OnTabReselected(TabLayout.Tab tab)
        {
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            // Moves the pager to the chosen tab and asks the adapter to refresh the page at that
            // position, so the shown page and its data change together.
            viewPager.CurrentItem = tab.Position;
            adapter.OnRefresh(tab.Position);
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            InitView();
        }

        private void InitView()
        {
            viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            slidingTabLayout = FindViewById<SlidingTabLayout>(Resource.Id.tabs);

            bool isFocus = this.Intent.GetBundleExtra("userHome").GetBoolean("isFocus");
            string[]                          tabTitles;
            // The "my" titles are used only when the shown user is the logged-in user. Any other
            // id gets the "Ta" titles. Either way, index 0 is following and index 1 is fans.
            if (this.Intent.GetBundleExtra("userHome").GetString("userId") ==
                UserInfoManager.Instance().GetLoginUserInfo().UserId)
                tabTitles = new string[2]
                {
                    "我的关注", "我的粉丝"
                };
            else
                tabTitles = new string[2]
                {
                    "Ta的关注", "Ta的粉丝"
                };

            adapter = new MyFansFragmentPagerAdapter(this.SupportFragmentManager, tabTitles);
            viewPager.Adapter = adapter;
            slidingTabLayout.SetViewPager(viewPager);
            // When isFocus is true the following tab (0) opens first, and when it is false the
            // fans tab (1) opens first.
            slidingTabLayout.CurrentTab = isFocus ? 0 : 1;
        }
    }
}
