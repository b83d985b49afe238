/*
 * Shows a member's blog screen. OnCreate reads the member model from the launch intent, then
 * InitActivityView connects a fragment pager, first given two fixed titles, to a sliding tab strip
 * and wires the search button. GetUserBlogCategorySuccess swaps in a new pager adapter titled by
 * the received category names. OnTabSelected moves the pager to the chosen tab, and OnClick opens
 * search for the stored member.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;
using Com.Flyco.Tablayout;

namespace taltetia.xamarinandroid.Activities
{
    /// <summary>
    /// Member blog page with "all" and "category" tabs and a search button.
    /// </summary>
    [Activity(Label = "UserBlogAndCategoryActivity")]
    public class UserBlogAndCategoryActivity : BaseAppCompatActivity, TabLayout.IOnTabSelectedListener, View.IOnClickListener
        
    {
        private ViewPager viewPager;
        private SlidingTabLayout slidingTabLayout;
        private UserBlogCategoryFragmentPagerAdapter adapter;
        private List<UserBlogCategoryModel> userBlogCategoryList;
        /// <summary>
        /// Read once in OnCreate and used only when routing to the search screen.
        /// </summary>
        private BaseUserInfoModel parameterBaseUserModel;
        private ImageButton ibSearch;


        protected override int LayoutResourceId => Resource.Layout.activity_userblog_byuser;

        protected override string ToolbarTitle => "我的博客";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The member arrives as JSON under "baseUserModel" in a bundle of the same name; it is
            // passed on to the search screen.
            var parameters = this.Intent.GetBundleExtra("baseUserModel");
            parameterBaseUserModel = ObjectTypeConvert.GetJsonModel<BaseUserInfoModel>(parameters, "baseUserModel");

            InitActivityView(savedInstanceState);
        }


        protected  void InitActivityView(Bundle savedInstanceState)
        {
            viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            slidingTabLayout = FindViewById<SlidingTabLayout>(Resource.Id.tabs);

            // Until a category list arrives, the pager shows just these two titles.
            adapter = new UserBlogCategoryFragmentPagerAdapter(this.SupportFragmentManager, new string[2]{"全部", "分类"});
            viewPager.Adapter = adapter;
            slidingTabLayout.SetViewPager(viewPager);

            ibSearch = FindViewById<ImageButton>(Resource.Id.ib_search);
            ibSearch.SetOnClickListener(this);
        }

        public void OnTabReselected(TabLayout.Tab tab)
        {
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            // The tab position is used directly as the pager page index, so tab order and page
            // order must match.
            viewPager.CurrentItem = tab.Position;
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }

        public void GetUserBlogCategorySuccess(List<UserBlogCategoryModel> list)
        {
            // An "all" entry is appended last, and the pager is rebuilt since its titles are fixed
            // at construction.
            list.Add(new UserBlogCategoryModel(){Name = "全部"});
            // The caller's list is changed in place: for categories [A, B] it becomes [A, B, 全部],
            // giving three titles.
            string[] titles = list.Select(s => s.Name).ToArray();
            adapter = new UserBlogCategoryFragmentPagerAdapter(this.SupportFragmentManager, titles);
            viewPager.Adapter = adapter;
        }

        public void OnClick(View v)
        {
            // The activity is its own listener, so the button id tells this click apart from
            // others.
            if (v.Id == Resource.Id.ib_search)
            {
                ActivityRoute.GotoSearchActivity(this, parameterBaseUserModel);
            }
        }
    }
}
