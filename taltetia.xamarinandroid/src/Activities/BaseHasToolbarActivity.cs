using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using taltetia.xamarinandroid.Shared;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Activities
{
    /// <summary>
    /// A screen whose layout has a toolbar (id toolbar_title). The toolbar becomes the action
    /// bar and shows ToolbarTitle; its back arrow closes the screen unless the subclass handles it
    /// (IsOverrideNavigationClick). Options menu taps are passed to OnMenuItemClick.
    /// </summary>
    public abstract class BaseHasToolbarActivity : BaseAppCompatActivity
    {
        protected Android.Support.V7.Widget.Toolbar toolbar;

        protected virtual bool IsOverrideNavigationClick => false;

        public UserProfileModel CurrentLoginUser => UserInfoManager.Instance().GetLoginUserInfo();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar_title);
            SetSupportActionBar(toolbar);
            SupportActionBar.Title = ToolbarTitle;
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            // Set after SetSupportActionBar, which installs its own navigation listener.
            if (!IsOverrideNavigationClick)
            {
                toolbar.NavigationClick += (s, e) =>
                {
                    ActivityCompat.FinishAfterTransition(this);
                };
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            OnMenuItemClick(item);
            return base.OnOptionsItemSelected(item);
        }
    }
}
