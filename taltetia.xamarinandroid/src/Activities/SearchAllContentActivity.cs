/*
 * Searches across content types shown as five tabbed pages of a pager, with a sliding tab strip
 * bound to it and a search box above. Every edit copies the box text into the static
 * searchKeywords, so code without a reference to this activity can read it. Each OnCreate resets
 * that value to empty. A search from the keyboard or the search label hands the text to the pager
 * adapter and hides the keyboard. GetUserBlogCategorySuccess can replace the pager's adapter with
 * one built from category names.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Fragments;
using pelvodex.spiders.Model;
using Com.Flyco.Tablayout;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.Design.Widget;
using taltetia.xamarinandroid.Adapter;
using Android.Text;
using Android.Views.InputMethods;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "SearchAllContentActivity")]
    public class SearchAllContentActivity : BaseAppCompatActivity, View.IOnScrollChangeListener ,View.IOnClickListener
    {
        protected override int LayoutResourceId => Resource.Layout.SearchAllContentActivity;

        protected override string ToolbarTitle => "我的博客";

        ViewPager viewPager;
        SlidingTabLayout slidingTabLayout;
        SearchAllContentFragmentPagerAdapter adapter;

        public TextView tvSearch;

        EditText etSearchText;

        ImageView imgEditDelete;
        /// <summary>
        /// Static, so it is shared by every instance and outlives the activity; an empty string
        /// means no keyword.
        /// </summary>
        public static string searchKeywords;

        List<UserBlogCategoryModel> userBlogCategoryList;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Reset before the views are built, so a value left by an earlier instance is not
            // picked up.
            searchKeywords = "";
            InitActivityView(savedInstanceState);
        }

        protected void InitActivityView(Bundle savedInstanceState)
        {
            viewPager = FindViewById<ViewPager>(Resource.Id.vpBlog);
            slidingTabLayout = FindViewById<SlidingTabLayout>(Resource.Id.tab);

            // Attached to the pager before SetViewPager binds the strip to it.
            adapter = new SearchAllContentFragmentPagerAdapter(this.SupportFragmentManager,  new string[] {
                    "博客","新闻","博问","知识库","用户"});
            viewPager.Adapter = adapter;

            slidingTabLayout.SetViewPager(viewPager);

            imgEditDelete = FindViewById<ImageView>(Resource.Id.imgDelete);

            tvSearch = FindViewById<TextView>(Resource.Id.tvSearch);
            etSearchText = FindViewById<EditText>(Resource.Id.etSearchText);
            tvSearch.SetOnClickListener(this);
            etSearchText.Hint = "搜索博客";
            imgEditDelete.SetOnClickListener(this);
            etSearchText.SetOnClickListener(this);
            // Keeps searchKeywords equal to the box text and shows the delete icon only while text
            // is present; clearing through the icon also comes through here.
            etSearchText.AfterTextChanged += (s, e) =>
            {

                if (string.IsNullOrEmpty(etSearchText.Text))
                {
                    imgEditDelete.Visibility = Android.Views.ViewStates.Invisible;
                    searchKeywords = "";
                }
                else
                {
                    imgEditDelete.Visibility = Android.Views.ViewStates.Visible;
                    searchKeywords = etSearchText.Text;
                }
            };
            etSearchText.EditorAction += (s, e) =>
            {
                // This path searches even with an empty box, while the search label needs text
                // first.
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Search)
                {
                    Search();
                }

            };
        }

        private void Search()
        {

            // The adapter receives the text as typed, untrimmed.
            adapter.Search(etSearchText.Text);

                InputMethodManager im = (InputMethodManager)GetSystemService(Context.InputMethodService);
            if (im != null)
                im.HideSoftInputFromWindow(etSearchText.WindowToken, HideSoftInputFlags.None);
        }

        public void OnTabReselected(TabLayout.Tab tab)
        {
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            viewPager.CurrentItem = tab.Position;
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }

        public void GetUserBlogCategorySuccess(List<UserBlogCategoryModel> list)
        {
            // Appends one entry, set only by Name, to the end of the caller's own list, so three
            // categories give four tabs with that entry last.
            list.Add(new UserBlogCategoryModel() { Name = "全部" });
            var tabTitles = list.Select(s => s.Name).ToArray();
            // The new adapter replaces the old one on the pager, so pages from the earlier adapter
            // are no longer shown.
            adapter = new SearchAllContentFragmentPagerAdapter(this.SupportFragmentManager, tabTitles);
            viewPager.Adapter = adapter;
        }

        public void OnClick(View v)
        {
            int id = v.Id;
            if (id == Resource.Id.imgDelete)
            {
                etSearchText.Text = "";
            }
            if (id == Resource.Id.tvSearch)
            {
                if(!string.IsNullOrEmpty(etSearchText.Text))
                {
                    Search();
                }
            }
        }

        public void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
        }
    }
}
