/*
 * Base fragment that inflates a layout chosen by the subclass, runs a subclass setup hook, and
 * offers login helpers. OnCreate builds a login dialog whose action opens the web login activity.
 * OnCreateView stores the inflated view in rootView and then calls InitView, so subclasses can
 * call FindViewById inside InitView. CheckLogin shows the dialog when the user manager reports no
 * login; IsLogin applies its own test on the stored profile.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Widgets;

namespace taltetia.xamarinandroid.Fragments
{
    public abstract class BaseFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Assigned in OnCreateView; FindViewById dereferences it, so calling that before the view
        /// exists throws a NullReferenceException.
        /// </summary>
        protected View rootView;
        protected LoginDialog loginDialog;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            loginDialog = new LoginDialog(Activity, () =>
            {
                ActivityRoute.GotoWebLoginActivity(Activity);
            });
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing false leaves attaching to the fragment framework, which adds the returned
            // view to the container itself.
            this.rootView = inflater.Inflate(GetLayoutId(), container, false);
            // Runs only after rootView is assigned, so FindViewById is usable inside InitView.
            InitView();
            return rootView;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
        }
        /// <summary>
        /// 子类的findviewbyid方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        protected T FindViewById<T>(int id) where T : View
        {
            return this.rootView.FindViewById<T>(id);
        }

        protected abstract int GetLayoutId();

        protected virtual void InitView() { }

        protected void CheckLogin()
        {
            if (!UserInfoManager.Instance().IsLogin())
            {
                loginDialog.Show();
            }
        }
        public pelvodex.spiders.Model.UserProfileModel CurrentLoginUser => UserInfoManager.Instance().GetLoginUserInfo();
        public bool IsLogin
        {
            get
            {
                var isLogin = false;
                var userInfo = UserInfoManager.Instance().GetLoginUserInfo();
                // Needs both a profile and a non-empty UserId; a profile whose UserId is "" counts
                // as logged out.
                if (userInfo != null && !string.IsNullOrEmpty(userInfo.UserId))
                {
                    isLogin = true;
                }
                return isLogin;
            }
        }
    }
}
