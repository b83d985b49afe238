using System;
using Android.OS;
using taltetia.xamarinandroid.Widgets;
using taltetia.xamarinandroid.Shared;

namespace taltetia.xamarinandroid.Activities
{
    /// <summary>
    /// Base of the screens with a presenter. It sets up the layout, the toolbar and the login
    /// dialog; the subclass creates its presenter and calls InitActivityView itself after
    /// base.OnCreate.
    /// </summary>
    public abstract class BaseActivity<V, P> : BaseHasToolbarActivity where V : class
    {
        protected P presenter;
        protected LoginDialog loginDialog;

        protected abstract P CreatePresenter(V v);

        protected abstract void InitActivityView(Bundle savedInstanceState);

        /// <summary>
        /// False when the subclass handles the toolbar's back arrow (see NavigationBackHandler).
        /// </summary>
        protected virtual bool IsDefaultNavigationClick => true;

        protected override bool IsOverrideNavigationClick => !IsDefaultNavigationClick;

        protected Android.Support.V7.Widget.Toolbar Toolbar => toolbar;

        /// <summary>
        /// Signed in means a stored user with a non-empty UserId.
        /// </summary>
        public bool IsLogin => UserInfoManager.Instance().IsLogin();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            loginDialog = new LoginDialog(this, () =>
            {
                ActivityRoute.GotoWebLoginActivity(this);
            });
        }

        protected void NavigationBackHandler(EventHandler<Android.Support.V7.Widget.Toolbar.NavigationClickEventArgs> handler)
        {
            toolbar.NavigationClick += handler;
        }

        protected new virtual void SetToolbarTitle(string title)
        {
            base.SetToolbarTitle(title);
        }
    }
}
