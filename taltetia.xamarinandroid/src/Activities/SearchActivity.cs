/*
 * Searches blogs through a UserAllBlogFragment placed in the content area. The fragment is added
 * once in OnCreate. Each search writes the typed text into the fragment's searchKeyword, calls its
 * OnRefresh, then hides the keyboard. A search starts from the keyboard's search action or a tap
 * on the search label, and the clear icon shows only while the box has text.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using taltetia.xamarinandroid.Adapter;
using Android.Text;
using Android.Views.InputMethods;
using taltetia.xamarinandroid.Fragments;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "SearchActivity")]
    public class SearchActivity : BaseAppCompatActivity, View.IOnClickListener
    {
        protected override int LayoutResourceId => Resource.Layout.SearchActivity;

        protected override string ToolbarTitle => "";

        int parameterBlogCount;

        UserAllBlogFragment userblogFragment;

        TextView tvSearch;

        EditText etSearchText;

        ImageView imgEditDelete;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var bundle = this.Intent.GetBundleExtra("search");
            // Read from the intent's bundle extra named search.
            parameterBlogCount = bundle.GetInt("blogCount");

            // Created with true and added into contentLayout before the views are wired, so the
            // fragment object exists by the time Search reaches it.
            userblogFragment = UserAllBlogFragment.GetFragment(true);
            this.SupportFragmentManager.BeginTransaction().Add(Resource.Id.contentLayout, userblogFragment).Commit();

            imgEditDelete = FindViewById<ImageView>(Resource.Id.imgDelete);

            tvSearch = FindViewById<TextView>(Resource.Id.tvSearch);
            etSearchText = FindViewById<EditText>(Resource.Id.etSearchText);
            tvSearch.SetOnClickListener(this);
            etSearchText.Hint = "搜索博客";
            imgEditDelete.SetOnClickListener(this);
            etSearchText.SetOnClickListener(this);
            // Runs after every edit, including the clear done by the delete icon, so clearing the
            // box also hides that icon.
            etSearchText.AfterTextChanged += (s, e) =>
            {

                if (string.IsNullOrEmpty(etSearchText.Text))
                {
                    imgEditDelete.Visibility = Android.Views.ViewStates.Invisible;
                }
                else
                {
                    imgEditDelete.Visibility = Android.Views.ViewStates.Visible;
                }
            };
            etSearchText.EditorAction += (s, e) =>
         {
             // Unlike the search label, the keyboard action searches even when the box is empty.
             if (e.ActionId == Android.Views.InputMethods.ImeAction.Search)
             {
                 Search();
             }

         };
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
                if (!string.IsNullOrEmpty(etSearchText.Text))
                {
                    Search();
                }
            }
        }

        private void Search()
        {

            // The keyword is written first and the fragment is refreshed after, in that order.
            userblogFragment.searchKeyword = etSearchText.Text;
            userblogFragment.OnRefresh();

            // The keyboard is hidden only when the input method service is available.
            InputMethodManager im = (InputMethodManager)GetSystemService(Context.InputMethodService);
            if (im != null)
                im.HideSoftInputFromWindow(etSearchText.WindowToken, HideSoftInputFlags.None);
        }
    }
}
