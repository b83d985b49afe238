/*
 * Shows a message center as a ViewPager of three fixed tabs, bound to a sliding tab strip in
 * InitActivityView. OnTabSelected moves the pager to the chosen tab. GetUserBlogCategorySuccess
 * appends an entry named "全部" to the given list and swaps in a new pager adapter with the same
 * three titles.
 */
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using taltetia.xamarinandroid.Adapter;
using pelvodex.spiders.Model;
using Com.Flyco.Tablayout;
using System.Collections.Generic;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "MsgActivity")]
    public class MsgActivity : BaseAppCompatActivity, TabLayout.IOnTabSelectedListener
    {

        private ViewPager viewPager;
        private SlidingTabLayout slidingTabLayout;
        private MsgCategoryFragmentPagerAdapter adapter;
        private List<UserBlogCategoryModel> userBlogCategoryList;
        protected override int LayoutResourceId => Resource.Layout.activity_msg;

        protected override string ToolbarTitle => "消息中心";
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            InitActivityView(savedInstanceState);
        }

        protected void InitActivityView(Bundle savedInstanceState)
        {
            viewPager = FindViewById<ViewPager>(Resource.Id.viewPager);
            slidingTabLayout = FindViewById<SlidingTabLayout>(Resource.Id.msgTabLayout);
            adapter = new MsgCategoryFragmentPagerAdapter(SupportFragmentManager, new string[] { "官方消息", "收件箱", "我的未读" });
            viewPager.Adapter = adapter;
            slidingTabLayout.SetViewPager(viewPager);
        }

        public void OnTabReselected(TabLayout.Tab tab)
        {
            
        }

        /// <summary>
        /// Keeps the pager on the page whose index matches the selected tab.
        /// </summary>
        public void OnTabSelected(TabLayout.Tab tab)
        {
            viewPager.CurrentItem = tab.Position;
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
            
        }

        public void GetUserBlogCategorySuccess(List<UserBlogCategoryModel> list)
        {
            list.Add(new UserBlogCategoryModel() { Name = "全部" });
            string[] tabTitles = new string[] { "官方消息", "收件箱", "我的未读" };
            // The new adapter replaces the one set in InitActivityView, and the tab strip is not
            // rebound here.
            adapter = new MsgCategoryFragmentPagerAdapter(SupportFragmentManager, tabTitles);
            viewPager.Adapter = adapter;
        }
    }
}
