using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Com.Flyco.Tablayout;
using taltetia.xamarinandroid.Adapter;
using taltetia.xamarinandroid.Fragments;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Widgets;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model.Request;

namespace taltetia.xamarinandroid
{
    /// <summary>
    /// Main screen with four tabs in a bottom bar: 首页 (the blog categories shown on the home
    /// screen, with search and the category editor), 闪存, 发现 and 我. Screens opened for a result
    /// from here report back to OnActivityResult, which hands the result on to the tab concerned.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme")]
    public class MainActivity : AppCompatActivity, View.IOnClickListener
    {
        /// <summary>
        /// True while this screen is in the foreground; the push receiver reads it.
        /// </summary>
        public static bool isForeground = false;

        private LinearLayout llHome;
        private FrameLayout flContent;
        private ViewPager vpHome;
        private SlidingTabLayout slidingTabLayout;
        private BlogCategoryFragmentPagerAdapter homeAdapter;
        private List<BlogCategoryModel> homeCategoryList;

        private MonmentFragment monmentFragment;
        private FindFragment findFragment;
        private MineFragment mineFragment;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_main);

            llHome = FindViewById<LinearLayout>(Resource.Id.ll_home);
            flContent = FindViewById<FrameLayout>(Resource.Id.fl_content);
            vpHome = FindViewById<ViewPager>(Resource.Id.vp_home);
            slidingTabLayout = FindViewById<SlidingTabLayout>(Resource.Id.stl_home);
            FindViewById<ImageButton>(Resource.Id.ib_search).SetOnClickListener(this);
            FindViewById<ImageButton>(Resource.Id.ib_category).SetOnClickListener(this);
            var tabViews = new TextView[]
            {
                FindViewById<TextView>(Resource.Id.tv_tab_home),
                FindViewById<TextView>(Resource.Id.tv_tab_monment),
                FindViewById<TextView>(Resource.Id.tv_tab_find),
                FindViewById<TextView>(Resource.Id.tv_tab_mine)
            };
            foreach (var tabView in tabViews)
            {
                tabView.SetOnClickListener(this);
            }

            homeCategoryList = new List<BlogCategoryModel>();
            LoadHomeCategory();
            homeAdapter = new BlogCategoryFragmentPagerAdapter(SupportFragmentManager, homeCategoryList);
            vpHome.Adapter = homeAdapter;
            slidingTabLayout.SetViewPager(vpHome);
            SelectTab(0);

            // The terms are shown until the user has agreed once.
            if (!ReadAgreementSharedPreferences.GetReadAgreement(this))
            {
                new QQDialog(this).Show();
            }

            GetIsEnableDialogAsync();
        }

        /// <summary>
        /// The remote switch that turns on the reading-limit dialog of the post screen. When it can't
        /// be read it keeps its last value, and the failure goes to the crash reports.
        /// </summary>
        private async void GetIsEnableDialogAsync()
        {
            try
            {
                MyApplication.IsEnableDialog = await UserData.GetIsEnableDialogAsync();
            }
            catch (System.Exception ex)
            {
                BuglyUtil.PostException(ex);
            }
        }

        /// <summary>
        /// Fills homeCategoryList with the categories chosen for the home screen, by their saved
        /// order, numbered 0, 1, 2… as the pager's positions. On the first start the default
        /// categories are saved.
        /// </summary>
        private void LoadHomeCategory()
        {
            var allCategories = BlogCategorySharedPreferences.GetBlogCategory(this);
            if (allCategories == null)
            {
                BlogCategorySharedPreferences.SaveBlogCategory(this, LocalSettting.BlogCategoryList);
                allCategories = BlogCategorySharedPreferences.GetBlogCategory(this);
            }
            var showCategories = allCategories.Where(s => s.IsShowIndex).OrderBy(s => s.Position).ToList();
            for (int i = 0; i < showCategories.Count; i++)
            {
                showCategories[i].Position = i;
            }
            homeCategoryList.Clear();
            homeCategoryList.AddRange(showCategories);
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.tv_tab_home:
                    SelectTab(0);
                    break;
                case Resource.Id.tv_tab_monment:
                    SelectTab(1);
                    break;
                case Resource.Id.tv_tab_find:
                    SelectTab(2);
                    break;
                case Resource.Id.tv_tab_mine:
                    SelectTab(3);
                    break;
                case Resource.Id.ib_search:
                    ActivityRoute.GotoSearchAllContentActivity(this);
                    break;
                case Resource.Id.ib_category:
                    ActivityRoute.GotoCategoriesActivity(this);
                    break;
            }
        }

        /// <summary>
        /// Tab 0 is the home pager of this layout; the other tabs are fragments in fl_content,
        /// created on their first selection and then shown or hidden.
        /// </summary>
        private void SelectTab(int index)
        {
            llHome.Visibility = index == 0 ? ViewStates.Visible : ViewStates.Gone;
            flContent.Visibility = index == 0 ? ViewStates.Gone : ViewStates.Visible;

            var transaction = SupportFragmentManager.BeginTransaction();
            if (monmentFragment != null)
            {
                transaction.Hide(monmentFragment);
            }
            if (findFragment != null)
            {
                transaction.Hide(findFragment);
            }
            if (mineFragment != null)
            {
                transaction.Hide(mineFragment);
            }
            switch (index)
            {
                case 1:
                    if (monmentFragment == null)
                    {
                        monmentFragment = new MonmentFragment();
                        transaction.Add(Resource.Id.fl_content, monmentFragment);
                    }
                    else
                    {
                        transaction.Show(monmentFragment);
                    }
                    break;
                case 2:
                    if (findFragment == null)
                    {
                        findFragment = new FindFragment();
                        transaction.Add(Resource.Id.fl_content, findFragment);
                    }
                    else
                    {
                        transaction.Show(findFragment);
                    }
                    break;
                case 3:
                    if (mineFragment == null)
                    {
                        mineFragment = new MineFragment();
                        transaction.Add(Resource.Id.fl_content, mineFragment);
                    }
                    else
                    {
                        transaction.Show(mineFragment);
                    }
                    break;
            }
            transaction.Commit();
        }

        /// <summary>
        /// Results of screens started from here do not reach the fragments by themselves:
        /// 10 (login, short-post publish or delete) goes to 我 and 闪存, 20 (sign-out) to 我,
        /// 30 (category editor) rebuilds the home tabs when the categories were changed.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            switch (requestCode)
            {
                case 10:
                    mineFragment?.OnActivityResult(requestCode, (int)resultCode, data);
                    monmentFragment?.OnActivityResult(requestCode, (int)resultCode, data);
                    break;
                case 20:
                    mineFragment?.OnActivityResult(requestCode, (int)resultCode, data);
                    break;
                case ActivityRoute.RequestCodeCategory:
                    if (data != null && data.GetBooleanExtra("isModify", false))
                    {
                        LoadHomeCategory();
                        homeAdapter.NotifyDataSetChanged();
                        slidingTabLayout.NotifyDataSetChanged();
                    }
                    break;
            }
        }

        protected override void OnResume()
        {
            isForeground = true;
            base.OnResume();
        }

        protected override void OnPause()
        {
            isForeground = false;
            base.OnPause();
        }
    }
}
