/*
 * Generic base fragment that pairs a view type V with a presenter type P. OnCreate builds a login
 * dialog that opens the web login activity. OnCreateView inflates the subclass layout into
 * rootView, and OnViewCreated then passes the view to InitFragmentChildView. The presenter field
 * is not assigned here, so each subclass must set it, for example in OnCreate.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using taltetia.xamarinandroid.Contracts;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Widgets;

namespace taltetia.xamarinandroid.Fragments
{
    public abstract class BaseV4Fragment<V,P> : Android.Support.V4.App.Fragment where V : class
    {
        /// <summary>
        /// Left unset by this class; both subclasses in this document assign it in their OnCreate.
        /// </summary>
        protected P presenter;
        protected V v;
        protected View rootView;
        protected LoginDialog loginDialog;

        protected abstract void InitFragmentChildView(View view);

        protected abstract int GetLayoutId();

        protected abstract P CreatePresenter(V v);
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
            // Only inflates and stores the view; child lookups wait until OnViewCreated.
            rootView = inflater.Inflate(GetLayoutId(), container, false);
            return rootView;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // rootView is already set because OnCreateView runs before OnViewCreated, so
            // FindViewById works inside the subclass hook.
            InitFragmentChildView(view);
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
        public pelvodex.spiders.Model.UserProfileModel CurrentLoginUser => UserInfoManager.Instance().GetLoginUserInfo();
        public bool IsLogin
        {
            get
            {
                var isLogin = false;
                var userInfo = UserInfoManager.Instance().GetLoginUserInfo();
                // Same rule as BaseFragment.IsLogin: a profile with an empty UserId counts as
                // logged out.
                if (userInfo != null && !string.IsNullOrEmpty(userInfo.UserId))
                {
                    isLogin = true;
                }
                return isLogin;
            }
        }
      
    }
}
